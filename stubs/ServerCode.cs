// Stand-in for the game's server code in the cloud: the entries QueInfo and MsgQuePartPayFor,
// run against the local store. A question is buckets/questions/objects/<queId>.json.
// MsgQuePartPayFor is a paid unlock, so it is a billing stand-in: it answers unpaid ("noGolden")
// unless a test's own call has set paid.
using System;
using System.IO;
using System.Text.Json.Nodes;

namespace KiiCorp.Cloud.Storage
{
	public static partial class Kii
	{
		public static KiiServerCodeEntry ServerCodeEntry (string name)
		{
			return new KiiServerCodeEntry { name = name };
		}
	}

	public class KiiServerCodeEntryArgument
	{
		internal JsonOrg.JsonObject json;

		public static KiiServerCodeEntryArgument NewArgument (JsonOrg.JsonObject json)
		{
			return new KiiServerCodeEntryArgument { json = json };
		}
	}

	public class KiiServerCodeExecResult
	{
		public JsonOrg.JsonObject ReturnedValue { get; internal set; }

		public int ExecutedSteps { get; internal set; }
	}

	public class KiiServerCodeEntry
	{
		internal static bool paid;
		internal string name;

		public void Execute (KiiServerCodeEntryArgument arg, Action<KiiServerCodeEntry, KiiServerCodeEntryArgument, KiiServerCodeExecResult, Exception> callback)
		{
			KiiServerCodeExecResult result;
			try {
				JsonObject returned = new JsonObject { ["returnedValue"] = Run (arg.json) };
				// ExecutedSteps is fixed at 1 here, whereas the real result reports the steps the
				// server code actually ran.
				result = new KiiServerCodeExecResult { ReturnedValue = new JsonOrg.JsonObject (returned.ToJsonString ()), ExecutedSteps = 1 };
			} catch (Exception e) {
				callback (this, arg, null, e);
				return;
			}
			callback (this, arg, result, null);
		}

		JsonObject Run (JsonOrg.JsonObject arg)
		{
			string question = Path.Combine (Kii.Store, "buckets", "questions", "objects", arg.GetInt ("queId") + ".json");
			JsonObject que = File.Exists (question) ? JsonNode.Parse (File.ReadAllText (question)).AsObject () : null;
			switch (name) {
			case "QueInfo":
				return que == null ? Statue ("noQue") : Statue ("getQueInfo", que, "enlightcount", "remindcount", "questionurl", "answerurl", "score", "exanswer");
			case "MsgQuePartPayFor":
				if (!File.Exists (Path.Combine (Kii.Store, "users", arg.GetString ("userID"), "user.json")))
					return Statue ("unLegaluser");
				if (!paid)
					return Statue ("noGolden");
				return que == null ? Statue ("noQue") : Statue ("getQueInfopay", que, "exquestionurl", "exanswerurl", "enlights", "reminds", "score", "exanswer");
			default:
				throw new InvalidOperationException ("no server code entry named " + name);
			}
		}

		static JsonObject Statue (string statue, JsonObject que = null, params string[] keys)
		{
			JsonObject value = new JsonObject { ["Statue"] = statue };
			foreach (string key in keys)
				value [key] = que [key]?.DeepClone ();
			return value;
		}
	}
}
