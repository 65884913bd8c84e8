/*
 * Drives a creature from one shared mode value: button messages and timed coroutines set the mode,
 * and Update turns it into turning, forward steps, animation crossfades, sounds and camera shake.
 * Start must run first, because it hands root motion computation to this script and sets the clip
 * layers and wrap modes. Each frame, Update moves the controller by a small fixed step while
 * walking, and LateUpdate then applies the computed root motion delta. Coroutines clear a flag
 * before their first wait, so Update can try to start them every frame and only one copy runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


// A character controlling system that makes locomotion using root motion.

[AddComponentMenu("Mixamo/Demo/Root Motion Character")]
public class RootMotionCharacterControlMaf : MonoBehaviour {

	public List<AudioClip> clips;
	public List<AudioClip> barks;
	public AudioClip foot;
	public GameObject target;
	public Transform Cam;
	public Transform CamMain;

	public Transform walkToCamPosition;
	public RootMotionComputer computer;
	public CharacterController character;
	public float turningSpeed = 90.0f; // in degrees per second.
	
	// Make character run along z axis.
	
	void Start() {

		// The lookups only search this GameObject, and the lines below use computer without a null
		// check.
		if (computer == null) computer = GetComponent(typeof(RootMotionComputer)) as RootMotionComputer;
		if (character == null) character = GetComponent(typeof(CharacterController)) as CharacterController;

		computer.applyMotion = false;
		computer.isManagedExternally = true; // prevent RootMotionComputer from calling ComputeRootMotion() on its own
		computer.computationMode = RootMotionComputationMode.ZTranslation;
		computer.Initialize();

		animation["idle"].layer   = 0;
		animation["idle"].wrapMode   	 = WrapMode.Loop;
		
		animation["walk_loop"].layer     = 0;
		animation["walk_loop"].wrapMode  = WrapMode.Loop;
		
		animation["Roar"].layer     = 0;
		animation["Roar"].wrapMode  = WrapMode.Once;

		animation["Eat"].layer     = 0;
		animation["Eat"].wrapMode  = WrapMode.Once;		

		animation["idle"].layer     = 0;
		animation["idle"].wrapMode  = WrapMode.Loop;		
		
		animation.Play("idle");
	}

	/// <summary>
	/// The field is static, so every instance of this component reads and writes the same mode.
	/// </summary>
	public static Mode _mode = Mode.stop;

	void OnSendMessageRelease(GameObject gameO){
		StartCoroutine("playAnimationThenReturnToWalk");
	}

	IEnumerator playAnimationThenReturnToWalk() {
		yield return new WaitForSeconds(2f);
		  _mode = Mode.walk;
	}

	void OnSendMessage(GameObject gameO){
		// Each button is matched by the sender's name. Any other name leaves the mode unchanged.
		if (gameO.name == "btnCome"){
			StartCoroutine("WalkToCam");
		}
		if (gameO.name == "btnRun"){
			  _mode = Mode.run;
		}
		if (gameO.name == "btnPlay"){
			_mode = Mode.play;
    		// StopCoroutine by name cancels a bark that is still waiting, so a second press within
    		// 0.25 s gives only one bark.
    		StopCoroutine("PlayBark");
    		StartCoroutine("PlayBark");
		}
		if (gameO.name == "btnSniff"){
			_mode = Mode.sniff;
		}
		if (gameO.name == "btnSwipe"){
			_mode = Mode.swipe;
		}
			 
	}
	public bool walkToCam = false;
	/// <summary>
	/// For 4 seconds, walk mode steers toward walkToCamPosition instead of target, and the random
	/// cycle is stopped and blocked. Once the flag is cleared, Update starts a new random cycle on
	/// the next frame.
	/// </summary>
	IEnumerator WalkToCam(){

		  animation.CrossFade("walk_loop");
		  walkToCam = true;
		  _mode = Mode.walk;
		  canRunCatProcess = false;

		  StopCoroutine("randomCatMovement");
		  yield return new WaitForSeconds(4);

		  walkToCam = false;
		  canRunCatProcess = true;
	}

	public bool canRunCatProcess = true;
	/// <summary>
	/// One cycle lasts 25 s. It waits 1 s, walks for 8 s, sits for 8 s and stops for 8 s, then
	/// reopens the flag.
	/// </summary>
	IEnumerator randomCatMovement(){
		canRunCatProcess = false;
		yield return new WaitForSeconds(1);
		_mode = Mode.walk;
		yield return new WaitForSeconds(8);
		_mode = Mode.sit;
		
		yield return new WaitForSeconds(8);
		_mode = Mode.stop;

		yield return new WaitForSeconds(8);
		canRunCatProcess = true;

	}
	public bool canRunSoundProcess = true;
	IEnumerator playSound(){
		// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
		// Count-1.
		audio.PlayOneShot(clips[Random.Range(0, clips.Count)]);
		canRunSoundProcess = false;
		// The wait is a whole number of seconds from 2 to 19.
		yield return new WaitForSeconds(Random.Range(2, 20));
		canRunSoundProcess = true;
	}
	private float throttle = 0;
	
	private bool runningCamShake = false;
	IEnumerator doShake(){
		runningCamShake = true;

		// The int range gives 0 to 4, so the footstep and camera shake happen on about one run in
		// five.
		if (Random.Range(0, 5) == 0){
			audio.PlayOneShot(foot);
			float shakeAmount = 0.2F;
			iTween.ShakePosition(Camera.main.gameObject, new Vector3(shakeAmount, shakeAmount, shakeAmount), 1);
		}

		yield return new WaitForSeconds(0.1f);
		runningCamShake = false;
	}


	void Update () {
		
		if (canRunSoundProcess){
			StartCoroutine("playSound");
		}

		if (canRunCatProcess){
			StartCoroutine("randomCatMovement");
		}

		float forwardSpeed = 0.0f;
		
	  // Player rotation
		
	  if (Input.GetKey(KeyCode.A)) {
	    transform.Rotate(Vector3.down, turningSpeed * Time.deltaTime);
	  }
	  if (Input.GetKey(KeyCode.D)) {
	    transform.Rotate(Vector3.up, turningSpeed * Time.deltaTime);
	  }

	  if (Input.GetKeyDown(KeyCode.W)){
	  	// When either clip has zero weight, both are rewound so the gait starts from the
	  	// beginning.
	  	if (animation["walk_loop"].weight == 0 || animation["Run"].weight == 0){
		  	animation["walk_loop"].normalizedTime = 0;
		  	animation["Run"].normalizedTime = 0;
	  	}
	  }

		if (_mode == Mode.walk || _mode == Mode.run) {

			if (!runningCamShake) StartCoroutine("doShake");

			// The throttle of 0.07 is both the forward step in units per frame and the Run blend
			// weight. Walk mode gives Run 0.07 and walk_loop 0.93.
			throttle = 0.07f;
		
			Quaternion targetRotation = Quaternion.LookRotation(target.transform.position - transform.position);
			
			if (walkToCam){
				targetRotation = Quaternion.LookRotation(walkToCamPosition.position - transform.position);

				// The creature sits once it is within 1 unit of the point.
				if (Vector3.Distance(walkToCamPosition.position, transform.position) < 1){
					_mode = Mode.sit;
				}
			}
			// Using deltaTime as the Slerp fraction covers part of the remaining angle each frame,
			// so the turn eases in instead of running at a fixed rate.
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 1.0f);
			forwardSpeed = 1.0f;
			animation.CrossFade ("walk_loop", 0.2f);
			
			Vector3 motion = transform.TransformDirection(Vector3.forward) * throttle;
			character.Move(motion);
		}
		if (_mode == Mode.stop)  {
			// A new random factor every frame makes the turn toward the main camera uneven.
			float t = Random.Range(0.3f, 1.0f);
			Quaternion targetRotation = Quaternion.LookRotation(CamMain.transform.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * t);
		}
		if (_mode == Mode.run) {
			// Run mode zeroes the throttle after the move, so the blend below gives Run 0 and
			// walk_loop 1.
			throttle = 0;
		}
		// In every other mode forwardSpeed is 0, so both locomotion clips fade to weight 0.
		animation.Blend("Run", forwardSpeed*throttle, 0.5f);
		animation.Blend("walk_loop", forwardSpeed*(1-throttle), 0.5f);
		animation.SyncLayer(1);

		if( Input.GetKeyDown("1") ) 
		  animation.CrossFade("playing",0.2f);

		if( Input.GetKeyDown("2") ) 
		  animation.CrossFade("sniff",0.2f);

		if( Input.GetKeyDown("3") ) 
		  animation.CrossFade("swiping",0.2f);

		if (_mode == Mode.play)
			animation.CrossFade("Roar",0.2f); // Play. 		  	
		if (_mode == Mode.sniff) 
			animation.CrossFade("Eat",0.2f); // Sniff. 		  	
		if (_mode == Mode.swipe) 
			animation.CrossFade("Snap",0.2f); // Swipe. 		  				  	
		if (_mode == Mode.sit) 
			animation.CrossFade("idle",0.2f); // sit. 		  				 

	}

	IEnumerator PlayBark() {
		yield return new WaitForSeconds(0.25f);
		audio.PlayOneShot(barks[Random.Range(0, barks.Count)]);
	}

	// RootMotion can compute movement only after the Animators are done calculating their poses.
	void LateUpdate() {
	  computer.ComputeRootMotion();
	  // deltaPosition is converted from local to world space, then divided by deltaTime into a
	  // velocity. SimpleMove scales that velocity by frame time and adds gravity.
	  character.SimpleMove(transform.TransformDirection(computer.deltaPosition) / Time.deltaTime);
	}
	
}
