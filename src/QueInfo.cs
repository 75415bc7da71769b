using UnityEngine;
using System.Collections.Generic;
using JsonOrg;

/// <summary>
/// State of the question on the learn page, read and filled by ShowBlackBoard.
/// </summary>
public class QueInfo
{
	public static string questionurl, answerurl, exquestionurl, exanswerurl;
	public static Sprite questionsp, answersp, exquesp, exanswersp;
	public static int remindcount, enlightcount, nowEnlight, nowRemind;
	public static JsonArray reminds, enlights;
	public static List<Sprite> remindssp = new List<Sprite> ();
	public static List<Sprite> enlightssp = new List<Sprite> ();
}
