/// <summary>
/// Manager for menu screen.
/// </summary>
public class MenuController : UnityEngine.MonoBehaviour {

	public void ButtonClick()
	{
		// Opens the shared menu popup, which also pauses the game.
		BaseGenericSingleton<PopupsManager>.Instance.menuPopup.Show();
	}
}
