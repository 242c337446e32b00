/*
 * Wraps a Facebook session behind an interface. Callers read IsInitialized, IsAuntificated and
 * WasFacebookLogin, and call Login, Logout, ActivateApp or Invite. Because these methods return
 * nothing, outcomes arrive only through the events: Invited passes an int, while InviteFailed and
 * LoginFailed pass a string.
 */
using UnityEngine;
using System;

/// <summary>
/// Interface to wrap the FBSingleton and avoid reference from other projects.
/// </summary>
public interface IFacebookWrapper
{
    event Action Initialized;
    event Action<int> Invited;

    event Action<string> InviteFailed;

    event Action LoginSucceed;

    event Action<string> LoginFailed;

    bool IsAuntificated { get; }
    
    bool IsInitialized { get; }

    /// <summary>
    /// Gets a value indicating if user was authentificated via facebook.
    /// </summary>
    bool WasFacebookLogin { get; }

    /// <summary>
    /// Perform facebook login
    /// </summary>
    void Login ();

    void ActivateApp();

    /// <summary>
    /// Perform facebook logout.
    /// </summary>
    void Logout ();

    void Invite(string title, string message);
    
    string[] GetExcludeIds();
}
