/*
 * The constructor gathers the type's public instance fields once in a fixed order, and Serialize
 * writes each field in that order while Deserialize reads them back the same way. Each field takes
 * a fixed number of bytes: 1 for bool, byte and sbyte, and 2, 4 or 8 for wider numbers, with Order
 * setting their byte order. Enums travel as their underlying type, and strings as a zero-filled
 * block of their [Length] size. Any other field type throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace ValtaNix.Net.Serialization
{
    // Packs the public fields of a packet struct as the auth server lays them out: no padding, little endian
    // (big endian when asked), strings as the fixed number of bytes their [Length] gives, zero filled.
    public class RawSerializer
    {
        private readonly Type _type;
        private readonly bool _bigEndian;
        private readonly FieldInfo[] _fields;

        public RawSerializer(Type type, bool bigEndian)
        {
            _type = type;
            _bigEndian = bigEndian;
            List<FieldInfo> fields = new List<FieldInfo>(type.GetFields(BindingFlags.Instance | BindingFlags.Public));
            // GetFields promises no order, so sorting by metadata token gives the one order that
            // both writing and reading share.
            fields.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
            _fields = fields.ToArray();
        }

        public void Serialize(object packet, Stream stream, out int serializeSize)
        {
            // Size is measured from the stream's Position, so the stream must support it. For
            // example, two int fields and a [Length(16)] string give 24.
            long start = stream.Position;
            foreach (FieldInfo f in _fields)
                WriteValue(stream, f, f.GetValue(packet));
            serializeSize = (int)(stream.Position - start);
        }

        // Fills a boxed packet (a class or a boxed struct) from the stream.
        public void Deserialize(object packet, Stream stream)
        {
            // SetValue changes the boxed object. Passing a struct variable here boxes a copy, so
            // the caller's variable stays unchanged; the generic overload below copies the box
            // back.
            foreach (FieldInfo f in _fields)
                f.SetValue(packet, ReadValue(stream, f));
        }

        public void Deserialize<T>(ref T packet, Stream stream)
        {
            object boxed = packet;
            Deserialize(boxed, stream);
            packet = (T)boxed;
        }

        private byte[] Order(byte[] bytes)
        {
            // BitConverter uses the machine's byte order, so the bytes are reversed in place only
            // when it differs from the wanted one. For example, big endian on a little-endian
            // machine turns int 1 from 01 00 00 00 into 00 00 00 01.
            if (_bigEndian == BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return bytes;
        }

        private static int LengthOf(FieldInfo f)
        {
            // A string field has no size without [Length], so reading or writing it fails with the
            // field named.
            LengthAttribute length = (LengthAttribute)Attribute.GetCustomAttribute(f, typeof(LengthAttribute));
            if (length == null)
                throw new InvalidOperationException("string field without [Length]: " + f.DeclaringType.Name + "." + f.Name);
            return length.Length;
        }

        private void WriteValue(Stream stream, FieldInfo f, object value)
        {
            // An enum arrives boxed as its own type; ChangeType turns it into its underlying
            // integer so that the unboxing casts below match.
            Type t = f.FieldType.IsEnum ? Enum.GetUnderlyingType(f.FieldType) : f.FieldType;
            if (f.FieldType.IsEnum)
                value = Convert.ChangeType(value, t);
            byte[] bytes;
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean: bytes = new byte[] { (byte)((bool)value ? 1 : 0) }; break;
                case TypeCode.Byte: bytes = new byte[] { (byte)value }; break;
                // The value is cast to sbyte and then reinterpreted as a byte, so -1 is written as
                // 0xFF.
                case TypeCode.SByte: bytes = new byte[] { unchecked((byte)(sbyte)value) }; break;
                case TypeCode.Int16: bytes = Order(BitConverter.GetBytes((short)value)); break;
                case TypeCode.UInt16: bytes = Order(BitConverter.GetBytes((ushort)value)); break;
                case TypeCode.Int32: bytes = Order(BitConverter.GetBytes((int)value)); break;
                case TypeCode.UInt32: bytes = Order(BitConverter.GetBytes((uint)value)); break;
                case TypeCode.Int64: bytes = Order(BitConverter.GetBytes((long)value)); break;
                case TypeCode.UInt64: bytes = Order(BitConverter.GetBytes((ulong)value)); break;
                case TypeCode.Single: bytes = Order(BitConverter.GetBytes((float)value)); break;
                case TypeCode.Double: bytes = Order(BitConverter.GetBytes((double)value)); break;
                case TypeCode.String:
                    {
                        bytes = new byte[LengthOf(f)];
                        byte[] text = Encoding.UTF8.GetBytes((string)value ?? string.Empty);
                        // At least the last byte stays zero, so the text is cut to Length-1 bytes.
                        // For example, with [Length(8)], "abcdefghij" writes "abcdefg" and one
                        // zero.
                        Buffer.BlockCopy(text, 0, bytes, 0, Math.Min(text.Length, bytes.Length - 1));
                        break;
                    }
                default:
                    throw new NotSupportedException("field type " + f.FieldType.Name + " of " + _type.Name);
            }
            stream.Write(bytes, 0, bytes.Length);
        }

        private object ReadValue(Stream stream, FieldInfo f)
        {
            Type t = f.FieldType.IsEnum ? Enum.GetUnderlyingType(f.FieldType) : f.FieldType;
            object value;
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean: value = Take(stream, 1)[0] != 0; break;
                case TypeCode.Byte: value = Take(stream, 1)[0]; break;
                case TypeCode.SByte: value = unchecked((sbyte)Take(stream, 1)[0]); break;
                case TypeCode.Int16: value = BitConverter.ToInt16(Order(Take(stream, 2)), 0); break;
                case TypeCode.UInt16: value = BitConverter.ToUInt16(Order(Take(stream, 2)), 0); break;
                case TypeCode.Int32: value = BitConverter.ToInt32(Order(Take(stream, 4)), 0); break;
                case TypeCode.UInt32: value = BitConverter.ToUInt32(Order(Take(stream, 4)), 0); break;
                case TypeCode.Int64: value = BitConverter.ToInt64(Order(Take(stream, 8)), 0); break;
                case TypeCode.UInt64: value = BitConverter.ToUInt64(Order(Take(stream, 8)), 0); break;
                case TypeCode.Single: value = BitConverter.ToSingle(Order(Take(stream, 4)), 0); break;
                case TypeCode.Double: value = BitConverter.ToDouble(Order(Take(stream, 8)), 0); break;
                case TypeCode.String:
                    {
                        byte[] bytes = Take(stream, LengthOf(f));
                        // Reading stops at the first zero byte and ignores the rest; a block with
                        // no zero is read whole.
                        int end = Array.IndexOf(bytes, (byte)0);
                        value = Encoding.UTF8.GetString(bytes, 0, end < 0 ? bytes.Length : end);
                        break;
                    }
                default:
                    throw new NotSupportedException("field type " + f.FieldType.Name + " of " + _type.Name);
            }
            // Turns the underlying number back into the field's enum type, as SetValue on an enum
            // field needs.
            return f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : value;
        }

        private static byte[] Take(Stream stream, int count)
        {
            byte[] bytes = new byte[count];
            int read = 0;
            // Stream.Read may return fewer bytes than asked, so this loops until count bytes are
            // in. A stream that ends first throws EndOfStreamException, and any fields Deserialize
            // already set stay changed.
            while (read < count)
            {
                int n = stream.Read(bytes, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return bytes;
        }
    }
}
