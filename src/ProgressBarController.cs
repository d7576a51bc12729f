/*
 * Draws a loading bar whose right edge tracks a fraction from 0 to 1, fed by AddProgress messages
 * given in percent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarController : MonoBehaviour 
{
    private RectTransform rect;
    public Text loadText;
    private float percentage;

	// Use this for initialization
	void Start () 
	{
        rect = GetComponent<RectTransform>();
        rect.offsetMin = new Vector2(1, 1);
        rect.offsetMax = new Vector2(-1, -1);
        rect.anchorMin = new Vector2(0, 0);
        rect.anchorMax = new Vector2(1, 1);
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (percentage < 1.0f)
        {
            loadText.text = string.Format("Loading... {0:0.00}%", percentage * 100.0f);
        }
        else
        {
            loadText.text = "STARTING!";
        }
        rect.offsetMax = new Vector2(-1,-1);
        // Width follows the fraction: at 0.4 the bar spans 40% of its parent.
        rect.anchorMax = new Vector2(percentage, 1);
	}

    void AddProgress(float inc)
    {
        // Input is in percent, so 5 adds 0.05; the clamp holds bar and text at 100% once more than
        // 100 arrives.
        percentage += (inc / 100.0f);
        if (percentage > 1.0f)
            percentage = 1.0f;
    }
}
