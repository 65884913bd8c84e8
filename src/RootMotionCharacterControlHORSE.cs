/*
 * Drives a horse that walks, gallops and performs one-shot actions. Start sets up the
 * RootMotionComputer to compute XZ root motion without applying it, and sets animation layers and
 * wrap modes. Update reads keys and the shared _mode, which button messages set, to blend the
 * locomotion clips, play actions and steer toward a target. LateUpdate then moves the
 * CharacterController by the root motion computed for that frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Mixamo/Demo/Root Motion Character")]
public class RootMotionCharacterControlHORSE : MonoBehaviour 
{
public List<AudioClip> clips;
public List<AudioClip> barks;
	public RootMotionComputer computer;    
	public CharacterController character;

	/// <summary>
	/// Static, so every instance shares one mode. It starts at stop, so the first Update starts
	/// RandomMovement.
	/// </summary>
	public static Mode _mode = Mode.stop;



	public GameObject target;
	
	public Transform Cam;
	public Transform CamMain;
	
	
	public float turningSpeed = 90.0f;
	
	public bool walkToCam = false;
	public Transform walkToCamPosition;
	public bool runningRandomMovement = false;
	
	public bool isRunning = false;
	public bool isGrazing = false;
	public bool isKicking = false;
	public bool isJumping = false;
	
	IEnumerator PlayNeigh(){
		yield return new WaitForSeconds (.25f);
		// Random.Range with ints excludes the upper bound, so the index runs from 0 to barks.Count
		// - 1.
		audio.PlayOneShot(barks[Random.Range(0,barks.Count)]);
	}
	
	void Start()
	{
		
		if (computer == null) 
		{
			computer = GetComponent(typeof(RootMotionComputer)) as RootMotionComputer;
		}
		
		
		if (character == null) 
		{
			character = GetComponent(typeof(CharacterController)) as CharacterController;
		}
		
		//disable apply motion
		computer.applyMotion = false;
		// With motion application off and external management on, only LateUpdate turns the
		// computed delta into movement.
		computer.isManagedExternally = true;
		computer.computationMode = RootMotionComputationMode.XZTranslation;
		
		computer.Initialize();
		

		
		// Idle is on layer 0, walk and gallop on layer 1, and the one-shot actions on layer 3.
		// Higher layers take weight over lower ones while they play, and Once clips stop at their
		// end.
		animation["idle"].layer = 0;
		animation["idle"].wrapMode = WrapMode.Loop;
		
		animation["walk"].layer = 1;
		animation["walk"].wrapMode = WrapMode.Loop;
		
		animation["gallop"].layer = 1;
		animation["gallop"].wrapMode = WrapMode.Loop;
		
		animation["grazing"].layer = 3;
		animation["grazing"].wrapMode = WrapMode.Once;
		
		animation["kick"].layer = 3;
		animation["kick"].wrapMode = WrapMode.Once;
		
		animation["rearing"].layer = 3;
		animation["rearing"].wrapMode = WrapMode.Once;
		
		animation["jump"].layer = 3;
		animation["jump"].wrapMode = WrapMode.Once;
		
		animation["bucking"].layer = 3;
		animation["bucking"].wrapMode = WrapMode.Once;
		animation.Play("idle");
		
	}
	
	void OnSendMessage(GameObject gameO){
		


		// Every message plays a neigh first, whichever button sent it.
		StartCoroutine("PlayNeigh");
		if(gameO.name=="btnCome"){

			isRunning=false;
		}
		if(gameO.name=="btnRun"){
			
			isRunning=true;
		}

		if(gameO.name=="btnPlay"){
			
			_mode = Mode.play;
		}
		if(gameO.name=="btnSniff"){
			_mode = Mode.sniff;
		}
		if(gameO.name=="btnSwipe"){
			_mode = Mode.swipe;
		}
		
	}
	
	void OnSendMessageRelease(GameObject gameO){
		
		// Releasing any button returns the shared mode to walk.
		_mode = Mode.walk ;
		
		
	}
	
	IEnumerator WalkToCam()
	{
		walkToCam = true;
		StopCoroutine("RandomMovement");
		yield return new WaitForSeconds(4f);
		walkToCam = false;
	}
	
	
	/// <summary>
	/// The flag is set but never cleared here, so Update's check starts this coroutine only once
	/// unless other code resets it.
	/// </summary>
	IEnumerator RandomMovement(){
		
		runningRandomMovement = true;
		yield return new WaitForSeconds(2f);
		runningRandomMovement = true;

			_mode = Mode.walk;
		
	}
	

	void Update () 
	{

		if(runningRandomMovement==false && walkToCam==false){
			if(_mode == Mode.walk || _mode==Mode.stop){
				StartCoroutine("RandomMovement");				
			}
		}


		
		float velocity = 0.0f;
		float runresult = 0.0f;
		

		
		//rotation control
		if (Input.GetKey(KeyCode.A))
		{
			transform.Rotate(Vector3.down, turningSpeed * Time.deltaTime);
			
		}
		
		if (Input.GetKey(KeyCode.D))
		{
			transform.Rotate(Vector3.up, turningSpeed * Time.deltaTime);
			
		}
		
		
		
		if (Input.GetKeyDown(KeyCode.W)) 
		{
			// Rewinds both clips when either is unweighted, so walk and gallop start in step.
			if (animation["walk"].weight == 0.0f || animation["gallop"].weight == 0.0f) 
			{
				animation["walk"].normalizedTime = 0.0f;
				animation["gallop"].normalizedTime = 0.0f;
			}
		}
		
		if(Input.GetKey(KeyCode.W) || _mode == Mode.walk)
		{
			velocity = 1;
		}
		
		//walk and run control

		if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) || isRunning)
		{
			runresult = 1;
		}
		
		// With velocity 1 and runresult 1, gallop fades to 1 and walk to 0. With runresult 0, walk
		// fades to 1 instead. With velocity 0, both fade out over 0.5 s and leave idle on layer 0.
		animation.Blend("gallop", velocity * runresult, 0.5f);
		animation.Blend("walk", velocity * (1.0f - runresult), 0.5f);
		
		//sync layer
		animation.SyncLayer(1);	
		
		//Special mode player input key
		
		//mode grazing
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			animation.CrossFade("grazing", .2f);
		}
		//mode kick
		if(Input.GetKeyDown(KeyCode.Alpha2))
		{

			animation.CrossFade("kick", .2f);
		}
		//mode rearing
		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			animation.CrossFade("rearing", .2f);
		}
		//mode jump
		if (Input.GetKeyDown(KeyCode.Alpha4))
		{
			animation.CrossFade("jump", .2f);
		}
		//mode bucking
		if(Input.GetKeyDown(KeyCode.Alpha5))
		{
			animation.CrossFade("bucking", .2f);
		}
		
		// These mode checks run every frame, so the cross-fade is requested again for as long as
		// the mode holds.
		if(_mode == Mode.play)
		{
			animation.CrossFade("bucking", .2f);
		}
		
		//mode sniff
		if(_mode == Mode.sniff)
		{
			animation.CrossFade("kick", .2f);
		}
		
		if(_mode == Mode.swipe)
		{
			animation.CrossFade("jump", .2f);
		}
		
		
		
		//sit state
		if (_mode == Mode.sit)
		{
			animation.CrossFade("idle", .2f);
		}
		
		
		//look at player
		
		//mode walk or run
		if (_mode == Mode.walk || _mode == Mode.run)
		{
			//look at target position
			Quaternion quatTo = Quaternion.LookRotation(target.transform.position - transform.position);
			
			if (walkToCam) 
			{
				print("walk to came");
				quatTo = Quaternion.LookRotation(walkToCamPosition.position - transform.position);
				
				// Within 1 unit the mode becomes sit, which ends this steering block and fades
				// back to idle.
				if (Vector3.Distance(walkToCamPosition.position, transform.position) < 1f)
				{
					_mode = Mode.sit;
				}
				
			}
			// A factor of deltaTime turns the horse only part of the way each frame, giving a
			// gradual turn.
			transform.rotation = Quaternion.Slerp(transform.rotation, quatTo, Time.deltaTime * 1.0f);	
			
		}

	}
	
	void LateUpdate()
	{
		
		computer.ComputeRootMotion();
		
		// The local delta is turned into world space and divided by deltaTime, because SimpleMove
		// expects a speed per second.
		character.SimpleMove(transform.TransformDirection(computer.deltaPosition) / Time.deltaTime);
		
	}
	
	
	
}
