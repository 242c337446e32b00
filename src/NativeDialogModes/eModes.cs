/*
 * Two dialog modes: WEBVIEW_DIALOG_MODE is zero and FAST_APP_SWITCH_SHARE_DIALOG is one.
 */
namespace NativeDialogModes
{
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
}
