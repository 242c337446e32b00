/*
 * Places a marker on the 2D UI over a point or portal button in the 3D scene, and keeps it there
 * each frame while it has a target.
 */
using UnityEngine;

public class YouAreHereAnimation : MonoBehaviour
{
  [SerializeField] protected Animation animationComponent;
  [SerializeField] protected Camera camera2D;
  [SerializeField] protected Camera camera3D;
  [SerializeField] protected GameObject[] pointsEffects;
  private Transform myTransform;
  private Transform targetTransform;

  protected void Update()
  {
    if (targetTransform != null)
    {
      SetPosition(targetTransform);
    }
  }

  public void ShowPoint(PortalPoint lastPoint)
  {
    Show(lastPoint.transform);
  }

  public void ShowPortal(Portal activePortal)
  {
    foreach (GameObject effect in pointsEffects)
    {
      effect.SetActive(false);
    }
    Show(activePortal.ButtonPosition);
  }

  private void SetPosition(Transform target)
  {
    // Projects through the 3D camera to screen space, then back into world space with the 2D
    // camera.
    Vector3 screenPoint = camera3D.WorldToScreenPoint(target.position);
    Vector3 screenToWorld = camera2D.ScreenToWorldPoint(screenPoint);
    myTransform.position = screenToWorld;
  }

  private void Show(Transform target)
  {
    // An inactive marker ignores the call and keeps its old target.
    if (gameObject.activeSelf)
    {
      myTransform = transform;
      targetTransform = target;
      SetPosition(targetTransform);
      animationComponent.Play();
      AudioManager.PlaySound("YouAreHere");
    }
  }
}
