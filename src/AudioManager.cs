/*
 * Plays the game's sounds and music through Master Audio. The music and sound switches of the menu
 * are saved through PersistenceManager, so they last between runs; both are on at first. With the
 * music off, the playlist asked for is remembered and starts when the music is switched on again.
 */
using DarkTonic.MasterAudio;

public class AudioManager : BaseGenericSingleton<AudioManager>
{
    private const string MUSIC_KEY = "Music";
    private const string SOUND_KEY = "Sound";

    private bool music = true;
    private bool sound = true;
    /// <summary>
    /// The playlist the game asked for last, null after StopAllPlaylist.
    /// </summary>
    private string playlistName;

    #region Public Properties

    public bool Music
    {
        get { return music; }
        set
        {
            music = value;
            PersistenceManager.SetInt(MUSIC_KEY, value ? 1 : 0);
            PersistenceManager.Save();

            if (!music)
            {
                MasterAudio.StopAllPlaylists();
            }
            else if (playlistName != null)
            {
                MasterAudio.ChangePlaylistByName(playlistName);
            }
        }
    }

    public bool Sound
    {
        get { return sound; }
        set
        {
            sound = value;
            PersistenceManager.SetInt(SOUND_KEY, value ? 1 : 0);
            PersistenceManager.Save();
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Switches the music to the named playlist. Without an AudioManager in the game the music counts
    /// as on.
    /// </summary>
    public static void ChangePlaylist(string name)
    {
        if (Instance != null)
        {
            Instance.playlistName = name;

            if (!Instance.music)
            {
                return;
            }
        }

        MasterAudio.ChangePlaylistByName(name);
    }

    /// <summary>
    /// Plays the sound group of that key, unless the sound is switched off.
    /// </summary>
    public static void PlaySound(string key)
    {
        if (Instance == null || Instance.sound)
        {
            MasterAudio.PlaySoundAndForget(key);
        }
    }

    public void StopAllPlaylist()
    {
        playlistName = null;
        MasterAudio.StopAllPlaylists();
    }

    #endregion

    protected override void UniqueAwake()
    {
        base.UniqueAwake();

        music = PersistenceManager.GetInt(MUSIC_KEY, 1) == 1;
        sound = PersistenceManager.GetInt(SOUND_KEY, 1) == 1;
    }
}
