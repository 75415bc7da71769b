/*
 * Tests of the game scripts, driven through Scene.Line the way the console loop drives them. Each
 * test instance makes its own Scene and a temporary folder, names that folder in KII_STORE for the
 * stubs, and deletes it in Dispose. Images are small PNG headers written to that folder and passed
 * as file URLs, and server data is plain JSON files that the stubs read. The scripts' static state
 * in QueInfo, QueOfLib, InputProc and KiiServerCodeEntry.paid outlives a test, so tests clear
 * lists and restore the flag themselves.
 */
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.IO;
using System.Linq;
using JsonOrg;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests : IDisposable
{
	/// <summary>
	/// This is the folder name under users. LogIn returns it as the user's ID, and MsgQuePartPayFor
	/// checks users/&lt;userID&gt;/user.json.
	/// </summary>
	const string userID = "7cb7640d8b09-a0d9-5e11-2462-07a13ca3";
	readonly string store = Directory.CreateTempSubdirectory ().FullName;
	readonly Scene scene = new Scene ();

	public GameTests ()
	{
		// The Scene already exists at this point, but Kii.Store reads the variable on every use,
		// so each stub call still lands in this test's folder.
		Environment.SetEnvironmentVariable ("KII_STORE", store);
	}

	public void Dispose ()
	{
		Directory.Delete (store, true);
	}

	// A PNG header of that size, which is all WWW reads.
	string Png (string name, int width, int height)
	{
		byte[] data = new byte[24];
		new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 }.CopyTo (data, 0);
		BinaryPrimitives.WriteInt32BigEndian (data.AsSpan (16), width);
		BinaryPrimitives.WriteInt32BigEndian (data.AsSpan (20), height);
		string file = Path.Combine (store, name + ".png");
		File.WriteAllBytes (file, data);
		return new Uri (file).AbsoluteUri;
	}

	void Write (string file, string json)
	{
		// The path is relative to the store, and missing folders are created.
		Directory.CreateDirectory (Path.GetDirectoryName (Path.Combine (store, file)));
		File.WriteAllText (Path.Combine (store, file), json);
	}

	void User (string password)
	{
		// This is the record that the LogIn stub scans. A password other than the one the script
		// signs in with makes sign-in fail, as in WrongPasswordOnlyLogs.
		Write ("users/" + userID + "/user.json", "{\"loginName\": \"user_test\", \"password\": \"" + password + "\"}");
	}

	static string Output (Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		// Console.Out is put back in finally, so a throwing action does not leave later output
		// captured.
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	[Fact]
	public void CameraMovesToEachPageAndStaysOnAnUnknownMessage ()
	{
		CameraControl camera = scene.camera;
		foreach ((string page, Transform pos) in new[] { ("learn", camera.learnPos), ("home", camera.mainPos), ("queLib", camera.quelibPos), ("learnFormLib", camera.learnFormLibPos), ("msgPage", camera.msgPos), ("store", camera.storePos) }) {
			scene.Line ("camera CustomEvent " + page);
			Assert.Equal (pos.position, camera.transform.position);
			Assert.Equal (pos.forward, camera.transform.forward);
		}
		// The last page visited is store, so an unknown page must leave the camera there.
		scene.Line ("camera CustomEvent nowhere");
		Assert.Equal (camera.storePos.position, camera.transform.position);
	}

	[Fact]
	public void KeypadBuildsTheNumberAndItsText ()
	{
		// 10 clears the entry first. As the expected "12.5" shows, 1, 2 and 5 append digits and 12
		// appends the decimal point. Further on, 11 adds a leading minus.
		foreach (string code in new[] { "10", "1", "2", "12", "5" })
			scene.Line ("keypad CustomEvent " + code);
		Assert.Equal ("12.5", scene.keypad.myself.text);
		Assert.Equal (12.5f, InputProc.inputRes, 4);
		scene.Line ("keypad CustomEvent 10");
		Assert.Equal ("", scene.keypad.myself.text);
		Assert.Equal (0, InputProc.inputRes);
		scene.Line ("keypad CustomEvent 11");
		scene.Line ("keypad CustomEvent 3");
		Assert.Equal ("-3", scene.keypad.myself.text);
		Assert.Equal (-3, InputProc.inputRes);
	}

	[Fact]
	public void PictureZoomsAndNarrowsFromItsStartingSize ()
	{
		// Start comes first so that the picture records its starting size. Two zooms give 1.2
		// times that size, and three narrows still give 258, so narrowing stops at the starting
		// width.
		scene.Start ();
		scene.Line ("picture CustomEvent zoom");
		scene.Line ("picture CustomEvent zoom");
		Assert.Equal (258 * 1.2f, scene.picture.showMap.rect.width, 3);
		Assert.Equal (106 * 1.2f, scene.picture.showMap.rect.height, 3);
		for (int i = 0; i < 3; i++)
			scene.Line ("picture CustomEvent narrow");
		Assert.Equal (258, scene.picture.showMap.rect.width, 3);
	}

	[Fact]
	public void ButtonFadesInTowardOne ()
	{
		// Each frame advances by 0.1 seconds. After one frame, alpha must lie strictly between 0
		// and 1. After the second it must be higher yet still below 1, with the label's alpha
		// matching the button's.
		Time.deltaTime = 0.1f;
		scene.Frame ();
		float first = scene.button.thisbutton.image.color.a;
		scene.Frame ();
		Assert.InRange (first, 0.01f, 0.99f);
		Assert.InRange (scene.button.thisbutton.image.color.a, first + 0.01f, 0.999f);
		Assert.Equal (scene.button.thisbutton.image.color.a, scene.button.thistext.color.a);
	}

	[Fact]
	public void RandomStringsUseTheWholeSetOfTheirStyle ()
	{
		string[] patterns = { "^[a-zA-Z0-9;:,.<>/()*%$#]+$", "^[a-zA-Z0-9]+$", "^[a-z0-9]+$" };
		// The sizes follow from the patterns: 26 + 26 + 10 = 62, 26 + 10 = 36, and 62 plus the 13
		// symbols = 75. With 5000 characters, every member of the set is all but sure to appear.
		int[] sizes = { 75, 62, 36 };
		for (int style = 0; style < 3; style++) {
			string random = CommonFunc.BuildRandomStr (5000, style);
			Assert.Equal (5000, random.Length);
			Assert.Matches (patterns [style], random);
			Assert.Equal (sizes [style], random.Distinct ().Count ());
		}
		string invalid = null;
		// Style 3 is outside 0 to 2, so it prints the quit message and yields an empty string.
		Assert.Contains ("asked to quit", Output (() => invalid = CommonFunc.BuildRandomStr (5, 3)));
		Assert.Equal ("", invalid);
	}

	[Fact]
	public void LearnBoardDownloadsTheQuestionAndTheHints ()
	{
		QueInfo.questionurl = Png ("question", 40, 30);
		QueInfo.answerurl = Png ("answer", 60, 20);
		scene.Line ("board CustomEvent showquestion");
		Assert.Equal ("40 x 30", Scene.Shown (scene.board.blackboard));
		scene.Line ("board CustomEvent showanswer");
		Assert.Equal ("60 x 20", Scene.Shown (scene.board.blackboard));

		// The sprite lists are static and would still hold sprites from earlier tests.
		QueInfo.remindssp.Clear ();
		QueInfo.enlightssp.Clear ();
		QueInfo.reminds = new JsonArray ("[\"" + Png ("remind1", 11, 11) + "\", \"" + Png ("remind2", 12, 12) + "\"]");
		QueInfo.enlights = new JsonArray ("[\"" + Png ("enlight", 13, 13) + "\"]");
		QueInfo.remindcount = 2;
		QueInfo.enlightcount = 1;
		QueInfo.exquestionurl = Png ("exquestion", 14, 14);
		QueInfo.exanswerurl = Png ("exanswer", 15, 15);
		// The paid load shows the first remind, 11 x 11. Setting nowRemind to 1 later picks the
		// second, 12 x 12.
		scene.Line ("board CustomEvent getReQueInfopay");
		Assert.Equal ("11 x 11", Scene.Shown (scene.board.blackboard));
		scene.Line ("board CustomEvent exanswer");
		Assert.Equal ("15 x 15", Scene.Shown (scene.board.blackboard));
		QueInfo.nowRemind = 1;
		scene.Line ("board CustomEvent showRemind");
		Assert.Equal ("12 x 12", Scene.Shown (scene.board.blackboard));
		scene.Line ("board CustomEvent upEnlight");
		Assert.Equal ("13 x 13", Scene.Shown (scene.board.blackboard));
		scene.Line ("board CustomEvent loading");
		Assert.Equal ("loadimage", Scene.Shown (scene.board.blackboard));
	}

	[Fact]
	public void LibraryBoardShowsWhatQueOfLibHolds ()
	{
		QueOfLib.remindssp.Clear ();
		QueOfLib.enlightssp.Clear ();
		QueOfLib.reminds = new JsonArray ("[\"" + Png ("remind", 11, 11) + "\"]");
		QueOfLib.enlights = new JsonArray ("[\"" + Png ("enlight1", 12, 12) + "\", \"" + Png ("enlight2", 13, 13) + "\"]");
		QueOfLib.remindcount = 1;
		QueOfLib.enlightcount = 2;
		QueOfLib.exquestionurl = Png ("exquestion", 14, 14);
		QueOfLib.exanswerurl = Png ("exanswer", 15, 15);
		// This shows the first enlight, 12 x 12. Setting nowEnlight to 1 picks the second.
		scene.Line ("libboard CustomEvent getEnQueOfLibpay");
		Assert.Equal ("12 x 12", Scene.Shown (scene.libboard.blackboard));
		QueOfLib.nowEnlight = 1;
		scene.Line ("libboard CustomEvent showEnlight");
		Assert.Equal ("13 x 13", Scene.Shown (scene.libboard.blackboard));
		scene.Line ("libboard CustomEvent upRemind");
		Assert.Equal ("11 x 11", Scene.Shown (scene.libboard.blackboard));
	}

	[Fact]
	public void LibraryQuestionComesFromTheServerOnceAndIsAskedAgainWhenThereWasNone ()
	{
		User ("<PASSWORD>");
		// Question 3's exanswer is the string "12.5", as the server sends it.
		Write ("buckets/questions/objects/3.json", "{\"questionurl\": \"" + Png ("question", 40, 30) + "\", \"answerurl\": \"" + Png ("answer", 60, 20) + "\", \"enlightcount\": 1, \"remindcount\": 2, \"score\": 5, \"exanswer\": \"12.5\"}");
		scene.Start ();
		QueOfLib.quesId = 3;
		// The server sends exanswer with a dot, whatever the device's decimal mark.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE uses a comma as its decimal mark, and the exanswer assertion checks the value is
		// still read as 12.5.
		CultureInfo.CurrentCulture = new CultureInfo ("de-DE");
		try {
			scene.Line ("quelib CustomEvent showthis");
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal ("40 x 30", Scene.Shown (scene.quelib.blackboard));
		Assert.True (scene.quelib.showque.activeSelf);
		Assert.Equal (2, QueOfLib.remindcount);
		Assert.Equal (12.5f, QueOfLib.exanswer);
		scene.Line ("libboard CustomEvent showanswer");
		Assert.Equal ("60 x 20", Scene.Shown (scene.libboard.blackboard));

		// Once a question is held, showthis does not fetch it again, so deleting the file changes
		// nothing. Question 4 without a file also keeps the old picture, and once 4.json exists
		// the next showthis loads 50 x 10.
		File.Delete (Path.Combine (store, "buckets/questions/objects/3.json"));
		scene.Line ("quelib CustomEvent showthis");
		Assert.Equal ("40 x 30", Scene.Shown (scene.quelib.blackboard));
		QueOfLib.quesId = 4;
		scene.Line ("quelib CustomEvent showthis");
		Assert.Equal ("40 x 30", Scene.Shown (scene.quelib.blackboard));
		Write ("buckets/questions/objects/4.json", "{\"questionurl\": \"" + Png ("question4", 50, 10) + "\", \"answerurl\": \"" + Png ("answer4", 60, 20) + "\", \"enlightcount\": 0, \"remindcount\": 0, \"score\": 5, \"exanswer\": \"1\"}");
		scene.Line ("quelib CustomEvent showthis");
		Assert.Equal ("50 x 10", Scene.Shown (scene.quelib.blackboard));
	}

	[Fact]
	public void ExampleQuestionIsRefusedUnpaidOrUnknownAndShownPaid ()
	{
		User ("<PASSWORD>");
		// Question 5 holds only the fields the paid entry copies out.
		Write ("buckets/questions/objects/5.json", "{\"exquestionurl\": \"" + Png ("exquestion", 14, 14) + "\", \"exanswerurl\": \"" + Png ("exanswer", 15, 15) + "\", \"enlights\": [], \"reminds\": [], \"score\": 5, \"exanswer\": \"2\"}");
		scene.Start ();
		QueOfLib.quesId = 5;
		// paid is false by default, so the answer is noGolden, which shows that sprite and
		// switches disableEnter on.
		scene.Line ("quelib CustomEvent showExQue");
		Assert.Equal ("noGolden", Scene.Shown (scene.quelib.blackboard));
		Assert.True (scene.quelib.disableEnter.activeSelf);

		// Without user.json the entry answers unLegaluser, which shows the unLegalUser sprite.
		File.Delete (Path.Combine (store, "users", userID, "user.json"));
		scene.Line ("quelib CustomEvent showExQue");
		Assert.Equal ("unLegalUser", Scene.Shown (scene.quelib.blackboard));

		User ("<PASSWORD>");
		// paid is reset in finally so that later tests run unpaid.
		KiiServerCodeEntry.paid = true;
		try {
			scene.Line ("quelib CustomEvent showExQue");
		} finally {
			KiiServerCodeEntry.paid = false;
		}
		Assert.Equal ("14 x 14", Scene.Shown (scene.quelib.blackboard));
		Assert.False (scene.quelib.disableEnter.activeSelf);
		Assert.Equal (2f, QueOfLib.exanswer);
	}

	[Fact]
	public void SignedInUserSavesUploadsPublishesAndDownloadsTheImage ()
	{
		User ("<PASSWORD>");
		// A 5 x 5 PNG is copied to the fixed path that the body asserted below is compared
		// against.
		File.WriteAllBytes (@"\tiku\lib\myImage.png", File.ReadAllBytes (new Uri (Png ("image", 5, 5)).LocalPath));
		scene.Start ();
		// The loginsuccess event leads to saving object abcdsfg in the user's my_private bucket,
		// with its fields and uploaded body.
		scene.Line ("kii NetEvent loginsuccess");
		string objectFile = Path.Combine (store, "users", userID, "buckets/my_private/objects/abcdsfg");
		string fields = File.ReadAllText (objectFile + ".json");
		Assert.Contains ("\"score\":987", fields);
		Assert.Contains ("\"url\":\"file://", fields);
		Assert.Equal (File.ReadAllBytes (@"\tiku\lib\myImage.png"), File.ReadAllBytes (objectFile + ".body"));
		// A second Scene's Start runs the kii script against the same store, and its output must
		// report the download.
		Assert.Contains ("Download body is succeeded", Output (new Scene ().Start));
	}

	[Fact]
	public void WrongPasswordOnlyLogs ()
	{
		// A stored password of "another" makes sign-in fail. Only the error is logged, and no
		// netmessage follows.
		User ("another");
		string output = Output (scene.Start);
		Assert.Contains ("login User is error", output);
		Assert.DoesNotContain ("netmessage", output);
	}
}
