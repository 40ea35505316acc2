// Stand-in for the Libra framework: Libra.Runtime.MVC (UI modules, module stack, scene modules, loading tips).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Libra.Runtime.MVC.General
{
    public interface ILoadingTips
    {
        void EnableTips();
        void DisableTips();
        void UpdateProgress(float p);
        RectTransform GetRectTransform();
    }
}

namespace Libra.Runtime.MVC
{
    using Libra.Runtime.MVC.General;

    // A UI module: a view created by ModuleManager under the UI layer.
    public class LIBModule : MonoBehaviour
    {
        public object data;
        public bool IsHide = true;
        internal string m_Type;
        private bool m_Disposed;

        protected internal virtual void OnInit() { }
        protected internal virtual void OnShow() { }
        protected internal virtual void OnHide() { }
        protected internal virtual void OnDispose() { }

        protected virtual void OnDestroy()
        {
            if (m_Disposed)
                return;
            m_Disposed = true;
            ModuleManager.Forget(this);
            OnDispose();
        }
    }

    public static class ModuleManager
    {
        public static Transform uiLayer;

        private static readonly Dictionary<string, KeyValuePair<string, Type>> s_Registry = new Dictionary<string, KeyValuePair<string, Type>>();
        private static readonly Dictionary<string, LIBModule> s_Modules = new Dictionary<string, LIBModule>();
        private static readonly EventListeners<BaseEvent> s_Listeners = new EventListeners<BaseEvent>();

        public static void Register(string type, string viewPath, Type moduleClass)
        {
            s_Registry[type] = new KeyValuePair<string, Type>(viewPath, moduleClass);
        }

        public static void Show(string type, object data = null)
        {
            LIBModule m = GetModule(type);
            if (m == null)
            {
                if (!s_Registry.TryGetValue(type, out var reg))
                {
                    Debug.LogWarning("ModuleManager: no module registered for " + type);
                    return;
                }
                GameObject prefab = Resources.Load<GameObject>(reg.Key);
                if (prefab == null)
                    return;
                GameObject go = Object.Instantiate(prefab);
                if (uiLayer != null)
                    go.transform.SetParent(uiLayer, false);
                go.SetActive(true);
                m = go.GetComponent(reg.Value) as LIBModule;
                if (m == null)
                    m = (LIBModule)go.AddComponent(reg.Value);
                m.m_Type = type;
                s_Modules[type] = m;
                m.OnInit();
            }
            m.data = data;
            m.gameObject.SetActive(true);
            m.IsHide = false;
            m.OnShow();
            s_Listeners.Invoke("show", new BaseEvent { EventType = "show", EventObj = type });
        }

        public static void Hide(string type)
        {
            LIBModule m = GetModule(type);
            if (m == null || m.IsHide)
                return;
            m.IsHide = true;
            m.OnHide();
            m.gameObject.SetActive(false);
            s_Listeners.Invoke("hide", new BaseEvent { EventType = "hide", EventObj = type });
        }

        public static bool IsHide(string type)
        {
            LIBModule m = GetModule(type);
            return m == null || m.IsHide;
        }

        public static LIBModule GetModule(string type)
        {
            if (!s_Modules.TryGetValue(type, out var m))
                return null;
            if (m == null)
            {
                s_Modules.Remove(type);
                return null;
            }
            return m;
        }

        public static void Close(LIBStackModule module)
        {
            if (module.root != null)
                module.root.Close(module);
        }

        public static void AddEventListener(string type, Action<BaseEvent> l) => s_Listeners.Add(type, l);
        public static void RemoveEventListener(string type, Action<BaseEvent> l) => s_Listeners.Remove(type, l);

        internal static void Forget(LIBModule m)
        {
            if (m.m_Type != null && s_Modules.TryGetValue(m.m_Type, out var cur) && ReferenceEquals(cur, m))
                s_Modules.Remove(m.m_Type);
        }
    }

    // The stack of open stack modules; the top one has the focus.
    public class LIBRoot
    {
        private readonly List<LIBStackModule> m_Stack = new List<LIBStackModule>();

        public LIBStackModule Top => m_Stack.Count > 0 ? m_Stack[m_Stack.Count - 1] : null;

        public void Open(LIBStackModule module, params object[] args)
        {
            LIBStackModule prev = Top;
            module.root = this;
            m_Stack.Add(module);
            module.OnCreate(args);
            if (prev != null)
                prev.OnLoseFocus();
            if (Top == module)
                module.OnGetFocus();
        }

        public void Close(LIBStackModule module)
        {
            int i = m_Stack.IndexOf(module);
            if (i < 0)
                return;
            bool wasTop = Top == module;
            m_Stack.RemoveAt(i);
            module.Closed();
            module.OnDestroy();
            if (wasTop && Top != null)
                Top.OnGetFocus();
        }

        public void Update()
        {
            foreach (LIBStackModule m in m_Stack.ToArray())
            {
                if (m_Stack.Contains(m))
                    m.Tick();
            }
        }
    }

    public class LIBStackModule
    {
        public LIBRoot root;

        protected internal virtual void OnCreate(params object[] args) { }
        protected internal virtual void OnDestroy() { }
        protected internal virtual void OnUpdate() { }
        protected internal virtual void OnGetFocus() { }
        protected internal virtual void OnLoseFocus() { }

        public bool IsGetFocus() => root != null && root.Top == this;
        internal virtual void Tick() => OnUpdate();

        internal virtual void Closed() { }
    }

    // Loads its scene on create while the loading tips show and a short fade runs (isFading).
    public abstract class LIBUnitySceneModule : LIBStackModule
    {
        public static bool isFading;
        public static ILoadingTips loadingTips;
        private const int FadeFrames = 3;

        protected virtual string sceneName { get; set; }

        private int m_FadeFrame = -1;

        protected LIBUnitySceneModule(LIBRoot root, string sceneName = null)
        {
            this.root = root;
            if (sceneName != null)
                this.sceneName = sceneName;
        }

        protected virtual void OnPreloadResource() { }

        protected internal override void OnCreate(params object[] args)
        {
            base.OnCreate(args);
            if (loadingTips != null)
                loadingTips.EnableTips();
            isFading = true;
            m_FadeFrame = 0;
            if (string.IsNullOrEmpty(sceneName))
                Debug.LogWarning("LIBUnitySceneModule: no scene name");
            else
                SceneManager.LoadScene(sceneName);
            OnPreloadResource();
        }

        internal override void Tick()
        {
            if (m_FadeFrame >= 0)
            {
                m_FadeFrame++;
                if (loadingTips != null)
                    loadingTips.UpdateProgress(Mathf.Min(1f, (float)m_FadeFrame / FadeFrames));
                if (m_FadeFrame >= FadeFrames)
                    EndFade();
            }
            base.Tick();
        }

        internal override void Closed()
        {
            if (m_FadeFrame >= 0)
                EndFade();
        }

        private void EndFade()
        {
            m_FadeFrame = -1;
            if (loadingTips != null)
                loadingTips.DisableTips();
            isFading = false;
        }
    }
}
