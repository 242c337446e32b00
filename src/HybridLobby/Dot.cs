/*
 * Exposes the sprite that DotsInitializer hands to the scroll indicator.
 */
using UnityEngine;

namespace HybridLobby
{
    public class Dot : MonoBehaviour
    {
        public UISprite mainSprite;
    }
}
