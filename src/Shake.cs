/*
 * Jitters the local position by a random 2D offset for a set time, then restores it and calls a
 * completion callback. ShakeIt records the rest position and the starting time and amount, and
 * Update applies the offset and counts down. With DecreaseShakeAmount on, the radius shrinks
 * linearly to zero over the duration.
 */
using UnityEngine;
using System;

public class Shake : MonoBehaviour 
{
	public bool PlayOnAwake;
	public float Amount;
	public bool DecreaseShakeAmount = true;
	public float time;

	public Action OnComplete;
	public Action<object> OnCompleteParam;
	private object param;

	private Transform transformCach;
	private float shakeTime;
	private float shakeAmount;
	private float initialShakeTime;
	private float initialShakeAmount;
	private Vector3 originalPos;
	
	void Awake()
	{ 
		transformCach = transform;
		if (PlayOnAwake)
		{
			ShakeIt (time, Amount);
		}
	}
	
	void ShakeTemplate1()
	{
		ShakeIt( 1f, 15f );
	}

	public void ShakeIt(float time, float amount, Action<object> actionOnComplete, object param)
	{
		OnCompleteParam = actionOnComplete;
		this.param = param;
		ShakeIt (time, amount, null);
	}
	
	public void ShakeIt(float time, float amount, Action actionOnComplete)
	{
		OnComplete = actionOnComplete;
		shakeTime = time;
		shakeAmount = amount;
		initialShakeTime = shakeTime;
		initialShakeAmount = shakeAmount;
		// The position here becomes the rest position restored at the end, so calling ShakeIt
		// mid-shake makes the displaced position the new rest.
		originalPos = transformCach.localPosition;
	}

	public void ShakeIt(float time, float amount)
	{
		ShakeIt (time, amount, null);
	}
	
	void Update()
	{
		if (shakeTime > 0)
		{
			Vector2 shake = UnityEngine.Random.insideUnitCircle * shakeAmount;
			
			transformCach.localPosition = originalPos + new Vector3 (shake.x, shake.y, 0);
			
			shakeTime -= Time.deltaTime;
			
			if (DecreaseShakeAmount)
			{
				// Example: amount 15 over 1 second gives a radius of 7.5 after 0.5 seconds.
				shakeAmount = initialShakeAmount * shakeTime / initialShakeTime;
			}
			
			if (shakeAmount < 0f)
			{
				
				shakeAmount = 0.05f;
			}
			
			if (shakeTime <= 0)
			{
				transformCach.localPosition = originalPos;
				shakeTime = 0;
				// The parameter callback runs only when a param was given; otherwise OnComplete
				// runs. The parameter callback stays assigned for later shakes; OnComplete is the
				// one the last shake was given.
				if (param != null && OnCompleteParam != null)
				{
					OnCompleteParam( param );
				}
				else if (OnComplete != null)
				{
					OnComplete();
				}
			}
		}
	}
}
