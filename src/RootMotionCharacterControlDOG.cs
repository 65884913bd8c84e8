/*
 * Drives a dog character from a single static mode value: UI button messages and timed coroutines
 * set `_mode`, `Update` reads it every frame to steer, move and crossfade animations, and
 * `LateUpdate` applies the root-motion offset. `Start` must run first to configure the
 * `RootMotionComputer` and the animation states. The flags `canRunCatProcess`,
 * `canRunSoundProcess` and `runningCamShake` let `Update` start each coroutine again only after
 * the previous run has cleared its flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// `walk` and `run` move the character, `stop` turns it toward `CamMain`, and `play`, `sniff`,
/// `swipe` and `sit` each select a clip; `idle` has no branch in `Update`.
/// </summary>
public enum Mode
{
    walk,
    run,
    idle,
    sit,
    stop,
    play,
    sniff,
    swipe
}

[AddComponentMenu("Mixamo/Demo/Root Motion Character")]
public class RootMotionCharacterControlDOG : MonoBehaviour
{
   
    public  List<AudioClip> clips;
    public  List<AudioClip> barks;
    public AudioClip foot;
    public GameObject target;
    public Transform Cam;
    public Transform CamMain;
    public Transform walkToCamPosition;

    public RootMotionComputer computer;
    public CharacterController character;
    public float turningSpeed = 90;
    public bool walkToCam,canShake;
    float throttle = 0;
    /// <summary>
    /// Static, so every instance of this component shares one mode; it starts at `stop`, so the dog
    /// first turns toward the camera.
    /// </summary>
    public static Mode _mode = Mode.stop;
    public bool canRunCatProcess = true, canRunSoundProcess = true;
    bool runningCamShake = false;
    void Start() {
        if (computer == null)
            computer = GetComponent(typeof(RootMotionComputer)) as RootMotionComputer;

        if (character == null)
            character = GetComponent(typeof(CharacterController)) as CharacterController;

        // The computer calculates root motion but does not apply it; `LateUpdate` calls
        // `ComputeRootMotion` and moves the `CharacterController` with the result.
        computer.applyMotion = false;
        computer.isManagedExternally = true;
        computer.computationMode = RootMotionComputationMode.ZTranslation;
        computer.Initialize();

        // Every clip set up here sits on layer 0, so a `CrossFade` to one fades out the rest; Loop
        // clips repeat, while Once clips stop at their end.
        animation["idle"].layer = 0;
        animation["idle"].wrapMode = WrapMode.Loop;

        animation["walk"].layer = 0;
        animation["walk"].wrapMode = WrapMode.Loop;

        animation["gallop"].layer = 0;
        animation["gallop"].wrapMode = WrapMode.Loop;

        animation["grazing"].layer = 0;
        animation["grazing"].wrapMode = WrapMode.Once;
        
        animation["kick"].layer = 0;
        animation["kick"].wrapMode = WrapMode.Once;
        
        animation["rearing"].layer = 0;
        animation["rearing"].wrapMode = WrapMode.Once;

        animation["jump"].layer = 0;
        animation["jump"].wrapMode = WrapMode.Once;

        animation["bucking"].layer = 0;
        animation["bucking"].wrapMode = WrapMode.Once;



        animation.Play("idle");

    }

    /// <summary>
    /// Two seconds after a release, the mode becomes `walk` whatever mode was active.
    /// </summary>
    void OnSendMessageRelease(GameObject gameO) {
        StartCoroutine("playAnimationThenReturnToWalk");
    }
    IEnumerator playAnimationThenReturnToWalk() {
        yield return new WaitForSeconds(2.0f);
        _mode = Mode.walk;
    }

    /// <summary>
    /// Behaviour is chosen by the sender's GameObject name; a name that matches none of these does
    /// nothing.
    /// </summary>
    void OnSendMessage(GameObject gameO) {
        if (gameO.name == "btnCome") {
            StartCoroutine("WalkToCam");
        }
        if (gameO.name == "btnRun") {
            _mode = Mode.run;
        }
        if (gameO.name == "btnPlay") {
            _mode = Mode.play;
            // Stopping first discards any pending bark, so rapid presses play only the last one
            // after its 0.25 s delay.
            StopCoroutine("PlayBark");
            StartCoroutine("PlayBark");
        }
        if (gameO.name == "btnSniff") {
            _mode = Mode.sniff;
        }
        if (gameO.name == "btnSwipe") {
            _mode = Mode.swipe;
        }
    }
	
    /// <summary>
    /// For 4 seconds the dog heads for `walkToCamPosition`; stopping the random cycle and clearing
    /// its flag keep that cycle from overwriting the mode meanwhile.
    /// </summary>
    IEnumerator WalkToCam() {
        animation.CrossFade("walk");
        walkToCam = true;
        _mode = Mode.walk;
        canRunCatProcess = false;
        StopCoroutine("randomCatMovement");
        yield return new WaitForSeconds(4.0f);
        walkToCam = false;
        canRunCatProcess = true;
    }
    /// <summary>
    /// One cycle runs a 1 s pause, 8 s of walk, 8 s of sit and 8 s of stop, then 8 s more before
    /// `Update` may start it again, so stop lasts about 9 s in total.
    /// </summary>
    IEnumerator randomCatMovement() {
        canRunCatProcess = false;
        yield return new WaitForSeconds(1.0f);
        _mode = Mode.walk;
        yield return new WaitForSeconds(8.0f);
        _mode = Mode.sit;
        yield return new WaitForSeconds(8.0f);
        _mode = Mode.stop;
        yield return new WaitForSeconds(8.0f);
        canRunCatProcess = true;
    }
    IEnumerator playSound() {
        audio.PlayOneShot(clips[Random.Range(0, clips.Count)]);
        // Cleared in the same frame the coroutine starts, so `Update` does not launch a second
        // copy; `Random.Range(2, 20)` with ints gives whole-second delays from 2 to 19.
        canRunSoundProcess = false;
        yield return new WaitForSeconds(Random.Range(2, 20));
        canRunSoundProcess = true;
    }

    IEnumerator doShake() {
        runningCamShake = true;
        // `Random.Range(0, 5)` returns 0–4, so one run in five plays the footstep and shakes the
        // camera; with the 0.1 s wait this fires roughly every half second while moving.
        if (Random.Range(0, 5 )== 0) {
            audio.PlayOneShot(foot);
            float shakeAmount = .2f;
            iTween.ShakePosition(Camera.main.gameObject, new Vector3(shakeAmount, shakeAmount, shakeAmount), 1.0f);
        }
        yield return new WaitForSeconds(.1f);
        runningCamShake = false;
    }

    void Update() {
        if (canRunSoundProcess) {
            StartCoroutine("playSound");
        }
        if (canRunCatProcess) {
            StartCoroutine("randomCatMovement");
        }
        if (Input.GetKey(KeyCode.A)) {
            transform.Rotate(Vector3.down, turningSpeed * Time.deltaTime);
        }

        if (Input.GetKey(KeyCode.D)) {
            transform.Rotate(Vector3.up, turningSpeed * Time.deltaTime);
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            // Pressing W rewinds both clips to their start when either one has zero weight.
            if (animation["walk"].weight == 0 || animation["gallop"].weight == 0)
            {
                animation["walk"].normalizedTime = 0;
                animation["gallop"].normalizedTime = 0;

            }
        }

        if (_mode == Mode.walk || _mode == Mode.run) {
            //screen shake
            
            if ( !runningCamShake && canShake)  {
                StartCoroutine("doShake");
            }



            // `throttle` is the distance handed to `Move` each frame; at 60 fps, 0.03 gives about
            // 1.8 units per second.
            throttle = .03f;
            if (_mode == Mode.run) {
                throttle = 10.0f;
            }
            Quaternion targetRotation = Quaternion.LookRotation(target.transform.position - transform.position);
            if (walkToCam) {
                targetRotation = Quaternion.LookRotation(walkToCamPosition.position - transform.position);
                // The dog sits once it is within 1 unit of the point.
                float distance = Vector3.Distance(walkToCamPosition.position, transform.position);
                if (distance < 1)  {
                    _mode = Mode.sit;
                }
                
            }
           // With t = `deltaTime`, each frame closes that fraction of the remaining angle; at 60
           // fps that is about 1/60.
           transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 1f);
            animation.CrossFade("walk", 0.2f);
            Vector3 forward = transform.TransformDirection(Vector3.forward) * throttle;
            character.Move(forward);
        }
        
        if (_mode == Mode.stop) {
            // A new random rate each frame makes the turn toward the camera uneven.
            float turnRate = Random.Range(0.3f, 1.0f); 
            Quaternion targetRotationStop = Quaternion.LookRotation(CamMain.transform.position  - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotationStop, Time.deltaTime * turnRate);
        }

        print(throttle);




        animation.SyncLayer(1);
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            animation.CrossFade("playing", 0.2f);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            animation.CrossFade("sniff", 0.2f);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3)) {
            animation.CrossFade("swiping", 0.2f);
        }

        // The mode stays set until a button, a release or the random cycle changes it, so this
        // fade is requested again every frame.
        if (_mode == Mode.play) {
            animation.CrossFade("grazing", 0.2f);
        }
        if (_mode == Mode.sniff) {
            animation.CrossFade("kick", 0.2f);
        }
        if (_mode == Mode.swipe) {
            animation.CrossFade("jump", 0.2f);
        }    
        if (_mode == Mode.sit) {
            animation.CrossFade("idle", 0.2f);
        }
    }
    IEnumerator PlayBark() {
        yield return new WaitForSeconds(0.25f);
        
        audio.PlayOneShot(barks[Random.Range(0, barks.Count)]);
    }
	
    /// <summary>
    /// Runs after `Update`'s `Move`; dividing the delta by `deltaTime` turns it into the velocity
    /// that `SimpleMove` expects, and `SimpleMove` also applies gravity.
    /// </summary>
    void LateUpdate() {
        computer.ComputeRootMotion();
        character.SimpleMove(transform.TransformDirection(computer.deltaPosition)/ Time.deltaTime);
    }
}
