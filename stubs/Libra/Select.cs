// Stand-in for the Libra framework: the global UI selection helpers (dispatcher, handler, selectable base).
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public interface UISelectHandler
{
    void SetSelect(bool select);
}

public class UISelectDispatcher : MonoBehaviour
{
    public event Action<UISelectHandler> SelectAction;

    private bool m_RepeatClick;
    private UISelectHandler m_Current;

    public void SetRepeatClick(bool repeat) => m_RepeatClick = repeat;

    // A click on the current selection passes only with repeat click on; null clears the selection.
    public void OnSelect(UISelectHandler handler)
    {
        if (handler != null && handler == m_Current && !m_RepeatClick)
            return;
        if (handler != m_Current)
        {
            if (m_Current != null && !(m_Current is UnityEngine.Object o && o == null))
                m_Current.SetSelect(false);
            m_Current = handler;
        }
        if (handler != null)
            handler.SetSelect(true);
        SelectAction?.Invoke(handler);
    }
}

public class UISelectBase : MonoBehaviour, UISelectHandler, IPointerClickHandler
{
    public object data;
    private UISelectDispatcher m_Dispatcher;

    public void SetData(object obj) => data = obj;
    public void RegisterDispatcher(UISelectDispatcher dispatcher) => m_Dispatcher = dispatcher;

    // Shows or hides a child named "Selected" by scale, if there is one.
    public void SetSelect(bool select)
    {
        Transform t = transform.Find("Selected");
        if (t != null)
            t.SetActiveByScale(select);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_Dispatcher != null)
            m_Dispatcher.OnSelect(this);
    }
}
