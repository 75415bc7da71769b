/*
 * Moves this object, typically a camera, between anchor transforms. CustomEvent takes a page name
 * and copies the matching anchor's position and facing onto this transform. An unknown name is
 * only logged, and the transform stays where it was.
 */
using UnityEngine;


public class CameraControl : MonoBehaviour
{
	public Transform mainPos;
	public Transform learnPos;
	public Transform quelibPos;
	public Transform storePos;
	public Transform msgPos;
	public Transform learnFormLibPos;



	// customer the event
	public void CustomEvent (string cevent)
	{
		Debug.Log ("CameraControl script get message is " + cevent);

		// Matching is exact and case-sensitive, so "Home" falls to default. The anchor field for a
		// matched case must be assigned, or reading it throws.
		switch (cevent) {
		case "learn":
			transform.position = learnPos.position;
			transform.forward = learnPos.forward;
			break;
		case "home":
			transform.position = mainPos.position;
			transform.forward = mainPos.forward;
			break;
		case "queLib":
			transform.position = quelibPos.position;
			transform.forward = quelibPos.forward;
			break;


		case "learnFormLib":
			transform.position = learnFormLibPos.position;
			transform.forward = learnFormLibPos.forward;
			break;


		case "msgPage":
			transform.position = msgPos.position;
			transform.forward = msgPos.forward;
			break;
		case "store":
			transform.position = storePos.position;
			transform.forward = storePos.forward;
			break;

		default:
			Debug.Log ("out control, get message is " + cevent);
			break;
		}
	}
}
