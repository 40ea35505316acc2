using Libra.Util;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 弹出位置 of a simple message
/// </summary>
public enum POP_TYPE
{
    BOTTOM,
}

/// <summary>
/// 弹出消息: short messages and tutorial tips under the UI layer, each gone after a few seconds
/// </summary>
public static class PopManager
{
    // Tutorial tips stay this long
    public const float TIPS_SECONDS = 2f;

    /// <summary>
    /// A message view at the given place for the given seconds
    /// </summary>
    public static GameObject ShowSimpleItem(string text, POP_TYPE type, float seconds)
    {
        Debug.Log("[pop] " + text);
        return Show("UI/PopItem", text, seconds);
    }

    /// <summary>
    /// A tutorial tip; the returned view is destroyed after TIPS_SECONDS
    /// </summary>
    public static GameObject ShowTips(string text, MessageBgType bg)
    {
        Debug.Log("[tips] " + text);
        GameObject go = Show("UI/PopTips", text, TIPS_SECONDS);
        Image img = go.transform.Find("Bg").GetComponent<Image>();
        img.color = bg == MessageBgType.Yellow ? new Color(1f, 0.85f, 0.3f, 1f) : Color.white;
        return go;
    }

    private static GameObject Show(string path, string text, float seconds)
    {
        GameObject go = ResourcesLoad.ConstructObj(path);
        go.transform.SetParent(LayerManager.uiLayer, false);
        go.GetComponentInChildren<Text>().text = text;
        go.AddComponent<PopLife>().seconds = seconds;
        return go;
    }

    // Destroys its object when the seconds have passed
    private class PopLife : MonoBehaviour
    {
        public float seconds;

        private void Update()
        {
            seconds -= Time.deltaTime;
            if (seconds <= 0f)
            {
                Destroy(gameObject);
            }
        }
    }
}
