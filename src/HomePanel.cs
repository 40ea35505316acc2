/*
 * Home scene view that places an actor model in the home image and has a town button that switches
 * to the town scene. It also shows or hides itself on the game model's scene panel events. Awake
 * looks up the scene objects, builds the actor, then subscribes to events; OnDestroy returns the
 * actor to the resource loader and unsubscribes. The actor's visibility follows the mole model's
 * state.
 */
using UnityEngine;
using LibraEx.UnityComponents;
using System.Collections.Generic;

public class HomePanel : MonoBehaviour 
{
	private Transform _mainUI;

	private Camera _camera;
	private RectTransform _homeTrans;

	private Transform _townBtnTrans;

	private Transform _actorContainerTrans;

	private EventTriggerDragListener _homeListener;
	private EventTriggerClickListener _townBtnListener;

	private bool _isMouseDrag;
	private Vector3 _screenPos;
	private Vector3 _currentScreenSpace = Vector3.zero;
	private Vector3 _offset;
	// 可滑动的边界
	private float _boundX;
	private Vector3 _vec3Temp;

	private Actor2D _actor;
	private Transform _actorTrans;


	private void Awake()
	{
		_mainUI = transform;

		_camera = _mainUI.Find("Camera").GetComponent<Camera>();

		_homeTrans = _mainUI.Find("HomeImage") as RectTransform;

		_townBtnTrans = _homeTrans.Find("TownBtn");

		_actorContainerTrans = _homeTrans.Find("ActorContainer");

		_homeListener = EventTriggerListener.GetDragEvent(_homeTrans.gameObject);
		_townBtnListener = EventTriggerListener.GetClickEvent(_townBtnTrans.gameObject);

		InitData();

		InitModel();

		AddEventListener();

	}

	private void OnDestroy()
	{
		// 回收模型
		Libra.Util.ResourcesLoad.CollectObj(_actor.gameObject);

		RemoveEventListener();
	}

	private void InitData()
	{

	}

	private void InitModel()
	{
		// The actor is built from the model path Actor/1001, the same ID used below to look up its
		// animations.
		GameObject unitObj = Libra.Util.ResourcesLoad.ConstructObj(AssetPathUtil.GetModel(string.Format("{0}/{1}", "Actor", "1001")));
		_actorTrans = unitObj.transform;
		_actorTrans.SetParent(_actorContainerTrans);
		_actorTrans.localPosition = Vector3.zero;
		_actorTrans.localRotation = Quaternion.identity;
		_actorTrans.localScale = Vector3.one;

		// Adds Actor2D when the prefab lacks it, so PlayAni below has a component to call.
		_actor = unitObj.GetComponent<Actor2D>();
		if (_actor == null)
		{
			_actor = unitObj.AddComponent<Actor2D>();
		}
		List<UnitAniData> aniDataList = UnitConfig.GetAniData(1001);
		if (aniDataList != null && aniDataList.Count > 0)
		{
			// Random.Range with int bounds excludes the upper bound, so any entry from 0 to
			// Count-1 can be picked. The container is then moved to that entry's posX and posY.
			UnitAniData aniData = aniDataList[UnityEngine.Random.Range(0, aniDataList.Count)];
			_actor.PlayAni(aniData.aniName);
			TransUtils.SetLocalXY(_actorContainerTrans, aniData.posX, aniData.posY);
		}
		// Applies the current mole state once, because the state-change listener is only added
		// afterwards in Awake.
		OnMoleStateChanged(null);
	}

	// 调至城镇按钮
	private void OnTown(GameObject obj)
	{
		PixelRoot.GetInstance().GotoScene(SceneType.Town);
		SingletonBase<GameSoundManager>.Ins.PlaySound(209, "0");
	}

	private void OnMoleStateChanged(BaseEvent evt)
	{
		// NONE shows the actor and GO_HOME and FINISH hide it; any other state leaves its
		// visibility unchanged.
		switch (SingletonBase<MoleModel>.Ins.state)
		{
			case (uint)State.NONE:
				TransUtils.SetActiveByScale(_actor.transform, true);
				break;
			case (uint)State.GO_HOME:
			case (uint)State.FINISH:
				TransUtils.SetActiveByScale(_actor.transform, false);
				break;
		}
	}

	private void OnScenePanelShow(BaseEvent evt)
	{
		gameObject.SetActive(true);
	}

	private void OnScenePanelHide(BaseEvent evt)
	{
		gameObject.SetActive(false);
	}

	// 添加事件
	private void AddEventListener()
	{
		_townBtnListener.onClick += OnTown;

		SingletonBase<MoleModel>.Ins.AddEventListener(MoleEvent.MOLE_STATE_CHANGED, OnMoleStateChanged);

		SingletonBase<GameModel>.Ins.AddEventListener("scenePanelShow", OnScenePanelShow);
		SingletonBase<GameModel>.Ins.AddEventListener("scenePanelHide", OnScenePanelHide);
	}

	// 移除事件监听函数
	private void RemoveEventListener()
	{
		_townBtnListener.onClick -= OnTown;

		SingletonBase<MoleModel>.Ins.RemoveEventListener(MoleEvent.MOLE_STATE_CHANGED, OnMoleStateChanged);

		SingletonBase<GameModel>.Ins.RemoveEventListener("scenePanelShow", OnScenePanelShow);
		SingletonBase<GameModel>.Ins.RemoveEventListener("scenePanelHide", OnScenePanelHide);
	}
}
