// Stand-in for the JsonOrg JSON classes that ship with the cloud client: JsonObject and JsonArray
// with the members the game calls, handing on to System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace JsonOrg
{
	public class JsonObject
	{
		readonly System.Text.Json.Nodes.JsonObject node;

		public JsonObject () : this ("{}")
		{
		}

		public JsonObject (string json)
		{
			node = JsonNode.Parse (json).AsObject ();
		}

		public void Put (string key, object value)
		{
			node [key] = JsonSerializer.SerializeToNode (value);
		}

		public string GetString (string key) => (string)node [key];

		public int GetInt (string key) => (int)node [key];

		public JsonObject GetJsonObject (string key) => new JsonObject (node [key].ToJsonString ());

		public JsonArray GetJsonArray (string key) => new JsonArray (node [key].ToJsonString ());

		public override string ToString () => node.ToJsonString ();
	}

	public class JsonArray
	{
		readonly System.Text.Json.Nodes.JsonArray node;

		public JsonArray (string json)
		{
			node = JsonNode.Parse (json).AsArray ();
		}

		public string GetString (int index) => (string)node [index];

		public override string ToString () => node.ToJsonString ();
	}
}
