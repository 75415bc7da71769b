/*
 * Exercises Kii Cloud storage from a Unity scene: Start logs a fixed user in and, on success,
 * sends "saveimage" to NetEvent. NetEvent branches on the message. "loginsuccess" creates an
 * object in the user's private bucket, saves its fields, uploads a local PNG as its body,
 * publishes that body and stores the returned URL back on the object. "saveimage" refreshes a
 * fixed object by URI and downloads its body into memory. Each step starts only from the previous
 * callback once its exception is null.
 */
using System;
using KiiCorp.Cloud.Storage;
using System.IO;
using UnityEngine;
using UnityEngine.UI;


public class TestObjBody : MonoBehaviour
{

	public Texture2D myimagetest;

	// Use this for initialization
	void Start ()
	{

		string username_var = "user_test";
		string password_var = "<PASSWORD>";
		KiiUser.LogIn (username_var, password_var, (KiiUser user, Exception e) => {

			if (e != null) {
				
				Debug.Log ("login User is error +:" + e + " e.message=" + e.Message);
				return;
			} else {

				Debug.Log ("login success");

				// SendMessage calls NetEvent on every MonoBehaviour of this GameObject that
				// defines it.
				SendMessage("NetEvent","saveimage");
			}
		});

	}

	void NetEvent (string netmessage)
	{
		Debug.Log ("netmessage is   " + netmessage);

		if (netmessage == "loginsuccess") {
			
			KiiBucket bucket = KiiUser.CurrentUser.Bucket ("my_private");

			KiiObject obj = bucket.NewKiiObject ("abcdsfg");
			obj ["score"] = 987;
			obj ["mode"] = "easy";
			obj ["premiumUser"] = false;

			// object is saved here.
			obj.SaveAllFields (true, (KiiObject savedObj, Exception e) => {
				
				if (e != null) {
					String s = "Execution failed : " + e.ToString ();
					Debug.Log (s);
					return;
				}

				Debug.Log ("object created successfully.it url is " + obj.Uri);

				FileStream stream = new FileStream (@"\tiku\lib\myImage.png", FileMode.Open);

				// uploading PNG image body to the object.
				obj.UploadBody ("image/png", stream, (KiiObject uploadedObj, Exception e2) => {
					
					if (e2 != null) {
						String s = "Execution failed : " + e2.ToString ();
						Debug.Log (s);
						return;
					}

					Debug.Log ("Upload body is succeeded");

					obj.PublishBody((KiiObject publishObj,string url1,Exception e3)=>{
						if(e3!=null){
							return;
						}

						Debug.Log(url1);
						obj["url"]=url1;
						// This second save sends the object again so that the added url field is
						// stored in the cloud.
						obj.Save((KiiObject updatedObj,Exception e4)=>{
							if(e4!=null){
								return;
							}
							Debug.Log("add new url key");
						});
					});


				}, (KiiObject uploadingObj,float progress)=>{
					// do nothing
				});
			});
		}

		if (netmessage == "saveimage") {
			Uri uri = new Uri ("kiicloud://users/7cb7640d8b09-a0d9-5e11-2462-07a13ca3/buckets/my_private/objects/abcdsfg");

			KiiObject obj = KiiObject.CreateByUri (uri);

			// The object will be refreshed here to fetch custom fields.
			obj.Refresh ((KiiObject refreshedObj, Exception e) => {
				if (e != null) {
					return;
				}

				// Image body of the object is downloaded.
				MemoryStream stream = new MemoryStream();
				obj.DownloadBody (stream, (KiiObject downloadedObj, Stream s, Exception e2) => {
					// The stream is closed before the error check, so it is closed on both the
					// failure and the success path.
					s.Close();
					
					if (e2 != null) {
						return;
					}

					Debug.Log("Download body is succeeded");
					Debug.Log("image size is");
					
				}, (KiiObject downloadingObj,float progress)=>{
					// do nothing
				});

			});

		}
	}
	// Update is called once per frame
	void Update ()
	{

	}
}
