// Stand-in for the JSON helper plug-in (JSONEncode): escapes a string's text for a JSON string literal
// (quotes, backslashes, control characters), done by System.Text.Json. JSONObject.Add / JSONArray.Add store
// strings this way, and JSONConvert writes stored strings as they are.
using System.Text.Encodings.Web;
using System.Text.Json;

public static class JSONEncode
{
	public static object StrEncodeForDeserialize(string str)
	{
		return JsonEncodedText.Encode(str, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString();
	}
}
