using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class loadScene : MonoBehaviour
{
    AsyncOperation asyncLoad;
     public VideoPlayer videoPlayer;
    void Start()
    {
        StartCoroutine(LoadYourAsyncScene());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator LoadYourAsyncScene()
    {
        // The Application loads the Scene in the background as the current Scene runs.
        // This is particularly good for creating loading screens.
        yield return new WaitForSeconds(1f);
         // Build index 1 is loaded in the background while the intro video plays; activation is
         // held back so the scene cannot switch before the video ends.
         asyncLoad = SceneManager.LoadSceneAsync(1);
            asyncLoad.allowSceneActivation = false;

        // While the asynchronous operation to load the new scene is not yet complete, continue waiting until it's done.
        while (!asyncLoad.isDone)
        {
            // With activation held, progress stops at 0.9 and isDone stays false until activation
            // is allowed, so this loop keeps running until then.
            if (asyncLoad.progress >= 0.9f)
            {
            }
 
            yield return null;
        }
    }
    private void OnDisable()
    {
        videoPlayer.loopPointReached -= endVideo;

    }
    private void OnEnable()
    {
        videoPlayer.loopPointReached += endVideo;

    }

    /// <summary>
    /// Runs when the video reaches its end; asyncLoad is only assigned one second after Start, so
    /// an earlier video end would find it null.
    /// </summary>
    private void endVideo(VideoPlayer source)
    {
        print("end");

        asyncLoad.allowSceneActivation = true;
    }
}
