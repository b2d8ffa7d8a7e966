/*
 * Handles main-menu buttons. The sound toggle is saved as systemSound; it swaps every sound icon
 * and pauses or resumes all audio through AudioListener.pause. The store button shows a rewarded
 * video through the shared AdManager. Awake applies the saved sound setting and keeps the screen
 * awake.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuControl : MonoBehaviour
{
    public Sprite[] soundImage;
    public Image[] _imgSound;

    void Awake()
    {
        soundControls();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Update()
    {
    }

    private void soundControls()
    {
        // Sound defaults to on; slot 0 of soundImage is shown when on and slot 1 when off.
        if (PlayerPrefsX.GetBool("systemSound", true))
        {
            foreach (Image t in _imgSound)
            {
                t.sprite = soundImage[0];
            }
            AudioListener.pause = false;
        }
        else
        {
            foreach (Image t in _imgSound)
            {
                t.sprite = soundImage[1];
            }
            AudioListener.pause = true;
        }
    }


    public void soundButtonClick()
    {
        PlayerPrefsX.SetBool("systemSound", !PlayerPrefsX.GetBool("systemSound", true));
        soundControls();
    }

    public void storeButtonClick()
    {
        print("Store button click");
        ShowAdRewardedVideo();

    }

    public void playButtonClick()
    {
        
    }
    public void helpButtonClick()
    {
 
    }
    public void endlessGameClick()
    {
       
    }
    public void ShowAdRewardedVideo()
    {
        // Relies on AdManager.Instance having been set by AdManager.Start.
        AdManager.Instance.ShowRewardedVideo();
    }
}
