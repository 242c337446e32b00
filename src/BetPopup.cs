using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the new bet and its price in crystals for the length of its clip after the bet changes.
/// </summary>
public class BetPopup : MonoBehaviour
{
    [SerializeField]
    protected Animation animationComponent;
    [SerializeField]
    protected UILabel betLabel;
    [SerializeField]
    protected UILabel crystalsLabel;

    public void Show(string bet, string crystals)
    {
        betLabel.text = bet;
        crystalsLabel.text = crystals;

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
