/*
 * Runs one level's countdown and decides its outcome, sharing state with other scripts through the
 * controlVariable flags. Awake derives the time limit from the scene name and the level number
 * from the openLevelId preference. While the level is started and unpaused, Update ticks remaining
 * and elapsed time and raises an out-of-time game over once the limit drops below zero. On finish
 * it unlocks the next level and shows the finish panel; on game over it shows that panel instead.
 * Either way, later updates stop. checkPlatformControl sets isFinish once every tagged platform
 * reports platformFinish.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameScript : MonoBehaviour
{

    public float gameTime = 120;
    public int levelCount;
    public float finishTime;
   
    private bool isUpdate = true;
    
    public controlVariable cntrl;
    public GameObject finishImage;

    public GameObject controlObj;
    private int min;
    private int sec;
    public Text timeText;
    public Text[] levelText;
    public Text finishDeletageTime;

    public GameObject[] platformArea;
    public AudioSource gameBackGroundSound;

    private bool isNextLevelOpen;
    void Awake()
    {
        gameBackGroundSound = GameObject.Find("Game/gameBackGroundSound").GetComponent<AudioSource>();
        levelCount = PlayerPrefs.GetInt("levelCount", 0);
        levelCount = PlayerPrefs.GetInt("openLevelId", 1);
        // The limit is 10 seconds per level number plus 20; for example, scene Level_4 gets
        // 4*10+20 = 60 seconds. The scene name must hold an integer after its first underscore.
        gameTime = (int.Parse(Application.loadedLevelName.Split('_')[1]) *10) + 20 ;
    }
    
    void Start()
    {
        foreach (Text t in levelText)
        {
            // Pads single digits, so level 7 shows Level 07.
            if (levelCount < 10)
            {
                t.text = "Level 0" + levelCount;
            }
            else
            {
                t.text = "Level " + levelCount;
            }
        }
        platformArea=GameObject.FindGameObjectsWithTag("platform");
    }
  
    void Update()
    {
        if(isUpdate)
        {
            if (!cntrl.isFinish && cntrl.isGameOver ==false)
            {
               
                // A gameTime of exactly zero matches neither this branch nor the out-of-time
                // branch.
                if (gameTime > 0 && cntrl.isStart && !cntrl.isPause)
                {   
                    gameTime -= Time.deltaTime;
                    finishTime += Time.deltaTime;
                    // Splits seconds into the fields FormatTime reads; for example, 75.4 becomes
                    // min 1, sec 15.
                    min = (int)(gameTime / 60); sec = (int)gameTime % 60;
                    timeText.text = this.FormatTime();

                    min = (int)(finishTime / 60); sec = (int)finishTime % 60;
                    finishDeletageTime.text = this.FormatTime();
                }
                else if (gameTime < 0)
                {
    
                    // Only flags are set here; the game-over branch reacts on a later frame.
                    cntrl.outOfTime = true;
                    cntrl.isGameOver = true;
                    cntrl.isPause = false;
                    cntrl.isFinish = false;

                }
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                    pauseGame();
                    }
            }
            else if (cntrl.isFinish && !cntrl.isGameOver)
            {
                if (!isNextLevelOpen)
                {
                    bool[] isLevelOpen = PlayerPrefsX.GetBoolArray("levelOpen", false, 20);
                    // levelCount is one-based, so setting index levelCount unlocks the following
                    // level. For example, finishing level 3 sets slot 3, the flag for Button_4.
                    // Finishing level 20 unlocks nothing new.
                    if(levelCount < isLevelOpen.Length)
                    {
                        isLevelOpen[levelCount]=true;
                    }
                    PlayerPrefsX.SetBoolArray("levelOpen", isLevelOpen);
                    GetComponent<gamePanelControl>().finishPanel();
                    controlObj.SetActive(false);
                    
                   
                    isNextLevelOpen = true;
                   
                    // Clearing isUpdate makes the finish branch run only once.
                    isUpdate = false;
                    
                }
            }
            else if (cntrl.isGameOver && !cntrl.isFinish)
            {
                GetComponent<gamePanelControl>().gameOverPanel();
                controlObj.SetActive(false);
                isUpdate = false;
                
            }
            else
            {
                
            }
        }
    }
    public void pauseGame()
    {
        // Pausing hides the controls, opens panel 1, plays this object's own AudioSource and
        // pauses the background music; resuming reverses each step.
        cntrl.isPause = !cntrl.isPause;
        if (cntrl.isPause)
        {
            controlObj.SetActive(false);
            GetComponent<gamePanelControl>().panelOpen(1);
            GetComponent<AudioSource>().Play();
            gameBackGroundSound.Pause();
        }
        else
        {
            controlObj.SetActive(true);
            GetComponent<gamePanelControl>().panelOpen(0);
            GetComponent<AudioSource>().Pause();
            gameBackGroundSound.Play();
        }
    }
    public void checkPlatformControl()
    {
        bool ctrl = true;
        foreach (GameObject go in platformArea)
        {
            
            if (!go.GetComponent<rootObjeCoin>().platformFinish)
            {
                ctrl = false;
            }
        }
        // An empty platform list also counts as finished.
        if (ctrl)
            cntrl.isFinish = true;
    }

    public string FormatTime()
    {
        string time=string.Empty;
        if (min  < 10)
        {
            time = "0" + min.ToString() + ":";
        }
        else
        {
            time = min.ToString() + ":";
        }
        if (sec < 10)
        {
            time = time + "0" + sec.ToString(); 
        }
        else
        {
            time = time+  sec.ToString(); 
        }
        // The result is always 00:mm:ss; for example, min 1 and sec 5 give 00:01:05.
        return "00:" + time;
    }
   
   
    [System.Serializable]
    public class controlVariable
    {
        
        public bool isTimeFinish;
        public bool isStart = true;
        public bool isPause;
        public bool outOfTime;
        public bool isFinish;
        public bool isGameOver;

    }

    
}
