/*
 * Portal that loads its picture from the asset bundle named by its game and owns the download and
 * locked buttons. LoadImageCoroutine subscribes to the bundle manager's load event, requests the
 * bundle, and waits until the handler sets isDone for this bundle. On success it adds the bundle's
 * Portal prefab under imageParent and hands off to the subclass's ShowImageAnimation. OnDestroy
 * unloads the bundle and unsubscribes. The level and reward labels are filled in Initialize.
 */
using System.Collections;

using Slots.GameFlow;

using UnityEngine;

namespace HybridLobby
{
	public abstract class PortalWithImage : PortalBase
	{
		[SerializeField]
		protected UIButton downloadButton;
		[SerializeField]
		protected GameObject imageParent;
		[SerializeField]
		protected Animation lockAnimation;
		[SerializeField]
		protected UIButton lockedButton;
		[SerializeField]
		protected UILabel lockedLevelLabel;

		[SerializeField]
		protected UILabel reward;
		private string error;
		private bool isDone;

		public GameObject Image { get; private set; }

		/// <summary>
		/// Reads Item, so it relies on Initialize having run before the object is destroyed.
		/// </summary>
		protected void OnDestroy()
		{
			if (!string.IsNullOrEmpty(Item.ImageAsetBundle))
			{
				var bundlesManager = BaseGenericSingleton<ResourcesManager>.Instance.assetsBundlesManager;
				bundlesManager.UnloadBundle(Item.ImageAsetBundle);
				bundlesManager.AssetBundleLoaded -= AssetsBundlesManagerOnAssetBundleLoaded;
			}
		}

		protected virtual void Start()
		{
			if (this.downloadButton != null)
			{
				EventDelegate.Set(this.downloadButton.onClick, DownloadButton_OnClick);
			}

			if (this.lockedButton != null)
			{
				EventDelegate.Set(this.lockedButton.onClick, LockedButton_OnClick);
			}
		}

		public override void Initialize(Game item, DownloadPopup downloadPopup)
		{
			base.Initialize(item, downloadPopup);

			// Unlike the base Initialize, this line dereferences item, so a null item is not
			// accepted here.
			lockedLevelLabel.text = "LEVEL " + item.Level;
			if(reward != null)
			{
				reward.text = GetRewardString();
			}
		}

		public override void LoadImage()
		{
			if (!string.IsNullOrEmpty(Item.ImageAsetBundle))
			{
				StartCoroutine(LoadImageCoroutine());
			}
		}
		
		private void AssetsBundlesManagerOnAssetBundleLoaded(
			object sender, LoadAssetBundleEventArgs loadAssetBundleEventArgs)
		{
			// The manager reports every bundle load, so events for other bundles are ignored.
			// error and isDone are shared with the coroutine.
			if (loadAssetBundleEventArgs.AssetBundleName == Item.ImageAsetBundle)
			{
				error = loadAssetBundleEventArgs.Error;
				isDone = true;
			}
		}

		protected string GetRewardString()
		{
			return string.Format("+{0}", rewardValue);
		}

		protected IEnumerator LoadImageCoroutine()
		{
			var bundlesManager = BaseGenericSingleton<ResourcesManager>.Instance.assetsBundlesManager;
			bundlesManager.AssetBundleLoaded += AssetsBundlesManagerOnAssetBundleLoaded;

			// Each pass retries the load, and isDone is cleared before each request so an earlier
			// completion is not read.
			while (true)
			{
				isDone = false;
				bundlesManager.LoadAssetBundle(Item.ImageAsetBundle);
				while (!isDone)
				{
					yield return null;
				}

				if (string.IsNullOrEmpty(error))
				{
					var request = bundlesManager.LoadAssetFromAssetBundleAsync(
						"Portal", Item.ImageAsetBundle, typeof(GameObject));

					yield return request;
					var imagePrefab = (GameObject) request.asset;
					Image = NGUITools.AddChild(imageParent, imagePrefab);

					ShowImageAnimation();

					break;
				}
				else
				{
					// A failure while offline polls every 2 seconds until the network is back,
					// then retries the bundle. A failure while online is logged, sent as an event,
					// and ends the attempt with no image.
					if (Application.internetReachability == NetworkReachability.NotReachable)
					{
						while (Application.internetReachability == NetworkReachability.NotReachable)
						{
							yield return new WaitForSeconds(2);
						}
					}
					else
					{
						var message = string.Format("Failed to load Portal image with error {0}", error);
						Logger.LogError(message, LoggerGroups.HYBRID);
						SlibBridge.SendEvent(message, 0L);
						break;
					}
				}
			}
			// Reached both after success and after the logged failure, so the handler is removed
			// in either case.
			bundlesManager.AssetBundleLoaded -= AssetsBundlesManagerOnAssetBundleLoaded;
		}

		protected abstract void ShowImageAnimation();

		private void DownloadButton_OnClick()
		{
			// Passes the loaded Image, which is still null if loading failed or has not finished.
			SlibBridge.SendEventFormat("hybrid_portal_download_button_click_{0}", this.gameIndex);
			downloadPopup.Show(Image, Item, gameIndex);
		}

		private void LockedButton_OnClick()
		{
			AudioManager.PlaySound("PortalLocked");
			this.lockAnimation.Play("level-locked");
		}
	}
}
