/*
 * Runs a level's UI: it shows one panel at a time by index and labels the level from the scene
 * name. Buttons reload scenes, and ads are alternated by a PlayerPrefs counter that grows with
 * each finish or game-over panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class gamePanelControl : MonoBehaviour {
	
	public AudioClip FinishPanelSound;
	public Text GameMain_Text_Level,GameFinish_Text_Level;
	public GameObject [] panels;

	private int RandomAdCount = 8;
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("AdCount",0) == 0) {
			PlayerPrefs.SetInt ("AdCount", 1);
		}

		// A scene named Level_3 shows Level 3, and a scene name without '_' throws here.
		GameMain_Text_Level.text = "Level " + Application.loadedLevelName.Split ('_') [1];
		GameFinish_Text_Level.text = GameMain_Text_Level.text;

		panelOpen (0);
	}
	
	/// <summary>
	/// An id outside panels leaves every panel hidden. The finish, game-over and level panels use
	/// 5, 6 and 7.
	/// </summary>
	public void panelOpen(int openId){
		for (int i = 0; i < panels.Length; i++) {
			panels [i].SetActive (false);
			if (i == openId) {
				panels [i].SetActive (true);
			}
		}
	}
	public void MenuButton(){
		Application.LoadLevel ("Menu");
	}
	public void restartButton(){
		Application.LoadLevel (Application.loadedLevelName);
	}
	public void finishPanel(){
		AudioSource.PlayClipAtPoint (FinishPanelSound, Camera.main.transform.position);
		panelOpen (5);
		RandomAd ();
	}
	public void gameOverPanel(){
		panelOpen (6);
		RandomAd ();
	}
	public void levelPanel(){
		panelOpen (7);
	}

	public void RandomAd(){

		// With AdCount starting at 1, counts 8, 16, 24 and so on show the rewarded video and all
		// others an interstitial. The count grows either way.
		if (PlayerPrefs.GetInt ("AdCount") % RandomAdCount == 0  ){
			PlayerPrefs.SetInt ("AdCount",PlayerPrefs.GetInt ("AdCount") + 1);
			ShowAdRewardedVideo ();
		} else {
			PlayerPrefs.SetInt ("AdCount",PlayerPrefs.GetInt ("AdCount") + 1);
			ShowAdInterstitial ();
		}
	}

	public void ShowAdInterstitial(){
		
		StartCoroutine (WaitAndShow (0.9f));
	}

	public void ShowAdRewardedVideo(){
		AdManager.Instance.ShowRewardedVideo ();
	}

	IEnumerator WaitAndShow(float seconds){
		yield return new WaitForSeconds (seconds);
		AdManager.Instance.ShowInterstitial ();
	}
}
