/*
 * A pooled reel symbol that pulses its scale and plays an optional particle effect while Animated
 * is true. The pool hands it out through Use and takes it back through Free, which stops any
 * animation and deactivates the object.
 */
using UnityEngine;

public class Card : MonoBehaviour, IPoolable {
	[SerializeField]
	protected ParticleSystem particle;

	private bool animated;
	private Transform cachedTransform;
	private UISprite[] sprites;
	private TweenScale tween;

	public bool Animated {
		get {
			return animated;
		}
		set {
			// The setter acts only on a change, so assigning the same value twice does not restart
			// the tween.
			if(animated != value) {
				animated = value;

				if(animated) {
					StartAnimation();
				} else {
					StopAnimation();
				}
			}
		}
	}

	public Transform CachedTransform {
		get {
			if(cachedTransform == null) {
				cachedTransform = transform;
			}

			return cachedTransform;
		}
	}

	public bool FreeToUse { get; private set; }
	public GameObject Prefab { get; set; }

	public virtual void Use() {
		gameObject.SetActive(true);
		FreeToUse = false;
	}

	protected void Awake() {
		// Inactive children are included, so sprites that are hidden at spawn still get
		// ParentHasChanged in UpdatePanel.
		sprites = GetComponentsInChildren<UISprite>(true);
	}

	public void Free() {
		StopAnimation();
		animated = false;
		gameObject.SetActive(false);
		FreeToUse = true;
	}

	public void UpdatePanel() {
		foreach(var item in sprites) {
			item.ParentHasChanged();
		}
	}

	protected void StopAnimation() {
		if(tween != null) {
			tween.enabled = false;
			// The ping-pong tween can be disabled partway, at a scale between 1 and 1.15, so the
			// scale is reset to one.
			tween.cachedTransform.localScale = Vector3.one;
		}

		if(particle != null) {
			particle.Stop(true);
		}
	}

	private void StartAnimation() {
		tween = TweenScale.Begin(gameObject, 0.5f, Vector3.one * 1.15f);
		tween.style = UITweener.Style.PingPong;
		tween.ignoreTimeScale = false;

		if(particle != null) {
			particle.Play(true);
		}
	}
}
