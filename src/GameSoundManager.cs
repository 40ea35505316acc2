using UnityEngine;

/// <summary>
/// 音效: there is no audio here, so a sound only says which one it would play.
/// </summary>
public class GameSoundManager : SingletonBase<GameSoundManager>
{
	public void PlaySound(int soundId, string channel = "0", System.Action callback = null)
	{
		Debug.Log("[sound] " + soundId);
		if (callback != null)
		{
			callback();
		}
	}
}
