using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Message start game.
/// </summary>
public class MessageStartGame : MonoBehaviour
{
    // animation
    public Animation anim;

    // predefined animatation key
    static string HowToPlayHide = "HowToPlayHide";
    
    // Delays the before play.
    public IEnumerator DelayBeforePlay()
    {
        yield return new WaitForSeconds(0.25f);
        anim.gameObject.SetActive(true);
        anim.Play();
        AudioManager.PlaySound(ConstCoinPusher.SOUND_GAME_START);
    }
    
    // Handles ok button click signal.
    public void OkClick()
    {
        anim.Play(HowToPlayHide);
        StartCoroutine(HideMessage());
    }
    
    // Hides the message.
    IEnumerator HideMessage()
    {
        yield return new WaitForSeconds(anim.GetClip(HowToPlayHide).length);
        Messenger.Broadcast(EventsCoinPusher.GAME_CONTINUE);
        anim.gameObject.SetActive(false);
        AudioManager.ChangePlaylist(ConstCoinPusher.MUSIC_PLAYLISTCONTROLLER);
    }
}
