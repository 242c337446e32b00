/*
 * Controls the spin button's idle attention animation. It plays the Animation on this object 15
 * seconds after Start, after each click and after re-enabling. Disabling or clicking stops the
 * animation, rewinds it to frame 0 and turns off child particle emission. A click also sets
 * Pressed and calls the coins controller's TryEnableDoubleButton with false; disabling clears
 * Pressed.
 */
using System.Collections;
using UnityEngine;

public class SpinButtonController : MonoBehaviour
{
    private const float WAIT_ANIMATION_TIME = 15f;

    [SerializeField]
    protected UIButton button;

    private Animation animationComponent;

    public bool IsButtonEnable
    {
        get
        {
            return button.isEnabled;
        }
        set
        {
            // The animation is restarted or stopped only when the state really changes, so setting
            // the same value again does not reset the 15-second wait.
            if (value != IsButtonEnable)
            {
                if (value == true)
                {
                    Animate();
                }
                else
                {
                    StopAnimation();
                }
            }
            button.isEnabled = value;
            if (!value)
            {
                Pressed = false;
            }
        }
    }

    public bool Pressed
    {
        get;
        set;
    }

    private Animation AnimationComponent
    {
        get
        {
            if (animationComponent == null)
            {
                animationComponent = GetComponent<Animation>();
            }
            return animationComponent;
        }
    }

    protected void Start()
    {
        GameObjectUtility.SetEventDelegate(button, OnButtonClick);
        Animate();
    }

    private void Animate()
    {
        if (AnimationComponent != null)
        {
            StartCoroutine(StartAnimation());
        }
    }

    protected IEnumerator StartAnimation()
    {
        // Waits in scaled game time; a StopAnimation during the wait cancels it through
        // StopAllCoroutines.
        yield return new WaitForSeconds(WAIT_ANIMATION_TIME);
        AnimationComponent.Play();
    }

    private void OnButtonClick()
    {
        UIBridge.Instance.coinsController.TryEnableDoubleButton(false);
       
        Pressed = true;
        // Stopping first cancels any pending wait, so each click restarts the 15-second countdown.
        StopAnimation();
        Animate();
    }

    private void StopAnimation()
    {
        if (AnimationComponent != null)
        {
            // This stops every coroutine on this component, not only the animation wait.
            StopAllCoroutines();

            AnimationComponent.Stop();
            // Sampling at time 0 puts the object back in the clip's first-frame pose after Stop.
            AnimationComponent.gameObject.SampleAnimation(AnimationComponent.clip, 0f);

            ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (var particle in particles)
            {
                particle.enableEmission = false;
            }
        }
    }
}
