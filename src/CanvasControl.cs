/*
 * Drives the run and jump buttons. A press sets a flag on the PlayerControls of the object tagged
 * Player, disables the button and halves its alpha. Update then counts a two-second cooldown down
 * with Time.deltaTime and afterwards restores full alpha and interactivity. Run is gated by the
 * player's own isRun flag and jump by the local Flagjump. Objects are looked up by tag and name on
 * every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasControl : MonoBehaviour {
    /// <summary>
    /// Remaining cooldown in seconds. It starts at 2, so the buttons are restored two seconds after
    /// the scene starts.
    /// </summary>
    private float RunEndTime = 2;
    /// <summary>
    /// Reset value for RunEndTime; the jump pair works the same way.
    /// </summary>
    private float constRunEndTime = 2;
    private float JumpEndTime = 2;
    private float constJumpEndTime = 2;
    private bool Flagjump = true;

    public void runButton()
    {
        if (!GameObject.FindWithTag("Player").GetComponent<PlayerControls>().isRun)
        {
            GameObject.FindWithTag("Player").GetComponent<PlayerControls>().isRun = true;
            RunEndTime = constRunEndTime;
            GameObject.Find("ButtonRun").GetComponent<Button>().interactable = false;
            // Keeps the image's RGB and sets only alpha to 0.5 as the disabled cue.
            GameObject.Find("ButtonRun").GetComponent<Image>().color = new Color(GameObject.Find("ButtonRun").GetComponent<Image>().color.r, GameObject.Find("ButtonRun").GetComponent<Image>().color.g, GameObject.Find("ButtonRun").GetComponent<Image>().color.b, .5f);
        
        }
    }
    public void jumpButton()
    {
        if (Flagjump)
        {
            Flagjump = false;
            GameObject.FindWithTag("Player").GetComponent<PlayerControls>().isJump = true;
            JumpEndTime = constJumpEndTime;
            GameObject.Find("ButtonJump").GetComponent<Button>().interactable = false;
            GameObject.Find("ButtonJump").GetComponent<Image>().color = new Color(GameObject.Find("ButtonJump").GetComponent<Image>().color.r, GameObject.Find("ButtonJump").GetComponent<Image>().color.g, GameObject.Find("ButtonJump").GetComponent<Image>().color.b, .5f);
        
        }
    }
    void Update()
    {
        // Decrements and tests in one expression. For example, at 60 fps a fresh 2-second cooldown
        // reaches zero after about 120 frames. After that the value keeps falling below zero, so
        // this block repeats every frame, clearing isRun each time.
        if ((RunEndTime -= Time.deltaTime) <= 0)
        {
            GameObject.FindWithTag("Player").GetComponent<PlayerControls>().isRun = false;
            // These name checks let the restore step run without error when the button objects are
            // absent.
            if (GameObject.Find("ButtonRun"))
                GameObject.Find("ButtonRun").GetComponent<Image>().color = new Color(GameObject.Find("ButtonRun").GetComponent<Image>().color.r, GameObject.Find("ButtonRun").GetComponent<Image>().color.g, GameObject.Find("ButtonRun").GetComponent<Image>().color.b, 1);
           
            if (GameObject.Find("ButtonRun") && GameObject.Find("ButtonRun").GetComponent<Button>())
                GameObject.Find("ButtonRun").GetComponent<Button>().interactable = true;
         
        }
        if ((JumpEndTime -= Time.deltaTime) <= 0)
        {
            Flagjump = true;
            if (GameObject.Find("ButtonJump"))
                GameObject.Find("ButtonJump").GetComponent<Image>().color = new Color(GameObject.Find("ButtonJump").GetComponent<Image>().color.r, GameObject.Find("ButtonJump").GetComponent<Image>().color.g, GameObject.Find("ButtonJump").GetComponent<Image>().color.b, 1);
            
            if (GameObject.Find("ButtonJump") && GameObject.Find("ButtonJump").GetComponent<Button>())
                GameObject.Find("ButtonJump").GetComponent<Button>().interactable = true;
           
        }
    }
}
