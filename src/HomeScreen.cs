using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

/// <summary>
/// Home screen.
/// </summary>
public class HomeScreen : MonoBehaviour
{


    /// <summary>
    /// The scroll bar image.
    /// </summary>
    public GameObject bar;

    /// <summary>
    /// The load game button.
    /// </summary>
    public GameObject LoadGameBtn;

    /// <summary>
    /// The thing goint to off.
    /// </summary>
    public GameObject[] thingGointToOff;

    /// <summary>
    /// The game load.
    /// </summary>
    public bool gameLoad;

    private AsyncOperation asyncLoad;

    public GameObject playBtn;
    public GameObject loadBtn;
    public GameObject internetPannel;

    void OnEnable()
    {
        // Time scale is restored in case the previous scene left the game paused.
        Time.timeScale = 1;
        if (PlayerPrefs.GetInt("isGameSave") == 0)
        {
            LoadGameBtn.SetActive(false);
        }

    }


    void OnDisable()
    {
        
    }

    void endVideo(UnityEngine.Video.VideoPlayer source)
    {
        // Letting scene activation through finishes the load held back in LoadYourAsyncScene.
        asyncLoad.allowSceneActivation = true;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        bar.SetActive(false);      
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Rotates the player.
    /// </summary>
    /// <param name="anim">Animator.</param>
    public void RotatePlayer(Animator anim)
    {

    }



    /// <summary>
    /// Raises the play button click event.
    /// </summary>
    /// <param name="i">The index.</param>
    public void onPlayBtnClick(int i)
    {
        // Play needs a network connection; without one only the internet panel shows.
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            playBtn.GetComponent<Button>().interactable = false;
            loadBtn.GetComponent<Button>().interactable = false;

            if (i == 0)
            {
                // A new game, index 0, clears the saved progress display flag.
                PlayerPrefs.SetInt("isShownProgress", 0);
            }
            PlayerPrefs.SetInt("isloadGame", i);

            bar.SetActive(true);
            bar.transform.parent.GetComponent<Animation>().Play();
            StartCoroutine(LoadYourAsyncScene());

            // All running iTween animations are halted before the scene changes.
            iTween.Stop();
        }
        else
        {
            internetPannel.SetActive(true);
        }

    }

    IEnumerator LoadYourAsyncScene()
    {
        yield return new WaitForSeconds(1f);

        asyncLoad = SceneManager.LoadSceneAsync(1);
        // Unity stops progress at 0.9 while activation is held, so the bar fills to 90 percent
        // until the ad has been shown.
        asyncLoad.allowSceneActivation = false;

        while (!asyncLoad.isDone)
        {




            
            bar.transform.localScale = new Vector3(asyncLoad.progress, 1, 1);


            // When gameLoad is set, activation is never released here, so the load waits for
            // endVideo.
            if (!gameLoad && asyncLoad.progress >= 0.9f && !asyncLoad.allowSceneActivation)
            {


                adManager.Instance.ShowAd();



                yield return new WaitForSeconds(0.5f);
                asyncLoad.allowSceneActivation = true;

            }


            yield return null;

        }



    }
}
