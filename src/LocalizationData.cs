/*
 * Defines the XmlSerializer shape of a localization file. A root "main" element holds "Group"
 * elements, and each group holds "record" elements. A record has key, text and prefab child
 * elements and an audio attribute.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

[Serializable]
[XmlRootAttribute("main")]
public class LocalizationData
{
    /// <summary>
    /// XmlSerializer needs a public parameterless constructor to build the object while reading.
    /// </summary>
    public LocalizationData()
    {
    }

    /// <summary>
    /// The group elements sit directly under the root with no wrapper element, and they are read
    /// into this array.
    /// </summary>
    [XmlElementAttribute("Group", Form = XmlSchemaForm.Unqualified)]
    public LocalizationData.Group[] Groups { get; set; }

    public class Group
    {
        public Group()
        {
        }

        [XmlElementAttribute("record", Form = XmlSchemaForm.Unqualified)]
        public LocalizationData.Group.Record[] Records { get; set; }

        [Serializable]
        [XmlTypeAttribute(AnonymousType = true)]
        public class Record
        {
            [XmlElementAttribute("key", Form = XmlSchemaForm.Unqualified)]
            public string Key { get; set; }

            [XmlElementAttribute("text", Form = XmlSchemaForm.Unqualified)]
            public string TextValue { get; set; }

            [XmlElementAttribute("prefab", Form = XmlSchemaForm.Unqualified)]
            public string Prefab { get; set; }

            /// <summary>
            /// Audio is read from an attribute on the record element, not from a child element.
            /// </summary>
            [XmlAttributeAttribute("audio")]
            public string Audio { get; set; }
        }
    }
}
