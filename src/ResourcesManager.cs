/*
 * Wraps Resources loading and an AssetsBundlesManager. During UniqueAwake it reads the asset
 * bundle config JSON from Resources, initializes the bundle manager with it, sets IsInitialized
 * and raises Initialized. Bundle events and calls are forwarded to assetsBundlesManager, so that
 * field must be set before anything subscribes or loads. Other helpers read localization text,
 * prefabs and the game flow XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Slots.GameFlow;
using UnityEngine;

public class ResourcesManager : BaseGenericSingleton<ResourcesManager>
{
	public event Action Initialized;

	public AssetsBundlesManager assetsBundlesManager;

	public bool IsInitialized { get; private set; }

	public event EventHandler<LoadAssetBundleEventArgs> AssetBundleLoaded
	{
		add { this.assetsBundlesManager.AssetBundleLoaded += value; }
		remove { this.assetsBundlesManager.AssetBundleLoaded -= value; }
	}

	public event EventHandler<LoadAssetBundleProgressEventArgs> AssetBundleLoadProgress
	{
		add { this.assetsBundlesManager.AssetBundleLoadProgress += value; }
		remove { this.assetsBundlesManager.AssetBundleLoadProgress -= value; }
	}

	protected override void UniqueAwake()
	{
		base.UniqueAwake();
		this.LoadConfig();
	}

	public static AssetBundlesConfigData LoadConfigFromResources()
	{
		return LoadDataFromJson<AssetBundlesConfigData>("Configuration/AssetBundlesConfig");
	}

	public bool IsAssetBundleNeedToBeLoaded(string assetBundleName)
	{
		return this.assetsBundlesManager.IsAssetBundleNeedToBeLoaded(assetBundleName);
	}

	public UnityEngine.Object Load(String path)
	{
		return Resources.Load(path);
	}

	public void LoadAssetBundle(string assetBundleName)
	{
		this.assetsBundlesManager.LoadAssetBundle(assetBundleName);
	}

	public List<LocalizationFile> LoadCommonLocalizationFiles(Language language)
	{
		// Language is formatted by its enum name, so a value named EN loads from Localization/EN.
		string path = string.Format("Localization/{0}", language);

		return this.LoadLocalizationFilesFromFolder(path);
	}

	public Slots.GameFlow.GameFlow LoadGlobalGameFlow()
	{
		GameFlowData gameFlowData =
			(GameFlowData)
				new XmlSerializer(typeof (GameFlowData)).Deserialize(
					new StringReader(Configuration.Instance.gameFlow.text));

		return gameFlowData.ToGlobalGameFlow();
	}

	public GameObject LoadLocalizePrefab(string prefab)
	{
		// Always reads from the EN folder, whatever language is in use.
		return (GameObject)Resources.Load(string.Format("Localization/EN/Prefabs/{0}", prefab));
	}

	private static T DataFromJson<T>(string text)
	{
		JSONSerializer serializer = new JSONSerializer();
		// Every backslash-quote pair is turned into a plain quote before parsing, so text such as
		// {\"a\":1} is read as {"a":1}.
		return serializer.Deserialize<T>(text.Replace("\\\"", "\""));
	}

	private static T LoadDataFromJson<T>(string path)
	{
		// The text is read before UnloadAsset releases the asset. A missing resource makes the
		// cast yield null, and textAsset.text then throws.
		TextAsset textAsset = (TextAsset)Resources.Load(path);
		T res = DataFromJson<T>(textAsset.text);
		Resources.UnloadAsset(textAsset);
		return res;
	}

	private static object LoadDataFromXml(string path, Type type)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(path);
		XmlSerializer xmlSerializer = new XmlSerializer(type);

		object result = xmlSerializer.Deserialize(new StringReader(textAsset.text));

		Resources.UnloadAsset(textAsset);

		return result;
	}

	private static void SaveConfig(AssetBundlesConfigData config)
	{
		JSONSerializer serializer = new JSONSerializer();
		string result = serializer.Serialize(config);
		// Stores the JSON under "AssetBundlesConfig" through PersistenceManager, without calling
		// Save.
		PersistenceManager.SetString("AssetBundlesConfig", result);
	}

	/// <summary>
	/// Initialized fires inside Awake, so a subscriber added afterwards misses it and should check
	/// IsInitialized first.
	/// </summary>
	private void Initialize(AssetBundlesConfigData config)
	{
		this.assetsBundlesManager.Initialize(config);
		this.IsInitialized = true;
		this.OnInitialized();
	}

	private void LoadConfig()
	{
		AssetBundlesConfigData config = LoadConfigFromResources();
		this.Initialize(config);
	}

	private List<LocalizationFile> LoadLocalizationFilesFromFolder(string path)
	{
		TextAsset[] textAssets = Resources.LoadAll<TextAsset>(path);

		List<LocalizationFile> files = new List<LocalizationFile>();

		foreach (TextAsset textAsset in textAssets)
		{
			// The text is copied out before the asset is unloaded, and each file gets its own
			// LocalizationFile. An empty folder gives an empty list.
			String text = textAsset.text;

			Resources.UnloadAsset(textAsset);

			files.Add(new LocalizationFile(new StringReader(text)));
		}

		return files;
	}

	private void OnInitialized()
	{
		Action handler = this.Initialized;
		if (handler != null)
		{
			handler();
		}
	}
}
