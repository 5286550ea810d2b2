// Stand-in for Unity's AudioClip: the sound clip a UIPlaySound keeps (art and sound are not rebuilt).
namespace UnityEngine
{
    public partial class AudioClip : Object
    {
    }
}
