// Stand-in of the outside JSONObject library, not the library itself: the members that
// NavWellJSONParser calls, with the parsing and writing handed on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
	public enum Type { OBJECT, ARRAY }

	readonly JsonNode node;

	public JSONObject() : this(Type.OBJECT) {}

	public JSONObject(Type type)
	{
		node = type == Type.ARRAY ? new JsonArray() : new JsonObject();
	}

	public JSONObject(string json)
	{
		node = JsonNode.Parse(json);
	}

	JSONObject(JsonNode node)
	{
		this.node = node;
	}

	/// <summary>Null for a missing key.</summary>
	public JSONObject this[string key]
	{
		get { return ((JsonObject)node).TryGetPropertyValue(key, out JsonNode value) ? new JSONObject(value) : null; }
	}

	public string str { get { return node.GetValue<string>(); } }

	public float n { get { return node.GetValue<float>(); } }

	public bool b { get { return node.GetValue<bool>(); } }

	public List<JSONObject> list { get { return ((JsonArray)node).Select(item => new JSONObject(item)).ToList(); } }

	public bool HasField(string key)
	{
		return ((JsonObject)node).ContainsKey(key);
	}

	public void Add(JSONObject value)
	{
		((JsonArray)node).Add(value.node);
	}

	public void Add<T>(T value)
	{
		((JsonArray)node).Add(JsonValue.Create(value));
	}

	public void AddField(string key, JSONObject value)
	{
		((JsonObject)node)[key] = value.node;
	}

	public void AddField<T>(string key, T value)
	{
		((JsonObject)node)[key] = JsonValue.Create(value);
	}

	/// <summary>Compact JSON, or indented when pretty; numbers and bools as JSON writes them.</summary>
	public string ToString(bool pretty)
	{
		return node.ToJsonString(new JsonSerializerOptions { WriteIndented = pretty });
	}

	public override string ToString()
	{
		return ToString(false);
	}
}
