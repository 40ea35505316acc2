// Stand-in for ShareSDKTool, the game's wrapper of the ShareSDK social share plug-in: only says what it would share.
using System.Collections;
using UnityEngine;

public class ShareSDKTool : SingletonBase<ShareSDKTool>
{
	public IEnumerator ShareScreeShot()
	{
		Debug.Log("[share] screenshot " + Screen.width + "x" + Screen.height);
		yield break;
	}
}
