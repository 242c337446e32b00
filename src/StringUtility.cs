/// <summary>
/// Shortens a number with a G, M or K suffix using truncating integer division; for example, 1500
/// gives 1K and 2999999 gives 2M.
/// </summary>
public static class StringUtility 
{
    public static string FormatWithMetricPrefix(this long value)
    {
        string result;

        // The tests are strict, so exactly 1000 prints as 1000 and 1000000 prints as 1000K; values
        // of 1000 or less, including negatives, print in full.
        if (value > 1000000000)
        {
            result = (value/1000000000) + "G";
        }
        else if (value > 1000000)
        {
            result = (value/1000000) + "M";
        }
        else if (value > 1000)
        {
            result = (value/1000) + "K";
        }
        else
        {
            result = value.ToString();
        }

        return result;
    }
}
