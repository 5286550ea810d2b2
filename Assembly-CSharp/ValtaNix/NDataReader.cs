/*
 * LoadFrom splits a table's text into Rows, and each row is classed once as empty, comment,
 * section header or tab-split columns. BeginSection marks a window from a header to the next
 * header and puts a cursor on its first line. GetCurrentRow and NextLine walk that cursor, while
 * enumeration yields only the column rows of the window, or of the whole table before any section
 * is chosen. ReadKeyData ignores the window and searches every row. The GetColumn overloads
 * convert a column and return false, leaving the ref value untouched, when it is missing or
 * unreadable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace ValtaNix
{
	/// <summary>
	/// Reader of the client's data tables (".ndt" text).
	/// A table is plain text, one line a row:
	///   [Section]            starts a section (e.g. "[Table]", "[TextFiles]", "[FinalList2]")
	///   a	b	c              a row: columns separated by tabs
	///   // ... or # ...      a comment (the column-name header line of a table is written as one)
	///   key = value          a key line, read by ReadKeyData (a row "key	value" serves as well)
	/// </summary>
	public class NDataReader : IEnumerable<NDataReader.Row>
	{
		public class Row
		{
			public enum TYPE
			{
				EMPTY,
				COMMENT,
				SECTION,
				COLUMN,
			}

			/// <summary>
			/// Every empty or comment row shares this array, so those rows allocate nothing;
			/// nothing ever writes into it.
			/// </summary>
			static readonly string[] s_empty = new string[0];

			TYPE _lineType;
			string _line;
			string[] _columns;

			public Row(string line)
			{
				_line = line;
				// Classification uses the trimmed line, but columns are split from the untrimmed
				// line, so a leading tab still counts: "\ta\tb" gives three columns, the first of
				// them empty.
				string trimmed = line.Trim();
				if (trimmed.Length == 0)
				{
					_lineType = TYPE.EMPTY;
					_columns = s_empty;
				}
				else if (trimmed.StartsWith("//") || trimmed.StartsWith("#") || trimmed.StartsWith(";"))
				{
					_lineType = TYPE.COMMENT;
					_columns = s_empty;
				}
				else if (trimmed.StartsWith("[") && trimmed.EndsWith("]") && trimmed.IndexOf('\t') < 0)
				{
					// A header keeps its brackets, so "[Table]" is stored as column 0 "[Table]". A
					// bracketed line that contains a tab is read as a column row instead.
					_lineType = TYPE.SECTION;
					_columns = new string[] { trimmed };
				}
				else
				{
					_lineType = TYPE.COLUMN;
					// Each piece is trimmed after the split, so " 5 \t x " yields "5" and "x". A
					// line with no tab becomes a single column.
					_columns = line.Split('\t');
					for (int i = 0; i < _columns.Length; ++i)
						_columns[i] = _columns[i].Trim();
				}
			}

			public TYPE LineType { get { return _lineType; } }
			public string Line { get { return _line; } }
			public int ColumnCount { get { return _columns.Length; } }

			public string this[int index] { get { return GetColumn(index); } }

			public string GetColumn(int index)
			{
				if (index < 0 || index >= _columns.Length)
					return string.Empty;
				return _columns[index];
			}

			public bool GetColumn(int index, ref string value)
			{
				if (index < 0 || index >= _columns.Length)
					return false;
				value = _columns[index];
				return true;
			}

			/// <summary>
			/// Tries an integer first, then a float truncated toward zero, then true/false, all in
			/// invariant culture. So "12" gives 12, "3.9" gives 3, "-3.9" gives -3 and "True" gives
			/// 1. An empty or missing column fails before any parse is tried.
			/// </summary>
			bool _Long(int index, out long value)
			{
				value = 0;
				string s = GetColumn(index);
				if (s.Length == 0)
					return false;
				if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
					return true;
				double d;
				if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				{
					value = (long)d;
					return true;
				}
				bool b;
				if (bool.TryParse(s, out b))
				{
					value = b ? 1 : 0;
					return true;
				}
				return false;
			}

			bool _Double(int index, out double value)
			{
				value = 0;
				string s = GetColumn(index);
				if (s.Length == 0)
					return false;
				// A trailing f, as in C# float literals, is dropped, so "1.5f" reads as 1.5.
				if (s.EndsWith("f") || s.EndsWith("F"))
					s = s.Substring(0, s.Length - 1);
				return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			}

			/// <summary>
			/// Any nonzero number counts as true, so "2" and "true" give true, while "0.5"
			/// truncates to 0 and gives false.
			/// </summary>
			public bool GetColumn(int index, ref bool value) { long v; if (!_Long(index, out v)) return false; value = v != 0; return true; }
			public bool GetColumn(int index, ref char value) { string s = GetColumn(index); if (s.Length == 0) return false; value = s[0]; return true; }
			/// <summary>
			/// These narrowing casts run unchecked in C#'s default context, so 300 read as a byte
			/// wraps to 44 instead of failing.
			/// </summary>
			public bool GetColumn(int index, ref byte value) { long v; if (!_Long(index, out v)) return false; value = (byte)v; return true; }
			public bool GetColumn(int index, ref sbyte value) { long v; if (!_Long(index, out v)) return false; value = (sbyte)v; return true; }
			public bool GetColumn(int index, ref short value) { long v; if (!_Long(index, out v)) return false; value = (short)v; return true; }
			public bool GetColumn(int index, ref ushort value) { long v; if (!_Long(index, out v)) return false; value = (ushort)v; return true; }
			public bool GetColumn(int index, ref int value) { long v; if (!_Long(index, out v)) return false; value = (int)v; return true; }
			public bool GetColumn(int index, ref uint value) { long v; if (!_Long(index, out v)) return false; value = (uint)v; return true; }
			public bool GetColumn(int index, ref long value) { long v; if (!_Long(index, out v)) return false; value = v; return true; }
			public bool GetColumn(int index, ref ulong value) { long v; if (!_Long(index, out v)) return false; value = (ulong)v; return true; }
			public bool GetColumn(int index, ref float value) { double v; if (!_Double(index, out v)) return false; value = (float)v; return true; }
			public bool GetColumn(int index, ref double value) { double v; if (!_Double(index, out v)) return false; value = v; return true; }

			/// <summary>A column as T: text, a number type, bool, or an enum written by its name or number.</summary>
			public bool GetColumn<T>(int index, ref T value)
			{
				object converted;
				// _Convert builds an object of exactly type T for each case it handles, so the
				// unboxing cast below matches.
				if (!_Convert(typeof(T), index, out converted))
					return false;
				value = (T)converted;
				return true;
			}

			bool _Convert(Type type, int index, out object converted)
			{
				converted = null;
				if (type == typeof(string))
				{
					// Only the index is checked here, so a string column that exists but is empty
					// still succeeds with an empty string.
					if (index < 0 || index >= _columns.Length)
						return false;
					converted = _columns[index];
					return true;
				}
				if (type.IsEnum)
				{
					string s = GetColumn(index);
					if (s.Length == 0)
						return false;
					object e;
					// Names match case-insensitively, and a number string is accepted too.
					if (!Enum.TryParse(type, s, true, out e))
						return false;
					converted = e;
					return true;
				}
				if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
				{
					double d;
					if (!_Double(index, out d))
						return false;
					// Decimal goes through double as well, so it carries only double precision.
					converted = Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
					return true;
				}
				long l;
				if (!_Long(index, out l))
					return false;
				// Convert.ChangeType checks the range, so unlike the typed overloads, 300 read as
				// a byte through this path throws OverflowException rather than wrapping.
				if (type == typeof(bool))
					converted = l != 0;
				else
					converted = Convert.ChangeType(l, type, CultureInfo.InvariantCulture);
				return true;
			}
		}

		/// <summary>
		/// All rows of the table, in file order; the window fields and the cursor below are indexes
		/// into this list.
		/// </summary>
		List<Row> _rows = new List<Row>();
		/// <summary>
		/// _sectionBegin is -1 until a section is chosen. _sectionEnd is exclusive, and _current is
		/// the cursor used by GetCurrentRow and NextLine.
		/// </summary>
		int _sectionBegin = -1;
		int _sectionEnd = -1;
		int _current = -1;

		/// <summary>The shipped tables carry plain file names; the flag is kept for the callers that set it.</summary>
		public bool UseFileNameEncryption { get; set; }

		public int RowCount { get { return _rows.Count; } }

		/// <summary>Reads a whole file as text; string.Empty when it is not there.</summary>
		public string GetFileString(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				return string.Empty;
			return File.ReadAllText(path, Encoding.UTF8);
		}

		/// <summary>Loads a table file from disk.</summary>
		public bool Load(string path)
		{
			string context = GetFileString(path);
			if (context.Length == 0)
				return false;
			return LoadFrom(context);
		}

		/// <summary>Loads a table from its text.</summary>
		public bool LoadFrom(string context)
		{
			// State is reset before the input is checked, so a failed or empty load leaves an
			// empty table with no section chosen.
			_rows.Clear();
			_sectionBegin = _sectionEnd = _current = -1;
			if (string.IsNullOrEmpty(context))
				return false;

			// Drops a leading byte order mark, which would otherwise become part of the first
			// row's text.
			if (context[0] == '\uFEFF')
				context = context.Substring(1);

			// Splitting on \n and then dropping a trailing \r reads both \n and \r\n endings. A
			// final newline adds one extra empty row.
			string[] lines = context.Split('\n');
			for (int i = 0; i < lines.Length; ++i)
			{
				string line = lines[i];
				if (line.EndsWith("\r"))
					line = line.Substring(0, line.Length - 1);
				if (line.IndexOf('\0') >= 0)
					line = line.Replace("\0", string.Empty);
				_rows.Add(new Row(line));
			}
			return true;
		}

		/// <summary>Moves to the first line after the section header; false when the section is not there.</summary>
		public bool BeginSection(string section)
		{
			// The first header whose text, brackets included, matches the trimmed argument
			// case-insensitively wins, so callers pass "[TextFiles]" rather than "TextFiles".
			for (int i = 0; i < _rows.Count; ++i)
			{
				Row row = _rows[i];
				if (row.LineType != Row.TYPE.SECTION)
					continue;
				if (!string.Equals(row.GetColumn(0), section.Trim(), StringComparison.OrdinalIgnoreCase))
					continue;

				_sectionBegin = i + 1;
				// The window ends at the next header, or at the end of the table. For example,
				// headers at rows 2 and 7 make the first window rows 3 to 6.
				_sectionEnd = _rows.Count;
				for (int j = i + 1; j < _rows.Count; ++j)
				{
					if (_rows[j].LineType == Row.TYPE.SECTION)
					{
						_sectionEnd = j;
						break;
					}
				}
				// The cursor starts on the row right after the header, which may be empty or a
				// comment. GetCurrentRow returns such rows as they are; enumeration skips them.
				_current = _sectionBegin;
				return true;
			}
			// When the section is not found, any earlier window and cursor stay as they were.
			return false;
		}

		public bool IsEndOfSection()
		{
			// Before any BeginSection the cursor is -1, so the table counts as ended and
			// GetCurrentRow returns null. A section with no rows counts as ended at once.
			return _current < 0 || _current >= _sectionEnd;
		}

		public Row GetCurrentRow()
		{
			if (IsEndOfSection())
				return null;
			return _rows[_current];
		}

		public bool NextLine()
		{
			if (IsEndOfSection())
				return false;
			// Returns whether the new position is still inside the window, so a "do ... while
			// (NextLine())" loop visits each row once.
			++_current;
			return !IsEndOfSection();
		}

		/// <summary>The value of a "key = value" line (or of a row whose first column is the key).</summary>
		public bool ReadKeyData(string key, ref string value)
		{
			for (int i = 0; i < _rows.Count; ++i)
			{
				Row row = _rows[i];
				if (row.LineType != Row.TYPE.COLUMN)
					continue;

				// The raw line is searched and split at its first '=', so "Key = a=b" yields
				// "a=b". The eq > 0 test skips lines that start with '='.
				string line = row.Line;
				int eq = line.IndexOf('=');
				if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
				{
					value = line.Substring(eq + 1).Trim();
					return true;
				}
				// The tab form needs at least two columns. The first matching row in file order
				// wins, across every section.
				if (row.ColumnCount >= 2 && string.Equals(row.GetColumn(0), key, StringComparison.OrdinalIgnoreCase))
				{
					value = row.GetColumn(1);
					return true;
				}
			}
			return false;
		}

		public bool ReadKeyData(string key, ref int value)
		{
			string s = null;
			int v;
			// A value that does not parse returns false even though the key exists. Later rows
			// with the same key are not tried.
			if (!ReadKeyData(key, ref s) || !int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
				return false;
			value = v;
			return true;
		}

		public bool ReadKeyData(string key, ref long value)
		{
			string s = null;
			long v;
			if (!ReadKeyData(key, ref s) || !long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
				return false;
			value = v;
			return true;
		}

		public bool ReadKeyData(string key, ref float value)
		{
			string s = null;
			float v;
			if (!ReadKeyData(key, ref s) || !float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
				return false;
			value = v;
			return true;
		}

		/// <summary>The column rows of the section that BeginSection chose (all rows when none was chosen).</summary>
		public IEnumerator<Row> GetEnumerator()
		{
			// Enumeration reads the window but never moves _current, so it can run alongside the
			// cursor without disturbing it.
			int begin = _sectionBegin < 0 ? 0 : _sectionBegin;
			int end = _sectionBegin < 0 ? _rows.Count : _sectionEnd;
			for (int i = begin; i < end; ++i)
			{
				if (_rows[i].LineType == Row.TYPE.COLUMN)
					yield return _rows[i];
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
