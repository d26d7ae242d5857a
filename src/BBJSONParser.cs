/*
 * JsonDecode parses with System.Text.Json and converts the whole tree recursively through
 * valueFromElement. JsonEncode writes text by hand through encodeValue and encodeString.
 * encodeValue tests types in a fixed order that decides how each value is written.
 */
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

/// <summary>
/// Decodes JSON into Hashtable (objects), ArrayList (arrays), double (numbers), string, bool and
/// null, and encodes those types (and boxed ints) back. Decoding returns null on bad input.
/// </summary>
public static class BBJSONParser
{
	public static object JsonDecode(string json)
	{
		bool success;
		return JsonDecode(json, out success);
	}

	public static object JsonDecode(string json, out bool success)
	{
		// success stays false for null input or a parse error and is set only after conversion
		// finishes.
		success = false;
		if (json == null) {
			return null;
		}
		try {
			// The tree is built inside the using block, so no JsonElement is used after the
			// document is disposed.
			using (JsonDocument document = JsonDocument.Parse(json)) {
				object result = valueFromElement(document.RootElement);
				success = true;
				return result;
			}
		} catch (JsonException) {
			return null;
		}
	}

	private static object valueFromElement(JsonElement element)
	{
		switch (element.ValueKind) {
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach (JsonProperty property in element.EnumerateObject()) {
				// A repeated key keeps the last value parsed.
				table[property.Name] = valueFromElement(property.Value);
			}
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement item in element.EnumerateArray()) {
				list.Add(valueFromElement(item));
			}
			return list;
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.Number:
			// Every number becomes a double, e.g. 3 decodes as 3.0.
			return element.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		// JSON null, and any other kind, maps to null.
		default:
			return null;
		}
	}

	public static string JsonEncode(object value)
	{
		StringBuilder builder = new StringBuilder();
		encodeValue(value, builder);
		return builder.ToString();
	}

	private static void encodeValue(object value, StringBuilder builder)
	{
		// string and IDictionary must be tested before IEnumerable. A string would otherwise be
		// written as an array of characters, and a Hashtable as a list of entries.
		if (value == null) {
			builder.Append("null");
		} else if (value is string) {
			encodeString((string)value, builder);
		} else if (value is bool) {
			builder.Append((bool)value ? "true" : "false");
		} else if (value is IDictionary) {
			IDictionary table = (IDictionary)value;
			builder.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in table) {
				if (!first) {
					builder.Append(',');
				}
				first = false;
				encodeString(entry.Key.ToString(), builder);
				builder.Append(':');
				encodeValue(entry.Value, builder);
			}
			builder.Append('}');
		} else if (value is IEnumerable) {
			builder.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value) {
				if (!first) {
					builder.Append(',');
				}
				first = false;
				encodeValue(item, builder);
			}
			builder.Append(']');
		} else if (value is System.IConvertible) {
			// Every IConvertible number is written as a double in invariant round-trip format,
			// e.g. 5 gives "5" and 0.1 gives "0.1".
			builder.Append(System.Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
		} else {
			// Any other object is written as its ToString text, quoted.
			encodeString(value.ToString(), builder);
		}
	}

	private static void encodeString(string text, StringBuilder builder)
	{
		builder.Append('"');
		foreach (char c in text) {
			switch (c) {
			case '"': builder.Append("\\\""); break;
			case '\\': builder.Append("\\\\"); break;
			case '\n': builder.Append("\\n"); break;
			case '\r': builder.Append("\\r"); break;
			case '\t': builder.Append("\\t"); break;
			default:
				if (c < ' ') {
					builder.Append("\\u").Append(((int)c).ToString("x4"));
				} else {
					builder.Append(c);
				}
				break;
			}
		}
		builder.Append('"');
	}
}
