using UnityEngine;
using System.Collections;

public class PreLoader : MonoBehaviour 
{
    public ProgressBarController progressBar;

	// Use this for initialization
	void Start () 
	{
        StartCoroutine("PreLoad");
	}

    IEnumerator PreLoad()
    {
        // Returns Game's enumerator, so StartCoroutine runs the whole load and it ends by loading
        // the Map scene.
        return Game.Load(progressBar);
    }
	
	// Update is called once per frame
	void Update () 
	{
	}
}
