/*
 * Builds the bean-harvest tutorial as an ordered command list. After the fade it pops two tips in
 * queue order and shows a right-slide hint until a screen slide finishes. It then requires a click
 * on the town's Bean object and waits for the RewardPanel before the last slide setting. The Bean
 * lookup is a delegate, so GameObject.Find runs only when the click step invokes it. The tutorial
 * triggers only in the Town scene.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 动态命令处理，收取摩尔豆
/// </summary>
public class PixelTutorialHarvest : PixelTutorialBase
{
    // 点击摩尔豆
    private static PixelTutorialCommand.GetWidgetObject _getBean { get { return () => GameObject.Find("Town/TownImage/Bean"); } }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="handler"></param>
    public PixelTutorialHarvest(Libra.Runtime.Tutorial.BaseTutorial.IHandler handler) : base(handler, PixelTutorialType.Harvest, false)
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
        // The two tips appear in the order they are queued, both with the yellow background.
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.PopTips, "欢迎来到摩尔庄园!", MessageBgType.Yellow));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.PopTips, "啊，有人送了你好多的摩尔豆，快去收取吧!", MessageBgType.Yellow));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.LoadUI, AssetPathUtil.GetTutorialPath("TutorialRightSlide")));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.SetScreenSlide, true, false));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.WaitForScreenSlide, -305f, false));
        // The right-slide hint is destroyed by the same name it was loaded under, after the slide
        // wait ends.
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.DestroyUI, "TutorialRightSlide"));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.Click, true, true, _getBean));
        // Waiting for RewardPanel keeps the final slide step from running until the reward shown
        // by the Bean click has opened.
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.WaitForUI, "RewardPanel"));
        commandList.Add(new PixelTutorialCommand(PixelTutorialCommand.CommmandType.SetScreenSlide, true, true));
    }

    /// <summary>
    /// 判断指引创建的时机
    /// </summary>
    protected override bool IsTriggerMatch()
    {
        // The scene name must match exactly, case included.
        return SceneManager.GetActiveScene().name.Equals("Town");
    }
}
