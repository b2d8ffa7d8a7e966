using UnityEngine;

public class rootObjeCoin : MonoBehaviour {
	public int giveCointCount;
	public bool platformFinish;

	/// <summary>
	/// Each coin calls this once it is collected and hidden. When no coin under this platform is left,
	/// the platform is done and the level checks all its platforms.
	/// </summary>
	public void checkForFinish () {
		if (!gameObject.GetComponentInChildren<coinScript> ()) {
			platformFinish = true;
			GameObject.Find ("Game").GetComponent<GameScript> ().checkPlatformControl ();
		}
	}
}
