/*
 * Builds the level-select screen from a saved array of 20 unlocked-level flags and loads the
 * chosen level scene. calculateLevelOpen reads the flags and forces level 1 open. It then walks
 * the children of the panel_button child, pairing buttons named Button_n with flag n-1. Each
 * button shows either its number or a lock image. letsPlayButton reruns that scan and loads the
 * last unlocked button found in child order.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLevelControl : MonoBehaviour {

    public Transform[] panel;
    public GameObject[] button = new GameObject[20];
    public bool[] isLevelOpen = new bool[20];
    int letsPlayOpen;
    void Start() {
        calculateLevelOpen();
    }

    void Update() {
       
    }
    /// <summary>
    /// Saves the id under openLevelId, which GameScript reads as the level number, then loads scene
    /// Level_id; for example, id 3 loads Level_3.
    /// </summary>
    public void buttonClick(int butonId)
    {
        this.print(butonId+" tıklanılan butonun id'si");
        PlayerPrefs.SetInt("openLevelId",butonId);
        Application.LoadLevel("Level_" + butonId);
    }
    public void letsPlayButton()
    {
        calculateLevelOpen();
        buttonClick(letsPlayOpen);
    }

    public void butonClickTest()
    {
        this.print("testeste");
    }
    public void calculateLevelOpen()
    {
        isLevelOpen = PlayerPrefsX.GetBoolArray("levelOpen",false , 20);
        if(!isLevelOpen[0])
        {
            isLevelOpen[0]= true;
            PlayerPrefsX.SetBoolArray("levelOpen",isLevelOpen);
            // The scan below overwrites this with the last open button it finds.
            letsPlayOpen = 1;
        }
      
        foreach (Transform t in  this.transform)  // loop through all children
        {  
            if (t.name.Equals("panel_button"))
            {
                foreach (Transform go_button in t)  // loop through all children
                {
                   
                    if (go_button.name.Split('_')[0].Equals("Button"))
                    {
                        // The number after the underscore is one-based, so Button_1 fills slot 0.
                        int id = int.Parse(go_button.name.Split('_')[1]);
                        button[id - 1] = go_button.gameObject; 
                        if (isLevelOpen[id - 1] == true) 
                        {
                            go_button.Find("Image_Hold").gameObject.SetActive(false);
                            go_button.gameObject.GetComponentInChildren<Text>().text = id + string.Empty;
                            go_button.gameObject.GetComponent<Button>().interactable = true;
                            letsPlayOpen = id;
                        }
                        else
                        {
                            go_button.gameObject.GetComponentInChildren<Text>().text = string.Empty;
                            go_button.Find("Image_Hold").gameObject.SetActive(true);
                            go_button.gameObject.GetComponent<Button>().interactable = false;
                        }
                    }
                }
            }
        }
    }
}
