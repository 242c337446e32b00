/*
 * One progress dot: either swaps its dark object for its light one, or plays the dot-activate clip
 * and sound.
 */
using UnityEngine;


public class PortalPoint : MonoBehaviour
{
  [SerializeField] protected GameObject pointLight;
  [SerializeField] protected GameObject pointDark;

  public void Active(bool animated)
  {
    if (!animated)
    {
      pointDark.SetActive(false);
      pointLight.SetActive(true);
    }
    else
    {
      GetComponent<Animation>().Play("dot-activate");
      AudioManager.PlaySound("PointActive");
    }
  }
}
