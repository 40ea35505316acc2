// Stand-in for the Libra framework: Libra.Runtime.ECS (admin, systems, entities, components, one-frame triggers).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Libra.Runtime.ECS
{
    // Set on by a component; the admin turns it off after each UpdateSystems.
    public class LIBTrigger
    {
        public bool on;

        public void Set() => on = true;
    }

    public class LIBEntity
    {
        internal readonly List<LIBComponent> components = new List<LIBComponent>();
    }

    public class LIBComponent
    {
        internal virtual void Attach() { }
        internal virtual void Detach() { }
    }

    // Ins is the current admin's component of type T.
    public abstract class LIBComponentSingleton<T> : LIBComponent where T : class
    {
        public static T Ins { get; private set; }

        internal override void Attach() => Ins = this as T;

        internal override void Detach() { if (ReferenceEquals(Ins, this)) Ins = null; }
    }

    public abstract class LIBSystem
    {
        internal LIBECSAdmin admin;

        protected internal abstract void OnHandleCacheEntity(LIBEntity entity);
        protected internal abstract void OnTraverseEntity(LIBEntity entity, float deltaTime);
        protected internal abstract void OnUpdate(float deltaTime);

        protected void BroadcastEvent(string name, object obj)
        {
            if (admin != null)
                admin.Broadcast(name, obj);
        }
    }

    public class LIBECSAdmin
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_TriggerFields = new Dictionary<Type, FieldInfo[]>();

        private readonly List<LIBSystem> m_Systems = new List<LIBSystem>();
        private readonly List<LIBEntity> m_Entities = new List<LIBEntity>();
        private readonly List<LIBComponent> m_Components = new List<LIBComponent>();
        private readonly EventListeners<object> m_Listeners = new EventListeners<object>();

        public void Init(short entityCapacity, short componentCapacity, params LIBSystem[] systems)
        {
            foreach (LIBSystem s in systems)
            {
                s.admin = this;
                m_Systems.Add(s);
            }
        }

        public LIBEntity CreateEntity()
        {
            var e = new LIBEntity();
            m_Entities.Add(e);
            return e;
        }

        public T AddComponent<T>(LIBEntity entity) where T : LIBComponent, new()
        {
            var c = new T();
            entity.components.Add(c);
            m_Components.Add(c);
            c.Attach();
            foreach (LIBSystem s in m_Systems)
                s.OnHandleCacheEntity(entity);
            return c;
        }

        public void RegisterEventListener(string name, Action<object> l) => m_Listeners.Add(name, l);
        public void CancelEventListener(string name, Action<object> l) => m_Listeners.Remove(name, l);
        internal void Broadcast(string name, object obj) => m_Listeners.Invoke(name, obj);

        public void UpdateSystems(float deltaTime)
        {
            foreach (LIBSystem s in m_Systems.ToArray())
            {
                s.OnUpdate(deltaTime);
                foreach (LIBEntity e in m_Entities.ToArray())
                    s.OnTraverseEntity(e, deltaTime);
            }
            foreach (LIBComponent c in m_Components)
            {
                foreach (FieldInfo f in TriggerFields(c.GetType()))
                {
                    if (f.GetValue(c) is LIBTrigger t)
                        t.on = false;
                }
            }
        }

        public void Dispose()
        {
            foreach (LIBSystem s in m_Systems)
                s.admin = null;
            foreach (LIBComponent c in m_Components)
                c.Detach();
            m_Systems.Clear();
            m_Entities.Clear();
            m_Components.Clear();
            m_Listeners.Clear();
        }

        private static FieldInfo[] TriggerFields(Type type)
        {
            if (!s_TriggerFields.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(LIBComponent); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.FieldType == typeof(LIBTrigger))
                            list.Add(f);
                    }
                }
                s_TriggerFields[type] = fields = list.ToArray();
            }
            return fields;
        }
    }
}
