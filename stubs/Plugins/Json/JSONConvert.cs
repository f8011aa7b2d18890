// Stand-in for the JSON helper plug-in (JSONConvert): parses JSON text into the project's JSONObject / JSONArray
// (objects, arrays; strings as string, whole numbers as int or long, others as double, true/false as bool, null)
// and writes them back, both done by System.Text.Json. Text that is not JSON of the expected kind gives an empty
// result (with a warning) rather than an exception.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class JSONConvert
{
	public static JSONObject DeserializeObject(string json)
	{
		JSONObject result = Parse(json) as JSONObject;
		return result != null ? result : new JSONObject();
	}

	public static JSONArray DeserializeArray(string json)
	{
		JSONArray result = Parse(json) as JSONArray;
		return result != null ? result : new JSONArray();
	}

	public static string SerializeObject(JSONObject obj) { return Write(obj); }

	public static string SerializeArray(JSONArray array) { return Write(array); }

	static object Parse(string json)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json ?? string.Empty))
				return Convert(doc.RootElement);
		}
		catch (JsonException e)
		{
			UnityEngine.Debug.LogWarning("JSONConvert: not JSON: " + e.Message);
			return null;
		}
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				JSONObject obj = new JSONObject();
				// through the base class: parsed strings are kept as they are (not re-encoded by JSONObject.Add)
				Dictionary<string, object> dict = obj;
				foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
				return obj;
			case JsonValueKind.Array:
				JSONArray arr = new JSONArray();
				List<object> list = arr;
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
				return arr;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number:
				int i; long l;
				if (e.TryGetInt32(out i)) return i;
				if (e.TryGetInt64(out l)) return l;
				return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	static string Write(object value)
	{
		MemoryStream ms = new MemoryStream();
		using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			WriteValue(w, value);
		return Encoding.UTF8.GetString(ms.ToArray());
	}

	static void WriteValue(Utf8JsonWriter w, object value)
	{
		if (value == null) { w.WriteNullValue(); return; }
		if (value is string)
		{
			// stored strings are already escaped (JSONEncode) or taken as given: written without escaping again
			w.WriteRawValue("\"" + (string)value + "\"", true);
			return;
		}
		if (value is bool) { w.WriteBooleanValue((bool)value); return; }
		IDictionary dict = value as IDictionary;
		if (dict != null)
		{
			w.WriteStartObject();
			foreach (DictionaryEntry kv in dict) { w.WritePropertyName(kv.Key.ToString()); WriteValue(w, kv.Value); }
			w.WriteEndObject();
			return;
		}
		IEnumerable list = value as IEnumerable;
		if (list != null)
		{
			w.WriteStartArray();
			foreach (object item in list) WriteValue(w, item);
			w.WriteEndArray();
			return;
		}
		if (value is float || value is double || value is decimal)
		{
			w.WriteNumberValue(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
			return;
		}
		if (value is IConvertible && !(value is char) && !(value is Enum) && !(value is DateTime))
		{
			w.WriteRawValue(System.Convert.ToString(value, CultureInfo.InvariantCulture), true);
			return;
		}
		w.WriteStringValue(value.ToString());
	}
}
