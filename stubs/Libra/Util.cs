// Stand-in for the Libra framework: Libra.Util (resources, local files, icons) and Libra.Collections.Generic.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Libra.Util
{
    public static class ResourcesLoad
    {
        public static GameObject ConstructObj(string path)
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
                return null;
            GameObject go = Object.Instantiate(prefab);
            go.SetActive(true);
            return go;
        }

        public static void CollectObj(GameObject go)
        {
            if (go != null)
                Object.Destroy(go);
        }

        public static T LoadRes<T>(string path) where T : Object => Resources.Load<T>(path);

        // The component on the loaded template itself (not on a copy).
        public static T LoadResComponent<T>(string path) where T : Component
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            return prefab != null ? prefab.GetComponent<T>() : null;
        }
    }

    public static class FileUtil
    {
        public static void SaveLocalFile(string path, Action<BinaryWriter> write)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            using (var bw = new BinaryWriter(File.Create(path)))
                write(bw);
        }

        public static void LoadLocalFile(string path, Action<BinaryReader> read)
        {
            if (!File.Exists(path))
            {
                Debug.LogWarning("FileUtil: no file " + path);
                return;
            }
            using (var br = new BinaryReader(File.OpenRead(path)))
                read(br);
        }
    }

    public static class PNGs
    {
        public static void SetImage(Image image, string iconName, bool nativeSize = true)
        {
            if (image == null)
                return;
            Texture2D tex = Resources.Load<Texture2D>("Icon/" + iconName);
            if (tex == null) // Resources.Load has logged a warning
                return;
            image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            if (nativeSize)
                image.SetNativeSize();
        }
    }
}

namespace Libra.Collections.Generic
{
    // A dictionary that keeps insertion order.
    public class ListDictionary<K, V>
    {
        private readonly Dictionary<K, V> m_Dic = new Dictionary<K, V>();
        private readonly List<K> m_Keys = new List<K>();

        public int Count => m_Keys.Count;
        public IList<V> Values => m_Keys.ConvertAll(k => m_Dic[k]);

        public V this[K key]
        {
            get { return m_Dic[key]; }
            set
            {
                if (!m_Dic.ContainsKey(key))
                    m_Keys.Add(key);
                m_Dic[key] = value;
            }
        }

        public void Add(K key, V value)
        {
            m_Dic.Add(key, value);
            m_Keys.Add(key);
        }

        public bool Remove(K key)
        {
            return m_Dic.Remove(key) && m_Keys.Remove(key);
        }

        public bool ContainsKey(K key) => m_Dic.ContainsKey(key);

        public void Clear()
        {
            m_Dic.Clear();
            m_Keys.Clear();
        }
    }
}
