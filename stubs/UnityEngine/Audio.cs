// Stand-in for the Unity engine's audio (UnityEngine): nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public void Play() { }
    }
}
