// Stand-in for the JSONObject library: only what the game calls, written from its callers.
// Newtonsoft.Json does the parsing; ToString writes the JSON itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	static readonly JsonSerializerSettings parseSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

	public Type type = Type.NULL;
	public string str;
	public double n;
	public bool b;
	// The values of an array or an object; an object's names are in keys, in the same order (keys is null otherwise).
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys;

	public JSONObject() {
	}

	// Text that is not one JSON value gives a NULL object, which tests false.
	public JSONObject(string text) : this(text, false) {
	}

	// The callers pass false as the second argument; it changes nothing here.
	public JSONObject(string text, bool unused) {
		JToken token;
		try {
			token = JsonConvert.DeserializeObject<JToken>(text, parseSettings);
		} catch (Exception) {
			return;
		}
		if (token != null) {
			set(token);
		}
	}

	void set(JToken token) {
		switch (token.Type) {
		case JTokenType.Object:
			type = Type.OBJECT;
			keys = new List<string>();
			foreach (JProperty property in ((JObject)token).Properties()) {
				keys.Add(property.Name);
				list.Add(from(property.Value));
			}
			break;
		case JTokenType.Array:
			type = Type.ARRAY;
			foreach (JToken item in (JArray)token) {
				list.Add(from(item));
			}
			break;
		case JTokenType.String:
			type = Type.STRING;
			str = (string)token;
			break;
		case JTokenType.Integer:
		case JTokenType.Float:
			type = Type.NUMBER;
			n = (double)token;
			break;
		case JTokenType.Boolean:
			type = Type.BOOL;
			b = (bool)token;
			break;
		}
	}

	static JSONObject from(JToken token) {
		JSONObject json = new JSONObject();
		json.set(token);
		return json;
	}

	public static implicit operator bool(JSONObject json) {
		return (object)json != null && json.type != Type.NULL;
	}

	public float f {
		get { return (float)n; }
	}

	public int Count {
		get { return list.Count; }
	}

	public bool IsArray {
		get { return type == Type.ARRAY; }
	}

	public bool IsNull {
		get { return type == Type.NULL; }
	}

	// Out of range gives null.
	public JSONObject this[int index] {
		get { return index >= 0 && index < list.Count ? list[index] : null; }
	}

	public JSONObject this[string name] {
		get { return GetField(name); }
	}

	public bool HasField(string name) {
		return keys != null && keys.Contains(name);
	}

	// Null when the field is absent or this is not an object.
	public JSONObject GetField(string name) {
		int index = keys == null ? -1 : keys.IndexOf(name);
		return index < 0 ? null : list[index];
	}

	// The first field turns an empty object into an OBJECT.
	public void AddField(string name, string value) {
		if (keys == null) {
			type = Type.OBJECT;
			keys = new List<string>();
		}
		keys.Add(name);
		list.Add(new JSONObject { type = Type.STRING, str = value });
	}

	// The first item turns an empty object into an ARRAY.
	public void Add(JSONObject item) {
		if (type == Type.NULL) {
			type = Type.ARRAY;
		}
		list.Add(item);
	}

	public override string ToString() {
		switch (type) {
		case Type.STRING:
			return JsonConvert.ToString(str);
		case Type.NUMBER:
			return n.ToString("R", CultureInfo.InvariantCulture);
		case Type.BOOL:
			return b ? "true" : "false";
		case Type.ARRAY:
			return "[" + string.Join(",", list) + "]";
		case Type.OBJECT:
			List<string> fields = new List<string>();
			for (int i = 0; i < keys.Count; i++) {
				fields.Add(JsonConvert.ToString(keys[i]) + ":" + list[i]);
			}
			return "{" + string.Join(",", fields) + "}";
		}
		return "null";
	}
}
