/*
 * Splits a comma-separated string into trimmed names, kept in input order with duplicates
 * included, and yields them through both enumerators; null or empty input gives an empty list.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The names of asset bundles, read from a comma-separated list; blanks are skipped.
/// </summary>
public class AssetBundleList : IEnumerable<string>
{
    private readonly List<string> names = new List<string>();

    public AssetBundleList(string assetBundles)
    {
        if (!string.IsNullOrEmpty(assetBundles))
        {
            foreach (string name in assetBundles.Split(','))
            {
                string trimmedName = name.Trim();
                // With " a, ,b" the pieces trim to "a", "" and "b", and only the empty one is
                // dropped.
                if (trimmedName.Length > 0)
                {
                    names.Add(trimmedName);
                }
            }
        }
    }

    public IEnumerator<string> GetEnumerator()
    {
        return names.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
