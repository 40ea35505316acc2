/*
 * Drives the town scene view: Awake publishes the static instance, finds the camera, town image,
 * home button, bean pile with its three icons and mail icon, and wires click handlers. Home
 * switches to the home scene and bean requests a collection, each with a sound. The bean pile's
 * look follows UserModel's score through USER_MOLEORECHANGED. The whole object is shown or hidden
 * on scenePanelShow and scenePanelHide. beanUIPos maps the bean's position from the town camera
 * into UI canvas space. OnDestroy clears the instance and detaches the handlers.
 */
using LibraEx.UnityComponents;
using UnityEngine;
using UnityEngine.UI;

public class TownPanel : MonoBehaviour
{
    public static TownPanel instance;

    private Transform _mainUI;
    private Camera _camera;
    private RectTransform _townTrans;
    private Transform _homeBtnTrans;
    private Transform _beanTrans;
    private Transform[] _beanIconArr;
    private Transform _mailTrans;

    private EventTriggerDragListener _townListener;
    private EventTriggerClickListener _homeBtnListener;
    private EventTriggerClickListener _beanListener;
    private EventTriggerClickListener _mailListener;

    private bool _isMouseDrag;
    private Vector3 _screenPos = Vector3.zero;
    private Vector3 _offset;
    private float _boundX;
    private Vector3 _vec3Temp;
    private Vector3 _currentScreenSpace = Vector3.zero;
    #region 上下文方法

    private void Awake()
    {
        instance = this;
        _mainUI = transform;
        _camera = _mainUI.Find("Camera").GetComponent<Camera>();
        _townTrans = _mainUI.Find("TownImage") as RectTransform;
        _homeBtnTrans = _townTrans.Find("HomeBtn");
        _beanTrans = _townTrans.Find("Bean");
        // Children are named Bean_1 to Bean_3, so slot i looks up "Bean_" + (i + 1).
        _beanIconArr = new Transform[3];

        for (int i = 0; i < _beanIconArr.Length; i++)
        {
            _beanIconArr[i] = _beanTrans.Find("Bean_" + (i + 1));
        }
        _mailTrans = _townTrans.Find("Mail");

        _townListener = EventTriggerListener.GetDragEvent(_townTrans.gameObject);
        _homeBtnListener = EventTriggerListener.GetClickEvent(_homeBtnTrans.gameObject);
        _beanListener = EventTriggerListener.GetClickEvent(_beanTrans.gameObject);
        _mailListener = EventTriggerListener.GetClickEvent(_mailTrans.gameObject);

        InitData();
        AddEventListener();
    }

    private void OnDestroy()
    {
        instance = null;
        RemoveEventListener();
    }

    #endregion

    #region 自定义方法

    private void InitData()
    {
        _mailTrans.SetActiveByScale(false);

        // Passing null is fine because the handler never reads evt; this sets the bean display
        // before any change event fires.
        OnMoleOreChanged(null);
    }
    #endregion

    #region 事件处理

    private void OnHome(GameObject obj)
    {
        PixelRoot.GetInstance().GotoScene(SceneType.Home);
        GameSoundManager.Ins.PlaySound(209);
    }

    private void OnBean(GameObject obj)
    {
        GameModel.Ins.RequestColletMoleDou();
        GameSoundManager.Ins.PlaySound(201);
    }

    private void OnMail(GameObject obj)
    {
        
    }

    private void OnMoleOreChanged(BaseEvent evt)
    {
        // A score of zero or less hides the entire bean pile.
        if (UserModel.Ins.score <= 0)
        {
            _beanTrans.SetActiveByScale(false);
            return;
        }
        _beanTrans.SetActiveByScale(true);

        int index;
        // Picks one icon by score, e.g. 8 gives icon 0, 9 to 15 give icon 1, and 16 or more give
        // icon 2; the loop below leaves exactly that one visible.
        if (UserModel.Ins.score <= 8)
        {
            index = 0;
        }
        else if (UserModel.Ins.score <= 15)
        {
            index = 1;
        }
        else
        {
            index = 2;
        }
        for (int i = 0; i < _beanIconArr.Length; i++)
        {
            _beanIconArr[i].SetActiveByScale(i == index);
        }
    }

    private void OnScenePanelShow(BaseEvent evt)
    {
        // Deactivating the GameObject does not remove the model listeners, which is how a hidden
        // panel still receives scenePanelShow.
        gameObject.SetActive(true);
    }

    private void OnScenePanelHide(BaseEvent evt)
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region 事件监听

    private void AddEventListener()
    {
        _homeBtnListener.onClick += OnHome;
        _beanListener.onClick += OnBean;
        _mailListener.onClick += OnMail;
        
        UserModel.Ins.AddEventListener(UserEvent.USER_MOLEORECHANGED, OnMoleOreChanged);

        GameModel.Ins.AddEventListener("scenePanelShow", OnScenePanelShow);
        GameModel.Ins.AddEventListener("scenePanelHide", OnScenePanelHide);
        
    }

    private void RemoveEventListener()
    {
        _homeBtnListener.onClick -= OnHome;
        _beanListener.onClick -= OnBean;
        _mailListener.onClick -= OnMail;
        
        UserModel.Ins.RemoveEventListener(UserEvent.USER_MOLEORECHANGED, OnMoleOreChanged);

        GameModel.Ins.RemoveEventListener("scenePanelShow", OnScenePanelShow);
        GameModel.Ins.RemoveEventListener("scenePanelHide", OnScenePanelHide);
        
    }

    #endregion

    #region 属性

    public Vector3 beanUIPos
    {
        get
        {
            // Storing the screen point in a Vector2 drops its depth, so the UI camera converts it
            // with z = 0.
            Vector2 bean_Vec2 = _camera.WorldToScreenPoint(_beanTrans.position);
            return LayerManager.uiCanvas.worldCamera.ScreenToWorldPoint(bean_Vec2);
        }
    }

    #endregion
}
