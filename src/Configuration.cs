using UnityEngine;

public class Configuration: ScriptableObject
{
    private const string ASSET_NAME = "Configuration/Configuration";
    
    // unity configuration
    public bool debug = false;
    public Language defaultLanguage { get { return Language.EN; } }
    public string packageId;
    public bool debugPanel;// true - if set displays on debug panel
    public TextAsset gameFlow; // game flow file
    public string assetBundlesServer; // server to download asset bundles
    public string[] localAssetBundles; // list of initially loaded asset bundles
    public string applicationNameForDialogs; // name of application to display on dialogs
    public GameType gameType;

    public static Configuration Instance
    {
        get
        {
            if(instance == null) {
                instance = Resources.Load(ASSET_NAME) as Configuration;
            }
            return instance;
        }
    }

    private static Configuration instance;
}
