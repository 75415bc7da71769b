/*
 * Builds a number from keypad events and keeps a display string in step with it. The value is held
 * in a shared static field. Digits before a dot shift the value left, digits after it add scaled
 * tenths, and code 10 resets all state.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputProc : MonoBehaviour
{
    public Text myself;
    private bool oneDot = false;
    private bool minus = false;
    private float decStep = 0.1f;
    private string showinputRes = "";
    public static float inputRes = 0;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Codes 0–9 are digits, 10 clears, 11 sets the minus sign and 12 sets the decimal point. The
    /// label is refreshed after every code.
    /// </summary>
    public void CustomEvent(float cevent)
    {
        if (cevent == 11)
        {
            minus = true;
            showinputRes += "-";
        }
        if (cevent == 12)
        {
            oneDot = true;
            showinputRes += ".";
        }
        if (cevent >= 0 && cevent <= 9)
        {
            showinputRes += cevent.ToString();
            if (oneDot)
            {
                if (minus)
                {
                    inputRes += (cevent * decStep) * -1;
                }
                else
                {
                    inputRes += (cevent * decStep);
                }

                // Each fractional digit is worth a tenth of the one before, so 2, dot, 5, 3 gives
                // 2 + 0.5 + 0.03 = 2.53.
                decStep *= 0.1f;
            }
            else
            {

                if (minus)
                {
                    // With the minus flag set, digits are subtracted, so minus, 4, 2 gives -4,
                    // then -4*10-2 = -42.
                    inputRes = (inputRes * 10) + (cevent* -1);
                }
                else
                {
                    inputRes = (inputRes * 10) + cevent;
                }
            }
        }
        if (cevent == 10)
        {
            inputRes = 0;
            oneDot = false;
            decStep = 0.1f;
            showinputRes = "";
            minus = false;
        }
        myself.text = showinputRes;
        Debug.Log("InputProc now  = " + inputRes);
    }
}
