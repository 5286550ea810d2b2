// Stand-in for the SimpleJSON library (JSON.Parse and its node classes): a small working JSON parser.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public partial class JSONNode : IEnumerable
	{
		public virtual JSONNode this[int aIndex] { get { return null; } set { } }
		public virtual JSONNode this[string aKey] { get { return null; } set { } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }

		public virtual void Add(string aKey, JSONNode aItem) { }
		public void Add(JSONNode aItem) { Add("", aItem); }

		public virtual IEnumerable<JSONNode> Children { get { yield break; } }

		public IEnumerator GetEnumerator() { foreach (JSONNode n in Children) yield return n; }

		public virtual int AsInt
		{
			// Falls back to AsDouble, so "2.7" gives 2 here, where SimpleJSON gives 0.
			get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (int)AsDouble; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public virtual float AsFloat
		{
			get { return (float)AsDouble; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public virtual double AsDouble
		{
			get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public virtual bool AsBool
		{
			get { bool v; if (bool.TryParse(Value, out v)) return v; return !string.IsNullOrEmpty(Value); }
			set { Value = value ? "true" : "false"; }
		}

		public virtual JSONArray AsArray { get { return this as JSONArray; } }
		public virtual JSONClass AsObject { get { return this as JSONClass; } }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		public override string ToString() { return "JSONNode"; }

		internal static string Escape(string aText)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in aText)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\"': sb.Append("\\\""); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		public static JSONNode Parse(string aJSON)
		{
			if (aJSON == null) return null;
			Stack<JSONNode> stack = new Stack<JSONNode>();
			JSONNode ctx = null;
			int i = 0;
			StringBuilder token = new StringBuilder();
			string tokenName = "";
			bool quoteMode = false;
			bool tokenQuoted = false;

			while (i < aJSON.Length)
			{
				char c = aJSON[i];
				if (quoteMode && c != '"' && c != '\\') { token.Append(c); ++i; continue; }
				switch (c)
				{
					case '{':
					case '[':
						{
							JSONNode node = (c == '{') ? new JSONClass() : new JSONArray();
							stack.Push(node);
							if (ctx != null) ctx.Add(tokenName.Trim(), node);
							tokenName = "";
							token.Length = 0;
							tokenQuoted = false;
							ctx = node;
						}
						break;

					case '}':
					case ']':
						if (stack.Count == 0) throw new System.Exception("JSON Parse: Too many closing brackets");
						stack.Pop();
						if (token.Length > 0 || tokenQuoted) ctx.Add(tokenName.Trim(), new JSONData(token.ToString(), tokenQuoted));
						tokenName = "";
						token.Length = 0;
						tokenQuoted = false;
						if (stack.Count > 0) ctx = stack.Peek();
						break;

					case ':':
						tokenName = token.ToString();
						token.Length = 0;
						tokenQuoted = false;
						break;

					case '"':
						quoteMode ^= true;
						tokenQuoted = true;
						break;

					case ',':
						if (token.Length > 0 || tokenQuoted) ctx.Add(tokenName.Trim(), new JSONData(token.ToString(), tokenQuoted));
						tokenName = "";
						token.Length = 0;
						tokenQuoted = false;
						break;

					case '\r':
					case '\n':
					case ' ':
					case '\t':
						break;

					case '\\':
						++i;
						if (quoteMode && i < aJSON.Length)
						{
							char e = aJSON[i];
							switch (e)
							{
								case 't': token.Append('\t'); break;
								case 'r': token.Append('\r'); break;
								case 'n': token.Append('\n'); break;
								case 'b': token.Append('\b'); break;
								case 'f': token.Append('\f'); break;
								case 'u':
									token.Append((char)int.Parse(aJSON.Substring(i + 1, 4), NumberStyles.AllowHexSpecifier));
									i += 4;
									break;
								default: token.Append(e); break;
							}
						}
						break;

					default:
						token.Append(c);
						break;
				}
				++i;
			}
			if (quoteMode) throw new System.Exception("JSON Parse: Quotation marks seems to be messed up.");
			if (ctx == null && token.Length > 0) return new JSONData(token.ToString(), tokenQuoted);
			return ctx;
		}
	}

	public partial class JSONArray : JSONNode
	{
		List<JSONNode> mList = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			// An index out of range gives null here, not SimpleJSON's lazy node.
			get { return (aIndex < 0 || aIndex >= mList.Count) ? null : mList[aIndex]; }
			set
			{
				if (aIndex < 0 || aIndex >= mList.Count) mList.Add(value);
				else mList[aIndex] = value;
			}
		}

		public override JSONNode this[string aKey] { get { return null; } set { mList.Add(value); } }

		public override int Count { get { return mList.Count; } }

		public override void Add(string aKey, JSONNode aItem) { mList.Add(aItem); }

		public override IEnumerable<JSONNode> Children { get { foreach (JSONNode n in mList) yield return n; } }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("[");
			for (int i = 0; i < mList.Count; ++i)
			{
				if (i > 0) sb.Append(",");
				sb.Append(mList[i] == null ? "null" : mList[i].ToString());
			}
			return sb.Append("]").ToString();
		}
	}

	public partial class JSONClass : JSONNode
	{
		Dictionary<string, JSONNode> mDict = new Dictionary<string, JSONNode>();
		List<string> mKeys = new List<string>();

		public override JSONNode this[string aKey]
		{
			// A missing key gives null here, unlike SimpleJSON's lazy node that equals null, so
			// chained lookups such as n["a"]["b"] throw only in this stub.
			get { JSONNode n; return mDict.TryGetValue(aKey, out n) ? n : null; }
			set { Add(aKey, value); }
		}

		public override JSONNode this[int aIndex]
		{
			get { return (aIndex < 0 || aIndex >= mKeys.Count) ? null : mDict[mKeys[aIndex]]; }
			set { if (aIndex >= 0 && aIndex < mKeys.Count) mDict[mKeys[aIndex]] = value; }
		}

		public override int Count { get { return mDict.Count; } }

		public override void Add(string aKey, JSONNode aItem)
		{
			if (aKey == null) aKey = System.Guid.NewGuid().ToString();
			if (!mDict.ContainsKey(aKey)) mKeys.Add(aKey);
			mDict[aKey] = aItem;
		}

		public override IEnumerable<JSONNode> Children { get { foreach (string k in mKeys) yield return mDict[k]; } }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("{");
			for (int i = 0; i < mKeys.Count; ++i)
			{
				if (i > 0) sb.Append(",");
				JSONNode n = mDict[mKeys[i]];
				sb.Append("\"").Append(Escape(mKeys[i])).Append("\":").Append(n == null ? "null" : n.ToString());
			}
			return sb.Append("}").ToString();
		}
	}

	public partial class JSONData : JSONNode
	{
		string mData;
		bool mQuoted;

		public JSONData(string aData) : this(aData, true) { }
		public JSONData(string aData, bool quoted) { mData = aData; mQuoted = quoted; }
		public JSONData(float aData) { AsFloat = aData; }
		public JSONData(double aData) { AsDouble = aData; }
		public JSONData(bool aData) { AsBool = aData; }
		public JSONData(int aData) { AsInt = aData; }

		public override string Value { get { return mData; } set { mData = value; } }

		public override string ToString() { return mQuoted ? "\"" + Escape(mData) + "\"" : mData; }
	}

	public static partial class JSON
	{
		public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
	}
}
