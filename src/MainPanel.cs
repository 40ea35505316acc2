/*
 * Looks up its widgets by child name once in OnInit. It then hooks the five buttons and
 * GameModel's "notifyNoCheckReward" event, and OnDispose unhooks them all. The bag badge is
 * redrawn from GameModel.noCheckCount_Item each time the panel is shown and each time that event
 * fires. The handler ignores the event argument, so OnShow can pass null.
 */
using Libra.Util;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main panel over both scenes: the shop button and the one opener of the suitcase, bag (browsing),
/// collection and guide panels, with a badge on the bag counting unseen items.
/// </summary>
public class MainPanel : AppModule
{
    private Transform _mainUI;

    private Button _shopBtn;
    private Button _suitcaseBtn;
    private Button _bagBtn;
    private Transform _bagPromptTrans;
    private Text _bagPromptNumTxt;
    private Button _collectBtn;
    private Button _guideBtn;

    protected override void OnInit()
    {
        _mainUI = transform;
        // Child names must match the prefab exactly. Find returns null for a missing child, and
        // the GetComponent call on it then throws.
        _shopBtn = _mainUI.Find("ShopBtn").GetComponent<Button>();
        _suitcaseBtn = _mainUI.Find("SuitcaseBtn").GetComponent<Button>();
        _bagBtn = _mainUI.Find("BagBtn").GetComponent<Button>();
        // The badge and its number sit under the bag button, not under the panel root.
        _bagPromptTrans = _bagBtn.transform.Find("Prompt");
        _bagPromptNumTxt = _bagPromptTrans.Find("NumTxt").GetComponent<Text>();
        _collectBtn = _mainUI.Find("CollectBtn").GetComponent<Button>();
        _guideBtn = _mainUI.Find("GuideBtn").GetComponent<Button>();
        AddEventListener();
    }

    protected override void OnShow()
    {
        OnNoCheckReward(null);
    }

    protected override void OnDispose()
    {
        RemoveEventListener();
    }

    private void OnNoCheckReward(BaseEvent evt)
    {
        // With a count of 0 the badge is hidden, but its text is still set, to "0".
        TransUtils.SetActiveByScale(_bagPromptTrans, SingletonBase<GameModel>.Ins.noCheckCount_Item > 0);
        _bagPromptNumTxt.text = SingletonBase<GameModel>.Ins.noCheckCount_Item.ToString();
    }

    private void OnShop()
    {
        PixelRoot.GetInstance().ActivePanel(ModuleType.SHOP_PANEL);
    }

    private void OnSuitcase()
    {
        PixelRoot.GetInstance().ActivePanel(ModuleType.SUITCASE_PANEL);
    }

    private void OnBag()
    {
        // No GotoBagData: the bag only browses.
        PixelRoot.GetInstance().ActivePanel(ModuleType.BAG_PANEL);
    }

    private void OnCollect()
    {
        PixelRoot.GetInstance().ActivePanel(ModuleType.COLLECT_PANEL);
    }

    private void OnGuide()
    {
        PixelRoot.GetInstance().ActivePanel(ModuleType.GUIDE_PANEL);
    }

    /// <summary>
    /// Each listener added here is removed in RemoveEventListener. Without that, GameModel would
    /// keep calling this panel's handler after the panel is disposed.
    /// </summary>
    private void AddEventListener()
    {
        _shopBtn.onClick.AddListener(OnShop);
        _suitcaseBtn.onClick.AddListener(OnSuitcase);
        _bagBtn.onClick.AddListener(OnBag);
        _collectBtn.onClick.AddListener(OnCollect);
        _guideBtn.onClick.AddListener(OnGuide);
        SingletonBase<GameModel>.Ins.AddEventListener("notifyNoCheckReward", OnNoCheckReward);
    }

    private void RemoveEventListener()
    {
        _shopBtn.onClick.RemoveListener(OnShop);
        _suitcaseBtn.onClick.RemoveListener(OnSuitcase);
        _bagBtn.onClick.RemoveListener(OnBag);
        _collectBtn.onClick.RemoveListener(OnCollect);
        _guideBtn.onClick.RemoveListener(OnGuide);
        SingletonBase<GameModel>.Ins.RemoveEventListener("notifyNoCheckReward", OnNoCheckReward);
    }
}
