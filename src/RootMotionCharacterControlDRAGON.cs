using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A simple character controller for Mixamo demo content.
/// </summary>
[AddComponentMenu("Mixamo/Demo/Root Motion Character")]
public class RootMotionCharacterControlDRAGON : MonoBehaviour 
{
	public List<AudioClip> clips;
	public List<AudioClip> barks;
	IEnumerator PlayNeigh(){
		yield return new WaitForSeconds(0.25f);
		// barks must hold at least one clip; the int Range keeps the index below Count.
		audio.PlayOneShot(barks[Random.Range(0,barks.Count)]);
	}
	IEnumerator playSound(){
		// clips must hold at least one clip.
		audio.PlayOneShot(clips[Random.Range(0,clips.Count)]);	
		canRunSoundProcess=false;
		// The int overload gives a whole number of seconds from 2 to 19.
		yield return new WaitForSeconds(Random.Range(2,20));
		canRunSoundProcess = true;
	}
	//boolean to controll sound effect
	public bool canRunSoundProcess = true;
	
    /// <summary>
    /// Static, so every instance of this component shares one mode.
    /// </summary>
    public static Mode _mode = Mode.stop;
    public RootMotionComputer computer; //Root motion computer
    public float turningSpeed = 90;
    public CharacterController character; //Character controller
    public GameObject target;
	public Transform Cam;
	public Transform CamMain;
	public bool walkToCam;
	public Transform walkToCamPosition;
	public bool runningRandomMovement;
	public bool isRunning = false;
	public bool isGrazing = false;
	public bool isKicking = false;
	public bool isJumping = false;
	public GameObject fire;
    //called when the script is loaded
    private void Start() 
    {	
		
		if(canRunSoundProcess){
			StartCoroutine("playSound");
		}
		//get the root motion computer from the attached gameObject
        if(computer == null) {
            computer = GetComponent(typeof(RootMotionComputer)) as RootMotionComputer;
        }
		
		//get the character controller from the attached gameObject
        if(character == null) {
            character = GetComponent(typeof(CharacterController)) as CharacterController;
        }

        //prepare the computer        
        computer.applyMotion = false;        
        // LateUpdate moves the character from computer.deltaPosition through SimpleMove, so the
        // computer is told not to apply motion itself.
        computer.isManagedExternally = true;
        computer.computationMode = RootMotionComputationMode.XZTranslation;
        computer.Initialize();

        //make the animation wrap
        animation["idle"].layer = 0;
        animation["idle"].wrapMode = WrapMode.Loop;
        animation["walk"].layer = 1;
        animation["walk"].wrapMode = WrapMode.Loop;
        animation["run"].layer = 1;
        animation["run"].wrapMode = WrapMode.Loop;
        animation["fly"].layer = 3;
        animation["fly"].wrapMode = WrapMode.Loop;
        animation["glide"].layer = 3;
        animation["glide"].wrapMode = WrapMode.Once;
		
		animation["takeoff"].layer = 3;
        animation["takeoff"].wrapMode = WrapMode.Once;
		animation["fireBreath"].layer = 3;
        animation["fireBreath"].wrapMode = WrapMode.Once;
		animation["aerialattack"].layer = 3;
        animation["aerialattack"].wrapMode = WrapMode.Once;
        animation["dying"].layer = 3;
        animation["dying"].wrapMode = WrapMode.Once;
		animation["swooping"].layer = 3;
        animation["swooping"].wrapMode = WrapMode.Once;
		animation["loopturn"].layer = 3;
        animation["loopturn"].wrapMode = WrapMode.Once;
		animation["dive"].layer = 3;
        animation["dive"].wrapMode = WrapMode.Once;

        animation.Play("idle");
    }

	void OnSendMessage(GameObject gameO)
    {
		audio.PlayOneShot(clips[Random.Range(0,clips.Count)]);	
		StartCoroutine("PlayNeigh");
        if (gameO.name == "btnCome")
        {
			
			
            isRunning = false;
        }
		
		if (gameO.name == "btnRun")
        {
            isRunning = true;
        }
		if (gameO.name == "btnPlay")
        {
            _mode = Mode.play;
        }
		if (gameO.name == "btnSniff")
        {
            _mode = Mode.sniff;
        }
		if (gameO.name == "btnSwipe")
        {
            _mode = Mode.swipe;
            Invoke("firebreath",1.3f);
        }
    }
	void OnSendMessageRelease(GameObject gameO)
    {
		_mode = Mode.walk;
	}
	IEnumerator WalkToCam(){
		walkToCam = true;
		// StopCoroutine by name only reaches RandomMovement because it is started by its string
		// name in Update.
		StopCoroutine("RandomMovement");
		yield return new WaitForSeconds(4f);
		walkToCam = false;
	}
	IEnumerator RandomMovement(){
		runningRandomMovement = true;
		yield return new WaitForSeconds(2f);
		runningRandomMovement = true;
		_mode = Mode.walk;
	}
    //called each frame
    private void Update() 
    {
		if(canRunSoundProcess){
			StartCoroutine("playSound");
		}
		if(runningRandomMovement==false && walkToCam==false ){
			if(_mode == Mode.walk || _mode == Mode.stop){
				StartCoroutine("RandomMovement");
			}
		}
        //determine walk and run speeds based on the pseudo-inputs
        float walk_speed = 0;
        float run_speed = 0;

        //turning code
		if ( Input.GetKey(KeyCode.A))
		{
			// turningSpeed is in degrees per second.
			transform.Rotate(-Vector3.up * turningSpeed * Time.deltaTime);
		}
		if ( Input.GetKey(KeyCode.D))
		{
			transform.Rotate(Vector3.up * turningSpeed * Time.deltaTime);
		}
		
        //reset the blend animation norms
        if (Input.GetKeyDown(KeyCode.W))
        {
            // Restarts both clips from zero when either is unused, so they begin together.
            if (animation["walk"].weight == 0f || animation["run"].weight == 0)
            {
                animation["walk"].normalizedTime = 0f;
                animation["run"].normalizedTime = 0f;
            }
        }

        //process input
        if (Input.GetKey( KeyCode.W) || _mode == Mode.walk)
        {
            walk_speed = 1.0f; //set some value for walking
        }

        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) || isRunning)
        {
            run_speed = 1.0f; //set some value for running
        }

        //blend the animations based on the inputs
        animation.Blend("run", walk_speed * run_speed, 0.5f);
        // Run gets walk*run and walk gets walk*(1-run). W with Shift gives run 1 and walk 0, W
        // alone gives walk 1 and run 0, and no input fades both to 0 so layer-0 idle shows.
        animation.Blend("walk", walk_speed * (1 - run_speed), 0.5f);		

        //sync the layer 1's ancillary animations
		animation.SyncLayer(1);
		if(_mode == Mode.play){
			
			animation.CrossFade("swooping", 0.2f);
		}
		if(_mode == Mode.sniff){
			
			animation.CrossFade("fly", 0.2f);
		}
		if(_mode == Mode.swipe){
			
			animation.CrossFade("fireBreath", 0.2f);
		}	

		if(_mode == Mode.sit ){
			
			animation.CrossFade("glide", 0.2f);
		}	
		
		//turn towards the target
        if(_mode == Mode.walk || _mode == Mode.run){ 
					
			// target must be set. The Slerp factor Time.deltaTime closes about that fraction of
			// the gap each frame, e.g. 1/60 at 60 fps.
			Quaternion targetRot = Quaternion.LookRotation(target.transform.position - transform.position);
			
			if(walkToCam){
				print("walk to came");
				targetRot = Quaternion.LookRotation(walkToCamPosition.position - transform.position);
				// Within one unit of the point switches to sit, which plays glide.
				if( Vector3.Distance(walkToCamPosition.position, transform.position) < 1){
					_mode = Mode.sit;
				}
			}
			//addes the rotation to the game object to make it turn
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, Time.deltaTime * 1);
		} 
		
    }
	/// <summary>
	/// The fire object shows 1.3 s after the invoke and hides 1.3 s after that.
	/// </summary>
	private void firebreath(){
		fire.SetActiveRecursively(true);
		Invoke("firebreathoff",1.3f);
	}
	private void firebreathoff(){
		fire.SetActiveRecursively(false);
	}
    //called after animation updates
    private void LateUpdate() 
    {
        //ask the computer to do the math for this frame
        computer.ComputeRootMotion();

        //apply computed delta position using Character Controller
        character.SimpleMove(transform.TransformDirection(computer.deltaPosition) / Time.deltaTime);
    }
}
