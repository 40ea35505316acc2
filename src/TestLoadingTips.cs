/*
 * A loading-tips panel that starts hidden, and shows with fixed text when enabled and hides again
 * when disabled.
 */
using Libra.Runtime.MVC.General;
using UnityEngine;
using UnityEngine.UI;

public class TestLoadingTips : MonoBehaviour, ILoadingTips
{
    [SerializeField]
    private Text m_TipsText;

    public void EnableTips()
    {
        m_TipsText.text = "我是温馨提示";
        gameObject.SetActive(true);
    }

    public void DisableTips()
    {
        gameObject.SetActive(false);
    }

    public void UpdateProgress(float p)
    {
    }

    public RectTransform GetRectTransform()
    {
        // The cast throws InvalidCastException unless this object sits on a UI element with a
        // RectTransform.
        return (RectTransform)transform;
    }

    void Awake()
    {
        // Keeps the panel hidden until EnableTips is called.
        gameObject.SetActive(false);
    }
}
