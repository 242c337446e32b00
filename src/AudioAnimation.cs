/*
 * Plays a named sound group through AudioManager, or stops every sound of that group through
 * MasterAudio.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class AudioAnimation : MonoBehaviour
{
    public void PlayAudio(string soundGroup)
    {
        AudioManager.PlaySound(soundGroup);
    }

    public void StopSound(string soundGroup)
    {
        MasterAudio.StopAllOfSound(soundGroup);
    }
}
