using System.Collections.Generic;
using Libra.Runtime.Tutorial;
using UnityEngine;

/// <summary>
/// 指引管理: plays Harvest, GoHome and Shopping in order, one at a time, each once per player
/// (done ones are kept in PlayerPrefs as "Tutorial_<type>" = 1)
/// </summary>
public class PixelTutorialManager : SingletonBase<PixelTutorialManager>, BaseTutorial.IHandler
{
    private readonly List<PixelTutorialBase> _tutorials = new List<PixelTutorialBase>();
    private PixelTutorialBase _current;

    public PixelTutorialManager()
    {
        _tutorials.Add(new PixelTutorialHarvest(this));
        _tutorials.Add(new PixelTutorialGoHome(this));
        _tutorials.Add(new PixelTutorialShopping(this));
    }

    /// <summary>
    /// Called each frame by MainEntry
    /// </summary>
    public void Update()
    {
        if (_current == null)
        {
            PixelTutorialBase next = _tutorials.Find(t => !IsDone(t.type));
            if (next == null || !next.CanStart())
            {
                return;
            }
            _current = next;
            Debug.Log("[tutorial] " + next.type + " start");
            _current.OnStart();
        }
        _current.OnUpdate();
    }

    public void OnTutorialFinish(BaseTutorial tutorial)
    {
        PixelTutorialType type = ((PixelTutorialBase)tutorial).type;
        PlayerPrefs.SetInt(Key(type), 1);
        PlayerPrefs.Save();
        Debug.Log("[tutorial] " + type + " finish");
        _current = null;
    }

    public static bool IsDone(PixelTutorialType type)
    {
        return PlayerPrefs.GetInt(Key(type), 0) == 1;
    }

    private static string Key(PixelTutorialType type)
    {
        return "Tutorial_" + type;
    }
}
