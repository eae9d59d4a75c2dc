// Stand-in for the YiJie SDK's SFJSONObject: a JSON object handed on to LitJson.
using LitJson;

public class SFJSONObject
{
	JsonData data;

	public SFJSONObject()
	{
		data = new JsonData();
		data.SetJsonType(JsonType.Object);
	}

	public SFJSONObject(string json)
	{
		data = JsonMapper.ToObject(json);
	}

	public object get(string key)
	{
		if (!data.ContainsKey(key) || data[key] == null)
			return null;
		JsonData value = data[key];
		return value.IsString ? (string)value : value.ToJson();
	}

	public void put(string key, string value)
	{
		data[key] = value;
	}

	public string toInlineString()
	{
		return data.ToJson();
	}

	public string toString()
	{
		return data.ToJson();
	}
}
