using LibraEx.UnityComponents;
using Libra.Runtime.MVC;
using Libra.Util;
using UnityEngine;

/// <summary>
/// 指引命令: one step of a tutorial; Update runs it and returns true once it is done
/// </summary>
public class PixelTutorialCommand
{
    /// <summary>
    /// Finds the widget a Click step waits on (null while it does not exist)
    /// </summary>
    public delegate GameObject GetWidgetObject();

    public enum CommmandType
    {
        WaitForScreenFadeOut,   // ()
        SetScreenSlide,         // (bool toLeft, bool toRight): which ways the scene image may move
        PopTips,                // (string text, MessageBgType bg)
        LoadUI,                 // (string path)
        DestroyUI,              // (string name)
        WaitForScreenSlide,     // (float x, bool toRight): image moved right (x >= it) or left (x <= it)
        Click,                  // (bool inScene, bool waitForWidget, GetWidgetObject get)
        WaitForUI,              // (string path under the UI layer)
    }

    public readonly CommmandType type;
    private readonly object[] _args;
    private bool _started;
    private bool _clicked;
    private GameObject _view;
    private EventTriggerListener _listener;

    public PixelTutorialCommand(CommmandType type, params object[] args)
    {
        this.type = type;
        _args = args;
    }

    /// <summary>
    /// Called each frame while this step is current
    /// </summary>
    public bool Update()
    {
        bool first = !_started;
        _started = true;
        switch (type)
        {
            case CommmandType.WaitForScreenFadeOut:
                return !LIBUnitySceneModule.isFading;
            case CommmandType.SetScreenSlide:
                SetSlide((bool)_args[0], (bool)_args[1]);
                return true;
            case CommmandType.PopTips:
                if (first)
                {
                    _view = PopManager.ShowTips((string)_args[0], (MessageBgType)_args[1]);
                }
                return _view == null;
            case CommmandType.LoadUI:
                string path = (string)_args[0];
                GameObject ui = ResourcesLoad.ConstructObj(path);
                ui.name = path.Substring(path.LastIndexOf('/') + 1);
                ui.transform.SetParent(LayerManager.uiLayer, false);
                return true;
            case CommmandType.DestroyUI:
                Transform old = LayerManager.uiLayer.Find((string)_args[0]);
                if (old != null)
                {
                    ResourcesLoad.CollectObj(old.gameObject);
                }
                return true;
            case CommmandType.WaitForScreenSlide:
                HorizontalDragScript image = Object.FindObjectOfType<HorizontalDragScript>();
                if (image == null)
                {
                    return false;
                }
                float x = image.posX;
                return (bool)_args[1] ? x >= (float)_args[0] : x <= (float)_args[0];
            case CommmandType.Click:
                return UpdateClick();
            case CommmandType.WaitForUI:
                Transform t = LayerManager.uiLayer.Find((string)_args[0]);
                if (t == null)
                {
                    t = LayerManager.uiLayer.Find(_args[0] + "(Clone)");
                }
                return t != null && t.gameObject.activeInHierarchy;
        }
        return true;
    }

    // A locked side is done by narrowing the drag bounds to the current x; the scene's own
    // bounds are kept to give back.
    private static HorizontalDragScript s_Drag;
    private static float s_MinX;
    private static float s_MaxX;

    private static void SetSlide(bool toLeft, bool toRight)
    {
        HorizontalDragScript drag = Object.FindObjectOfType<HorizontalDragScript>();
        if (drag == null)
        {
            return;
        }
        if (drag != s_Drag)
        {
            s_Drag = drag;
            s_MinX = drag.minX;
            s_MaxX = drag.maxX;
        }
        drag.minX = toLeft ? s_MinX : drag.posX;
        drag.maxX = toRight ? s_MaxX : drag.posX;
    }

    // The widget may appear only after an earlier step, so it is looked up until found; the
    // listener is hooked again each frame because game code assigns onClick with "=".
    private bool UpdateClick()
    {
        if (_clicked)
        {
            if (_listener != null)
            {
                _listener.onClick -= OnClick;
            }
            return true;
        }
        if (_listener == null)
        {
            GameObject go = ((GetWidgetObject)_args[2])();
            if (go == null)
            {
                return false;
            }
            _listener = EventTriggerListener.Get(go);
        }
        _listener.onClick -= OnClick;
        _listener.onClick += OnClick;
        return false;
    }

    private void OnClick(GameObject go)
    {
        _clicked = true;
    }
}
