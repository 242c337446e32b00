/*
 * Animation-driven overlay for angler wilds: it plays a freeze clip and then loops the idle clip,
 * and on Hide it plays an unfreeze clip and calls Free once that clip's length has passed.
 * Duration reports the freeze clip's length, and AnglerFreezer passes that value on to its
 * callers.
 */
using System.Collections;
using UnityEngine;

public class AnimationAnglerEffect : Effect
{
    [SerializeField]
    protected string idleAnimationName;

    [SerializeField]
    protected string freezeAnimationName;

    [SerializeField]
    protected string unFreezeAnimationName;

    [SerializeField]
    protected Animation animationComponent;

    public override float Duration
    {
        get { return animationComponent[freezeAnimationName].length; }
    }

    public override void Use()
    {
        gameObject.SetActive(true);
        // Activates the object and clears FreeToUse.
        FreeToUse = false;
    }

    public override void PlayDefault()
    {
        base.PlayDefault();
        animationComponent.Play(freezeAnimationName);
        // Show waits for the freeze clip's length and then switches to the idle loop.
        StartCoroutine(Show());
    }

    private IEnumerator Show()
    {
        float time = animationComponent[freezeAnimationName].length;
        yield return new WaitForSeconds(time);
        animationComponent.Play(idleAnimationName);
    }

    public override void Hide()
    {
        AudioManager.PlaySound(hideSound);
        animationComponent.Play(unFreezeAnimationName);
        // Free runs only after the unfreeze clip's full length has elapsed, so the clip is not cut
        // short.
        StartCoroutine(Unfreeze());
    }

    public override void Idle()
    {
        animationComponent.Play(idleAnimationName);
    }

    private IEnumerator Unfreeze()
    {
        float time = animationComponent[unFreezeAnimationName].length;
        yield return new WaitForSeconds(time);
        Free();
    }
}
