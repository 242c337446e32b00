// Stand-in for Dark Tonic's Master Audio (the plug-in is not available): nothing is heard; it
// records the sounds asked for, in order, so the game and tests can see them. Sounds have no length
// here, so the calls that stop or fade them have nothing to do.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        /// <summary>Every sound group asked to play, in order.</summary>
        public static readonly List<string> PlayedSounds = new List<string>();

        public static void PlaySound(string soundGroupName, float volume, float pitch, float delay)
        {
            PlayedSounds.Add(soundGroupName);
        }

        public static void PlaySoundAndForget(string soundGroupName, float volume = 1f, float pitch = 1f, float delay = 0f)
        {
            PlayedSounds.Add(soundGroupName);
        }

        public static void PlaySound3DAtTransformAndForget(string soundGroupName, Transform sourceTransform)
        {
            PlayedSounds.Add(soundGroupName);
        }

        public static void StopSoundGroupOfTransform(Transform sourceTransform, string soundGroupName)
        {
        }

        public static void StopAllOfSound(string soundGroupName)
        {
        }

        public static void FadeOutAllOfSound(string soundGroupName, float fadeTime)
        {
        }

        public static void ChangePlaylistByName(string playlistName)
        {
        }

        public static void StopAllPlaylists()
        {
        }
    }
}
