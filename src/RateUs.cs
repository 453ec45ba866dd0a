/*
 * Shows the rating prompt held in the first child when online and the rateUs preference is 0; yes
 * and Never both set it to 1 so the prompt stays hidden afterwards.
 */
using UnityEngine;

public class RateUs : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowRateUs()
    {
        // An unset rateUs key reads as 0, so a fresh install qualifies.
        if (Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefs.GetInt("rateUs") == 0)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void yes()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
        PlayerPrefs.SetInt("rateUs",1);
    }

    public void Never()
    {
        PlayerPrefs.SetInt("rateUs", 1);
    }
}
