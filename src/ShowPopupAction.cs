/*
 * A chained action that shows a win popup for one win class and value, then runs the next actions
 * once that popup reports that it is hidden.
 */
using GameLogic;

public class ShowPopupAction : ExecutingAction {
	private readonly WinPopup winPopup;
	private readonly GameClassWin classWin;
	private readonly long value;

	public ShowPopupAction(WinPopup winPopup, GameClassWin classWin, long value) {
		this.winPopup = winPopup;
		this.classWin = classWin;
		this.value = value;
	}

	public override void Execute() {
		winPopup.HideWinPopup += WinPopup_Hided;
		winPopup.Show(classWin, value);
	}

	private void WinPopup_Hided(object sender, WinPopup.HideWinPopupArgs e) {
		// Hide events for other win classes are ignored, so the handler stays subscribed until its
		// own popup closes.
		if(e.ClassWin == classWin) {
			winPopup.HideWinPopup -= WinPopup_Hided;
			InvokeNextActions();
		}
	}
}
