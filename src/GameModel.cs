/*
 * Keeps the client's item, picture, suitcase, shop and reward state in step with the server over
 * protobuf commands. Each public Request method fills a message object that was created once in
 * InitData and sends it, often showing a looping loading indicator. The matching Response handler,
 * registered in AddEventListener, updates BagData, SuitcaseData, MallData or the PixelUtil picture
 * profiles, then dispatches a named event. Init must run before any request, because the message
 * and data fields stay null until InitData runs. A town-server login with flag 0 starts the item
 * and picture sync by itself, and Dispose unregisters every listener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GameModel:SingletonBase<GameModel>
{
	/// <summary>
	/// Message instances reused for every send; the Request methods overwrite their fields in place
	/// before each Send.
	/// </summary>
	private BattleClientProto.SCHelpGoHome_0x3320 _helpGoHomeMsg;
	private BattleClientProto.SCHelpGoDungoen_0x3321 _helpGoDungeonMsg;
	private BattleClientProto.SCHelpGetRewardItem_0x3322 _helpGetRewardMsg;
	private BattleClientProto.CSFinishPicture_0x3138 _finishPictureMsg;
	private BattleClientProto.CSGetAllItems_0x3132 _getAllItemsMsg;
	private BattleClientProto.CSGetAllPicture_0x3135 _getAllPictureMsg;
	private BattleClientProto.CSGetBag_0x3141 _getBagMsg;
	private BattleClientProto.CSSetBag_0x3142 _addItemToSuitcaseMsg;
	private BattleClientProto.CSShop_0x3143 _sendShoppingMsg;
	private BattleClientProto.CSGetAllShopInfo_0x3144 _getAllShopInfoMsg;
	private BattleClientProto.CSColletMoleDou_0x3145 _colletMoleDouMsg;
	private BagData _bagData;
	private SuitcaseData _suitcaseData;
	private MallData _mallData;
    private List<PictureData> _pictureDataList;
    /// <summary>
    /// Count of reward items not yet viewed, mirrored in PlayerPrefs under "NoCheckItemCount" so it
    /// survives restarts; _noCheckCount_Pic does the same for pictures.
    /// </summary>
    private int _noCheckCount_Item;
    private int _noCheckCount_Pic;
	
	public GameModel()
	{
	}
	
	public void Init()
	{
        // Data objects are built before the listeners are registered, so no handler can run
        // against null fields.
        InitData();
		AddEventListener();
	}

    private void InitData()
    {
        _helpGoHomeMsg=new BattleClientProto.SCHelpGoHome_0x3320();
        _helpGoDungeonMsg = new BattleClientProto.SCHelpGoDungoen_0x3321();
        _helpGetRewardMsg = new BattleClientProto.SCHelpGetRewardItem_0x3322();
        _finishPictureMsg=new BattleClientProto.CSFinishPicture_0x3138();
        _getAllItemsMsg = new BattleClientProto.CSGetAllItems_0x3132();
		_getAllPictureMsg = new BattleClientProto.CSGetAllPicture_0x3135();
		_getBagMsg = new BattleClientProto.CSGetBag_0x3141();
		_addItemToSuitcaseMsg = new BattleClientProto.CSSetBag_0x3142();
		_sendShoppingMsg = new BattleClientProto.CSShop_0x3143();
		_getAllShopInfoMsg = new BattleClientProto.CSGetAllShopInfo_0x3144();
		_colletMoleDouMsg = new BattleClientProto.CSColletMoleDou_0x3145();
        _bagData = new BagData();
		_suitcaseData = new SuitcaseData();
        _mallData = new MallData();
        _pictureDataList = new List<PictureData>();
        // GetInt returns the given default 0 when the key has never been saved.
        _noCheckCount_Item = PlayerPrefs.GetInt("NoCheckItemCount",0);
        _noCheckCount_Pic = PlayerPrefs.GetInt("NoCheckPicCount", 0);
    }
	
	public void Dispose()
    {
		RemoveEventListener();
	}

    /// <summary>
    /// Adds to the current counts, then sets both, so notifyNoCheckReward fires twice per call.
    /// Example: stored 2 items and 0 pictures, a call with (3, 1) gives 5 and 1.
    /// </summary>
    private void AddNoCheckRewardCount(int itemAdd,int picAdd)
    {
        var item = noCheckCount_Item + itemAdd;
        var pic = noCheckCount_Pic + picAdd;
        SetNoCheckCount_Item(item);
        SetNoCheckCount_Pic(pic);
    }

    /// <summary>
    /// Writes the field and PlayerPrefs, saves to disk at once, then notifies listeners with a null
    /// payload; passing 0 clears the count.
    /// </summary>
    public void SetNoCheckCount_Item(int itemCount)
    {
        _noCheckCount_Item = itemCount;
        PlayerPrefs.SetInt("NoCheckItemCount", _noCheckCount_Item);
        PlayerPrefs.Save();
        DispatchEvent("notifyNoCheckReward", null);
    }

    public void SetNoCheckCount_Pic(int picCount)
    {
        _noCheckCount_Pic = picCount;
        PlayerPrefs.SetInt("NoCheckPicCount", _noCheckCount_Pic);
        PlayerPrefs.Save();
        DispatchEvent("notifyNoCheckReward", null);
    }
	
	#region listener handler
	private void OnLoginSuccessTownServer(BaseEvent evt)
	{
		var scLogin = (BattleClientProto.SCLogin_0x3000)evt.EventObj;
		// Only flag 0 starts the initial item and picture requests; any other flag does nothing
		// here.
		if(scLogin.flag==0)
		{
			RequestAllItemsInfo();
            RequestAllPicture();
		}
	}
	
	private void ResponseErrorNotify(object obj)
	{	
		var response = obj as ClientProto.SCErrorNotify_0x0001;
		// The loading indicator is hidden for every error message, even when the cast fails and
		// nothing else happens.
		LoadingManager.Hide();
		if(response!=null)
		{
			//错误提示为171起始数值
			if(response.dwErrorCode >= 171)
				PopManager.ShowSimpleItem(LanguageConfig.GetText("UI_Error"+response.dwErrorCode),POP_TYPE.BOTTOM, 3f);
				
			Debug.Log("ErrorNotify --> cmd:" + response.cmd + ", dwErrorCode:" +response.dwErrorCode);
		}
		
	}
    
    /// <summary>
    /// Rebuilds the list from PixelUtil.PixelProfileList as a new instance, so anyone holding the
    /// old list from pictureDataList keeps a stale copy.
    /// </summary>
    public void RefreshPictureDataList()
    {
        _pictureDataList = new List<PictureData>();
        IList<PixelProfile> tmpList = PixelUtil.PixelProfileList;
       
        var tmpListCount = tmpList.Count;
         for (int i = 0; i < tmpListCount; i++)
         {
            BattleClientProto.pictureinfo pullData = new BattleClientProto.pictureinfo();
            PixelProfile profile = tmpList[i];
            pullData.uniqueid = (uint)profile.id;
            pullData.type = (uint)profile.typeID;
            // A finished profile maps to state 1 and an unfinished one to 0, the same convention
            // the server messages use.
            pullData.state = (uint)(profile.finish ? 1 : 0);
            _pictureDataList.Add(new PictureData(pullData));
         }
    }
	#endregion
	
	#region GO_HOME
	public void RequestGoHome()
	{
		SocketProtobufManager.Send(ProtoCMD.CLIENT_HELP_GO_HOME, _helpGoHomeMsg);
	}
	#endregion
	
	#region GO_DUNGEON
	public void RequestGoDungeon()
	{
		SocketProtobufManager.Send(ProtoCMD.CLIENT_HELP_GO_DUNGEON, _helpGoDungeonMsg);
	}
	#endregion
	
	#region GET_REWARD
	public void RequestGetRewardItem()
	{
		SocketProtobufManager.Send(ProtoCMD.CLIENT_HELP_REWARD_ITEM, _helpGetRewardMsg);
	}
	#endregion

    #region FINISH_PICTURE
    /// <summary>
    /// Mutates the shared message, so the id is overwritten on every call.
    /// </summary>
    public void RequestFinishPicture(int id)
    {
        _finishPictureMsg.uniqueid = (uint)id;
        SocketProtobufManager.Send(ProtoCMD.CLIENT_FINISH_PICTURE, _finishPictureMsg);
    }
    #endregion
	
	#region 物品信息相关
	public void RequestAllItemsInfo()
	{
		// Sends the current user id from UserModel; this runs after the town login, when that id
		// is set.
		_getAllItemsMsg.userid = UserModel.Ins.userId;
		SocketProtobufManager.Send(ProtoCMD.CLIENT_GET_ALL_ITEMS, _getAllItemsMsg);
	}
	
	private void ResponseAllItemsNotify(object obj)
	{
		var response = obj as BattleClientProto.SCGetAllItems_0x3132;
		// Replaces the bag contents wholesale; unlike ResponseSyncItemCount it dispatches no event
		// and does not hide the loading indicator.
		_bagData.Reset(response);
	}
	
	private void ResponseSyncItemCount(object obj)
	{
		var response = obj as BattleClientProto.SCSyncItemCount_0x3133;
		// Updates one item's count from a server push, then notifies listeners and hides any
		// loading indicator.
		_bagData.SetItemCount((int)response.itemid, (int)response.count);
		DispatchEvent("notifyAllItemsInfo", null);
		LoadingManager.Hide();
	}
	#endregion
	
	#region 图片信息相关
	public void RequestAllPicture()
	{
		_getAllPictureMsg.userid = UserModel.Ins.userId;
		SocketProtobufManager.Send(ProtoCMD.CLIENT_GET_ALL_PICTURE, _getAllPictureMsg);
	}

	/// <summary>
	/// Merges the server picture list into local profiles in three passes. First it creates
	/// profiles for server ids unknown locally. Next, when the counts differ, it deletes local
	/// profiles missing from the server list. Last, after saving, it downloads pixel data where
	/// needed and reports local completions the server lacks. The list is rebuilt at the end.
	/// </summary>
	private void ResponseAllPicture(object obj)
	{
		var response = obj as BattleClientProto.SCGetAllPicture_0x3135;
        
		var pictureList = response.pictures;
        Debug.Log("all pictures " + pictureList.Count);
		//Pull负责写入图片数据
        IList<PixelProfile> tmpList = PixelUtil.PixelProfileList;
		for(int i=0,imax=pictureList.Count; i<imax; i++)
		{
			var pullData = pictureList[i];
			var picId = (int)pullData.uniqueid;
			// Existing profiles keep their local finish flag here, which the last pass compares
			// against the server state.
			if(!PixelUtil.ExistProfile(picId))
			{
                PixelUtil.ModifyProfile(picId, (int)pullData.type, pullData.state != 0);
			}
		}

        // Re-read after the additions so the count comparison includes the newly created profiles.
        tmpList = PixelUtil.PixelProfileList;

        // The pruning pass runs only on a count mismatch. Example: the server lists ids 1 and 2
        // while local holds 1, 2 and 5, so id 5 is collected and deleted.
        if(tmpList.Count != pictureList.Count)
        {
            //删除本地多余数据
            var tmpIdList = new List<int>();
            var tmpListCount = tmpList.Count;
            var pullDataListCount = pictureList.Count;
            // Ids are collected first and deleted afterwards so the profile list is not changed
            // while it is being scanned.
            for (int i = 0; i < tmpListCount; i++)
            {
                bool isRecordExist = false;
                for (int j = 0; j < pullDataListCount; j++)
                {
                    var pullData = pictureList[j];
                    var picId = (int)pullData.uniqueid;
                    if (picId==tmpList[i].id)
                    {
                        isRecordExist = true;
                        break;
                    }
                }
                if (!isRecordExist)
                {
                    tmpIdList.Add(tmpList[i].id);
                }
            }
            var tmpIdListCount = tmpIdList.Count;
            for (int j = 0; j < tmpIdListCount; j++)
            {
                PixelUtil.DeleteProfile(tmpIdList[j]);
            }
        }


        PixelUtil.SaveProfile();

        
		for(int i=0,imax=pictureList.Count; i<imax; i++)
		{
			var pullData = pictureList[i];
			var picId = (int)pullData.uniqueid;
            var completeState = (pullData.state != 0);
            // && binds tighter than ||, so pixel data is reloaded either when the server says
            // finished but the local profile is not, or when no local pixel data exists.
            if (completeState && PixelUtil.GetProfile(picId).finish==false || PixelUtil.GetLocalData(picId) == null)
			{
                PixelUtil.LoadLocalPixel(picId);
                PixelUtil.SaveLocalPixel(picId);
			}
			//服务器暂未保存图片状态 || 与服务器共用一套id时的临时解决方案
			if (!completeState)
			{
                // Pushes a local completion back to the server with one CLIENT_FINISH_PICTURE send
                // per such picture.
                if (PixelUtil.GetProfile(picId).finish)
				{
					RequestFinishPicture(picId);
				}
			}
		}
		
		//刷新数据
		RefreshPictureDataList();
	}
	
	private void ResponseAddPicture(object obj)
	{
		var response = obj as BattleClientProto.SCAddPictuer_0x3136;
		//Push负责重新下载
		//足够的LocalIdGiver保证了id不会与本地序号冲突
        Debug.Log("add picture");
        // Writes the pushed profile and saves it before loading its pixel data, then rebuilds the
        // list so the notifyAllPicture listeners see the new picture.
        PixelUtil.ModifyProfile((int)response.uniqueid, (int)response.type, response.state != 0);
        PixelUtil.SaveProfile();
        PixelUtil.LoadLocalPixel((int)response.uniqueid);
        PixelUtil.SaveLocalPixel((int)response.uniqueid);
        RefreshPictureDataList();
        DispatchEvent("notifyAllPicture", null);
	}
	#endregion
	
	#region 背包旅行箱相关
	public void RequestSuitcaseInfo()
	{
		SocketProtobufManager.Send(ProtoCMD.CLIENT_GET_BAG_INFO, _getBagMsg);
		// Indicator loops until ResponseSuitcaseInfoNotify or ResponseErrorNotify hides it.
		LoadingManager.ShowLoadingItem(0.8f, -1, Ease.Linear, LoopType.Incremental);
	}
	
	private void ResponseSuitcaseInfoNotify(object obj)
	{
		var response = obj as BattleClientProto.SYNCBag_0x3141;
		_suitcaseData.Reset(response);
		DispatchEvent("notifySuitcaseInfo", _suitcaseData);
		LoadingManager.Hide();
	}
	
	/// <summary>
	/// Needs at least four ids in a fixed order: food, then litem, nitem1 and nitem2, logged as
	/// blessing, left prop and right prop. A shorter array throws before anything is sent.
	/// </summary>
	public void RequestAddItemToSuitcase(int[] itemIdArr)
	{

		_addItemToSuitcaseMsg.food1 = (uint)itemIdArr[0];
		_addItemToSuitcaseMsg.litem = (uint)itemIdArr[1];
		_addItemToSuitcaseMsg.nitem1 = (uint)itemIdArr[2];
		_addItemToSuitcaseMsg.nitem2 = (uint)itemIdArr[3];

		SocketProtobufManager.Send(ProtoCMD.CLIENT_SET_BAG_INFO, _addItemToSuitcaseMsg);
        LoadingManager.ShowLoadingItem(0.8f, -1, Ease.Linear, LoopType.Incremental);
		Debug.Log(string.Format("添加物品到旅行箱 --> foodId:{0},blessingId:{1},leftPropId:{2},rightPropId:{3}",
		itemIdArr[0],itemIdArr[1],itemIdArr[2],itemIdArr[3]));
	}
	#endregion
	
	#region 商店相关
	public void RequestShopping(uint shopId)
	{
		// The shop id is sent in the message's itemid field.
		_sendShoppingMsg.itemid = shopId;
		SocketProtobufManager.Send(ProtoCMD.CLINET_SHOP_CMD, _sendShoppingMsg);
		LoadingManager.ShowLoadingItem(0.8f, -1, Ease.Linear, LoopType.Incremental);
	}
	
	private void ResponseShoppingResult(object obj)
	{
		var response = obj as BattleClientProto.SCShop_0x3143;
		// The event, carrying the server's ret value, fires only when the cast succeeds, but the
		// loading indicator is hidden either way.
		if(response!=null)
		{
            DispatchEvent("notifyShoppingResultInfo", response.ret);
		}
		LoadingManager.Hide();
	}
	
	public void RequestAllShopInfo()
	{
		SocketProtobufManager.Send(ProtoCMD.CLIENT_GET_SHOP_INFO_CMD, _getAllShopInfoMsg);
		LoadingManager.ShowLoadingItem(0.8f, -1, Ease.Linear, LoopType.Incremental);
	}
	
	private void ResponseAllShopInfo(object obj)
	{
		var response = obj as BattleClientProto.SCGetAllShopInfo_0x3144;
		// Rebuilds the mall data from the full list, then passes the same MallData instance to
		// listeners.
		_mallData.Reset(response);
		DispatchEvent("notifyAllShopInfo", _mallData);
		LoadingManager.Hide();
	}
	#endregion
	
	#region 购物返回相关
	public void RequestColletMoleDou()
	{
		SocketProtobufManager.Send(ProtoCMD.CLIENT_COLLECT_MOLE_DOU_CMD, _colletMoleDouMsg);
		LoadingManager.ShowLoadingItem(0.8f, -1, Ease.Linear, LoopType.Incremental);
	}
	
	/// <summary>
	/// Ignores the payload and only dispatches notifyColletMoleDou.
	/// </summary>
	private void ResponseColletMoleDou(object obj)
	{
		DispatchEvent("notifyColletMoleDou", null);
	}
	
	private void ResponseSycnShopNotify(object obj)
	{
		var response = obj as BattleClientProto.SCSyncShopCount_0x3148;
		if(response!=null)
		{
			// A sync for a shop id with no ShopConfig entry is dropped without updating the mall
			// or notifying.
			var def = ShopConfig.GetDef((int)response.shopid);
			if(def!=null)
			{
				_mallData.Replace(response);
				DispatchEvent("notifySycnShopInfo", _mallData);
			}
		}
	}
    #endregion

    private void ResponseNotifyRewardInfo(object obj)
    {
        var response = obj as ClientProto.SCNotifyRewardItem_0x3310;
        // Opens the reward panel with the raw message, then adds its item and picture counts to
        // the persisted unchecked counters.
        PixelRoot.GetInstance().ActiveDialog(ModuleType.REWARD_PANEL, obj);
        AddNoCheckRewardCount(response.items.Count, response.pictures.Count);
    }
	
	#region add or remove listener
	
	/// <summary>
	/// Each command id is paired with one handler; RemoveEventListener must list the same pairs so
	/// Dispose detaches everything.
	/// </summary>
	void AddEventListener()
	{
		//登录成功Town服，自动请求初始化数据
		
		SingletonBase<LoginModel>.Ins.AddEventListener("loginSuccess_TownServer", OnLoginSuccessTownServer);
		SocketProtobufManager.AddCmdListener<ClientProto.SCErrorNotify_0x0001>(ProtoCMD.CLIENT_ERROR_NOTIFY_CMD, ResponseErrorNotify);
        SocketProtobufManager.AddCmdListener<BattleClientProto.SCGetAllItems_0x3132>(ProtoCMD.CLIENT_GET_ALL_ITEMS, ResponseAllItemsNotify);
        SocketProtobufManager.AddCmdListener<BattleClientProto.SCSyncItemCount_0x3133>(ProtoCMD.CLIENT_UPDATE_ITEM, ResponseSyncItemCount);
        SocketProtobufManager.AddCmdListener<BattleClientProto.SCGetAllPicture_0x3135>(ProtoCMD.CLIENT_GET_ALL_PICTURE, ResponseAllPicture);
        SocketProtobufManager.AddCmdListener<BattleClientProto.SCAddPictuer_0x3136>(ProtoCMD.CLIENT_ADD_PICTURE, ResponseAddPicture);
        SocketProtobufManager.AddCmdListener<BattleClientProto.SYNCBag_0x3141>(ProtoCMD.CLIENT_GET_BAG_INFO, ResponseSuitcaseInfoNotify);
        SocketProtobufManager.AddCmdListener<BattleClientProto.SCShop_0x3143>(ProtoCMD.CLINET_SHOP_CMD, ResponseShoppingResult);
        SocketProtobufManager.AddCmdListener<BattleClientProto.SCGetAllShopInfo_0x3144>(ProtoCMD.CLIENT_GET_SHOP_INFO_CMD, ResponseAllShopInfo);
        SocketProtobufManager.AddCmdListener<BattleClientProto.CSColletMoleDou_0x3145>(ProtoCMD.CLIENT_COLLECT_MOLE_DOU_CMD, ResponseColletMoleDou);
		SocketProtobufManager.AddCmdListener<BattleClientProto.SCSyncShopCount_0x3148>(ProtoCMD.CLIENT_SYCN_SHOP_CMD, ResponseSycnShopNotify);
        SocketProtobufManager.AddCmdListener<ClientProto.SCNotifyRewardItem_0x3310>(ProtoCMD.CLIENT_NOTIFY_REWARD_INFO, ResponseNotifyRewardInfo);
	}
	
	void RemoveEventListener()
	{
		SingletonBase<LoginModel>.Ins.RemoveEventListener("loginSuccess_TownServer", OnLoginSuccessTownServer);
		SocketProtobufManager.RemoveCmdListener(ProtoCMD.CLIENT_ERROR_NOTIFY_CMD, ResponseErrorNotify);
        SocketProtobufManager.RemoveCmdListener(ProtoCMD.CLIENT_GET_ALL_ITEMS, ResponseAllItemsNotify);
        SocketProtobufManager.RemoveCmdListener(ProtoCMD.CLIENT_UPDATE_ITEM, ResponseSyncItemCount);
        SocketProtobufManager.RemoveCmdListener(ProtoCMD.CLIENT_GET_ALL_PICTURE, ResponseAllPicture);
        SocketProtobufManager.RemoveCmdListener(ProtoCMD.CLIENT_ADD_PICTURE, ResponseAddPicture);
        SocketProtobufManager.RemoveCmdListener(ProtoCMD.CLIENT_GET_BAG_INFO, ResponseSuitcaseInfoNotify);
        SocketProtobufManager.RemoveCmdListener(ProtoCMD.CLINET_SHOP_CMD, ResponseShoppingResult);
        SocketProtobufManager.RemoveCmdListener(ProtoCMD.CLIENT_GET_SHOP_INFO_CMD, ResponseAllShopInfo);
        SocketProtobufManager.RemoveCmdListener(ProtoCMD.CLIENT_COLLECT_MOLE_DOU_CMD, ResponseColletMoleDou);
		SocketProtobufManager.RemoveCmdListener(ProtoCMD.CLIENT_SYCN_SHOP_CMD, ResponseSycnShopNotify);
        SocketProtobufManager.RemoveCmdListener(ProtoCMD.CLIENT_NOTIFY_REWARD_INFO, ResponseNotifyRewardInfo);

	}
	#endregion
	#region Get Set
    /// <summary>
    /// Returns the live object, so callers see later Reset and SetItemCount changes.
    /// </summary>
    public BagData bagData
    {
		get{ return _bagData;}
	}
	
	public SuitcaseData suitcaseData
	{
		get{return _suitcaseData;}
	}

    /// <summary>
    /// Returns whichever list instance is current; RefreshPictureDataList replaces it.
    /// </summary>
    public List<PictureData> pictureDataList
	{
        get{ return _pictureDataList;}
	}

    public int noCheckCount_Item
    {
        get{ return _noCheckCount_Item;}
    }

    public int noCheckCount_Pic
    {
        get{ return _noCheckCount_Pic;}
    }
    #endregion
}
