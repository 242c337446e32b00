/*
 * Gives each live item a shared curve factor and, on any frame where that factor or the item's x
 * position has moved, pushes it forward in z and yaws it in proportion to x. Items add themselves
 * to a static list in Awake and leave it in OnDestroy. UpdateItems writes one factor to all of
 * them and records it as LastValue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HybridLobby
{
    public class CircleScrollItem : MonoBehaviour
    {
        private static readonly List<CircleScrollItem> items = new List<CircleScrollItem>();
        private float factor;
        private Transform myTransform;
        private float lastFactor;
        private float lastX;
        private float zStartPosition;

        public Transform Transform
        {
            get
            {
                if (myTransform == null)
                    myTransform = transform;
                return myTransform;
            }
        }

        public static float LastValue { get; private set; }

        protected void Awake()
        {
            items.Add(this);
        }

        protected void OnDestroy()
        {
            items.Remove(this);
        }

        protected void Start()
        {
            zStartPosition = Transform.position.z;
        }

        public void Update()
        {
            if (Changed())
                UpdateLinear();
        }

        private bool Changed()
        {
            // Compares against the values saved by the last UpdateLinear, so an item whose factor
            // and x are unchanged does no work.
            return Mathf.Abs(factor - lastFactor) > float.Epsilon || Mathf.Abs(Transform.position.x - lastX) > float.Epsilon;
        }

        private void UpdateLinear()
        {
            Vector3 position = Transform.position;

            float x = position.x;
            // With factor 1 and a start z of 0, an item at x = 0 moves to z = 0.5 with no yaw,
            // while an item at x = 0.5 moves to z = 0.25 and yaws 10 degrees.
            position.z = ((1.0f - Mathf.Abs(x)) * 0.5f) * factor + zStartPosition;
            Transform.position = position;
            Transform.rotation = Quaternion.Euler(0.0f, x * 20.0f * factor, 0.0f);

            lastFactor = factor;
            lastX = x;
        }

        public static void UpdateItems(float factor)
        {
            LastValue = factor;

            foreach (var item in items)
                item.factor = factor;
        }
    }
}
