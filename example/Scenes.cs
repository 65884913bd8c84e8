// The scenes, built in code from placeholder objects carrying the project's real components.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    public static readonly string[] Names = { "dog", "dragon", "horse", "maf", "tanks", "movers", "boxes", "sticks" };

    public static void Build(string name)
    {
        switch (name)
        {
            case "dog":
                Character(typeof(RootMotionCharacterControlDOG), "idle walk gallop grazing kick rearing jump bucking playing sniff swiping");
                break;
            case "dragon":
                Character(typeof(RootMotionCharacterControlDRAGON),
                    "idle walk run fly glide takeoff fireBreath aerialattack dying swooping loopturn dive");
                break;
            case "horse": Character(typeof(RootMotionCharacterControlHORSE), "idle walk gallop grazing kick rearing jump bucking"); break;
            case "maf": Character(typeof(RootMotionCharacterControlMaf), "idle walk_loop Roar Eat Run playing sniff swiping Snap"); break;
            case "tanks": Tanks(); break;
            case "movers": Movers(); break;
            case "boxes": Boxes(); break;
            case "sticks": Sticks(); break;
            default: throw new ArgumentException("no scene " + name + " (scenes: " + string.Join(", ", Names) + ")");
        }
    }

    static GameObject Make(string name, float x, float y, float z, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject MainCamera(float x, float y, float z, float pitch, Transform parent = null)
    {
        GameObject cam = Make("Main Camera", x, y, z, parent);
        cam.tag = "MainCamera";
        cam.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
        cam.AddComponent<Camera>();
        return cam;
    }

    // Placeholder clips of 1 s: the locomotion ones carry the root bone Hips straight forward, the others hold it still.
    static void Character(Type script, string clipNames)
    {
        GameObject cam = MainCamera(0, 0, -8, 0);
        GameObject target = Make("Target", 0, 0, 10);
        GameObject walkTo = Make("WalkToCam", 3, 0, 4);
        GameObject character = Make("Character", 0, 0, 0);
        Make("Hips", 0, 0, 0, character.transform);
        Animation animation = character.AddComponent<Animation>();
        foreach (string name in clipNames.Split(' '))
        {
            AnimationClip clip = new AnimationClip { name = name };
            float travel = name == "walk" || name == "walk_loop" ? 1 : name == "run" || name == "Run" || name == "gallop" ? 3 : 0;
            clip.SetCurve("Hips", typeof(Transform), "localPosition.z", AnimationCurve.Linear(0, 0, 1, travel));
            animation.AddClip(clip, name);
        }
        character.AddComponent<AudioSource>();
        character.AddComponent<CharacterController>();
        character.AddComponent<RootMotionComputer>();
        dynamic control = character.AddComponent(script);
        control.clips = Clips("clip1", "clip2");
        control.barks = Clips("bark1", "bark2");
        if (script.GetField("foot") != null) control.foot = Clips("foot")[0];
        if (script.GetField("fire") != null)
        {
            control.fire = Make("Fire", 0, 2, 1);
            control.fire.active = false;
        }
        control.target = target;
        control.Cam = cam.transform;
        control.CamMain = cam.transform;
        control.walkToCamPosition = walkTo.transform;
        foreach (string button in new[] { "btnCome", "btnRun", "btnPlay", "btnSniff", "btnSwipe" }) Make(button, 0, 0, 0);
    }

    static List<AudioClip> Clips(params string[] names)
    {
        return new List<string>(names).ConvertAll(n => new AudioClip { name = n });
    }

    // The camera looks down from a rig turned about y alone: GameManager spawns tanks at the rig's pose.
    static void Tanks()
    {
        GameObject rig = Make("CameraRig", 0, 20, 0);
        Camera camera = MainCamera(0, 0, 0, 90, rig.transform).GetComponent<Camera>();
        Make("Ground", 0, -0.5f, 0).AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
        GUITexture gunButton = Make("GunButton", 0, 0, 0).AddComponent<GUITexture>();
        gunButton.pixelInset = new Rect(940, 20, 64, 64);
        GUITexture mgunButton = Make("MGunButton", 0, 0, 0).AddComponent<GUITexture>();
        mgunButton.pixelInset = new Rect(860, 20, 64, 64);
        GameObject wreck = Make("DestroyedTank", 0, 0, 0);
        wreck.active = false;
        wreck.AddComponent<TimedObjectDestructor>().timeOut = 5;
        Make("Smoke", 0, 1, 0, wreck.transform);
        GameManager manager = Make("GameManager", 0, 0, 0).AddComponent<GameManager>();
        manager.enemyTank = Tank("EnemyTank", 1, true, false, camera, wreck, gunButton, mgunButton);
        manager.friendlyTank = Tank("FriendlyTank", 0, true, false, camera, wreck, gunButton, mgunButton);
        manager.playerTank = Tank("PlayerTank", 0, false, true, camera, wreck, gunButton, mgunButton);
        manager.gameCamera = rig.transform;
    }

    static Transform Tank(string name, int team, bool ai, bool leader, Camera camera, GameObject wreck, GUITexture gunButton, GUITexture mgunButton)
    {
        GameObject tank = Make(name, 0, 0, 0);
        tank.active = false;
        tank.tag = "Tank";
        tank.AddComponent<Rigidbody>();
        BoxCollider box = tank.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.5f, 0);
        box.size = new Vector3(2, 1, 3);
        Transform turret = Make("TurretPivot", 0, 0.2f, 0, Make("TankPivot", 0, 0.3f, 0, tank.transform).transform).transform;
        Transform gun = Make("GunPivot", 0, 0.1f, 1.2f, turret).transform;
        Transform mgun = Make("MGunPivot", 0.3f, 0.1f, 0.8f, turret).transform;
        TankBehaviour behaviour = tank.AddComponent<TankBehaviour>();
        behaviour.teamID = team;
        behaviour.isAI = ai;
        behaviour.isLeader = leader;
        behaviour.rayCamera = camera;
        behaviour.destroyedTank = wreck;
        behaviour.armorBar = Make("ArmorBar", 0, 1.5f, 0, tank.transform).transform;
        TankGun cannon = tank.AddComponent<TankGun>();
        cannon.fireButton = gunButton;
        cannon.muzzleFlash = Make("MuzzleFlash", 0, 0, 0.3f, gun).AddComponent<ParticleEmitter>();
        cannon.hitParticles = Make("GunHit", 0, 0, 0, tank.transform).AddComponent<ParticleEmitter>();
        TankMachineGun machineGun = tank.AddComponent<TankMachineGun>();
        machineGun.fireButton = mgunButton;
        machineGun.muzzleFlash = Make("MGunFlash", 0, 0, 0.3f, mgun).AddComponent<ParticleEmitter>();
        machineGun.hitParticles = Make("MGunHit", 0, 0, 0, tank.transform).AddComponent<ParticleEmitter>();
        return tank.transform;
    }

    static void Movers()
    {
        GameObject cam = MainCamera(0, 10, -10, 45);
        cam.AddComponent<CameraMovement>();
        Make("Light", 0, 9, -10).AddComponent<CameraLight>().parentCamera = cam.transform;
        GameObject ball = Make("Ball", 0, -1.495814f, 0);
        ball.AddComponent<ClickToMove>().smooth = 5;
        Make("Shadow", 0, -1.5f, 0).AddComponent<FollowShadow>().objectToFollow = ball.transform;
        GameObject goal = Make("Goal", 5, 0, 5);
        Make("Seeker", -5, 0, -5).AddComponent<MoveToGameObject>().target = goal;
        Make("Cube", -4, 0.5f, 10).AddComponent<MoveGameObject>();
        GameObject nav = Make("Nav", 0, 0, 0);
        GUITexture texture = nav.AddComponent<GUITexture>();
        texture.pixelInset = new Rect(10, 10, 32, 32);
        nav.AddComponent<SetNav>().rightNav = texture;
    }

    // The path prefab's default clip "Take 001" carries it 10 units along x in 1 s.
    static void Boxes()
    {
        GameObject path = Make("Path", 0, 0, 0);
        path.active = false;
        AnimationClip take = new AnimationClip { name = "Take 001" };
        take.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, 0, 1, 10));
        Animation animation = path.AddComponent<Animation>();
        animation.AddClip(take, take.name);
        animation.clip = take;
        GameObject boxA = Make("BoxA", 0, 0, 0), boxB = Make("BoxB", 0, 0, 0);
        boxA.active = boxB.active = false;
        animateBoxes spawner = Make("Spawner", 0, 0, 0).AddComponent<animateBoxes>();
        spawner.animationPath = path;
        spawner.theBoxes = new[] { boxA, boxB };
        GameObject belt = Make("Belt", 0, -1, 0);
        belt.AddComponent<Renderer>();
        Make("Conveyor", 0, 0, 0).AddComponent<conveyorBelt>().ab = belt;
    }

    static void Sticks()
    {
        GameObject player = Make("Player", 0, 1, 0);
        player.AddComponent<CharacterController>();
        FPSWalkeriPhone walker = player.AddComponent<FPSWalkeriPhone>();
        MouseLookiPhone yaw = player.AddComponent<MouseLookiPhone>();
        yaw.sensitivityY = 0;
        MouseLookiPhone pitch = Make("Head", 0, 0.8f, 0, player.transform).AddComponent<MouseLookiPhone>();
        pitch.sensitivityX = 0;
        iPhoneAnalogSticks sticks = Make("Sticks", 0, 0, 0).AddComponent<iPhoneAnalogSticks>();
        sticks.fpsWalker = walker;
        sticks.look1 = yaw;
        sticks.look2 = pitch;
    }
}
