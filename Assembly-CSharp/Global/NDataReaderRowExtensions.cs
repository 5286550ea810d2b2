/*
 * Each method sets its out value to its type's zero (an empty string for text, false, 0) and then
 * passes it by ref to the Row's own GetColumn of the same type. The bool that call returns is
 * handed straight back.
 */
using ValtaNix;

/// <summary>
/// The "out" forms of NDataReader.Row.GetColumn that the table readers use beside the "ref" forms
/// (a method can't be declared twice differing only by ref/out, so these stand beside the class).
/// </summary>
public static class NDataReaderRowExtensions
{
	/// <summary>
	/// C# requires an out parameter to be assigned before it can be passed on by ref, so the
	/// default comes first. Anything the ref form leaves untouched reaches the caller as the empty
	/// string, never null.
	/// </summary>
	public static bool GetColumn(this NDataReader.Row row, int index, out string value) { value = string.Empty; return row.GetColumn(index, ref value); }
	public static bool GetColumn(this NDataReader.Row row, int index, out bool value) { value = false; return row.GetColumn(index, ref value); }
	public static bool GetColumn(this NDataReader.Row row, int index, out byte value) { value = 0; return row.GetColumn(index, ref value); }
	public static bool GetColumn(this NDataReader.Row row, int index, out sbyte value) { value = 0; return row.GetColumn(index, ref value); }
	public static bool GetColumn(this NDataReader.Row row, int index, out short value) { value = 0; return row.GetColumn(index, ref value); }
	public static bool GetColumn(this NDataReader.Row row, int index, out ushort value) { value = 0; return row.GetColumn(index, ref value); }
	public static bool GetColumn(this NDataReader.Row row, int index, out int value) { value = 0; return row.GetColumn(index, ref value); }
	public static bool GetColumn(this NDataReader.Row row, int index, out uint value) { value = 0; return row.GetColumn(index, ref value); }
	public static bool GetColumn(this NDataReader.Row row, int index, out long value) { value = 0; return row.GetColumn(index, ref value); }
	public static bool GetColumn(this NDataReader.Row row, int index, out ulong value) { value = 0; return row.GetColumn(index, ref value); }
	public static bool GetColumn(this NDataReader.Row row, int index, out float value) { value = 0; return row.GetColumn(index, ref value); }
	public static bool GetColumn(this NDataReader.Row row, int index, out double value) { value = 0; return row.GetColumn(index, ref value); }
	/// <summary>
	/// default(T) is null for reference types. For a call with string, C# prefers the non-generic
	/// overload above, so text columns still get the empty string.
	/// </summary>
	public static bool GetColumn<T>(this NDataReader.Row row, int index, out T value) { value = default(T); return row.GetColumn<T>(index, ref value); }
}
