/*
 * Cross-fades between the plain and free-spin background sprites over one second, fading one in
 * from fully hidden and the other out from fully shown.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	[SerializeField]
	protected UISprite freeSpinBackground;

	[SerializeField]
	protected UISprite simpleBackground;

	public void SetFreeSpinMode(bool freeSpin) {
		// Only the free-spin sprite is null-checked. Both sprites are enabled first so that the
		// sprite fading in can become visible.
		if(freeSpinBackground != null) {
			freeSpinBackground.enabled = true;
			simpleBackground.enabled = true;

			if(freeSpin) {
				var tween = TweenAlpha.Begin(freeSpinBackground.gameObject, 1.0f, 1);
				tween.from = 0;
				tween = TweenAlpha.Begin(simpleBackground.gameObject, 1.0f, 0);
				tween.from = 1;
			} else {
				var tween = TweenAlpha.Begin(freeSpinBackground.gameObject, 1.0f, 0);
				tween.from = 1;
				tween = TweenAlpha.Begin(simpleBackground.gameObject, 1.0f, 1);
				tween.from = 0;
			}
		}
	}
}
