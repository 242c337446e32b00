/*
 * Reads translations from XML with XmlSerializer into LocalizationData, then flattens every
 * group's records into one key-to-Translation dictionary. The parameterless constructor gives an
 * empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class LocalizationFile
{
    public LocalizationFile(TextReader textReader)
    {
        var localizationData = DeserializeLocalizationData(textReader);
        DialogsDictionary = CreateDialogsDictionary(localizationData);
    }

    public LocalizationFile()
    {
        DialogsDictionary = new Dictionary<string, Translation>();
    }

    public Dictionary<string, Translation> DialogsDictionary { get; private set; }

    private Dictionary<string, Translation> CreateDialogsDictionary(LocalizationData data)
    {
        var result = new Dictionary<string, Translation>();

        foreach (var group in data.Groups)
        {
            foreach (var record in group.Records)
            {
                // The indexer is used, so a repeated key overwrites the earlier record instead of
                // throwing.
                result[record.Key] = new Translation(record.TextValue, record.Audio, record.Prefab);
            }
        }

        return result;
    }

    private LocalizationData DeserializeLocalizationData(TextReader textReader)
    {
        var xmlSerializer = new XmlSerializer(typeof (LocalizationData));
        return (LocalizationData) xmlSerializer.Deserialize(textReader);
    }

    public class Translation
    {
        public Translation(string text, string audio, string prefab)
        {
            Audio = audio;
            Prefab = prefab;
            // A literal backslash-n becomes a real newline, and null text becomes an empty string.
            Text = text != null ? text.Replace("\\n", "\n") : String.Empty;
        }

        public string Text { get; set; }
        public string Prefab { get; private set; }
        public string Audio { get; private set; }

        public bool HasAudio
        {
            // False for both null and empty Audio.
            get { return !string.IsNullOrEmpty(Audio); }
        }

        public string GetFormatedText(params object[] parameters)
        {
            // string.Format throws FormatException when Text references a missing argument, such
            // as "{1}" with one parameter.
            return string.Format(Text, parameters);
        }
    }
}
