/*
 * Shared state for every lobby portal: the game it shows, that game's position in the game list
 * (used in event names), the game's reward at the maximum bet, and an event raised when that
 * reward is collected.
 */
using System;

using Slots.GameFlow;

using UnityEngine;

namespace HybridLobby
{
	public abstract class PortalBase : MonoBehaviour
	{
		protected DownloadPopup downloadPopup;
		protected int gameIndex;

		[SerializeField]
		protected UILabel gameName;
		protected long rewardValue;
		private Transform myTransform;

		public event Action<long> RewardCollected;

		public Game Item { get; protected set; }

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
		/// A null item is accepted and leaves the index, reward and name untouched; the popup is
		/// stored either way.
		/// </summary>
		public virtual void Initialize(
			Game item,
			DownloadPopup downloadPopup)
		{
			this.Item = item;
			if (item != null)
			{
				this.rewardValue = item.GetReward(GameContext.GameLogic.MaxBet);

				SetGameIndex(item);
				if (gameName != null && item.Name != null)
				{
					this.gameName.text = item.Name.ToUpper();
				}
			}

			this.downloadPopup = downloadPopup;
		}

		public abstract void LoadImage();

		/// <summary>
		/// Marks the game's reward collected and then raises RewardCollected with the value
		/// computed in Initialize, so Initialize must run first.
		/// </summary>
		protected void CollectReward()
		{
			Item.CollectReward();
			OnRewardCollected(rewardValue);
		}

		private void OnRewardCollected(long reward)
		{
			Action<long> handler = RewardCollected;
			if (handler != null) handler(reward);
		}

		private void SetGameIndex(Game item)
		{
			var games = GameContext.GameFlow.Games;
			if (games.Contains(item))
			{
				gameIndex = games.IndexOf(item);
			}
			else
			{
				// -1 marks a game that is not in the game list.
				gameIndex = -1;
			}
		}
	}
}
