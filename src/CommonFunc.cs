/*
 * Builds random strings from one of three fixed alphabets, chosen by style 0 to 2, adding one
 * random character per loop pass.
 */
using UnityEngine;

public class CommonFunc : MonoBehaviour
{



	public static string BuildRandomStr (int len, int style)
	{

		string[] instr_group = new string[] {
			"abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890;:,.<>/()*%$#",
			"abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890",
			"abcdefghijklmnopqrstuvwxyz1234567890"
		};

		char[] instr_arr = new char[]{

		};

		int max_index = 0; // max index(total num is) of the instr_arr
		string out_str = string.Empty; // out build string
		float rand_float = 0.0f; // random float
		int rand_index = 0; // random index

		// Any other style asks the app to quit and returns an empty string.
		if (style < 0 || style > 2) {
			Debug.Log ("error ,out style of  BuildRandomStr, APP quite");
			Application.Quit ();
			return out_str;
		}

		instr_arr = instr_group [style].ToCharArray ();
		max_index = instr_group [style].Length;

		for (int i = 0; i < len; i++) {
			
			// The float Random.Range can return 1.0. With style 2's 36 characters the product can
			// then be 36, and the clamp below turns that into index 35.
			rand_float =  Random.Range (0.0f, 1.0f) * max_index;

			rand_index = (int)rand_float;
			if (rand_index >= max_index) {
				rand_index = max_index - 1;
			}

			out_str += instr_arr [rand_index];
		}

		Debug.Log ("BuildRandomStr is " + out_str);

		return out_str;
	}
}
