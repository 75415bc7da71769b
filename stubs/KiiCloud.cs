// Stand-in for the cloud client (namespace KiiCorp.Cloud.Storage): a small local cloud kept in the
// folder named by KII_STORE (default kii-store). Sign-in is a plain stand-in that checks
// users/<userID>/user.json; an object is users/<id>/buckets/<b>/objects/<o>.json with <o>.body.
// Callbacks run at once, and every failure reaches the callback as its Exception.
using System;
using System.IO;
using System.Text.Json.Nodes;

namespace KiiCorp.Cloud.Storage
{
	public static partial class Kii
	{
		public static string Store => Environment.GetEnvironmentVariable ("KII_STORE") ?? "kii-store";
	}

	public class KiiUser
	{
		public static KiiUser CurrentUser { get; private set; }

		public string ID { get; private set; }

		public static void LogIn (string loginName, string password, Action<KiiUser, Exception> callback)
		{
			KiiUser found = null;
			try {
				foreach (string folder in Directory.GetDirectories (Path.Combine (Kii.Store, "users"))) {
					string file = Path.Combine (folder, "user.json");
					if (!File.Exists (file))
						continue;
					JsonNode user = JsonNode.Parse (File.ReadAllText (file));
					if ((string)user ["loginName"] == loginName && (string)user ["password"] == password)
						found = new KiiUser { ID = Path.GetFileName (folder) };
				}
				if (found == null)
					throw new UnauthorizedAccessException ("login name or password is wrong: " + loginName);
			} catch (Exception e) {
				callback (null, e);
				return;
			}
			CurrentUser = found;
			callback (found, null);
		}

		public KiiBucket Bucket (string name)
		{
			return new KiiBucket { uri = "kiicloud://users/" + ID + "/buckets/" + name };
		}
	}

	public class KiiBucket
	{
		internal string uri;

		public KiiObject NewKiiObject (string id)
		{
			return new KiiObject (new Uri (uri + "/objects/" + id));
		}
	}

	public class KiiObject
	{
		JsonOrg.JsonObject fields = new JsonOrg.JsonObject ();

		public Uri Uri { get; }

		string file => Path.Combine (Kii.Store, Uri.Host + Uri.AbsolutePath);

		internal KiiObject (Uri uri)
		{
			Uri = uri;
		}

		public static KiiObject CreateByUri (Uri uri)
		{
			return new KiiObject (uri);
		}

		public object this [string key] {
			set { fields.Put (key, value); }
		}

		/// <summary>
		/// The overwrite flag is ignored, and every call writes the fields. The real client, given
		/// false, refuses to save over an object that was changed on the server since it was read.
		/// </summary>
		public void SaveAllFields (bool overwrite, Action<KiiObject, Exception> callback)
		{
			Save (callback);
		}

		public void Save (Action<KiiObject, Exception> callback)
		{
			Run (() => {
				Directory.CreateDirectory (Path.GetDirectoryName (file));
				File.WriteAllText (file + ".json", fields.ToString ());
			}, callback);
		}

		public void Refresh (Action<KiiObject, Exception> callback)
		{
			Run (() => fields = new JsonOrg.JsonObject (File.ReadAllText (file + ".json")), callback);
		}

		public void UploadBody (string contentType, Stream stream, Action<KiiObject, Exception> callback, Action<KiiObject, float> progress)
		{
			Run (() => {
				Directory.CreateDirectory (Path.GetDirectoryName (file));
				using (FileStream body = File.Create (file + ".body"))
					stream.CopyTo (body);
				progress (this, 1f);
			}, callback);
		}

		public void DownloadBody (Stream stream, Action<KiiObject, Stream, Exception> callback, Action<KiiObject, float> progress)
		{
			Run (() => {
				using (FileStream body = File.OpenRead (file + ".body"))
					body.CopyTo (stream);
				progress (this, 1f);
			}, (obj, e) => callback (obj, stream, e));
		}

		// Hands back the body's file:// URL, which WWW can load.
		public void PublishBody (Action<KiiObject, string, Exception> callback)
		{
			string url = null;
			Run (() => {
				if (!File.Exists (file + ".body"))
					throw new FileNotFoundException ("the object has no body", file + ".body");
				url = new Uri (Path.GetFullPath (file + ".body")).AbsoluteUri;
			}, (obj, e) => callback (obj, url, e));
		}

		void Run (Action work, Action<KiiObject, Exception> callback)
		{
			try {
				work ();
			} catch (Exception e) {
				callback (this, e);
				return;
			}
			callback (this, null);
		}
	}
}
