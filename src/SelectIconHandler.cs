/*
 * Select handler that turns each laid-out icon's ComIcon into a button calling onTapIcon with that
 * icon's IconView.
 */
using System.Collections.Generic;
using LibraEx.UnityComponents;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Libra.Util;

public class SelectIconHandler : ComIconLayoutGroup.ISelectHandler
{
	/// <summary>
	/// Starts as an empty action, so a tap does nothing until a callback is assigned.
	/// </summary>
	public UnityAction<IconView> onTapIcon = (iconView)=>{ };

	public void UpdateIconView(Dictionary<IconView, ComIcon> dic)
	{
		foreach (KeyValuePair<IconView, ComIcon> comIcon in dic)
		{
			_SetupBtn(comIcon.Key, comIcon.Value);
		}
	}

	public void Init()
	{

	}

	private void _SetupBtn( IconView iconView, ComIcon comIcon )
	{
		Button button = comIcon.gameObject.GetComponent<Button>();
		if( null == button )
			button = comIcon.gameObject.AddComponent<Button>();
		// Clearing first stops a reused ComIcon from firing once for every earlier setup, or for a
		// view it no longer shows.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener( ()=> {
			onTapIcon( iconView );
		});
	}
}
