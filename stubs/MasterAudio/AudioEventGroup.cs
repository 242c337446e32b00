// Stand-in for Dark Tonic's Master Audio AudioEventGroup (the plug-in is not available): the group
// of audio events that ICustomEventReceiver lists; nothing in the game reads into it.
namespace DarkTonic.MasterAudio
{
    public class AudioEventGroup
    {
    }
}
