// Stand-in for Unity's LayerMask: a bit mask of layers, convertible to and from int.
namespace UnityEngine
{
    public partial struct LayerMask
    {
        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask mask = new LayerMask(); mask.m_Mask = intVal; return mask; }
    }
}
