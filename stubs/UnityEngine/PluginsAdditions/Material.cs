// Stand-in for Unity's Material: the material a widget draws with (art and sound are not rebuilt).
namespace UnityEngine
{
    public partial class Material : Object
    {
    }
}
