/*
 * Plays the show clip when the effect is used, switches to the idle clip once the show clip's
 * length has passed, and plays the hide clip with its sound when hidden.
 */
using System.Collections;
using UnityEngine;

public class AnimationEffect : Effect
{
    [SerializeField]
    protected Animation animationComponent;
    [SerializeField]
    protected string hideAnimationName;
    [SerializeField]
    protected string idleAnimationName;
    [SerializeField]
    protected string showAnimationName;

    /// <summary>
    /// The show clip's length; the Show coroutine waits the same length before starting idle.
    /// </summary>
    public override float Duration
    {
        get
        {
            return animationComponent[showAnimationName].length;
        }
    }

    public override void Hide()
    {
        AudioManager.PlaySound(hideSound);
        animationComponent.Play(hideAnimationName);
    }

    public override void Use()
    {
        base.Use();

        animationComponent.Play(showAnimationName);
        StartCoroutine(Show());
    }

    private IEnumerator Show()
    {
        var time = animationComponent[showAnimationName].length;

        yield return new WaitForSeconds(time);

        animationComponent.Play(idleAnimationName);
    }
}
