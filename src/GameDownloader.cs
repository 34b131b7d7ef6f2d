/*
 * Hides the cursor and checks Android expansion storage, requesting an OBB download when the main
 * file is missing. It then polls every half second until the "LoadingTest" resource can be loaded,
 * and finally loads scene index 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Class which triggers level loading. Designed to be attached on game object in the bootstrap scene -
/// first scene which is loaded after start.
/// </summary>

public class GameDownloader : MonoBehaviour
{

	void Start()
	{
        Cursor.visible = false;
        Debug.Log("GameDownloader is starting");
        string exPath = GooglePlayDownloader.GetExpansionFilePath();
        // If there is no expansion path, the method returns before the coroutine starts, so the
        // next scene is never loaded.
        if(exPath == null)
        {
            Debug.Log("External storage is not available!");
            return;
        }

        string mainPath = GooglePlayDownloader.GetMainOBBPath(exPath);
        if(mainPath == null)
        {
            Debug.Log("Fetching OBB");
            GooglePlayDownloader.FetchOBB();
        }
        else
            Debug.Log("OBB path is: " + mainPath);


	    StartCoroutine(CoroutineLoadLevel());
    }

	protected IEnumerator CoroutineLoadLevel()
    {
        var testResourceLoaded = Resources.Load("LoadingTest") != null;
        Debug.Log("Starting loading...");
        // The loop has no timeout and waits as long as the resource stays unavailable.
        while(!testResourceLoaded)
        {
            yield return new WaitForSeconds(0.5f);
			if(Resources.Load("LoadingTest") != null)
			    testResourceLoaded = true;

            Debug.Log("Loading...");
        }
        Debug.Log("Loading has finished...");
        Application.LoadLevel(1);
    }
}
