/*
 * Event data for LocalizationManager's Localize event, carrying the language.
 */
using System;

public partial class LocalizationManager
{
    public class LocalizationArgs : EventArgs
    {
        public LocalizationArgs(Language language)
        {
            Language = language;
        }

        public Language Language { get; private set; }
    }
}
