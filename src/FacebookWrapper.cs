/*
 * Adapts the SPFacebook plugin to IFacebookWrapper. The constructor hooks the plugin's init, auth
 * and app-request callbacks and starts initialization, and the callbacks then update the flags and
 * raise this class's events. It persists two things: a flag recording that a login has ever
 * succeeded, and a JSON list of invited friend ids with timestamps. GetExcludeIds prunes that list
 * to the last 20 minutes. Login and Invite turn ApplicationManager's QuitOnPause off before the
 * external dialog, and OnAuth and OnAppRequest turn it back on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookWrapper : IFacebookWrapper
{
    private readonly TimeSpan intervalForInvite;
    private readonly SPFacebook spFacebook;
    private const string FACEBOOK_LOGGIN_KEY = "WasFacebookLoggedIn";

    public List<InviteData> invites;

    private string[] emptyArray;
    private List<object> inviteList;

    public FacebookWrapper()
    {
        // The app_non_users filter is passed as the request's filter list, which limits the invite
        // dialog to friends who do not use the app.
        inviteList = new List<object>() { { "app_non_users" } };
        // Saved invites are loaded before the plugin is initialized, so GetExcludeIds works even
        // before init completes.
        invites = LoadInviteData();
        spFacebook = SPFacebook.instance;
        spFacebook.OnInitCompleteAction += OnInit;
        spFacebook.OnAuthCompleteAction += OnAuth;
        spFacebook.OnAppRequestCompleteAction += OnAppRequest;
        spFacebook.Init();
        intervalForInvite = TimeSpan.FromMinutes(20);
        emptyArray = new string[0];
        // Any stored value above 0 counts as a past login. OnAuth is the only place that writes
        // it.
        WasFacebookLogin = PersistenceManager.GetInt(FACEBOOK_LOGGIN_KEY, 0) > 0;
    }

    public event Action Initialized;

    public event Action<string> InviteFailed;

    public event Action<string> LoginFailed;

    public event Action LoginSucceed;

    public event Action<int> Invited;

    public bool IsAuntificated { get; private set; }

    public bool IsInitialized { get; private set; }

    public bool WasFacebookLogin { get; private set; }

    public void ActivateApp()
    {
        FB.ActivateApp();
    }

    public string[] GetExcludeIds()
    {
        if (invites.Count > 0)
        {
            var list = new List<string>();
            var time = DateTime.Now;
            bool isChanged = false;
            for (int i = 0; i < invites.Count; i++)
            {
                InviteData data = invites[i];
                TimeSpan currentInterval = time - data.time;
                // An invite sent at 10:00 and checked at 10:25 is 25 minutes old. That is past the
                // 20-minute window, so it is dropped.
                if (currentInterval > intervalForInvite)
                {
                    invites.Remove(data);
                    // Stepping the index back keeps the element that shifted into slot i from
                    // being skipped.
                    i--;
                    isChanged = true;
                }
                else
                {
                    list.Add(data.id);
                }
            }

            if (isChanged)
            {
                // Storage is rewritten only when something was pruned.
                SaveInviteData();
            }

            if (list.Count > 0)
            {
                return list.ToArray();
            }

        }

        // When there are no recent invites, the same shared empty array is returned rather than
        // null.
        return emptyArray;
    }

    public void Invite(string title, string message)
    {
        ApplicationManager.Instance.QuitOnPause = false;
        // The message and title are passed as arguments. The remaining parameters are null or
        // empty apart from the non-users filter.
        spFacebook.AppRequest(message, null, inviteList, null, null, string.Empty, title);
    }

    public void Login()
    {
        ApplicationManager.Instance.QuitOnPause = false;
        spFacebook.Login();
    }

    public void Logout()
    {
        if (IsAuntificated)
        {
            spFacebook.Logout();
            // The flag is cleared only when it was set. Logging out while unauthenticated does
            // nothing.
            IsAuntificated = false;
        }
    }

    private string GetInviteDataKey()
    {
        return "FacebookInvitesData";
    }

    private List<InviteData> LoadInviteData()
    {
        string json = PersistenceManager.GetString(GetInviteDataKey(), string.Empty);
        if (!string.IsNullOrEmpty(json))
        {
            var serializer = new JSONSerializer();
            // The stored JSON is deserialized straight back into the invite list. Nothing handles
            // a failure while parsing it.
            return serializer.Deserialize<List<InviteData>>(json);
        }

        return new List<InviteData>();
    }

    private void OnAppRequest(FBAppRequestResult result)
    {
        ApplicationManager.Instance.QuitOnPause = true;
        if (result.IsSucceeded)
        {
            var time = DateTime.Now;
            foreach(var rec in result.Recipients)
            {
                // All recipients of one request share the same timestamp, so they leave the
                // exclude list together.
                invites.Add(new InviteData() { id = rec, time = time });
            }
            SaveInviteData();
            // Subscribers receive the number of recipients, which InviteAction multiplies by its
            // per-friend prize.
            OnInvited(result.Recipients.Count);
        }
        else
        {
            OnInviteFailed(result.Result.Error);
        }
    }

    private void OnAuth(FBResult result)
    {
        ApplicationManager.Instance.QuitOnPause = true;
        // Success is judged by the plugin's logged-in state, not by the result object. The result
        // is used only for its error text.
        if (spFacebook.IsLoggedIn)
        {
            IsAuntificated = true;
            OnLoginSucceed();
            PersistenceManager.SetInt(FACEBOOK_LOGGIN_KEY, 1);
            PersistenceManager.Save();
        }
        else
        {
            OnLoginFailed(result.Error);
        }
    }

    private void OnInit()
    {
        if (spFacebook.IsLoggedIn)
        {
            // A session that already exists at init marks the user authenticated without a login
            // call.
            IsAuntificated = true;
        }

        IsInitialized = true;
        OnInitialized();
    }

    private void OnInitialized()
    {
        var handler = Initialized;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnInvited(int count)
    {
        var handler = Invited;
        if (handler != null)
        {
            handler(count);
        }
    }

    private void OnInviteFailed(string error)
    {
        var handler = InviteFailed;
        if (handler != null)
        {
            handler(error);
        }
    }

    private void OnLoginFailed(string error)
    {
        var handler = LoginFailed;
        if (handler != null)
        {
            handler(error);
        }
    }

    private void OnLoginSucceed()
    {
        var handler = LoginSucceed;
        if (handler != null)
        {
            handler();
        }
    }

    private void SaveInviteData()
    {
        var serializer = new JSONSerializer();
        string json = serializer.Serialize(invites);
        PersistenceManager.SetString(GetInviteDataKey(), json);
        PersistenceManager.Save();
    }

    public class InviteData
    {
        public string id;
        public DateTime time;
    }
}
