/*
 * Scales a UI rect up or down in fixed steps from its starting size when named button events
 * arrive.
 */
using UnityEngine;

public class LearnBlackBoard : MonoBehaviour
{

    public RectTransform showMap;
    public float maxSize = 0.5f;
    public float stepSize = 0.1f;
    public float nowSize = 0f;
    private float orgwidth = 258f;
    private float orgheight = 106f;
    // Use this for initialization
    void Start()
    {
        // Keeps the initial size so every resize scales from it instead of compounding.
        orgwidth = this.showMap.rect.width;
        orgheight = this.showMap.rect.height;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void CustomEvent(string resize)
    {
        switch (resize)
        {
            case "zoom":
                // The limit is checked before adding, so nowSize can end up one step above
                // maxSize.
                if(nowSize <= maxSize)
                {
                    nowSize += stepSize;
                }
                break;
            case "narrow":
                if (nowSize >= 0.01)
                {
                    nowSize -= stepSize;
                }
                break;
        }
        // Both sides use one factor, so nowSize 0.2 on a 258 by 106 rect gives 309.6 by 127.2.
        showMap.sizeDelta = new Vector2(orgwidth * (1 + nowSize), orgheight * (1 + nowSize));
    }
}
