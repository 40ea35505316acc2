using System.Collections;
using Libra.Runtime.MVC;

/// <summary>
/// 绘画模块: game over.
/// </summary>
public partial class ModuleGamePlay
{
	void _OnGameOver(object obj)
	{
		// 补全格子: the cheat skips painting, and OnDestroy saves the grid as the progress
		var allGrid = ComponentPainter.Ins.gridInfoBrushs;
		for (int x = 0; x < allGrid.GetLength(0); x++)
		{
			for (int y = 0; y < allGrid.GetLength(1); y++)
			{
				allGrid[x, y].currBrushID = allGrid[x, y].targetBrushID;
			}
		}

		if (!b_Tutorial)
		{
			PixelUtil.ModifyProfile(m_PixelProfile.id, m_PixelProfile.typeID, true);
			PixelUtil.SaveProfile();
			GameModel.Ins.RequestFinishPicture(m_PixelProfile.id);
			GameModel.Ins.RefreshPictureDataList();
			GameModel.Ins.DispatchEvent("notifyAllPicture");
		}

		// The win comes from inside m_Admin.UpdateSystems, which Close disposes: close a frame later
		if (MainEntry.Instance != null)
			MainEntry.Instance.StartCoroutine(_CloseNextFrame());
		else
			_Close();
	}

	IEnumerator _CloseNextFrame()
	{
		yield return null;
		_Close();
	}

	void _Close()
	{
		ModuleManager.Close(this);
		PixelRoot.GetInstance().ActiveGameOver(m_PixelProfile.id, m_PixelLocalData.pic, ModuleType.GAMEPLAY_PANEL);
	}
}
