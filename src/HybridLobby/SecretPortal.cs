/*
 * Secret portal whose image stays hidden until Open is called. Open and ShowImageAnimation may run
 * in either order: the opened and isImageLoaded flags let whichever comes second show the image
 * and hide the loading view. The image is toggled through the panel when one is set, otherwise
 * through imageParent.
 */
using System.Collections;

using UnityEngine;

namespace HybridLobby
{
	public class SecretPortal : PortalWithImage
	{
		[SerializeField]
		protected Animation animationComponent;
		[SerializeField]
		protected GameObject loadingView;
		[SerializeField]
		protected UIPanel panel;

		
		private bool isImageLoaded;
		private bool opened;

		public IEnumerator Open()
		{
			opened = true;
			SlibBridge.SendEventFormat("hybrid_level_unlocked_{0}", this.gameIndex);
			if (isImageLoaded)
			{
				ActiveImageGameObject(true);
				loadingView.SetActive(false);
			}
			else
			{
				ActiveImageGameObject(false);
				loadingView.SetActive(true);
			}
			
			animationComponent.Play();

			// The wait equals the clip's length, so callers that yield on Open resume when the
			// animation ends.
			var time = animationComponent.clip.length;

			AudioManager.PlaySound("UnlockSecretPortal");
			yield return new WaitForSeconds(time);
		}

		protected override void ShowImageAnimation()
		{
			if (!opened)
			{
				ActiveImageGameObject(false);
			}
			else
			{
				ActiveImageGameObject(true);
				if (panel != null)
				{
					panel.Refresh();
				}
				loadingView.SetActive(false);

			}
			isImageLoaded = true;
		}

		private void ActiveImageGameObject(bool active)
		{
			if (panel != null)
			{
				panel.gameObject.SetActive(active);
			}
			else
			{
				imageParent.SetActive(active);
			}
		}

	}
}
