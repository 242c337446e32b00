/*
 * Keeps the current language and its common localization files. UniqueAwake picks the language
 * from the configured default or a saved value and passes it to SetLanguage. SetLanguage stores
 * and persists the language, reloads the files, broadcasts OnLocalize to the UI and raises
 * Localize. GetTranslation searches the loaded files in order.
 */
using System;
using System.Collections.Generic;

public partial class LocalizationManager : BaseGenericSingleton<LocalizationManager>
{
	private const string PLAYER_PREFS_LANGUAGE_KEY = "Language";

    [UnityEngine.SerializeField]
    protected bool loadLanguageFromPlayerPrevs;
    private List<LocalizationFile> commonFiles;

	public Language CurrentLanguage { get; private set; }

    private void OnLocalize()
    {
        // The handler is copied first, so an unsubscribe after the null check cannot make the call
        // fail.
        var eventHandler = Localize;

        if (eventHandler != null)
        {
            eventHandler(this, new LocalizationArgs(CurrentLanguage));
        }
    }

    public event EventHandler<LocalizationArgs> Localize;
	
	public LocalizationFile.Translation GetTranslation(string key)
	{
		// The first file containing the key wins; commonFiles is only set by SetLanguage.
		foreach (var localizationFile in commonFiles)
		{
			LocalizationFile.Translation value;

			if (localizationFile.DialogsDictionary.TryGetValue(key, out value))
			{
				return value;
			}
		}

        // A missing key yields a Translation whose text is the key itself, with no audio or
        // prefab.
        return new LocalizationFile.Translation(string.Format("{0}", key), null, null);
	}

	public string GetTranslationText(string key)
	{
	    var translation = GetTranslation(key);

	    return translation.Text;
	}
	
	public void SetLanguage (Language language)
	{
		CurrentLanguage = language;

		PersistenceManager.SetInt(PLAYER_PREFS_LANGUAGE_KEY, (int) language);
        commonFiles = BaseGenericSingleton<ResourcesManager>.Instance.LoadCommonLocalizationFiles(language);

        // The UI broadcast runs before the Localize event subscribers.
        UIRoot.Broadcast("OnLocalize", this);

        OnLocalize();
	}
	
	protected override void UniqueAwake ()
	{
		base.UniqueAwake();

	    var defaultLanguage = Configuration.Instance.defaultLanguage;

	    // The saved value is read only when the flag is set, and the default also serves when
	    // nothing is saved.
	    var savedLanguage = loadLanguageFromPlayerPrevs
	        ? (Language) PersistenceManager.GetInt(PLAYER_PREFS_LANGUAGE_KEY, (int) defaultLanguage)
	        : defaultLanguage;

	    SetLanguage(savedLanguage);
	}
}
