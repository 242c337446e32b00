/*
 * Stops physics objects on layer 8 from colliding with one another, set once in Awake.
 */
using UnityEngine;

public class TweenCollisions : MonoBehaviour
{
    private void Awake()
    {
        Physics.IgnoreLayerCollision(8, 8, true);
    }
}
