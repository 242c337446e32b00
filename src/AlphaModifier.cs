/*
 * Fades a sprite's alpha toward a target after a delay and despawns it into the Environment pool
 * once it is nearly transparent. In and Out set the direction and speed and re-enable the
 * component, and Start begins with Out at the inspector speed (with PlayOnAwake off it sets Out up
 * but waits, disabled, for In or Out). OnDespawned restores the original
 * colour and timer so a reused instance starts fresh.
 */
using UnityEngine;
using PathologicalGames;

public class AlphaModifier : MonoBehaviour 
{
	public float Delay;
	public bool PlayOnAwake = true;
	public SpriteRenderer sprite;
	public float fadeSpeed = 1f;

	private float timer;

	private Color initialColor;

	private bool fadeIn = true;

	private Color from;
	private Color to;

	private Transform transformCached;

	// Use this for initialization
	void Start () 
	{
		transformCached = transform;
		// The colour at Start is the full-opacity reference that In, Out and OnDespawned all
		// return to or fade from.
		initialColor = sprite.color;
		Out (fadeSpeed);

		if (!PlayOnAwake)
		{
			enabled = false;
		}
	}

	public void In(float speed)
	{
		fadeSpeed = speed;
		from = new Color (initialColor.r, initialColor.g, initialColor.b, 0f);
		to = initialColor;
		fadeIn = true;
		enabled = true;
	}

	public void Out(float speed)
	{
		fadeSpeed = speed;
		from = initialColor;
		to = new Color (initialColor.r, initialColor.g, initialColor.b, 0f);
		fadeIn = false;
		enabled = true;
	}

	/// <summary>
	/// Resetting timer makes Delay apply again on the next use; the fade direction is kept.
	/// </summary>
	void OnDespawned()
	{
		sprite.color = initialColor;
		from = initialColor;
		timer = 0f;
	}

	// Update is called once per frame
	void Update () 
	{
		// Nothing changes until Delay seconds have passed since the timer was last reset.
		if (timer < Delay)
		{
			timer += Time.deltaTime;
			return;
		}

		if (fadeIn)
		{
			// Lerping from the current colour each frame closes a fixed share of the remaining
			// gap, e.g. speed 1 at 60 fps closes about 1.7 percent per frame, so alpha approaches
			// 0 without reaching it.
			from = Color.Lerp (from, to, fadeSpeed * Time.deltaTime);
		}
		else if (!fadeIn)
		{
			from = Color.Lerp (from, to, fadeSpeed * Time.deltaTime);
		}
		sprite.color = from;

		// The 0.009 threshold ends the fade, since the easing never reaches exactly 0.
		if (from.a < 0.009f)
		{
			PoolManager.Pools[Const.ENVIRONMENT].Despawn (transformCached);
		}
	}
}
