/*
 * When an object tagged Player enters, the coin plays a random clip at a random volume and hides
 * itself. It then raises the count on the root's rootObjeCoin and calls checkForFinish.
 */
using UnityEngine;

public class coinScript : MonoBehaviour {
	public AudioClip [] coinGiveSound;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag.Equals ("Player")) {
			AudioSource.PlayClipAtPoint (coinGiveSound [Random.Range (0, coinGiveSound.Length)], transform.position,Random.Range(0.4f,0.8f));
			this.gameObject.SetActive (false);

			transform.root.gameObject.GetComponent<rootObjeCoin> ().giveCointCount++;
			transform.root.gameObject.GetComponent<rootObjeCoin> ().checkForFinish ();
		}
	}
}
