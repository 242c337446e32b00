/*
 * Downloads a game's icon and then its splash image from the URLs in icon and splash. The download
 * runs as a coroutine on a MonoBehaviour passed to Load. If a URL is empty or its download fails,
 * the supplied default texture is used and an analytics event is sent. A texture that is already
 * set is not downloaded again. Dispose stops both the outer and the current inner coroutine
 * through the same behaviour and disposes any WWW requests.
 */
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

public class SyncGameInfo : System.IDisposable
{
    public string icon;
    public string splash;
    public string name;

    public Texture2D splashTexture;
    public Texture2D texture;
    WWW iconWWW;
    IEnumerator loadCoroutine;
    IEnumerator innerLoadCoroutine;
    WWW splashWWW;
    MonoBehaviour contextBehaviour;

    public void Dispose()
    {
        // contextBehaviour is set only by Load, and the coroutine fields are non-null only after
        // Load. So this check also keeps a Dispose before Load from touching a null behaviour.
        if (loadCoroutine != null)
        {
            contextBehaviour.StopCoroutine(loadCoroutine);
        }

        if (innerLoadCoroutine != null)
        {
            contextBehaviour.StopCoroutine(innerLoadCoroutine);
        }

        if (iconWWW != null)
        {
            iconWWW.Dispose();
        }

        if (splashWWW != null)
        {
            splashWWW.Dispose();
        }
    }

    public void Load(MonoBehaviour behaviour, Texture2D defaultTexture, Texture2D defaultSplash)
    {
        contextBehaviour = behaviour;
        loadCoroutine = LoadIconAndSplash(defaultTexture, defaultSplash);
        contextBehaviour.StartCoroutine(loadCoroutine);
    }

    private IEnumerator LoadIcon(Texture2D defaultTexture)
    {
        // A texture assigned earlier, for example by an earlier Load, skips the download entirely.
        if (texture == null)
        {
            if (!string.IsNullOrEmpty(icon))
            {
                iconWWW = new WWW(icon);
                yield return iconWWW;
                // A null error means the download succeeded.
                if (iconWWW.error == null)
                {
                    texture = iconWWW.texture;
                }
                else
                {
                    texture = defaultTexture;
                    SlibBridge.SendEvent("Failed to load icon", 116);
                }
            }
            else
            {
                texture = defaultTexture;
                SlibBridge.SendEvent("Icon is null or empty", 115);
            }
        }
        Logger.Log("Icon preload has been finished", LoggerGroups.ADVERTIZER);
    }

    private IEnumerator LoadSplash(Texture2D defaultSplash)
    {
        if (splashTexture == null)
        {
            if (!string.IsNullOrEmpty(splash))
            {
                splashWWW = new WWW(splash);
                yield return splashWWW;

                if (splashWWW.error == null)
                {
                    splashTexture = splashWWW.texture;
                }
                else
                {
                    splashTexture = defaultSplash;
                    Logger.Log("Set default splash", LoggerGroups.ADVERTIZER);
                    SlibBridge.SendEvent("Failed to load splash", 121);
                }
            }
            else
            {
                splashTexture = defaultSplash;
                Logger.Log("Set default splash", LoggerGroups.ADVERTIZER);
                SlibBridge.SendEvent("Failed to load splash", 121);
            }
        }
        Logger.Log("Splash preload has been finished", LoggerGroups.ADVERTIZER);
    }

    private IEnumerator LoadIconAndSplash(Texture2D defaultTexture, Texture2D defaultSplash)
    {
        innerLoadCoroutine = LoadIcon(defaultTexture);
        // Yielding the started coroutine waits for it to finish, so the splash download begins
        // only after the icon is settled. The field tracks whichever step is running, so Dispose
        // can stop it.
        yield return contextBehaviour.StartCoroutine(innerLoadCoroutine);
        innerLoadCoroutine = LoadSplash(defaultSplash);
        yield return contextBehaviour.StartCoroutine(innerLoadCoroutine);
        Logger.Log("Preload finished", LoggerGroups.ADVERTIZER);
    }
}
