/*
 * Lobby portal for one game that shows a locked, download, play or collect-reward button depending
 * on the game's level and portal type. Initialize runs the base setup, picks the buttons and shows
 * the loading view. When the base class finishes loading the image, ShowImageAnimation cross-fades
 * the loading view into the normal view. Unlock plays the unlock animation and chooses the buttons
 * again. Collect and play clicks send an event first, then collect the reward or launch the game.
 */
using System;
using System.Collections;

using Slots.GameFlow;

using UnityEngine;

namespace HybridLobby
{
	public class Portal : PortalWithImage
	{
		[SerializeField]
		protected Animation collectAnimation;
		[SerializeField]
		protected UIButton collectButton;
		[SerializeField]
		protected UILabel collectLabel;
		[SerializeField]
		protected GameObject loadingView;
		[SerializeField]
		protected GameObject normalView;
		[SerializeField]
		protected UIButton playButton;

		protected override void Start()
		{
			base.Start();
			
			// NGUI's EventDelegate.Set replaces any delegates already on the button's list, so a
			// handler is not added twice.
			EventDelegate.Set(collectButton.onClick, CollectButton_OnClick);
			EventDelegate.Set(playButton.onClick, PlayButton_OnClick);
		}

		public override void Initialize(Game item, DownloadPopup popup)
		{
			base.Initialize(item, popup);

			EnableButton(item);

			loadingView.SetActive(true);
			normalView.SetActive(false);
		}

		public IEnumerator Unlock()
		{
			SlibBridge.SendEventFormat("hybrid_level_unlocked_{0}", this.gameIndex);

			this.lockAnimation.Play("level-activate");
			AudioManager.PlaySound("UnlockPortal");
			yield return new WaitForSeconds(1f);
			
			// The buttons are chosen again against the current level, so a game now within reach
			// stops showing the locked button.
			EnableButton(Item);

			yield return new WaitForSeconds(1f);
		}

		protected override void ShowImageAnimation()
		{
			StartCoroutine(ImageAnimation());
		}

		private void ActiveAvailableForDownloadButtons()
		{
			this.downloadButton.gameObject.SetActive(true);
			this.playButton.gameObject.SetActive(false);
			this.lockedButton.gameObject.SetActive(false);
		}

		private void ActiveDownloadedButtons(Game item)
		{
			// The collect button is only ever turned on here, never off. It appears for a
			// downloaded or local game whose reward is unlocked and not yet collected.
			if (item.RewardUnlocked)
			{
				if (!item.RewardWasCollected())
				{
					collectLabel.text = GetRewardString();
					collectButton.gameObject.SetActive(true);
				}
			}

			this.downloadButton.gameObject.SetActive(false);
			this.playButton.gameObject.SetActive(true);
			this.lockedButton.gameObject.SetActive(false);
		}

		private void CollectButton_OnClick()
		{
			SlibBridge.SendEventFormat("hybrid_portal_collect_button_click_{0}", this.gameIndex);
			AudioManager.PlaySound("CollectPortalBonus");
			collectAnimation.Play();
			CollectReward();
		}

		/// <summary>
		/// Games above the player's current level get only the locked button, whatever their type;
		/// otherwise the portal type decides. Secret leaves all three buttons as they were, and an
		/// unknown type throws.
		/// </summary>
		private void EnableButton(Game item)
		{
			if (item.Level > GameContext.GameLogic.CurrentLevel)
			{
				this.downloadButton.gameObject.SetActive(false);
				this.playButton.gameObject.SetActive(false);
				this.lockedButton.gameObject.SetActive(true);
			}
			else
			{
				switch (item.PortalType)
				{
					case PortalType.Secret:
						break;
					case PortalType.SecretUnlocked:
					case PortalType.AvailableForDownload:
						ActiveAvailableForDownloadButtons();
						break;
					case PortalType.LocalGame:
					case PortalType.Downloaded:
						ActiveDownloadedButtons(item);
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		private IEnumerator ImageAnimation()
		{
			normalView.SetActive(true);
			// Both fades last 0.4 seconds. The normal view starts from alpha 0 and fades in over
			// the loading view, which is hidden only once the fades are done.
			var time = 0.4f;
			TweenAlpha.Begin(loadingView.gameObject, time, 0);
			var normalTween = TweenAlpha.Begin(normalView.gameObject, time, 1);
			normalTween.from = 0;
			yield return new WaitForSeconds(time);
			loadingView.SetActive(false);
		}

		private void PlayButton_OnClick()
		{
			SlibBridge.SendEventFormat("hybrid_portal_play_button_click_{0}", this.gameIndex);
			// Only local and downloaded games react; for any other portal type the click does
			// nothing beyond the event already sent.
			switch (Item.PortalType)
			{
				case PortalType.LocalGame:
					BaseGenericSingleton<ScenesManager>.Instance.LoadGame(Item);
					break;
				case PortalType.Downloaded:
					BaseGenericSingleton<SlibBridge>.Instance.LaunchPckg(Item.PackageId);
					break;
			}
		}
	}
}
