using System.Collections.Generic;
using Libra.Runtime.Tutorial;
using UnityEngine;

/// <summary>
/// 指引基类: runs commandList one command after another, each until it is done, then finishes
/// </summary>
public abstract class PixelTutorialBase : BaseTutorial
{
    public readonly PixelTutorialType type;

    // Whether the player may skip this tutorial (stored only)
    public readonly bool canSkip;

    protected List<PixelTutorialCommand> commandList = new List<PixelTutorialCommand>();

    private int _index;

    public PixelTutorialBase(IHandler handler, PixelTutorialType type, bool canSkip) : base(handler)
    {
        this.type = type;
        this.canSkip = canSkip;
    }

    /// <summary>
    /// 开始播放: subclasses call this first, then add their commands
    /// </summary>
    public override void OnStart()
    {
        commandList.Clear();
        _index = 0;
    }

    /// <summary>
    /// Each frame: the current command, and the next ones as long as they are done at once
    /// </summary>
    public override void OnUpdate()
    {
        while (_index < commandList.Count && commandList[_index].Update())
        {
            Debug.Log("[tutorial] " + type + " " + commandList[_index].type + " done");
            _index++;
        }
        if (_index >= commandList.Count)
        {
            Finish();
        }
    }

    /// <summary>
    /// 是否可以开始 (asked by the runner)
    /// </summary>
    public bool CanStart()
    {
        return IsTriggerMatch();
    }

    /// <summary>
    /// 判断指引创建的时机
    /// </summary>
    protected abstract bool IsTriggerMatch();
}
