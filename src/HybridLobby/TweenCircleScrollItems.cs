/*
 * Animates the circle-scroll factor with an NGUI tweener. OnUpdate blends linearly between from
 * and to. Writing value pushes the result to every CircleScrollItem through UpdateItems, and
 * reading it returns the last factor pushed.
 */
using UnityEngine;

namespace HybridLobby
{
    public class TweenCircleScrollItems : UITweener
    {
        public float from = 1.0f;
        public float to = 1.0f;

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // With from 0 and to 1, a factor of 0.25 sets 0.25.
            value = from * (1.0f - factor) + to * factor;
        }

        [ContextMenu("Set 'From' to current value")]
        public override void SetStartToCurrentValue()
        {
            from = value;
        }

        [ContextMenu("Set 'To' to current value")]
        public override void SetEndToCurrentValue()
        {
            to = value;
        }

        [ContextMenu("Assume value of 'From'")]
        void SetCurrentValueToStart()
        {
            value = from;
        }

        [ContextMenu("Assume value of 'To'")]
        void SetCurrentValueToEnd()
        {
            value = to;
        }

        public float value
        {
            get { return CircleScrollItem.LastValue; }
            set { CircleScrollItem.UpdateItems(value); }
        }
    }
}
