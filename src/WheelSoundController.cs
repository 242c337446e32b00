/*
 * Plays a tick sound whenever the object's Z rotation enters a different sector of sectorAngle
 * degrees. The check runs only on frames where the rotation has changed.
 */
using UnityEngine;

public class WheelSoundController : MonoBehaviour
{
    private const string RotationLoop = "Wheel Rotation Loop";

    [SerializeField]
    protected float sectorAngle;

    private Quaternion lastRotation;
    private Transform cachedTransform;
    private int lastSector;

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    protected void Update()
    {
        if (CachedTransform.localRotation != lastRotation)
        {
            lastRotation = CachedTransform.localRotation;
            // eulerAngles.z lies in 0–360, so for example a sectorAngle of 18 at z 100 gives
            // sector 5. If a fast spin crosses several sectors in one frame, only one sound plays.
            var sector = (int)(CachedTransform.localEulerAngles.z / sectorAngle);
            if (sector != lastSector)
            {
                lastSector = sector;
                AudioManager.PlaySound(RotationLoop);
            }

        }
    }
}
