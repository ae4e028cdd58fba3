// Stand-in for the SimpleJSON library (JSON.Parse and the JSONNode tree), written from the game's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrWhiteSpace(text)) return null;
			int i = 0;
			JSONNode node = Read(text, ref i);
			Skip(text, ref i);
			if (i < text.Length) throw new FormatException("JSON: extra text at " + i);
			return node;
		}

		static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

		static void Expect(string s, ref int i, char c)
		{
			Skip(s, ref i);
			if (i >= s.Length || s[i] != c) throw new FormatException("JSON: '" + c + "' expected at " + i);
			i++;
		}

		static JSONNode Read(string s, ref int i)
		{
			Skip(s, ref i);
			if (i >= s.Length) throw new FormatException("JSON: unexpected end");
			char c = s[i];
			if (c == '{')
			{
				var obj = new JSONClass();
				i++; Skip(s, ref i);
				if (i < s.Length && s[i] == '}') { i++; return obj; }
				while (true)
				{
					Skip(s, ref i);
					if (i >= s.Length || s[i] != '"') throw new FormatException("JSON: key expected at " + i);
					string key = ReadString(s, ref i);
					Expect(s, ref i, ':');
					obj[key] = Read(s, ref i);
					Skip(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					Expect(s, ref i, '}');
					return obj;
				}
			}
			if (c == '[')
			{
				var arr = new JSONArray();
				i++; Skip(s, ref i);
				if (i < s.Length && s[i] == ']') { i++; return arr; }
				while (true)
				{
					arr.Add(Read(s, ref i));
					Skip(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					Expect(s, ref i, ']');
					return arr;
				}
			}
			if (c == '"') return new JSONData(ReadString(s, ref i));
			int start = i;
			while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '-' || s[i] == '+' || s[i] == '.')) i++;
			string word = s.Substring(start, i - start);
			if (word == "null") return new JSONData(null, false);
			if (word == "true" || word == "false" || double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
				return new JSONData(word, false);
			throw new FormatException("JSON: bad value at " + start);
		}

		static string ReadString(string s, ref int i)
		{
			var sb = new StringBuilder();
			i++;
			while (true)
			{
				if (i >= s.Length) throw new FormatException("JSON: unterminated string");
				char c = s[i++];
				if (c == '"') return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				char e = s[i++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
					default: sb.Append(e); break;
				}
			}
		}

		internal static string Quote(string v)
		{
			var sb = new StringBuilder("\"");
			foreach (char c in v)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			return sb.Append('"').ToString();
		}
	}

	public class JSONNode
	{
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		/// <summary>
		/// Indexing a plain value gives an empty placeholder here, where SimpleJSON's base indexers
		/// give null.
		/// </summary>
		public virtual JSONNode this[string key] { get { return new JSONLazy(this, key); } set { } }
		public virtual JSONNode this[int index] { get { return new JSONLazy(this, null); } set { } }
		public virtual void Add(string key, JSONNode item) { }
		public void Add(JSONNode item) { Add(null, item); }
		public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
		public IEnumerator<JSONNode> GetEnumerator() { return Childs.GetEnumerator(); }

		public virtual JSONArray AsArray { get { return this as JSONArray; } }
		public virtual JSONClass AsObject { get { return this as JSONClass; } }

		public int AsInt
		{
			get { int v; if (!int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) v = (int)AsDouble; return v; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}
		public float AsFloat
		{
			get { return (float)AsDouble; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}
		public double AsDouble
		{
			get { double v; double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v); return v; }
			set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
		}
		public bool AsBool
		{
			// Text that is neither a bool nor a number gives false here, and "0" also gives false;
			// SimpleJSON instead gives true for any non-empty text that bool.TryParse rejects.
			get { bool v; if (bool.TryParse(Value, out v)) return v; return AsDouble != 0; }
			set { Value = value ? "true" : "false"; }
		}

		// A missing key and a JSON null both count as null.
		internal bool IsNull { get { return (this is JSONLazy l && l.mReal == null) || (this is JSONData d && d.mValue == null); } }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return (d == null) ? null : d.Value; }

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b)) return true;
			bool an = a is null || a.IsNull;
			bool bn = b is null || (b is JSONNode n && n.IsNull);
			if (an || bn) return an && bn;
			// Compares a node's text with a string here, unlike SimpleJSON, where a string never
			// equals a node unless it is the same reference.
			if (b is string s) return a.Value == s;
			return false;
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class JSONData : JSONNode
	{
		internal string mValue;
		bool mQuoted;
		public JSONData(string value) : this(value, true) { }
		public JSONData(int value) : this(value.ToString(CultureInfo.InvariantCulture), false) { }
		public JSONData(float value) : this(value.ToString(CultureInfo.InvariantCulture), false) { }
		public JSONData(double value) : this(value.ToString("R", CultureInfo.InvariantCulture), false) { }
		public JSONData(bool value) : this(value ? "true" : "false", false) { }
		internal JSONData(string value, bool quoted) { mValue = value; mQuoted = quoted; }

		public override string Value { get { return mValue ?? ""; } set { mValue = value; mQuoted = true; } }
		public override string ToString() { return mValue == null ? "null" : mQuoted ? JSON.Quote(mValue) : mValue; }
	}

	public class JSONArray : JSONNode
	{
		List<JSONNode> mList = new List<JSONNode>();
		public override int Count { get { return mList.Count; } }
		public override JSONNode this[int index]
		{
			get { return (index >= 0 && index < mList.Count) ? mList[index] : new JSONLazy(this, null); }
			set { if (index >= 0 && index < mList.Count) mList[index] = value; else mList.Add(value); }
		}
		public override JSONNode this[string key] { get { return new JSONLazy(this, null); } set { mList.Add(value); } }
		public override void Add(string key, JSONNode item) { mList.Add(item); }
		public override IEnumerable<JSONNode> Childs { get { return mList; } }
		public override string ToString()
		{
			var parts = new List<string>();
			foreach (JSONNode n in mList) parts.Add(n is null ? "null" : n.ToString());
			return "[" + string.Join(",", parts) + "]";
		}
	}

	public class JSONClass : JSONNode
	{
		Dictionary<string, JSONNode> mDict = new Dictionary<string, JSONNode>();
		public override int Count { get { return mDict.Count; } }
		public IEnumerable<string> Keys { get { return mDict.Keys; } }
		public override JSONNode this[string key]
		{
			get { JSONNode n; return mDict.TryGetValue(key, out n) ? n : new JSONLazy(this, key); }
			set { mDict[key] = value; }
		}
		public override JSONNode this[int index]
		{
			get { return (index >= 0 && index < mDict.Count) ? new List<JSONNode>(mDict.Values)[index] : new JSONLazy(this, null); }
			// Assigning by position does nothing here; SimpleJSON replaces the value stored at
			// that position.
			set { }
		}
		public override void Add(string key, JSONNode item) { mDict[key ?? Guid.NewGuid().ToString()] = item; }
		public override IEnumerable<JSONNode> Childs { get { return mDict.Values; } }
		public override string ToString()
		{
			var parts = new List<string>();
			foreach (var kv in mDict) parts.Add(JSON.Quote(kv.Key) + ":" + (kv.Value is null ? "null" : kv.Value.ToString()));
			return "{" + string.Join(",", parts) + "}";
		}
	}

	// What a missing key or index answers: reads as empty, and assigning through it creates the key.
	class JSONLazy : JSONNode
	{
		internal JSONNode mReal;
		JSONNode mParent;
		string mKey;
		public JSONLazy(JSONNode parent, string key) { mParent = parent; mKey = key; }

		void Set(JSONNode node) { mReal = node; mParent.Add(mKey, node); }

		public override string Value { get { return mReal != null ? mReal.Value : ""; } set { Set(new JSONData(value)); } }
		public override JSONNode this[string key]
		{
			get { return mReal != null ? mReal[key] : base[key]; }
			set { if (mReal == null) Set(new JSONClass()); mReal[key] = value; }
		}
		public override JSONNode this[int index]
		{
			get { return mReal != null ? mReal[index] : base[index]; }
			set { if (mReal == null) Set(new JSONArray()); mReal[index] = value; }
		}
		public override void Add(string key, JSONNode item)
		{
			if (mReal == null) Set(key == null ? (JSONNode)new JSONArray() : new JSONClass());
			mReal.Add(key, item);
		}
		/// <summary>
		/// These return a new node that is not attached, so adding to it leaves the parent
		/// unchanged; SimpleJSON attaches the new node under the missing key.
		/// </summary>
		public override JSONArray AsArray { get { return new JSONArray(); } }
		public override JSONClass AsObject { get { return new JSONClass(); } }
		public override string ToString() { return mReal != null ? mReal.ToString() : ""; }
	}
}
