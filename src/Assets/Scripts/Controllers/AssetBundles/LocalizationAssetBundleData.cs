/*
 * Describes a bundle whose Path is a format pattern filled in with a language; SetLanguage must be
 * called before GetBundlePath, which throws until a non-empty localized path exists.
 */
using System;
using System.Linq;

namespace Assets.Scripts.Controllers.AssetBundles
{
    /// <summary>
    /// Contains data of a bundle that includes localized assets for scenes.
    /// </summary>
    [Serializable]
    public class LocalizationAssetBundleData : AssetBundleData
    {
        private string localizedAssetPath;

        public LocalizationAssetBundleData()
        {
        }

        public string Languages
        {
            set; get;
        }

        public string CurrentLanguage
        {
            get; private set;
        }

        public void SetLanguage(string language)
        {
            CurrentLanguage = language;
            // Path is used as a composite format string, e.g. a Path of "loc_{0}" with "en" gives
            // "loc_en".
            localizedAssetPath = string.Format(Path, language);
        }

        public override string GetBundlePath()
        {
            if (string.IsNullOrEmpty(localizedAssetPath))
            {
                throw new InvalidOperationException("Current language is not set to localization asset bundle");
            }

            return localizedAssetPath;
        }

        public bool IsSupportLanguage(string language)
        {
            // Languages is a single string, so this is a substring test: with "en,fr", both "en"
            // and "fr" match, as would any other substring.
            return Languages.Contains(language);
        }
    }
}
