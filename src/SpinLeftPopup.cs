/*
 * Show writes the free-spin count, then a coroutine activates the animation's object, plays its
 * clip, waits the clip's length and hides the object.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Shows the free spins left for the length of its clip.
/// </summary>
public class SpinLeftPopup : MonoBehaviour
{
    [SerializeField]
    protected Animation animationComponent;
    [SerializeField]
    protected UILabel spinsLabel;

    public void Show()
    {
        spinsLabel.text = GameContext.GameLogic.FreeSpinsCount.ToString(CultureInfo.InvariantCulture);

        // Stops an earlier showing's coroutine, whose hide would otherwise cut this one short.
        StopAllCoroutines();
        StartCoroutine(ShowCoroutine());
    }

    private IEnumerator ShowCoroutine()
    {
        GameObject view = animationComponent.gameObject;
        view.SetActive(true);
        animationComponent.Play();
        yield return new WaitForSeconds(animationComponent.clip.length);
        view.SetActive(false);
    }
}
