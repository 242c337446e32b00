// Stand-in for the Facebook plug-ins (Stan's SPFacebook over the Facebook SDK's FB, FBSettings and
// results): a plain sign-in stand-in, answering on the next frame. It initializes, signs in a local
// user (kept across starts, as the SDK keeps its access token, in a file beside the PlayerPrefs
// file), and sends an app request to the recipients that the environment setting
// PROGRAM_FACEBOOK_FRIENDS lists (comma-separated ids; none when unset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class SPFacebook : MonoBehaviour
{
    private const string FriendsSetting = "PROGRAM_FACEBOOK_FRIENDS";

    private static SPFacebook manager;

    private readonly List<Action> answers = new List<Action>();

    public static SPFacebook instance
    {
        get
        {
            if (manager == null)
            {
                GameObject go = new GameObject("SPFacebook");
                DontDestroyOnLoad(go);
                manager = go.AddComponent<SPFacebook>();
            }
            return manager;
        }
    }

    public event Action OnInitCompleteAction;

    public event Action<FBResult> OnAuthCompleteAction;

    public event Action<FBAppRequestResult> OnAppRequestCompleteAction;

    /// <summary>The signed-in user's file: beside the PlayerPrefs file, named after it.</summary>
    private static string TokenPath
    {
        get { return Path.ChangeExtension(Path.GetFullPath(PlayerPrefs.FilePath), ".facebook"); }
    }

    public bool IsLoggedIn
    {
        get { return File.Exists(TokenPath); }
    }

    public void Init()
    {
        answers.Add(() =>
        {
            if (OnInitCompleteAction != null)
                OnInitCompleteAction();
        });
    }

    /// <summary>Signs in the local user.</summary>
    public void Login()
    {
        answers.Add(() =>
        {
            File.WriteAllText(TokenPath, "local");
            if (OnAuthCompleteAction != null)
                OnAuthCompleteAction(new FBResult(null));
        });
    }

    public void Logout()
    {
        File.Delete(TokenPath);
    }

    /// <summary>Sends the request to the friends of PROGRAM_FACEBOOK_FRIENDS; the other arguments choose nothing here.</summary>
    public void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title)
    {
        string friends = Environment.GetEnvironmentVariable(FriendsSetting) ?? string.Empty;
        List<string> recipients = friends.Split(',').Select(id => id.Trim()).Where(id => id.Length > 0).ToList();
        answers.Add(() =>
        {
            if (OnAppRequestCompleteAction != null)
                OnAppRequestCompleteAction(new FBAppRequestResult(recipients, new FBResult(null)));
        });
    }

    private void Update()
    {
        Action[] due = answers.ToArray();
        answers.Clear();
        foreach (Action answer in due)
            answer();
    }
}

/// <summary>A Facebook call's outcome: its error, null when it succeeded.</summary>
public class FBResult
{
    internal FBResult(string error)
    {
        Error = error;
    }

    public string Error { get; private set; }
}

public class FBAppRequestResult
{
    internal FBAppRequestResult(List<string> recipients, FBResult result)
    {
        Recipients = recipients;
        Result = result;
    }

    public List<string> Recipients { get; private set; }

    public FBResult Result { get; private set; }

    public bool IsSucceeded
    {
        get { return Result.Error == null; }
    }
}

public static class FB
{
    /// <summary>Tells Facebook the app was opened; there is no Facebook to tell here.</summary>
    public static void ActivateApp()
    {
    }
}

public static class FBSettings
{
    /// <summary>The app's Facebook id: a local one, so the game offers its Facebook features.</summary>
    public static string AppId
    {
        get { return "local"; }
    }
}
