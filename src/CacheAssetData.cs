/// <summary>
/// What the native layer reports after caching an asset: its name, its local address, or the error.
/// </summary>
public class CacheAssetData
{
    public string AssetName { get; set; }

    public string Error { get; set; }

    public bool HasError { get; set; }

    public string LocalUrl { get; set; }
}
