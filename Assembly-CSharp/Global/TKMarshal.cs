/*
 * Turns packet objects into bytes and back by reflection, with no code written per packet. Fields
 * lists a type's public instance fields, base class first, and caches the list. Write and Read
 * walk that list recursively through enums, primitives, strings, arrays and nested objects. Array
 * lengths are never sent: reading refills arrays the target object already holds, so a packet
 * class must allocate its arrays before DeSerialize. The char helpers copy text between strings
 * and the fixed char buffers that packets carry.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

// Packet marshalling between the packet classes and the bytes on the wire (game, battle and login servers).
// A packet is its public instance fields in declaration order, base class first, little endian:
// bool/byte 1 byte, char 2 bytes (UTF-16 unit), short 2, int/float 4, long/double 8, enums as their
// underlying type, arrays as their elements (the length the packet class gives them), nested classes
// and structs field by field, strings as a 2-byte length and UTF-16 units.
public static class TKMarshal
{
    /// <summary>
    /// Field lists cached per type, filled on first use. Fields guards it with a lock, so several
    /// threads can marshal at once.
    /// </summary>
    static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

    // ---- serializing ----

    public static byte[] Serialize(object _Object)
    {
        List<byte> bytes = new List<byte>(256);
        // Uses the runtime type, so a derived packet passed as object writes its own fields too. A
        // null _Object throws at GetType.
        Write(bytes, _Object, _Object.GetType());
        return bytes.ToArray();
    }

    // Writes the packet into rawdatas at _Index; returns the size written.
    public static int Serialize(byte[] rawdatas, int _Index, object _Object)
    {
        // Serializes into a new array and then copies it. Buffer.BlockCopy throws if rawdatas has
        // too little room after _Index.
        byte[] bytes = Serialize(_Object);
        Buffer.BlockCopy(bytes, 0, rawdatas, _Index, bytes.Length);
        return bytes.Length;
    }

    public static int SizeOf(object _Object)
    {
        // Measures by serializing the whole packet, so strings count at their current length and
        // the size changes with the contents.
        return Serialize(_Object).Length;
    }

    // ---- deserializing ----

    // Fills _Object from rawdatas at _Index; returns the index after the packet.
    public static int DeSerialize(byte[] rawdatas, int _Index, object _Object)
    {
        int index = _Index;
        // Reads into the existing object, so arrays and nested objects it already holds are
        // refilled in place and keep their lengths.
        ReadFields(rawdatas, ref index, _Object, _Object.GetType());
        return index;
    }

    // Creates a packet of _Type from rawdatas at _Index; _Size is the number of bytes it took.
    public static object DeSerializeType(byte[] rawdatas, int _Index, out int _Size, Type _Type)
    {
        int index = _Index;
        // No current value is passed, so an array type here gives null, consumes no bytes and sets
        // _Size to 0.
        object obj = Read(rawdatas, ref index, _Type, null);
        _Size = index - _Index;
        return obj;
    }

    // ---- char[] <-> string helpers the packets use for their fixed text fields ----

    public static void StringChar(string _Src, ref char[] _Dest)
    {
        if (_Dest == null)
            return;
        Array.Clear(_Dest, 0, _Dest.Length);
        if (string.IsNullOrEmpty(_Src))
            return;
        // Keeps one char free for the terminating '\0': "HELLO" into a char[4] gives
        // 'H','E','L','\0'.
        int count = Math.Min(_Src.Length, _Dest.Length - 1);
        // A zero-length _Dest makes count -1; clamping to 0 copies nothing.
        if (count < 0)
            count = 0;
        _Src.CopyTo(0, _Dest, 0, count);
    }

    public static string NEWString(char[] _Src)
    {
        if (_Src == null)
            return string.Empty;
        // Stops at the first '\0': {'A','B','\0','C'} gives "AB". With no '\0', the whole array is
        // used.
        int length = Array.IndexOf(_Src, '\0');
        if (length < 0)
            length = _Src.Length;
        return new string(_Src, 0, length);
    }

    public static void CharChar(char[] _Src, ref char[] _Dest)
    {
        if (_Dest == null)
            return;
        Array.Clear(_Dest, 0, _Dest.Length);
        if (_Src == null)
            return;
        // Unlike StringChar, this keeps no room for a '\0', so a source as long as _Dest fills it
        // completely.
        Array.Copy(_Src, _Dest, Math.Min(_Src.Length, _Dest.Length));
    }

    // ---- implementation ----

    static FieldInfo[] Fields(Type type)
    {
        lock (s_fields)
        {
            FieldInfo[] fields;
            if (s_fields.TryGetValue(type, out fields))
                return fields;
            List<Type> chain = new List<Type>();
            // Walks from the most derived type upward and inserts each one at the front, so base
            // class fields come first. The walk stops at object or ValueType, which add no fields.
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                chain.Insert(0, t);
            List<FieldInfo> list = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                List<FieldInfo> own = new List<FieldInfo>();
                // DeclaredOnly stops inherited fields from being listed again under each derived
                // class.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    own.Add(f);
                // Sorts by metadata token, which follows declaration order, because GetFields
                // itself promises no order.
                own.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
                list.AddRange(own);
            }
            fields = list.ToArray();
            s_fields[type] = fields;
            return fields;
        }
    }

    static object NewInstance(Type type)
    {
        if (type.IsValueType)
            return Activator.CreateInstance(type);
        // The true argument lets a non-public parameterless constructor be used. A type without a
        // parameterless constructor throws here.
        return Activator.CreateInstance(type, true);
    }

    static void Write(List<byte> bytes, object value, Type type)
    {
        if (type.IsEnum)
        {
            Type under = Enum.GetUnderlyingType(type);
            // An enum is written as its underlying type; a null value writes that type's zero.
            Write(bytes, value == null ? Activator.CreateInstance(under) : Convert.ChangeType(value, under), under);
            return;
        }
        switch (Type.GetTypeCode(type))
        {
            case TypeCode.Boolean: bytes.Add((byte)((value != null && (bool)value) ? 1 : 0)); return;
            case TypeCode.Byte: bytes.Add(value == null ? (byte)0 : (byte)value); return;
            case TypeCode.SByte: bytes.Add(value == null ? (byte)0 : unchecked((byte)(sbyte)value)); return;
            case TypeCode.Char: bytes.AddRange(BitConverter.GetBytes(value == null ? '\0' : (char)value)); return;
            case TypeCode.Int16: bytes.AddRange(BitConverter.GetBytes(value == null ? (short)0 : (short)value)); return;
            case TypeCode.UInt16: bytes.AddRange(BitConverter.GetBytes(value == null ? (ushort)0 : (ushort)value)); return;
            case TypeCode.Int32: bytes.AddRange(BitConverter.GetBytes(value == null ? 0 : (int)value)); return;
            case TypeCode.UInt32: bytes.AddRange(BitConverter.GetBytes(value == null ? 0u : (uint)value)); return;
            case TypeCode.Int64: bytes.AddRange(BitConverter.GetBytes(value == null ? 0L : (long)value)); return;
            case TypeCode.UInt64: bytes.AddRange(BitConverter.GetBytes(value == null ? 0UL : (ulong)value)); return;
            case TypeCode.Single: bytes.AddRange(BitConverter.GetBytes(value == null ? 0f : (float)value)); return;
            case TypeCode.Double: bytes.AddRange(BitConverter.GetBytes(value == null ? 0d : (double)value)); return;
            case TypeCode.String:
                {
                    string s = (string)value ?? string.Empty;
                    // The length counts UTF-16 units, not bytes: "AB" writes 02 00 41 00 42 00 on
                    // a little-endian machine.
                    bytes.AddRange(BitConverter.GetBytes((ushort)s.Length));
                    foreach (char c in s)
                        bytes.AddRange(BitConverter.GetBytes(c));
                    return;
                }
        }
        if (type.IsArray)
        {
            Array array = value as Array;
            // A null array writes no bytes at all, while a null nested object writes a default
            // instance's fields.
            if (array == null)
                return;
            Type element = type.GetElementType();
            // Writes every element the array holds. The reader instead uses the length of the
            // receiver's array, so both sides must size it alike.
            foreach (object item in array)
                Write(bytes, item, element);
            return;
        }
        if (value == null)
            value = NewInstance(type);
        foreach (FieldInfo f in Fields(type))
            Write(bytes, f.GetValue(value), f.FieldType);
    }

    static void Need(byte[] raw, int index, int size)
    {
        // Checks the bytes before reading them, so a short buffer throws instead of giving a
        // partial value.
        if (index + size > raw.Length)
            throw new ArgumentOutOfRangeException("rawdatas", "packet is shorter than its class");
    }

    static object Read(byte[] raw, ref int index, Type type, object current)
    {
        if (type.IsEnum)
            return Enum.ToObject(type, Read(raw, ref index, Enum.GetUnderlyingType(type), null));
        object v;
        switch (Type.GetTypeCode(type))
        {
            case TypeCode.Boolean: Need(raw, index, 1); v = raw[index] != 0; index += 1; return v;
            case TypeCode.Byte: Need(raw, index, 1); v = raw[index]; index += 1; return v;
            case TypeCode.SByte: Need(raw, index, 1); v = unchecked((sbyte)raw[index]); index += 1; return v;
            case TypeCode.Char: Need(raw, index, 2); v = BitConverter.ToChar(raw, index); index += 2; return v;
            case TypeCode.Int16: Need(raw, index, 2); v = BitConverter.ToInt16(raw, index); index += 2; return v;
            case TypeCode.UInt16: Need(raw, index, 2); v = BitConverter.ToUInt16(raw, index); index += 2; return v;
            case TypeCode.Int32: Need(raw, index, 4); v = BitConverter.ToInt32(raw, index); index += 4; return v;
            case TypeCode.UInt32: Need(raw, index, 4); v = BitConverter.ToUInt32(raw, index); index += 4; return v;
            case TypeCode.Int64: Need(raw, index, 8); v = BitConverter.ToInt64(raw, index); index += 8; return v;
            case TypeCode.UInt64: Need(raw, index, 8); v = BitConverter.ToUInt64(raw, index); index += 8; return v;
            case TypeCode.Single: Need(raw, index, 4); v = BitConverter.ToSingle(raw, index); index += 4; return v;
            case TypeCode.Double: Need(raw, index, 8); v = BitConverter.ToDouble(raw, index); index += 8; return v;
            case TypeCode.String:
                {
                    Need(raw, index, 2);
                    int length = BitConverter.ToUInt16(raw, index);
                    index += 2;
                    // length counts chars, so the check needs length * 2 bytes after the two-byte
                    // count.
                    Need(raw, index, length * 2);
                    StringBuilder sb = new StringBuilder(length);
                    for (int i = 0; i < length; ++i, index += 2)
                        sb.Append(BitConverter.ToChar(raw, index));
                    return sb.ToString();
                }
        }
        if (type.IsArray)
        {
            Array array = current as Array;
            // When the target holds no array, this returns null and consumes no bytes, so the next
            // field is read from where the array's bytes begin.
            if (array == null)
                return null;
            Type element = type.GetElementType();
            for (int i = 0; i < array.Length; ++i)
                array.SetValue(Read(raw, ref index, element, array.GetValue(i)), i);
            return array;
        }
        // Reuses the nested object the field already holds, and creates one only when it is null.
        object obj = current ?? NewInstance(type);
        ReadFields(raw, ref index, obj, type);
        return obj;
    }

    static void ReadFields(byte[] raw, ref int index, object obj, Type type)
    {
        foreach (FieldInfo f in Fields(type))
            f.SetValue(obj, Read(raw, ref index, f.FieldType, f.GetValue(obj)));
    }
}
