/*
 * Fades a button and its label from transparent in toward opaque white, with the fade slowing as
 * it nears full.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gradeterm : MonoBehaviour
{
    public Button thisbutton;
    public Text thistext;
    private float CLWAlph = 0;

    // Use this for initialization
    void Start()
    {

    }


    void Update()
    {
        // Lerping toward 1 by frame time closes part of the remaining gap each frame.
        CLWAlph = Mathf.Lerp(CLWAlph, 1, Time.deltaTime);
        thisbutton.image.color = new Color(1, 1, 1, CLWAlph);
        thistext.color = new Color(1, 1, 1, CLWAlph);
    }
}
