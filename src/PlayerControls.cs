/*
 * Moves a character from an on-screen joystick each frame. The vertical axis picks a speed band
 * and a clip set, and the horizontal axis picks a straight or turning clip and rotates the body.
 * The result drives the Animation and a CharacterController, with the vertical speed integrated by
 * hand. isRun lifts a band to the next faster set, and isJump overrides it until a timed callback
 * clears it. Footstep audio reads the flags before Update rewrites them, so it follows the
 * previous frame's state.
 */
using UnityEngine;



public class PlayerControls : MonoBehaviour {

	// Speed in meters/second that the character will run at.
	public float walkSpeed = 3.5f;
	public float speed = 5.0f;
	public float backSpeed = 1.5f;
	public CNAbstractController MovementJoystick;


	// Degrees/second that the character will turn.
	public float turnSpeed = 90.0f;

	// Speed in meters/second that the character will jump with.
	public float jumpSpeed = 8.0f;

	// Downward acceleration in meters/second^2.
	public float gravity = 9.8f;

	// Downward speed in meters/second, increases over time.
	private float vSpeed = 0f;

	public string [] tarsus = {"Tarsus", "TarsusTurnL", "TarsusTurnR"}, trot = {"Trot", "TrotTurnL", "TrotTurnR"}, gallop = {"Gallop", "GallopTurnL", "GallopTurnR"}, idle = {"Idlle", "Idle01", "Idle02", "Idle03"};
	public string animationClipName=string.Empty;
	public bool isJump;
	public bool isRun,isIdle,isWalk;

	public float currentSpeed;
	public AudioClip [] walk,run;
	private int soundCount,walkCount;
	void Awake () {
		// This overrides any value set in the Inspector. If no object is named CNJoystickMovement,
		// Find returns null and this line throws.
		MovementJoystick = GameObject.Find ("CNJoystickMovement").GetComponent<CNAbstractController>();
	}

	void Start () {

	}


	void Update () {
		currentSpeed = speed;
		if (!isJump) {
			PlayAudio();
			// The forward band from 0.1 to 0.45 walks with the tarsus clips at walkSpeed. The axis
			// also scales the move below, so v 0.3 gives 0.3 × 3.5 = 1.05 m/s.
			if (MovementJoystick.GetAxis ("Vertical") > 0.1f && MovementJoystick.GetAxis ("Vertical") < 0.45f ) {
				isIdle=false;
				isWalk=true;
				// A horizontal value beyond ±0.25 picks index 2 (positive) or 1 (negative) of a
				// clip set, and inside that dead zone index 0.
				if (MovementJoystick.GetAxis ("Horizontal") > 0.25f) {
					animationClipName = tarsus [2];
				} else if (MovementJoystick.GetAxis ("Horizontal") < -0.25f) {
					animationClipName = tarsus [1];
				} else {
					animationClipName = tarsus [0];
				}
				currentSpeed = walkSpeed;
				if (isRun) {
					if (MovementJoystick.GetAxis ("Horizontal") > 0.25f) {
						animationClipName = trot [2];
					} else if (MovementJoystick.GetAxis ("Horizontal") < -0.25f) {
						animationClipName = trot [1];
					} else {
						animationClipName = trot [0];
					}
					currentSpeed = speed;
				}
			} else if ( MovementJoystick.GetAxis ("Vertical") >= 0.45f && MovementJoystick.GetAxis ("Vertical") < 2.1f) {
				isIdle=false;
				isWalk=true;
				if (MovementJoystick.GetAxis ("Horizontal") > 0.25f) {
					animationClipName = trot [2];
				} else if (MovementJoystick.GetAxis ("Horizontal") < -0.25f) {
					animationClipName = trot [1];
				} else {
					animationClipName = trot [0];
				}
				currentSpeed = speed;
				if (isRun) {
					isWalk=false;
					if (MovementJoystick.GetAxis ("Horizontal") > 0.25f) {
						animationClipName = gallop [2];
					} else if (MovementJoystick.GetAxis ("Horizontal") < -0.25f) {
						animationClipName = gallop [1];
					} else {
						animationClipName = gallop [0];
					}
					currentSpeed = speed * 1.5f;
				}
			} else if ( MovementJoystick.GetAxis ("Vertical") < -0.1f  ) {
				if (MovementJoystick.GetAxis ("Horizontal") > 0.25f) {
					animationClipName = tarsus [2];
				} else if (MovementJoystick.GetAxis ("Horizontal") < -0.25f) {
					animationClipName = tarsus [1];
				} else {
					animationClipName = tarsus [0];
				}
			} else {
				isIdle=true;
				isWalk=false;
				animationClipName = "Idlle";
			}
		} 
		else {
			animationClipName = "Jump";
			// Queued once per jump. It clears isJump 0.2 s before the Jump clip ends.
			if (!IsInvoking ("jumpFinish"))
				Invoke ("jumpFinish", GetComponent<Animation>().GetClip ("Jump").length - 0.2f);
		}



		// Any backward input, even during a jump, uses backSpeed: v -0.5 gives 0.5 × 1.5 = 0.75
		// m/s backward.
		if(MovementJoystick.GetAxis ("Vertical") < 0.0f){
			isWalk=true;
			isIdle=false;
			currentSpeed=backSpeed;
		}

		transform.Rotate(0, MovementJoystick.GetAxis ("Horizontal") * turnSpeed * Time.deltaTime, 0);
		GetComponent<Animation>().Play (animationClipName);


		// Get the input vector from the analog stick
		Vector3 directionVector = transform.forward*MovementJoystick.GetAxis("Vertical")*currentSpeed;

		CharacterController controller = GetComponent<CharacterController>();

		if(controller.isGrounded) {

			// Resetting on the ground means the gravity step below still moves grounded frames
			// slightly downward. A pending jump replaces the reset with jumpSpeed.
			vSpeed = 0.0f;
			if (isJump) {
				vSpeed = jumpSpeed;
			}
		}
		else {

		}

		// Apply gravity. Gravity is multiplied by deltaTime twice (once here, and once below
		// when the movement rate is computed), since it is an acceleration rather than a speed.
		vSpeed -= gravity * Time.deltaTime;
		directionVector.y = vSpeed;

		// Finally move the character
		controller.Move(directionVector * Time.deltaTime);
	}
	private void jumpFinish(){
		isJump = false;
	}
	private void PlayAudio(){
		if (isWalk) {
			
			// The clip is swapped only when it is none of walk[0..2], so both walk and run need at
			// least three entries.
			if (GetComponent<AudioSource> ().clip != walk [0]
				&& GetComponent<AudioSource> ().clip != walk [1]
				&& GetComponent<AudioSource> ().clip != walk [2]) {
				GetComponent<AudioSource> ().Stop ();
				GetComponent<AudioSource> ().clip = walk [0];

			}

			if (!GetComponent<AudioSource> ().isPlaying) {
				// Every other finished clip plays muted: an odd walkCount gives volume 0, while an
				// even one gives volume 1 and advances soundCount through 0, 1, 2.
				walkCount++;
				if (walkCount % 2 == 0) {
					soundCount++;	
					GetComponent<AudioSource> ().volume=1.0f;
				} else {
					GetComponent<AudioSource> ().volume=0.0f;
				}
				if (soundCount > 2) {
					soundCount = 0;
				}

				GetComponent<AudioSource> ().clip = walk [soundCount];
				GetComponent<AudioSource> ().Play ();
			}
		} else if (isRun && !isIdle) {
			GetComponent<AudioSource> ().volume=1.0f;

			if (GetComponent<AudioSource> ().clip != run [0]
				&& GetComponent<AudioSource> ().clip != run [1]
				&& GetComponent<AudioSource> ().clip != run [2]) {
				GetComponent<AudioSource> ().Stop ();
				GetComponent<AudioSource> ().clip = run [0];

			}
			if (!GetComponent<AudioSource> ().isPlaying) {
				// The run cycle shares soundCount with walking, so it continues where the walk
				// cycle stopped and wraps after 2.
				soundCount++;
				if (soundCount > 2) {
					soundCount = 0;
				}
				GetComponent<AudioSource> ().clip = run [soundCount];
				GetComponent<AudioSource> ().Play ();
			}
		} else {
			GetComponent<AudioSource>().Stop ();
		}
	}
}
