/*
 * Builds one dot per portal group under a grid and gives the dots' sprites to the scroll bar
 * indicator. Initialize creates the first set of dots. AddItem appends one more dot and
 * reinitializes the indicator with the old sprites plus the new one. Both methods reposition the
 * grid after adding children.
 */
using UnityEngine;

namespace HybridLobby
{
    public class DotsInitializer : MonoBehaviour
    {
        [SerializeField] protected Dot dotPrefab;
        [SerializeField] protected UIGrid parentGrid;
        [SerializeField] protected UIScrollBarIndicator indicator;

        public void Initialize(int count)
        {
            // With zero or one group no dots are created and the indicator is left untouched.
            if (count > 1)
            {
                var sprites = new UISprite[count];
                for (var i = 0; i < count; i++)
                {
                    var dot = NGUITools.AddChild(parentGrid.gameObject, dotPrefab.gameObject);
                    var dotComponent = dot.GetComponent<Dot>();
                    sprites[i] = dotComponent.mainSprite;
                }

                parentGrid.Reposition();
                indicator.Initialize(sprites);
            }
        }

        public void AddItem()
        {
            var sprites = new UISprite[indicator.sprites.Length + 1];
            int i;
            for (i = 0; i < indicator.sprites.Length; i++)
                sprites[i] = indicator.sprites[i];

            var dot = NGUITools.AddChild(parentGrid.gameObject, dotPrefab.gameObject);
            var dotComponent = dot.GetComponent<Dot>();
            sprites[i] = dotComponent.mainSprite;
            parentGrid.Reposition();
            indicator.Initialize(sprites);
        }
    }
}
