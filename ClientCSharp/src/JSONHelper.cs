/*
 * Dictionary and list types for building JSON, which encode string values through
 * JSONEncode.StrEncodeForDeserialize as they are added and pass serialization and parsing to
 * JSONConvert.
 */
using System;
using System.Collections.Generic;

public class JSONObject : Dictionary<string, object>
{
	public JSONObject()
		: base()
	{
	}

	public void Add(string key, object value)
	{
		// Values are checked by type name, so only types named String are encoded; a null value
		// throws here because GetType is called on it.
		Type type = value.GetType();
		if (type.Name == "String")
		{
			value = JSONEncode.StrEncodeForDeserialize(value.ToString());
		}

		base.Add(key, value);
	}

	public override string ToString()
	{
		return JSONConvert.SerializeObject(this);
	}

	public static JSONObject FromObject(string json)
	{
		return JSONConvert.DeserializeObject(json);
	}
}

public class JSONArray : List<System.Object>
{
	public JSONArray()
		: base()
	{
	}

	public void Add(object item)
	{
		Type type = item.GetType();
		if (type.Name == "String")
		{
			item = JSONEncode.StrEncodeForDeserialize(item.ToString());
		}

		base.Add(item);
	}

	public override string ToString()
	{
		return JSONConvert.SerializeArray(this);
	}

	public JSONArray FromObject(string json)
	{
		return JSONConvert.DeserializeArray(json);
	}
}
