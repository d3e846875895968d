// Stand-in for MiniJSON: JSON text to and from Hashtable (objects), ArrayList (arrays), string,
// double, bool and null. A small parser of its own.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

public class MiniJSON
{
	// The value the text holds, or null when the text is not JSON.
	public static object jsonDecode (string json)
	{
		if (json == null) return null;
		int index = 0;
		bool ok = true;
		object value = ParseValue(json, ref index, ref ok);
		SkipSpace(json, ref index);
		return ok && index == json.Length ? value : null;
	}

	// JSON text of the value; null when a part of it cannot be written.
	public static string jsonEncode (object json)
	{
		StringBuilder builder = new StringBuilder();
		return WriteValue(json, builder) ? builder.ToString() : null;
	}

	static void SkipSpace (string s, ref int i)
	{
		while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
	}

	static object ParseValue (string s, ref int i, ref bool ok)
	{
		SkipSpace(s, ref i);
		if (i >= s.Length) { ok = false; return null; }
		char c = s[i];
		if (c == '{')
		{
			Hashtable table = new Hashtable();
			i++;
			SkipSpace(s, ref i);
			if (i < s.Length && s[i] == '}') { i++; return table; }
			while (ok)
			{
				SkipSpace(s, ref i);
				if (i >= s.Length || s[i] != '"') { ok = false; break; }
				string key = ParseString(s, ref i, ref ok);
				SkipSpace(s, ref i);
				if (!ok || i >= s.Length || s[i] != ':') { ok = false; break; }
				i++;
				table[key] = ParseValue(s, ref i, ref ok);
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == ',') { i++; continue; }
				if (i < s.Length && s[i] == '}') { i++; break; }
				ok = false;
			}
			return table;
		}
		if (c == '[')
		{
			ArrayList list = new ArrayList();
			i++;
			SkipSpace(s, ref i);
			if (i < s.Length && s[i] == ']') { i++; return list; }
			while (ok)
			{
				list.Add(ParseValue(s, ref i, ref ok));
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == ',') { i++; continue; }
				if (i < s.Length && s[i] == ']') { i++; break; }
				ok = false;
			}
			return list;
		}
		if (c == '"') return ParseString(s, ref i, ref ok);
		foreach (string word in new[] { "true", "false", "null" })
		{
			if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0)
			{
				i += word.Length;
				return word == "null" ? null : (object)(word == "true");
			}
		}
		int start = i;
		while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
		double number;
		if (i > start && double.TryParse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return number;
		ok = false;
		return null;
	}

	static string ParseString (string s, ref int i, ref bool ok)
	{
		StringBuilder builder = new StringBuilder();
		i++;
		while (i < s.Length)
		{
			char c = s[i++];
			if (c == '"') return builder.ToString();
			if (c != '\\') { builder.Append(c); continue; }
			if (i >= s.Length) break;
			char e = s[i++];
			switch (e)
			{
				case 'b': builder.Append('\b'); break;
				case 'f': builder.Append('\f'); break;
				case 'n': builder.Append('\n'); break;
				case 'r': builder.Append('\r'); break;
				case 't': builder.Append('\t'); break;
				case 'u':
					if (i + 4 > s.Length) { ok = false; return null; }
					builder.Append((char)Convert.ToInt32(s.Substring(i, 4), 16));
					i += 4;
					break;
				default: builder.Append(e); break;
			}
		}
		ok = false;
		return null;
	}

	static bool WriteValue (object value, StringBuilder b)
	{
		if (value == null) { b.Append("null"); return true; }
		if (value is string || value is char) { WriteString(value.ToString(), b); return true; }
		if (value is bool) { b.Append((bool)value ? "true" : "false"); return true; }
		if (value is IDictionary)
		{
			b.Append('{');
			bool first = true;
			foreach (DictionaryEntry e in (IDictionary)value)
			{
				if (!first) b.Append(',');
				first = false;
				WriteString(e.Key.ToString(), b);
				b.Append(':');
				if (!WriteValue(e.Value, b)) return false;
			}
			b.Append('}');
			return true;
		}
		if (value is IList)
		{
			b.Append('[');
			bool first = true;
			foreach (object item in (IList)value)
			{
				if (!first) b.Append(',');
				first = false;
				if (!WriteValue(item, b)) return false;
			}
			b.Append(']');
			return true;
		}
		if (value is IConvertible && !(value is DateTime) && !(value is Enum))
		{
			b.Append(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
			return true;
		}
		return false;
	}

	static void WriteString (string s, StringBuilder b)
	{
		b.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': b.Append("\\\""); break;
				case '\\': b.Append("\\\\"); break;
				case '\b': b.Append("\\b"); break;
				case '\f': b.Append("\\f"); break;
				case '\n': b.Append("\\n"); break;
				case '\r': b.Append("\\r"); break;
				case '\t': b.Append("\\t"); break;
				default:
					if (c < ' ') b.Append("\\u").Append(((int)c).ToString("x4"));
					else b.Append(c);
					break;
			}
		}
		b.Append('"');
	}
}
