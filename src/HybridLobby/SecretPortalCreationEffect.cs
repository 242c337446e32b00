/*
 * Inserts a new game's portal after first opening the secret portal marked SecretUnlocked, if
 * there is one. ShowAnimation scales and initializes the effect and centers the view, then waits
 * for the secret portal to open. After that it reparents the neighbours, plays the creation clip
 * and rebuilds the groups.
 */
using System.Collections;
using System.Collections.Generic;

using Slots.GameFlow;

using UnityEngine;

namespace HybridLobby
{
	public class SecretPortalCreationEffect : PortalCreationEffect
	{
		private Transform centerObjectTransform;
		private LobbyPortalsGroup portalToUnlockGroup;

		public IEnumerator ShowAnimation(
			List<LobbyPortalsGroup> groups,
			Game newGame,
			UICenterOnChild centerOnChild,
			float portalWidthWithPadding)
		{
			SetScale(portalWidthWithPadding);
			Initialize(groups, newGame, centerOnChild);

			SecretPortal portalToUnlock = GetSecretPortal(out portalToUnlockGroup);
			// Centering runs alongside the opening and is not awaited.
			StartCoroutine(Center(portalToUnlock));
			if (portalToUnlock != null)
			{
				yield return StartCoroutine(portalToUnlock.Open());
			}
			SetTransforms();

			AudioManager.PlaySound("SecretPortalCreation");
			animationComponent.Play();
			yield return new WaitForSeconds(animationComponent.clip.length);

			yield return null;
			ShiftPortals(groupForNewPortal);
			// The inserted portal gets a CircleScrollItem only after it has been placed into a
			// group.
			portal.gameObject.AddComponent<CircleScrollItem>();
			if (centerObjectTransform != null)
			{
				Destroy(centerObjectTransform.gameObject);
			}
		}

		private IEnumerator Center(SecretPortal portalToUnlock)
		{
			Transform center;

			if(portalToUnlock != null)
			{
				// When the secret portal and the new slot are in different groups, a temporary
				// child is placed halfway between them and centered on, and ShowAnimation destroys
				// it at the end. Vector2.Lerp drops z, so the midpoint's z is 0.
				if(portalToUnlockGroup != groupForNewPortal)
				{
					Vector3 portalToUnlockPosition = portalToUnlock.Transform.position;
					Vector3 newPortalPosition = groupForNewPortal[portalForReplaceIndex].Transform.position;
					var centerPosition = Vector2.Lerp(portalToUnlockPosition, newPortalPosition, 0.5f);
					centerObjectTransform = NGUITools.AddChild(centerOnChild.gameObject).transform;
					centerObjectTransform.position = centerPosition;
					center = centerObjectTransform;
				}
				else
				{
					center = groupForNewPortal.Transform;
				}
			}
			else
			{
				center = groupForNewPortal.Transform;
			}
			centerOnChild.CenterOn(center);
			yield return new WaitForSeconds(0.3f);
		}

		/// <summary>
		/// Returns the first SecretUnlocked portal in group order, or null, and sets the out group
		/// either way. A match that is not a SecretPortal returns null but still sets its group.
		/// </summary>
		private SecretPortal GetSecretPortal(out LobbyPortalsGroup portalGroup)
		{
			foreach (LobbyPortalsGroup group in portalGroups)
			{
				for (int i = 0; i < group.Count; i++)
				{
					PortalBase p = group[i];
					if(p.Item != null && p.Item.PortalType == PortalType.SecretUnlocked)
					{
						portalGroup = group;
						return p as SecretPortal;
					}
				}
			}
			portalGroup = null;
			return null;
		}
	}
}
