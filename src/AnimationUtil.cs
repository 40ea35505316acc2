/*
 * Adds Animation extension methods that start a clip by cross-fade or plain play, then run a
 * coroutine on MainEntry.Instance that waits out the clip and invokes the callback. If the named
 * clip isn't found, the coroutine ends at once and the callback is not called.
 */
using System.Collections;
using UnityEngine;

public static class AnimationUtil
{
    public const int CLIP_FRAME_RATE = 30;
    

    public static void CrossFade(this Animation animation, string clipName, float fadeLength, System.Action callback)
    {
        animation.CrossFade(clipName, fadeLength);

        MainEntry.Instance.StartCoroutine(IWaitForStop(animation, clipName, callback));
    }

    public static void Play(this Animation animation, string clipName, System.Action callback)
    {
        animation.Play(clipName);

        MainEntry.Instance.StartCoroutine(IWaitForStop(animation, clipName, callback));
    }

    private static IEnumerator IWaitForStop(Animation animation, string clipName, System.Action callback)
    {
        AnimationClip clip = animation.GetClip(clipName);

        if (clip == null)
        {
            yield break;
        }

        // Waits the clip's full length in scaled time, whatever the fade length, so the callback
        // fires one clip length after the call.
        yield return new WaitForSeconds(clip.length);

        if (callback != null)
        {
            callback();
        }

    }

}
