/*
 * Icon view for one item whose data is fixed at construction. A null item shows the None
 * placeholder instead of the icon and count.
 */
using LibraEx.UnityComponents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Libra.Util;

public class ItemIcon : BaseIconView
{
	private Transform _noneTrans;
    private Image _icon;
    private Text _countTxt;

	private ItemData _data;
	public ItemIcon(ItemData data)
	{
		_data = data;
	}

	public override void OnView()
	{
		base.OnView();
		// Only children that are still null get looked up again. Each child is optional, so
		// layouts without None, Icon or Count still work.
		GetUI();
		if (_data == null)
		{
			SetNone(true);
		}
		else
		{
			SetNone(false);
			if (_icon != null)
			{
				PNGs.SetImage(_icon, _data.def.Icon);
			}
			if (_countTxt != null)
			{
				// For example, a count of 3 is shown as ×3.
				_countTxt.text = "×" + _data.count.ToString();
			}
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	private void SetNone(bool isNone)
	{
		if (_noneTrans != null)
		{
			TransUtils.SetActiveByScale(_noneTrans, isNone);
		}
		if (_icon != null)
		{
			TransUtils.SetActiveByScale(_icon.transform, !isNone);
		}
		if (_countTxt != null)
		{
			TransUtils.SetActiveByScale(_countTxt.transform, !isNone);
		}
	}

	private void GetUI()
	{
		if (_noneTrans == null)
		{
			_noneTrans = comIcon.transform.Find("None");
		}
		if (_icon == null)
		{
			_icon = GetImage("Icon");
		}
		if (_countTxt == null)
		{
			_countTxt = GetText("Count");
		}
	}
}
