// Stand-in for the Libra framework: LibraEx.UnityComponents (pointer listeners, drag, layouts, icons, tabs, page snap).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LibraEx.UnityComponents
{
    public class EventTriggerClickListener : MonoBehaviour, IPointerClickHandler
    {
        public Action<GameObject> onClick;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
                onClick(gameObject);
        }
    }

    public class EventTriggerDragListener : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public Action<GameObject, PointerEventData> onBeginDrag, onDrag, onEndDrag;

        public void OnBeginDrag(PointerEventData eventData) { onBeginDrag?.Invoke(gameObject, eventData); }
        public void OnDrag(PointerEventData eventData) { onDrag?.Invoke(gameObject, eventData); }
        public void OnEndDrag(PointerEventData eventData) { onEndDrag?.Invoke(gameObject, eventData); }
    }

    // Drags its object sideways within [minX, maxX] while enabled.
    public class HorizontalDragScript : MonoBehaviour, IDragHandler
    {
        public float minX = -1000f;
        public float maxX = 1000f;

        public float posX => transform.localPosition.x;

        public void OnDrag(PointerEventData eventData)
        {
            if (!enabled)
                return;
            Vector3 p = transform.localPosition;
            p.x = Mathf.Clamp(p.x + eventData.delta.x, minX, maxX);
            transform.localPosition = p;
        }
    }

    // Clones its template as new children, named NAME_0, NAME_1...
    public class LayoutGroupUGUI : MonoBehaviour
    {
        public GameObject template;
        private List<GameObject> m_Objects;

        public GameObject CreateObject()
        {
            GameObject go = Instantiate(template);
            go.transform.SetParent(transform, false);
            go.SetActive(true);
            m_Objects ??= new List<GameObject>();
            go.name = template.name + "_" + m_Objects.Count;
            m_Objects.Add(go);
            return go;
        }

        public void ClearAllObjects()
        {
            if (m_Objects == null)
                return;
            foreach (GameObject go in m_Objects)
            {
                if (go != null)
                    Destroy(go);
            }
            m_Objects.Clear();
        }
    }

    // Pages are the active children of the ScrollRect's content; a drag turns one page.
    public class ScrollRectHorizontalSnap : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public float pageWidth = 1000f;
        private int m_Index;
        private float m_DragX;

        public int Index => Mathf.Clamp(m_Index, 0, Mathf.Max(0, pageCount - 1));

        public int pageCount
        {
            get
            {
                RectTransform content = Content;
                int n = 0;
                if (content != null)
                {
                    for (int i = 0; i < content.childCount; i++)
                    {
                        if (content.GetChild(i).gameObject.activeSelf)
                            n++;
                    }
                }
                return n;
            }
        }

        private RectTransform Content
        {
            get { ScrollRect sr = GetComponent<ScrollRect>(); return sr != null ? sr.content : null; }
        }

        public void GotoIndex(int index)
        {
            m_Index = Mathf.Clamp(index, 0, Mathf.Max(0, pageCount - 1));
            RectTransform content = Content;
            if (content != null)
                content.anchoredPosition = new Vector2(-m_Index * pageWidth, content.anchoredPosition.y);
        }

        public void Reset() => GotoIndex(0);

        public void OnBeginDrag(PointerEventData eventData) { m_DragX = eventData.delta.x; }
        public void OnDrag(PointerEventData eventData) { m_DragX += eventData.delta.x; }

        public void OnEndDrag(PointerEventData eventData)
        {
            m_DragX += eventData.delta.x;
            if (m_DragX < 0)
                GotoIndex(Index + 1);
            else if (m_DragX > 0)
                GotoIndex(Index - 1);
            m_DragX = 0;
        }
    }

    public class ComIcon : MonoBehaviour
    {
    }

    public abstract class IconView
    {
        public ComIcon comIcon;
        public object obj;

        public virtual void OnView() { }
        public virtual void OnDestroy() { }
    }

    public class BaseIconView : IconView
    {
        public Image GetImage(string name) => Child<Image>(name);
        public Text GetText(string name) => Child<Text>(name);

        private T Child<T>(string name) where T : Component
        {
            Transform t = comIcon != null ? comIcon.transform.Find(name) : null;
            return t != null ? t.GetComponent<T>() : null;
        }
    }

    // One ComIcon cell (a copy of template) per icon view, under the ScrollRect content or itself.
    public class ComIconLayoutGroup : MonoBehaviour
    {
        public interface ISelectHandler
        {
            void UpdateIconView(Dictionary<IconView, ComIcon> dic);
            void Init();
        }

        public GameObject template;
        private ISelectHandler m_Handler;
        private List<IconView> m_IconList;
        private List<ComIcon> m_Cells;
        private List<IconView> m_Bound;

        public void SetSelectHandler(ISelectHandler handler)
        {
            m_Handler = handler;
            if (handler != null)
                handler.Init();
        }

        public void SetIconData(List<IconView> list)
        {
            m_IconList = list;
        }

        public void Build(bool rebuild, bool keepPosition)
        {
            if (m_Cells == null)
            {
                m_Cells = new List<ComIcon>();
                m_Bound = new List<IconView>();
            }
            ScrollRect sr = GetComponent<ScrollRect>();
            Transform content = sr != null && sr.content != null ? sr.content : transform;
            var dic = new Dictionary<IconView, ComIcon>();
            int count = m_IconList != null ? m_IconList.Count : 0;
            for (int i = 0; i < count; i++)
            {
                if (i == m_Cells.Count)
                {
                    GameObject go = Instantiate(template);
                    go.transform.SetParent(content, false);
                    ComIcon c = go.GetComponent<ComIcon>();
                    m_Cells.Add(c != null ? c : go.AddComponent<ComIcon>());
                    m_Bound.Add(null);
                }
                ComIcon cell = m_Cells[i];
                IconView view = m_IconList[i];
                if (m_Bound[i] != null && m_Bound[i] != view)
                    m_Bound[i].OnDestroy();
                m_Bound[i] = view;
                cell.gameObject.SetActive(true);
                view.comIcon = cell;
                view.OnView();
                dic[view] = cell;
            }
            for (int i = m_Cells.Count - 1; i >= count; i--)
            {
                if (m_Bound[i] != null)
                    m_Bound[i].OnDestroy();
                Destroy(m_Cells[i].gameObject);
                m_Cells.RemoveAt(i);
                m_Bound.RemoveAt(i);
            }
            if (m_Handler != null)
                m_Handler.UpdateIconView(dic);
        }
    }

    public class UITab : MonoBehaviour, IPointerClickHandler
    {
        public Transform[] onTransArr;
        public Transform[] offTransArr;
        public GameObject panel;
        internal UITabControl m_Control;

        public void SetOn(bool on)
        {
            SetAll(onTransArr, on);
            SetAll(offTransArr, !on);
            if (panel != null)
                panel.SetActive(on);
        }

        private static void SetAll(Transform[] arr, bool active)
        {
            if (arr == null)
                return;
            foreach (Transform t in arr)
            {
                if (t != null)
                    t.gameObject.SetActive(active);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_Control != null)
                m_Control.OnTabClick(this);
        }
    }

    // Selecting a tab shows its on-state and panel and hides the others; clicks select only with isClickSwitch.
    public class UITabControl : MonoBehaviour
    {
        public UITab[] tabs;
        public bool isClickSwitch = true;
        public Action<UITab> selectHandler;
        private int m_Index = -1;

        private void Awake()
        {
            if (tabs == null)
                return;
            foreach (UITab t in tabs)
            {
                if (t != null)
                    t.m_Control = this;
            }
            if (m_Index < 0 && tabs.Length > 0)
                SelectTab(0);
        }

        public void SelectTab(int index)
        {
            if (tabs == null || index < 0 || index >= tabs.Length)
                return;
            m_Index = index;
            for (int i = 0; i < tabs.Length; i++)
                tabs[i].SetOn(i == index);
            selectHandler?.Invoke(tabs[index]);
        }

        internal void OnTabClick(UITab tab)
        {
            if (isClickSwitch)
                SelectTab(Array.IndexOf(tabs, tab));
        }
    }
}
