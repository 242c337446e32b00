/*
 * Inserts a new game's portal without a secret-portal step. It scales and initializes the effect,
 * starts centering on the target group without waiting, reparents the neighbours, plays the
 * creation clip, and then rebuilds the groups.
 */
using System.Collections;
using System.Collections.Generic;

using Slots.GameFlow;

using UnityEngine;

namespace HybridLobby
{
	public class UnorderedPortalCreationEffect : PortalCreationEffect
	{
		protected IEnumerator Center()
		{
			centerOnChild.CenterOn(groupForNewPortal.Transform);
			yield return new WaitForSeconds(0.3f);
		}
		public IEnumerator ShowAnimation(
			List<LobbyPortalsGroup> groups,
			Game newGame,
			UICenterOnChild centerOnChild,
			float portalWidthWithPadding)
		{
			SetScale(portalWidthWithPadding);
			Initialize(groups, newGame, centerOnChild);
			StartCoroutine(Center());
			SetTransforms();

			AudioManager.PlaySound("SecretPortalCreation");
			animationComponent.Play();
			yield return new WaitForSeconds(animationComponent.clip.length);

			yield return null;
			ShiftPortals(groupForNewPortal);
			portal.gameObject.AddComponent<CircleScrollItem>();
		}


	}
}
