// Stand-in for the JSONObject plug-in, handing on to System.Text.Json: objects keep their keys in
// order, str holds a string's value, n a number's, and ToString gives the JSON text back.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	static readonly JsonSerializerOptions relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public bool b;
	string number;

	/// <summary>Text that does not parse gives a null object (IsNull).</summary>
	public JSONObject(string text)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(text ?? "")) Fill(doc.RootElement);
		}
		catch (JsonException) { type = Type.NULL; }
	}

	JSONObject(JsonElement e) { Fill(e); }

	void Fill(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				keys = new List<string>();
				list = new List<JSONObject>();
				foreach (JsonProperty p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = e.EnumerateArray().Select(v => new JSONObject(v)).ToList();
				break;
			case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
			case JsonValueKind.Number: type = Type.NUMBER; number = e.GetRawText(); n = (float)e.GetDouble(); break;
			case JsonValueKind.True: case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
			default: type = Type.NULL; break;
		}
	}

	public bool IsNull { get { return type == Type.NULL; } }
	public int Count { get { return list == null ? 0 : list.Count; } }

	public JSONObject this[string key]
	{
		get
		{
			int index = keys == null ? -1 : keys.IndexOf(key);
			return index < 0 ? null : list[index];
		}
	}

	public JSONObject this[int index] { get { return list[index]; } }

	public static implicit operator bool(JSONObject o) { return (object)o != null; }

	public override string ToString()
	{
		switch (type)
		{
			case Type.OBJECT: return "{" + string.Join(",", keys.Select((k, i) => JsonSerializer.Serialize(k, relaxed) + ":" + list[i])) + "}";
			case Type.ARRAY: return "[" + string.Join(",", list) + "]";
			case Type.STRING: return JsonSerializer.Serialize(str, relaxed);
			case Type.NUMBER: return number ?? n.ToString(CultureInfo.InvariantCulture);
			case Type.BOOL: return b ? "true" : "false";
			default: return "null";
		}
	}
}
