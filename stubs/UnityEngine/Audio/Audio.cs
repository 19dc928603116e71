// Stand-in for Unity's AudioClip: a sound asset; no audio is played here.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }
}
