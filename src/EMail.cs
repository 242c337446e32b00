/// <summary>
/// Sends the player's messages to the developers through the native layer.
/// </summary>
public static class EMail
{
    /// <summary>
    /// Sends a feedback message as an e-mail.
    /// </summary>
    /// <param name="message">The player's text.</param>
    public static void Send(string message)
    {
        SlibBridge.SendEvent(message, (long)SlibActions.SEND_EMAIL);
    }

    /// <summary>
    /// Sends a support request: the player's comment and the address to answer to.
    /// </summary>
    /// <param name="comment">The player's comment.</param>
    /// <param name="mail">The player's e-mail address.</param>
    public static void SendSupport(string comment, string mail)
    {
        SlibBridge.SendEvent(string.Format("{0}\n{1}", mail, comment), (long)SlibActions.SEND_PROBLEM);
    }
}
