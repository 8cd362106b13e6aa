using System.Collections;
using System.Text.Json;

// JSON for the platform client: objects as Hashtable, arrays as ArrayList, numbers as double; null for text that is not JSON.
public class drJSON
{
	public static object JsonDecode(string json)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return Value(doc.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object Value(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable h = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) h[p.Name] = Value(p.Value);
				return h;
			case JsonValueKind.Array:
				ArrayList a = new ArrayList();
				foreach (JsonElement i in e.EnumerateArray()) a.Add(Value(i));
				return a;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	public static string JsonEncode(object value)
	{
		return JsonSerializer.Serialize(value);
	}
}
