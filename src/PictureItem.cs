/*
 * Drives one picture slot on an album page. The constructor finds the slot's UISelectBase, two
 * RawImages and a complete marker. SetData registers the slot with the page's dispatcher, attaches
 * the PictureData and redraws. A null picture hides the whole slot. State 0 shows the base image
 * under the current one; any other state hides the base and shows the complete marker.
 */
using Libra.Util;
using UnityEngine;
using UnityEngine.UI;

public class PictureItem
{
	private Transform _trans;
	private UISelectBase _selectBase;
	private RawImage _baseIcon;
	private RawImage _curIcon;
	private Transform _completeIcon;

	private PictureData _data;

	public PictureItem(Transform trans)
	{
		_trans = trans;
		_selectBase = _trans.GetComponent<UISelectBase>();
		_baseIcon = _trans.Find("Picture/Icon").GetComponent<RawImage>();
		_curIcon = _trans.Find("Picture/Icon_1").GetComponent<RawImage>();
		_completeIcon = _trans.Find("CompleteIcon");
		_selectBase.SetSelect(false);
		// SetNativeSize later sizes Icon_1 to its texture but leaves this scale alone, so the
		// current picture is drawn at eight times its pixel size.
		_curIcon.transform.localScale = Vector3.one * 8;
		AddEventListener();
	}

    public void Dispose()
    {
		RemoveEventListener();
	}

	public void SetData(UISelectDispatcher dispatcher, PictureData data)
	{
		_data = data;
		_selectBase.RegisterDispatcher(dispatcher);
		_selectBase.SetData(_data);
		FinalizeUI();
	}

	private void FinalizeUI()
	{
		if (_data == null)
		{
			_trans.SetActiveByScale(false);
			return;
		}

		_trans.SetActiveByScale(true);

		if (_data.state != 0)
		{
			_baseIcon.transform.SetActiveByScale(false);
			_completeIcon.SetActiveByScale(true);
		}
		else
		{
			_baseIcon.transform.SetActiveByScale(true);
			_baseIcon.texture = _data.pixelBaseData.pic;
			_baseIcon.SetNativeSize();
			_completeIcon.SetActiveByScale(false);
		}

		// The current image is set in both branches, so a finished picture still shows its local
		// texture.
		_curIcon.texture = _data.pixelLocalData.pic;
		_curIcon.SetNativeSize();
	}

	private void AddEventListener()
	{
		
	}

	private void RemoveEventListener()
	{
		
	}
}
