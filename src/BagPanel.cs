/*
 * Shows the player's bag as four scrolling icon grids for food, props, blessings and specialties,
 * each filled from one dictionary of the game model's bag data. BagPanel sets up the grids once in
 * OnInit, then rebuilds all four from the current data on every show and on every
 * "notifyAllItemsInfo" event. When it is opened with a GotoBagData it runs in picking mode: one
 * tab is forced and the others are dimmed. In that mode, tapping an item writes its ID into the
 * given suitcase slot array, sends the array to the game model and closes the panel. BagPropItem
 * and BagSpecialtyItem are the per-slot views for two of the grids.
 */
using System;
using System.Collections.Generic;
using LibraEx.UnityComponents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Libra.Util;

/// <summary>
/// OnInit has to run before OnShow, because OnShow reads _tabImageList and the view pools that
/// OnInit creates.
/// </summary>
public class BagPanel : AppModule
{
	private Transform _mainUI;

	private UITabControl _goodsTabControl;

	private Button _closeBtn;

	private ComIconLayoutGroup _foodLayout;
	private ComIconLayoutGroup _propLayout;
	private ComIconLayoutGroup _blessingLayout;
	private ComIconLayoutGroup _specialtyLayout;

	private Color _normalColor = Color.white;
	/// <summary>
	/// Black at half alpha, used to dim every tab except the forced one in picking mode.
	/// </summary>
	private Color _disableColor = new Color(0, 0, 0, 0.5f);
	// 这儿是个列表中套列表！
	private UITab[] _goodstabArr;
	/// <summary>
	/// Holds one inner list per tab, in the same order as _goodstabArr. Index 0 is the Image on the
	/// tab's first on transform and index 1 the Image on its first off transform, so both tab
	/// states get tinted together.
	/// </summary>
	private List<List<Image>> _tabImageList;

	/// <summary>
	/// These are reusable view pools, one per grid. They only grow, and slots beyond the current
	/// item count are kept with null data.
	/// </summary>
	private List<IconView> _foodIconList;
	private List<IconView> _propIconList;
	private List<IconView> _blessingIconList;
	private List<IconView> _specialtyIconList;

	private BagData _bagData;

	/// <summary>
	/// Non-null only while the panel was opened for picking; the tap handlers check it to decide
	/// whether a tap does anything.
	/// </summary>
	private GotoBagData _gotoBagData;
	/// <summary>
	/// Suitcase slot IDs taken from _gotoBagData. A picked item's ID is written at
	/// _gotoBagData.index, and then the whole array is sent to the game model.
	/// </summary>
	private int[]  _suitcaseItemIdArr;

	protected override void OnInit()
	{
		_mainUI = transform;

		// These child paths must match the panel prefab. Find returns null for a missing path, and
		// calling GetComponent on that null then throws.
		_closeBtn = _mainUI.Find("BaseBg/BagBg/Title/CloseBtn").GetComponent<Button>();

		_goodsTabControl = _mainUI.Find("BaseBg/BagBg/Type/Header").GetComponent<UITabControl>();

		_foodLayout = _mainUI.Find("BaseBg/BagBg/FoodPnl/Scroll View").GetComponent<ComIconLayoutGroup>();
		_propLayout = _mainUI.Find("BaseBg/BagBg/PropsPnl/Scroll View").GetComponent<ComIconLayoutGroup>();
		_blessingLayout = _mainUI.Find("BaseBg/BagBg/BlessingPnl/Scroll View").GetComponent<ComIconLayoutGroup>();
		_specialtyLayout = _mainUI.Find("BaseBg/BagBg/SpecialtyPnl/Scroll View").GetComponent<ComIconLayoutGroup>();

		_goodstabArr = _goodsTabControl.tabs;
		_tabImageList = new List<List<Image>>();
		// Element 0 of each tab's onTransArr and offTransArr is read, so every tab needs at least
		// one of each.
		for (int i = 0; i < _goodstabArr.Length; i++)
		{
			List<Image> tabImageList = new List<Image>();
			tabImageList.Add(_goodstabArr[i].onTransArr[0].GetComponent<Image>());
			tabImageList.Add(_goodstabArr[i].offTransArr[0].GetComponent<Image>());
			_tabImageList.Add(tabImageList);
		}

		// InitData creates the view pools that the refresh methods index into. It runs before
		// AddEventListener, so the pools already exist when a notifyAllItemsInfo event can first
		// reach the panel.
		InitData();
		AddEventListener();
	}

	protected override void OnShow()
	{
        SingletonBase<GameModel>.Ins.SetNoCheckCount_Item(0);
        // Show data that is not a GotoBagData becomes null through the as cast, which puts the
        // panel in browse mode.
        _gotoBagData = data != null ? data as GotoBagData : null;
        if (_gotoBagData != null)
        {
			_suitcaseItemIdArr = _gotoBagData.itemIdArr;
            _goodsTabControl.SelectTab(_gotoBagData.tabIndex);
        }
        // In picking mode, clicking a tab does not switch tabs, so the pick stays in the forced
        // category.
        _goodsTabControl.isClickSwitch = _gotoBagData == null;
        if (_gotoBagData != null)
        {
            for (int i = 0; i < _tabImageList.Count; i++)
            {
                for (int j = 0; j < _tabImageList[i].Count; j++)
                {
                    // Example: with tabIndex 2 and four tabs, both images of tab 2 turn white,
                    // while those of tabs 0, 1 and 3 turn half-transparent black.
                    _tabImageList[i][j].color = i == _gotoBagData.tabIndex ? _normalColor : _disableColor;
                }
            }
        }
        else
        {
            // Browse mode sets every tab back to white, since an earlier show in picking mode may
            // have dimmed them.
            for (int i = 0; i < _tabImageList.Count; i++)
            {
                for (int j = 0; j < _tabImageList[i].Count; j++)
                {
                    _tabImageList[i][j].color = _normalColor;
                }
            }
        }
		// Refreshes right away instead of waiting for the next event; the handler does nothing
		// while IsHide is true.
		OnNotifyAllItemsInfo(null);
	}

	protected override void OnDispose()
	{
		RemoveEventListener();
	}

	private void InitData()
	{
		_foodIconList = new List<IconView>();
		_propIconList = new List<IconView>();
		_blessingIconList = new List<IconView>();
		_specialtyIconList = new List<IconView>();

		InitFoodLayout();
		InitPropLayout();
		InitBlessingLayout();
		InitSpecialtyLayout();
	}

	private void FinalizeUI()
	{
	}

	private void InitFoodLayout()
	{
		// The tap handler does nothing in browse mode or for empty slots whose itemData is null.
		// Otherwise it fills the chosen suitcase slot and closes the bag.
		ComIconLayoutGroup.ISelectHandler selectHandler = new SelectIconHandler()
		{
			onTapIcon = (iconView) =>
			{
				ItemData data = (iconView as BagFoodItem).itemData;
				if (_gotoBagData != null && data != null)
				{
					// Only the entry at _gotoBagData.index is overwritten; the other entries of
					// the array are sent unchanged.
					_suitcaseItemIdArr[_gotoBagData.index] = data.def.ID;
					SingletonBase<GameModel>.Ins.RequestAddItemToSuitcase(_suitcaseItemIdArr);
					GotoSuitcasePanel();
				}
			}
		};
		_foodLayout.SetSelectHandler(selectHandler);
	}

	/// <summary>
	/// Syncs the food view pool with FoodDic in three steps: grow the pool to the item count,
	/// assign items in the dictionary's enumeration order, then set the surplus views to null so
	/// they hide. Example: 5 views and 3 items leave views 0 to 2 filled and views 3 and 4 empty.
	/// With 2 views and 4 items, two views are added and all four are filled.
	/// </summary>
	private void RefreshFood()
	{
		int countOld = _foodIconList.Count;
		int countNew = _bagData.FoodDic.Count;
		if (countNew > countOld)
		{
			for (int i = countOld; i < countNew; i++)
			{
				_foodIconList.Add(new BagFoodItem());
			}
		}

		// From here countOld means the pool size after growing, which is never below countNew, so
		// the indexing below stays in range.
		countOld = _foodIconList.Count;
		int index = 0;
		foreach (ItemData itemData in _bagData.FoodDic.Values)
		{
			BagFoodItem bagFoodItem = (BagFoodItem)_foodIconList[index];
			bagFoodItem.SetData(itemData);
			index++;
		}

		// The pool is never shrunk; empty views stay in it and are passed to the layout with null
		// data.
		if (countOld > countNew)
		{
			for (int i = countNew; i < countOld; i++)
			{
				BagFoodItem bagFoodItem = (BagFoodItem)_foodIconList[i];
				bagFoodItem.SetData(null);
			}
		}

		// The whole pool, empty views included, is handed to the layout before it rebuilds.
		_foodLayout.SetIconData(_foodIconList);
		_foodLayout.Build(true, false);

	}

	private void InitPropLayout()
	{
		// Same pick flow as the food grid, for prop slots.
		ComIconLayoutGroup.ISelectHandler selectHandler = new SelectIconHandler()
		{
			onTapIcon = (iconView) =>
			{
				ItemData data = (iconView as BagPropItem).itemData;
				if (_gotoBagData != null && data != null)
				{
					_suitcaseItemIdArr[_gotoBagData.index] = data.def.ID;
					SingletonBase<GameModel>.Ins.RequestAddItemToSuitcase(_suitcaseItemIdArr);
					GotoSuitcasePanel();
				}
			}
		};
		_propLayout.SetSelectHandler(selectHandler);
	}

	/// <summary>
	/// Same grow, fill and clear steps as RefreshFood, applied to PropsDic.
	/// </summary>
	private void RefreshProp()
	{
		int countOld = _propIconList.Count;
		int countNew = _bagData.PropsDic.Count;

		if (countNew > countOld)
		{
			for (int i = countOld; i < countNew; i++)
			{
				_propIconList.Add(new BagPropItem());
			}
		}

		countOld = _propIconList.Count;
		int index = 0;
		foreach (ItemData itemData in _bagData.PropsDic.Values)
		{
			BagPropItem bagPropItem = (BagPropItem)_propIconList[index];
			bagPropItem.SetData(itemData);
			index++;
		}

		if (countOld > countNew)
		{
			for (int i = countNew; i < countOld; i++)
			{
				BagPropItem bagPropItem = (BagPropItem)_propIconList[i];
				bagPropItem.SetData(null);
			}
		}

		_propLayout.SetIconData(_propIconList);
		_propLayout.Build(true, false);
	}

	private void InitBlessingLayout()
	{
		// Same pick flow as the food grid, for blessing slots.
		ComIconLayoutGroup.ISelectHandler selectHandler = new SelectIconHandler()
		{
			onTapIcon = (iconView) =>
			{
				ItemData data = (iconView as BagBlessingItem).itemData;
				if (_gotoBagData != null && data != null)
				{
					_suitcaseItemIdArr[_gotoBagData.index] = data.def.ID;
					SingletonBase<GameModel>.Ins.RequestAddItemToSuitcase(_suitcaseItemIdArr);
					GotoSuitcasePanel();
				}
			}
		};
		_blessingLayout.SetSelectHandler(selectHandler);
	}

	/// <summary>
	/// Same grow, fill and clear steps as RefreshFood, applied to BlessingDic.
	/// </summary>
	private void RefreshBlessing()
	{
		int countOld = _blessingIconList.Count;
		int countNew = _bagData.BlessingDic.Count;
		if (countNew > countOld)
		{
			for (int i = countOld; i < countNew; i++)
			{
				_blessingIconList.Add(new BagBlessingItem());
			}
		}

		countOld = _blessingIconList.Count;
		int index = 0;
		foreach (ItemData itemData in _bagData.BlessingDic.Values)
		{
			BagBlessingItem bagBlessingItem = (BagBlessingItem)_blessingIconList[index];
			bagBlessingItem.SetData(itemData);
			index++;
		}

		if (countOld > countNew)
		{
			for (int i = countNew; i < countOld; i++)
			{
				BagBlessingItem bagBlessingItem = (BagBlessingItem)_blessingIconList[i];
				bagBlessingItem.SetData(null);
			}
		}

		_blessingLayout.SetIconData(_blessingIconList);
		_blessingLayout.Build(true, false);
	}

	private void InitSpecialtyLayout()
	{
		// Same pick flow as the food grid, for specialty slots.
		ComIconLayoutGroup.ISelectHandler selectHandler = new SelectIconHandler()
		{
			onTapIcon = (iconView) =>
			{
				ItemData data = (iconView as BagSpecialtyItem).itemData;
				if (_gotoBagData != null && data != null)
				{
					_suitcaseItemIdArr[_gotoBagData.index] = data.def.ID;
					SingletonBase<GameModel>.Ins.RequestAddItemToSuitcase(_suitcaseItemIdArr);
					GotoSuitcasePanel();
				}
			}
		};
		_specialtyLayout.SetSelectHandler(selectHandler);
	}

	/// <summary>
	/// Same grow, fill and clear steps as RefreshFood, applied to SpecialtyDic.
	/// </summary>
	private void RefreshSpecialty()
	{
		int countOld = _specialtyIconList.Count;
		int countNew = _bagData.SpecialtyDic.Count;
		if (countNew > countOld)
		{
			for (int i = countOld; i < countNew; i++)
			{
				_specialtyIconList.Add(new BagSpecialtyItem());
			}
		}

		countOld = _specialtyIconList.Count;
		int index = 0;
		foreach (ItemData itemData in _bagData.SpecialtyDic.Values)
		{
			BagSpecialtyItem bagSpecialtyItem = (BagSpecialtyItem)_specialtyIconList[index];
			bagSpecialtyItem.SetData(itemData);
			index++;
		}

		if (countOld > countNew)
		{
			for (int i = countNew; i < countOld; i++)
			{
				BagSpecialtyItem bagSpecialtyItem = (BagSpecialtyItem)_specialtyIconList[i];
				bagSpecialtyItem.SetData(null);
			}
		}

		_specialtyLayout.SetIconData(_specialtyIconList);
		_specialtyLayout.Build(true, false);
	}

	private void GotoSuitcasePanel()
	{
		// The suitcase request has already been sent by the tap handler, so closing the bag
		// finishes the pick.
		PixelRoot.GetInstance().CancelPanel(ModuleType.BAG_PANEL);
	}

	private void OnCloseBtnClick()
	{
		PixelRoot.GetInstance().CancelPanel(ModuleType.BAG_PANEL);
	}

	private void OnGoodsTabSelect(UITab tab)
	{

	}

	/// <summary>
	/// Reads bagData from the game model again on each call, so the grids follow its current
	/// reference. While the panel is hidden the call is skipped, and OnShow catches up later.
	/// </summary>
	private void OnNotifyAllItemsInfo(BaseEvent evt)
	{
		if (!IsHide)
		{
			_bagData = SingletonBase<GameModel>.Ins.bagData;
			RefreshFood();
			RefreshProp();
			RefreshBlessing();
			RefreshSpecialty();
		}
	}

	// 添加事件
	private void AddEventListener()
	{
		// Each listener added here has a matching removal in RemoveEventListener, which OnDispose
		// calls. The same method groups are used, so the removals match.
		_closeBtn.onClick.AddListener(OnCloseBtnClick);

		_goodsTabControl.selectHandler += OnGoodsTabSelect;

		SingletonBase<GameModel>.Ins.AddEventListener("notifyAllItemsInfo", OnNotifyAllItemsInfo);
	}

	// 移除事件监听函数
	private void RemoveEventListener()
	{
		_closeBtn.onClick.RemoveListener(OnCloseBtnClick);

		_goodsTabControl.selectHandler -= OnGoodsTabSelect;

		SingletonBase<GameModel>.Ins.RemoveEventListener("notifyAllItemsInfo", OnNotifyAllItemsInfo);
	}
}

/// <summary>
/// Grid slot view for one prop, showing its icon, name, count and description. A null ItemData
/// marks an empty slot.
/// </summary>
public class BagPropItem : BaseIconView 
{
	private Image _icon;
	private Text _name;
	private Text _count;
	private Text _desc;

	private ItemData _itemData;

	public BagPropItem()
	{

	}

	/// <summary>
	/// Stores the item and mirrors it into the base obj field; the display itself is updated in
	/// OnView.
	/// </summary>
	public void SetData(ItemData data)
	{
		_itemData = data;
		this.obj = _itemData;
	}

	public override void OnView()
	{
		base.OnView();
		// An empty slot hides its whole ComIcon rather than clearing the texts.
		if (_itemData == null)
		{
			comIcon.gameObject.SetActive(false);
		}
		else
		{
			comIcon.gameObject.SetActive(true);
			Init();
		}
	}

	/// <summary>
	/// Child lookups are cached, so a view reused with new data searches for its children only
	/// once. FinalizeUI is reached only from the non-null branch of OnView, so _itemData is set
	/// when it runs.
	/// </summary>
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
		PNGs.SetImage(_icon, _itemData.def.Icon);
	}

	private void AddEventListener()
	{
	}


	/// <summary>
	/// Read by the prop grid's tap handler; null means an empty slot.
	/// </summary>
	public ItemData itemData { get { return _itemData; } }
}

/// <summary>
/// Specialty grid slot that works like BagPropItem but shows only an icon and a count.
/// </summary>
public class BagSpecialtyItem : BaseIconView
{
	private Image _icon;
	private Text _count;

	private ItemData _itemData;

	public BagSpecialtyItem()
	{

	}

	public void SetData(ItemData data)
	{
		_itemData = data;
		this.obj = _itemData;
	}

	public override void OnView()
	{
		base.OnView();
		if (_itemData == null)
		{
			comIcon.gameObject.SetActive(false);
		}
		else
		{
			comIcon.gameObject.SetActive(true);
			Init();
		}
	}

	/// <summary>
	/// Looks up and caches the Icon and Count children on first use, then writes the item's count
	/// and icon.
	/// </summary>
	private void Init()
	{
		if (_icon == null)
		{
			_icon = comIcon.transform.Find("Icon").GetComponent<Image>();
		}
		if (_count == null)
		{
			_count = comIcon.transform.Find("Count").GetComponent<Text>();
		}
		FinalizeUI();
		AddEventListener();
	}

	private void FinalizeUI()
	{
		_count.text = _itemData.count.ToString();
		PNGs.SetImage(_icon, _itemData.def.Icon);
	}

	private void AddEventListener()
	{
	}


	public ItemData itemData { get { return _itemData; } }
}
