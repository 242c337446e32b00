/// <summary>
/// Codes passed with SlibBridge.SendEvent that ask the native layer to act on the event: mark the
/// user as one who cannot pay, send the text as an e-mail, or send it as a problem report.
/// </summary>
public enum SlibActions
{
    NO_PAYMENTS_USER = 1,
    SEND_EMAIL = 2,
    SEND_PROBLEM = 3
}
