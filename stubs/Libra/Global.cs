// Stand-in for the Libra framework: global helpers (events, singletons, transform utils, pointer listeners).
using System;
using System.Collections.Generic;
using LibraEx.UnityComponents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseEvent
{
    public string EventType;
    public object EventObj;
}

// Listeners by event name, called in the order they were added.
internal class EventListeners<T>
{
    private readonly Dictionary<string, List<Action<T>>> m_Dic = new Dictionary<string, List<Action<T>>>();

    public void Add(string type, Action<T> l)
    {
        if (!m_Dic.TryGetValue(type, out var list))
            m_Dic[type] = list = new List<Action<T>>();
        list.Add(l);
    }

    public void Remove(string type, Action<T> l)
    {
        if (m_Dic.TryGetValue(type, out var list))
            list.Remove(l);
    }

    public void Invoke(string type, T arg)
    {
        if (m_Dic.TryGetValue(type, out var list))
        {
            foreach (var l in list.ToArray())
                l(arg);
        }
    }

    public void Clear() => m_Dic.Clear();
}

public class SingletonBase<T> where T : class, new()
{
    private static T s_Ins;
    private readonly EventListeners<BaseEvent> m_Listeners = new EventListeners<BaseEvent>();

    public static T Ins
    {
        get
        {
            if (s_Ins == null)
                s_Ins = new T();
            return s_Ins;
        }
    }

    public static void ResetIns() => s_Ins = null;

    public void AddEventListener(string type, Action<BaseEvent> l) => m_Listeners.Add(type, l);
    public void RemoveEventListener(string type, Action<BaseEvent> l) => m_Listeners.Remove(type, l);
    public void DispatchEvent(string type, object obj = null) => m_Listeners.Invoke(type, new BaseEvent { EventType = type, EventObj = obj });
}

public static class TransUtils
{
    public static void SetActiveByScale(this Transform t, bool active, float scale = 1f)
    {
        t.localScale = active ? Vector3.one * scale : Vector3.zero;
    }

    public static void SetLocalXY(this Transform t, float x, float y)
    {
        t.localPosition = new Vector3(x, y, t.localPosition.z);
    }

    public static void SetImage(this Image img, string icon) => Libra.Util.PNGs.SetImage(img, icon);
}

public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    public Action<GameObject> onClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
            onClick(gameObject);
    }

    public static EventTriggerListener Get(GameObject go) => GetOrAdd<EventTriggerListener>(go);
    public static EventTriggerClickListener GetClickEvent(GameObject go) => GetOrAdd<EventTriggerClickListener>(go);
    public static EventTriggerDragListener GetDragEvent(GameObject go) => GetOrAdd<EventTriggerDragListener>(go);

    private static C GetOrAdd<C>(GameObject go) where C : Component
    {
        C c = go.GetComponent<C>();
        return c != null ? c : go.AddComponent<C>();
    }
}
