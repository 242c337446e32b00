using UnityEngine;

/// <summary>
/// This class use for sound play from prefab in animation.
/// </summary>
public class PlaySound : MonoBehaviour
{
    // play sound by its name
    public string sound;
    
    public void Play()
    {
        AudioManager.PlaySound(sound);
    }
}
