/*
 * Forwards calls to BoardDoubler's DoubleScoreUpdate and TweenFinished, and plays a particle
 * effect.
 */
using UnityEngine;

public class DoubleScoreLabel : MonoBehaviour {
	public BoardDoubler boardDoubler;

	public ParticleSystem particle;

	private void ParticlePlay()
	{
		particle.Play();
	}


	private void DoubleScoreUpdate()
	{
		boardDoubler.DoubleScoreUpdate();
	}

	private void TweenFinished()
	{
		boardDoubler.TweenFinished();
	}
}
