// Stand-in for the global JSON helper class (JsonEncode / JsonDecode over Hashtable and ArrayList).
using System;
using System.Collections;
using System.Globalization;
using System.Text;

public class JSON
{
	// Objects come back as Hashtable, arrays as ArrayList, numbers as double; null when the text is not JSON.
	public static object JsonDecode(string json)
	{
		try { return ToObject(SimpleJSON.JSON.Parse(json)); }
		catch (FormatException) { return null; }
	}

	static object ToObject(SimpleJSON.JSONNode node)
	{
		if (node is null || node.IsNull) return null;
		if (node is SimpleJSON.JSONClass obj)
		{
			var table = new Hashtable();
			foreach (string key in obj.Keys) table[key] = ToObject(obj[key]);
			return table;
		}
		if (node is SimpleJSON.JSONArray arr)
		{
			var list = new ArrayList();
			foreach (SimpleJSON.JSONNode child in arr) list.Add(ToObject(child));
			return list;
		}
		string text = node.ToString();
		if (text.StartsWith("\"")) return node.Value;
		if (text == "true" || text == "false") return text == "true";
		return node.AsDouble;
	}

	public static string JsonEncode(object json)
	{
		var sb = new StringBuilder();
		Write(sb, json);
		return sb.ToString();
	}

	static void Write(StringBuilder sb, object value)
	{
		if (value == null) sb.Append("null");
		else if (value is string s) sb.Append(SimpleJSON.JSON.Quote(s));
		else if (value is bool b) sb.Append(b ? "true" : "false");
		else if (value is char c) sb.Append(SimpleJSON.JSON.Quote(c.ToString()));
		else if (value is IDictionary dict)
		{
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry e in dict)
			{
				if (!first) sb.Append(',');
				first = false;
				sb.Append(SimpleJSON.JSON.Quote(e.Key.ToString())).Append(':');
				Write(sb, e.Value);
			}
			sb.Append('}');
		}
		else if (value is IEnumerable items)
		{
			sb.Append('[');
			bool first = true;
			foreach (object item in items)
			{
				if (!first) sb.Append(',');
				first = false;
				Write(sb, item);
			}
			sb.Append(']');
		}
		else if (value is IConvertible num && num.GetTypeCode() != TypeCode.DateTime)
			sb.Append(Convert.ToDouble(num, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
		else sb.Append(SimpleJSON.JSON.Quote(value.ToString()));
	}
}
