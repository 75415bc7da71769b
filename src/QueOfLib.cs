using UnityEngine;
using System.Collections.Generic;
using JsonOrg;

/// <summary>
/// State of the question picked in the question library, read and filled by ShowQueofLib and
/// ShowBlackBoardOfLib.
/// </summary>
public class QueOfLib
{
	public static int quesId, score;
	public static float exanswer;
	public static string questionurl, answerurl, exquestionurl, exanswerurl;
	public static Sprite questionsp, answersp, exquesp, exanswersp;
	public static int remindcount, enlightcount, nowEnlight, nowRemind;
	public static JsonArray reminds, enlights;
	public static List<Sprite> remindssp = new List<Sprite> ();
	public static List<Sprite> enlightssp = new List<Sprite> ();
}
