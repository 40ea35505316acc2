/*
 * Builds the go-home tutorial as an ordered command list filled in OnStart. It waits for the fade,
 * closes the reward panel if one is open, and shows a left-slide hint until a screen slide
 * finishes. It then requires a click on the home button before the last slide setting. Widget
 * lookups are delegates, so GameObject.Find runs only when a step invokes them. The tutorial
 * triggers only in the Town scene.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 动态命令处理，点击回家
/// </summary>
public class PixelTutorialGoHome : PixelTutorialBase
{
    // 关闭奖励界面
    private static PixelTutorialCommand.GetWidgetObject _getCloseRewardBtn { get { return () => GameObject.Find("UIStage/Canvas(Clone)/RewardPanel(Clone)/CloseBtn"); } }

    // 点击小屋
    private static PixelTutorialCommand.GetWidgetObject _getHomeBtn { get { return () => GameObject.Find("Town/TownImage/HomeBtn"); } }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="handler"></param>
    public PixelTutorialGoHome(Libra.Runtime.Tutorial.BaseTutorial.IHandler handler) : base(handler, PixelTutorialType.GoHome, false)
    {
    }

    /// <summary>
    /// 开始播放
    /// </summary> 
    public override void OnStart()
    {
        base.OnStart();
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.WaitForScreenFadeOut));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.SetScreenSlide, false, true));
        // The close-button step is queued only if a RewardPanel clone already exists under the UI
        // layer when the tutorial starts; otherwise the list has one command fewer.
        if (LayerManager.uiLayer.Find("RewardPanel(Clone)") != null)
        {
            commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.Click, false, true, _getCloseRewardBtn));
        }
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.LoadUI, AssetPathUtil.GetTutorialPath("TutorialLeftSlide")));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.WaitForScreenSlide, 100f, true));
        // Removes the hint loaded from the "TutorialLeftSlide" tutorial path, by that same name,
        // once the slide wait ends.
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.DestroyUI, "TutorialLeftSlide"));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.SetScreenSlide, false, false));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.Click, true, false, _getHomeBtn));
		commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.SetScreenSlide, true, true));
	}

	/// <summary>
	/// 判断指引创建的时机
	/// </summary>
	protected override bool IsTriggerMatch()
	{
		// The scene name must match exactly, case included.
		return SceneManager.GetActiveScene().name.Equals("Town");
	}
}
