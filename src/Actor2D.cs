using UnityEngine;

/// <summary>
/// A 2D character model; plays its clips through the model's Animation component.
/// </summary>
public class Actor2D : MonoBehaviour
{
    private Animation _animation;

    public void PlayAni(string aniName)
    {
        if (_animation == null)
        {
            _animation = GetComponent<Animation>();
        }
        if (_animation != null)
        {
            _animation.Play(aniName);
        }
    }
}
