// Part of the stand-in for Prime31's Windows Phone and Windows Store plug-ins: the stores answer
// their callbacks on the next frame, through a kept "~Prime31Store" object, and read product
// listings (ProductListing elements: a Key attribute and a FormattedPrice) from XML.
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Prime31
{
    internal class StoreAnswers : MonoBehaviour
    {
        private static StoreAnswers runner;

        private readonly List<Action> answers = new List<Action>();

        internal static void Later(Action answer)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("~Prime31Store");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<StoreAnswers>();
            }
            runner.answers.Add(answer);
        }

        /// <summary>Each listed product's key and formatted price.</summary>
        internal static Dictionary<string, string> ReadListings(string xml)
        {
            Dictionary<string, string> prices = new Dictionary<string, string>();
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            foreach (XmlElement listing in document.GetElementsByTagName("ProductListing"))
            {
                XmlNode price = listing["FormattedPrice"];
                prices[listing.GetAttribute("Key")] = price != null ? price.InnerText : string.Empty;
            }
            return prices;
        }

        private void Update()
        {
            Action[] due = answers.ToArray();
            answers.Clear();
            foreach (Action answer in due)
                answer();
        }
    }
}
