// Stand-in for the Unity engine: EventSystems (EventSystem.current, pointer events, handler interfaces, ExecuteEvents).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems;

public abstract class UIBehaviour : MonoBehaviour
{
	protected virtual void Awake() { }
	protected virtual void OnEnable() { }
	protected virtual void Start() { }
	protected virtual void OnDisable() { }
	protected virtual void OnDestroy() { }
	public virtual bool IsActive() => isActiveAndEnabled;
}

// Always there, without a GameObject.
public class EventSystem : UIBehaviour
{
	public static EventSystem current { get; } = new EventSystem();
	public bool pointerOverUI;

	/// <summary>
	/// Both overloads return the pointerOverUI flag, whatever the pointer, unlike Unity, which
	/// raycasts the UI for the pointer.
	/// </summary>
	public bool IsPointerOverGameObject() => pointerOverUI;
	public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;
}

public class BaseEventData
{
	/// <summary>
	/// The event system argument is not kept, unlike Unity's BaseEventData.
	/// </summary>
	public BaseEventData(EventSystem eventSystem) { }
}

public class PointerEventData : BaseEventData
{
	public Vector2 position, delta;

	public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
}

public interface IEventSystemHandler { }
public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

public static class ExecuteEvents
{
	public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

	public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, e) => h.OnPointerClick((PointerEventData)e);
	public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, e) => h.OnBeginDrag((PointerEventData)e);
	public static EventFunction<IDragHandler> dragHandler { get; } = (h, e) => h.OnDrag((PointerEventData)e);
	public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, e) => h.OnEndDrag((PointerEventData)e);

	// Every component on target that implements T (behaviours only when active and enabled) gets the event.
	public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
	{
		List<Component> handlers = Handlers<T>(target);
		foreach (Component c in handlers)
		{
			try
			{
				functor((T)(object)c, eventData);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}
		return handlers.Count > 0;
	}

	// Sends to the first object from root up the parents that has a handler; returns it (or null).
	public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
	{
		GameObject go = GetEventHandler<T>(root);
		if (go != null)
			Execute(go, eventData, callbackFunction);
		return go;
	}

	public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
	{
		for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
		{
			if (Handlers<T>(t.gameObject).Count > 0)
				return t.gameObject;
		}
		return null;
	}

	private static List<Component> Handlers<T>(GameObject go)
	{
		var list = new List<Component>();
		if (go == null)
			return list;
		foreach (Component c in go.m_Comps.ToArray())
		{
			if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))
				list.Add(c);
		}
		return list;
	}
}
