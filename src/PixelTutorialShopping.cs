/*
 * Builds the food-shopping tutorial as an ordered command list. After the fade and a tip it
 * requires a click on the main panel's shop button. It waits until the shop panel and its
 * Item_0/Item_1 entry exist, then requires clicks on that entry and on the confirm button. It ends
 * with a click on the prompt before the last slide setting. All shop widgets are found under
 * ShopPanelPath through delegates that call GameObject.Find only when invoked. The tutorial
 * triggers only in the Home scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 动态命令处理，购买食物
/// </summary>
public class PixelTutorialShopping : PixelTutorialBase
{
    //商店界面的路径
    public static string ShopPanelPath = "UIStage/Canvas(Clone)/ShopPanel(Clone)/ShopBg/";

    // 点击商店标签
    private static PixelTutorialCommand.GetWidgetObject _getShopTab { get { return () => GameObject.Find("UIStage/Canvas(Clone)/MainPanel(Clone)/ShopBtn"); } }

    // 点击食物标签
    private static PixelTutorialCommand.GetWidgetObject _getFoodTab { get { return () => GameObject.Find(ShopPanelPath + "Scroll View/Viewport/Content/Item_0/Item_1"); } }

    // 点击购买的食物
    private static PixelTutorialCommand.GetWidgetObject _getShoppingFood { get { return () => GameObject.Find(ShopPanelPath + "Scroll View/Viewport/Content/Item_0/Item_1"); } }

    // 点击购买的确认按钮
    private static PixelTutorialCommand.GetWidgetObject _getConfirmBtn { get { return () => GameObject.Find(ShopPanelPath + "Confirm/ConfirmBg/Agree"); } }

    // 点击空白处
    private static PixelTutorialCommand.GetWidgetObject _getClose { get { return () => GameObject.Find(ShopPanelPath + "Prompt"); } }


    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="handler"></param>
    public PixelTutorialShopping(Libra.Runtime.Tutorial.BaseTutorial.IHandler handler) : base(handler, PixelTutorialType.Shopping, false)
    {
    }

    /// <summary>
    /// 开始播放
    /// </summary> 
    public override void OnStart()
    {
        base.OnStart();
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.WaitForScreenFadeOut));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.SetScreenSlide, false, false));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.PopTips, "买一个拉姆最喜欢吃的串烤海琴花吧！", MessageBgType.Yellow));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.Click, false, false, _getShopTab));
        // Both waits come before the clicks inside the shop: the first for the panel itself, the
        // second for the list entry that the next two click steps look up under ShopPanelPath.
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.WaitForUI, "ShopPanel"));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.WaitForUI, "ShopPanel(Clone)/ShopBg/Scroll View/Viewport/Content/Item_0/Item_1"));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.Click, false, true, _getFoodTab));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.Click, false, true, _getShoppingFood));
        // The confirm button is found under Confirm/ConfirmBg inside the shop background, so the
        // earlier clicks must have opened that dialog.
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.Click, false, true, _getConfirmBtn));
        // The prompt is found at ShopPanelPath + "Prompt", resolved only when this step runs.
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.Click, false, true, _getClose));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.SetScreenSlide, true, true));
    }

    /// <summary>
    /// 判断指引创建的时机
    /// </summary>
    protected override bool IsTriggerMatch()
    {
        // Unlike the go-home and harvest tutorials, this one matches the Home scene, by exact
        // name.
        return SceneManager.GetActiveScene().name.Equals("Home");
    }
}
