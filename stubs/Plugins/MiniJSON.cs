// Stand-in for MiniJSON: JSON text of Hashtable (objects), ArrayList (arrays), string, number,
// bool and null values. Written on its own; the game only encodes.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// jsonEncode fills a builder via WriteValue, which recurses into dictionaries and lists, quotes
/// keys and strings with WriteString and writes numbers as invariant-culture doubles; any DateTime,
/// enum or unknown value nulls the result.
/// </summary>
public class MiniJSON
{
	// JSON text of the value; null when a part of it cannot be written.
	public static string jsonEncode (object json)
	{
		StringBuilder builder = new StringBuilder();
		return WriteValue(json, builder) ? builder.ToString() : null;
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
