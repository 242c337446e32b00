/*
 * Base for animations that insert a new game's portal into the lobby's portal groups, which are
 * kept in level order. Initialize prepares the new portal, picks the first group whose highest
 * level exceeds the new game's level (or reports -1), and picks the slot in that group before the
 * first higher-level portal. SetTransforms reparents that group's portals into left and right
 * halves around the slot. ShiftPortals then rebuilds the groups with the new portal inserted and
 * moves overflow into later groups. Subclasses call these steps in this order from their
 * coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Slots.GameFlow;

using UnityEngine;

namespace HybridLobby
{
	public abstract class PortalCreationEffect : MonoBehaviour
	{
		public Animation animationComponent;
		public PortalBase portal;
		public Transform portalLeft;
		public Transform portalRight;

		
		protected UICenterOnChild centerOnChild;
		protected LobbyPortalsGroup groupForNewPortal;
		
		protected Transform myTransform;
		protected Game newGame;
		protected int portalForReplaceIndex;
		protected List<LobbyPortalsGroup> portalGroups;
		
		public Transform Transform
		{
			get
			{
				if (myTransform == null)
				{
					myTransform = transform;
				}

				return myTransform;
			}
		}

		/// <summary>
		/// Groups are scanned in list order, and a group whose GetMaxLevel is -1 is taken at once.
		/// Returns null if no group qualifies.
		/// </summary>
		protected LobbyPortalsGroup GetGroupForNewPortal()
		{
			int newPortalLvl = newGame.Level;
			foreach (LobbyPortalsGroup group in portalGroups)
			{
				int maxLvl = group.GetMaxLevel();
				if (maxLvl > newPortalLvl || maxLvl == -1)
				{
					return group;
				}
			}
			return null;
		}

		/// <summary>
		/// Falls back to 0 when the group is not in the list.
		/// </summary>
		protected int GetGroupIndex(LobbyPortalsGroup group)
		{
			var index = 0;
			for (int portalsGroupIndex = 0; portalsGroupIndex < portalGroups.Count; portalsGroupIndex++)
			{
				if (portalGroups[portalsGroupIndex] == group)
				{
					index = portalsGroupIndex;
					break;
				}
			}

			return index;
		}
		

		/// <summary>
		/// Returns the index of the first portal whose level is above the new game's, or 0 if there
		/// is none. Example: levels 3, 5, 8 and a new level 6 give index 2.
		/// </summary>
		protected int GetPortalForReplaceIndex(LobbyPortalsGroup portals)
		{
			int newPortalLvl = newGame.Level;
			int index = 0;

			for (int i = 0; i < portals.Count; i++)
			{
				if (portals[i].Item.Level > newPortalLvl)
				{
					index = i;
					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Order matters: newGame must be set before the group search, and the group must be known
		/// before the slot search.
		/// </summary>
		protected void Initialize(List<LobbyPortalsGroup> groups, Game newGame, UICenterOnChild centerOnChild)
		{
			this.centerOnChild = centerOnChild;

			this.portalGroups = groups;

			this.newGame = newGame;
			this.portal.Initialize(newGame, null);
			this.portal.LoadImage();

			this.groupForNewPortal = GetGroupForNewPortal();
			this.portalForReplaceIndex = GetPortalForReplaceIndex(groupForNewPortal);
		}

		protected void SetScale(float portalWidthWithPadding)
		{
			// The effect gets a scale of portalRadius/235 and its portals get the inverse, so
			// their on-screen size is unchanged. Example: width 470 gives radius 235, so both
			// scales are 1; width 235 gives 0.5 for the effect and 2 for the portals.
			float portalRadius = portalWidthWithPadding * 0.5f;
			float copyPortalScale = portalRadius/235;
			float portalScale = 1/copyPortalScale;
			Transform.localScale = new Vector3(copyPortalScale, copyPortalScale, copyPortalScale);
			this.portalLeft.localScale = new Vector3(portalScale, portalScale, portalScale);
			this.portalRight.localScale = new Vector3(portalScale, portalScale, portalScale);
			this.portal.Transform.localScale = new Vector3(portalScale, portalScale, portalScale);
		}

		protected void SetTransforms()
		{
			// The effect is placed on the slot's current portal. Portals before the slot go under
			// portalLeft and the rest under portalRight, so the two halves can be animated apart.
			Transform.parent = groupForNewPortal.Transform;
			int newPortalIndex = portalForReplaceIndex;

			PortalBase leftPortal = groupForNewPortal[newPortalIndex];
			Transform.position = leftPortal.Transform.position;

			for (int i = 0; i < newPortalIndex; i++)
			{
				groupForNewPortal[i].Transform.parent = portalLeft;
			}

			for (int i = newPortalIndex; i < groupForNewPortal.Count; i++)
			{
				groupForNewPortal[i].Transform.parent = portalRight;
			}
		}

		/// <summary>
		/// The target group's displaced last portal and the portals of every later group (each
		/// emptied first) are added again from the next group on, filling each group until IsFull.
		/// If the target is the last group, refilling starts in the target itself. When no group is
		/// left, the current overflow portal is destroyed and no further portal is placed. The last
		/// group used is then topped up with empty portals.
		/// </summary>
		protected void ShiftPortals(LobbyPortalsGroup group)
		{
			PortalBase portalNotFit = ShiftPortalsInActiveGroup(group);
			var portalsNotFit = new List<PortalBase> { portalNotFit };
			var groupIndex = GetGroupIndex(group);
			for (int i = groupIndex + 1; i < portalGroups.Count; i++)
			{
				LobbyPortalsGroup nextGroup = portalGroups[i];
				portalsNotFit.AddRange(nextGroup.GetAllItems());
				nextGroup.Clear();
			}

			var nextGroupOffset = 1;
			LobbyPortalsGroup nextPortalsGroup;
			if (groupIndex == portalGroups.Count - 1)
			{
				nextPortalsGroup = group;
			}
			else
			{
				nextPortalsGroup = portalGroups[groupIndex + nextGroupOffset++];
			}

			foreach (PortalBase portalIn in portalsNotFit)
			{
				// Moves on to the next group only when the current one is full.
				if (nextPortalsGroup.IsFull())
				{
					var index = groupIndex + nextGroupOffset++;
					if (index < portalGroups.Count)
					{
						nextPortalsGroup = portalGroups[index];
					}
					else
					{
						nextPortalsGroup = null;
					}
				}
				if (nextPortalsGroup != null)
				{
					nextPortalsGroup.AddPortal(portalIn);
				}
				else
				{
					Destroy(portalIn.gameObject);
					break;
				}
			}

			if (nextPortalsGroup != null)
			{
				nextPortalsGroup.AddEmptyPortals();
			}
		}
		
		/// <summary>
		/// Takes the group's portals, shifts those from the slot onward one place right (dropping
		/// the last), puts this effect's portal into the slot, then adds them all back in order.
		/// Example: A, B, C, D with slot 1 becomes A, new, B, C, and D is returned.
		/// </summary>
		protected PortalBase ShiftPortalsInActiveGroup(LobbyPortalsGroup group)
		{
			IList<PortalBase> sortedPortal = group.GetAllItems();
			group.Clear();

			var indexForNewDecorator = portalForReplaceIndex;
			PortalBase returnedPortal = sortedPortal[sortedPortal.Count-1];
			for (int i = sortedPortal.Count - 1; i > indexForNewDecorator; i--)
			{
				sortedPortal[i] = sortedPortal[i-1];
			}
			sortedPortal[indexForNewDecorator] = portal;

			for (int i = 0; i < sortedPortal.Count; i++)
			{
				PortalBase item = sortedPortal[i];
				group.AddPortal(item);
			}

			return returnedPortal;
		}
	}
}
