/*
 * Finds a HorizontalDragScript in the loaded scene during preload, then enables it while this
 * scene module has focus and disables it when focus is lost. If none is found, or focus changes
 * before preload, the null checks turn the focus hooks into no-ops.
 */
using LibraEx.UnityComponents;
using Libra.Runtime.MVC;
using Libra.Runtime.MVC.General;
using UnityEngine;

public abstract class ModuleBaseScene : LIBUnitySceneModule
{
    private HorizontalDragScript m_HorizontalDragScript;
    
    public ModuleBaseScene(LIBRoot root) : base(root)
    {
        
    }

    protected override void OnPreloadResource()
    {
        base.OnPreloadResource();
        m_HorizontalDragScript = Object.FindObjectOfType<HorizontalDragScript>();
    }

    protected override void OnGetFocus()
    {
        base.OnGetFocus();
        if (m_HorizontalDragScript != null)
        {
            m_HorizontalDragScript.enabled = true;
        }
    }

    protected override void OnLoseFocus()
    {
        base.OnLoseFocus();
        if (m_HorizontalDragScript != null)
        {
            m_HorizontalDragScript.enabled = false;
        }
    }

}
