/*
 * A card with extra particle systems, which ShowSpecialAnimation plays together with their
 * children.
 */
using UnityEngine;

public class Scatter : Card {
	[SerializeField]
	protected ParticleSystem[] specialParticles;
	public void ShowSpecialAnimation() {
		foreach(var particle in specialParticles) {
			particle.Play(true);
		}
	}
}
