/*
 * Shows one inventory item in an icon view. SetData stores the ItemData and exposes it through the
 * base obj field. OnView hides the icon object when there is no item; otherwise it shows the
 * object and fills it. Init finds the Icon, Name, Count and Desc children only the first time and
 * caches them for later views. It then writes the definition's name, the count, the description
 * and the icon image.
 */
using LibraEx.UnityComponents;
using Libra.Util;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BagBlessingItem : BaseIconView
{
	private Image _icon;
	private Text _name;
	private Text _count;
	private Text _desc;
	private ItemData _itemData;

	public void SetData(ItemData data)
	{
		_itemData = data;
        obj = _itemData;
	}

    public override void OnView()
    {
        base.OnView();
		// A null item returns early, before Init, so the child lookups and FinalizeUI never touch
		// a missing def.
		if (_itemData == null)
        {
			comIcon.gameObject.SetActive(false);
			return;
        }
		else
        {
			comIcon.gameObject.SetActive(true);
        }

		Init();
    }

    private void Init()
	{
		if (_icon == null)
		{
			_icon = comIcon.transform.Find("Icon").GetComponent<Image>();
		}

		if (_name == null)
		{
			_name = comIcon.transform.Find("Name").GetComponent<Text>();
		}

		if (_count == null)
		{
			_count = comIcon.transform.Find("Count").GetComponent<Text>();
		}

		if (_desc == null)
		{
			_desc = comIcon.transform.Find("Desc").GetComponent<Text>();
		}

		FinalizeUI();
		AddEventListener();
	}

	private void FinalizeUI()
	{
		_name.text = _itemData.def.Name;
		_count.text = _itemData.count.ToString();
		_desc.text = _itemData.def.Desc;
		PNGs.SetImage(_icon, _itemData.def.Icon, false);
	}

	private void AddEventListener()
	{
       
    }

	public ItemData itemData { get { return _itemData; } }
}
