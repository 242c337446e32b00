/*
 * Portal variant with nothing to show, so loading its image does nothing.
 */
namespace HybridLobby
{
	public class EmptyPortal : PortalBase
	{
		public override void LoadImage()
		{
		}
	}
}
