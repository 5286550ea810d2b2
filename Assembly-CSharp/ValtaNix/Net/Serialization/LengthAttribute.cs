using System;

namespace ValtaNix.Net.Serialization
{
    /// <summary>
    /// Fixed length of a string or array field in a packet struct, as the server lays it out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = false)]
    public class LengthAttribute : Attribute
    {
        public readonly int Length;

        public LengthAttribute(int length)
        {
            Length = length;
        }
    }
}
