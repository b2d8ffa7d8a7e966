/*
 * Each frame, once the Animation component is idle, plays the next clip of anim in order, wrapping
 * back to the first, and spawns blood at this object's position when the clip at index
 * playAudioClipCount starts.
 */
using UnityEngine;

public class menuAnimation : MonoBehaviour
{
    public AnimationClip[] anim;
    public AudioClip _sound;
    public GameObject blood;
    public int animCount;

    public int playAudioClipCount = 1;
    // Update is called once per frame
    void Update()
    {

        if (!gameObject.GetComponent<Animation>().IsPlaying(anim[animCount].name) && !gameObject.GetComponent<Animation>().isPlaying)
        {
            gameObject.GetComponent<Animation>().Play(anim[animCount].name);

            if (animCount == playAudioClipCount)
            {
                Instantiate(blood, gameObject.transform.position, Quaternion.identity);
            }
            animCount++;
            // Wraps to index 0; with three clips, animCount runs 0, 1, 2, 0.
            if (animCount >= anim.Length)
            {
                animCount = 0;
            }
        }
    }
}
