/*
 * Fires a hitscan ray from the turret's MGunPivot child and pushes and damages any rigidbody it
 * hits. Each frame Update picks AI or player firing, then switches the muzzle flash and hit
 * particles off once their timers have passed. Player firing keeps a firing flag that a fireButton
 * tap toggles and the z key holds, while AI firing reads the sibling TankBehaviour's targetEnemy
 * each frame. Calls to fireGun that come within shootTimer of the last shot return at once.
 */
using System;
using UnityEngine;

/// <summary>
/// Machine gun: fires every shootTimer while firing is on, with no recoil on the shooter.
/// </summary>
[System.Serializable]
public class TankMachineGun : MonoBehaviour
{
    public ParticleEmitter muzzleFlash;
    public ParticleEmitter hitParticles;

    public int bullets = 1000;
    public float shootTimer = 0.1f;
    public float muzzleFlashTimer = 0.1f;
    public float hitParticlesTimer = 0.01f;
    public float gunRange = 5;
    public float damage = 0.5f;
    public float force = 50;
    public GUITexture fireButton;

    private float shootCooler;

    private float muzzleFlashCooler;
    private float hitParticlesCooler;
    private bool firing;

    //ai variables
    private object aiScript;
    private GameObject enemy;
    private float attackRange;
    private bool isAI;

    //called when the script loads
    public virtual void Start()
    {
        if (muzzleFlash)
            muzzleFlash.emit = false;

        if (hitParticles)
            hitParticles.emit = false;

        firing = false;

        aiScript = gameObject.GetComponent(typeof(TankBehaviour));
        enemy = ((TankBehaviour)gameObject.GetComponent(typeof(TankBehaviour))).targetEnemy;
        attackRange = ((TankBehaviour)gameObject.GetComponent(typeof(TankBehaviour))).attackRange;
        // isAI is read once here, so a later change on TankBehaviour is not seen; enemy and
        // attackRange are read again in fireAI.
        isAI = ((TankBehaviour)gameObject.GetComponent(typeof(TankBehaviour))).isAI;
    }

    //called once per frame
    public virtual void Update()
    {
        if (isAI)
            fireAI();
        else
            firePlayer();

        if (muzzleFlashCooler <= Time.time)
        {
            if (muzzleFlash)
                muzzleFlash.emit = false;
        }

        if (hitParticlesCooler <= Time.time)
        {
            if (hitParticles)
                hitParticles.emit = false;
        }
    }

    //fire machine gun
    public virtual void firePlayer()
    {
        int touchCount = Input.touchCount;

        // A single touch is checked against the button; with no touches or several, the z key
        // branch runs instead.
        if (touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            // Each new touch on the button flips firing, so one tap starts continuous fire and the
            // next tap stops it.
            if (touch.phase == TouchPhase.Began && fireButton.HitTest(touch.position))
                firing = !firing;
        }
        else
        {
            // Key z fires only while held.
            if (Input.GetKeyDown("z"))
                firing = true;
            if (Input.GetKeyUp("z"))
                firing = false;
        }

        // fireGun is called every frame while firing, and its cooldown turns that into one shot
        // per shootTimer: at 0.1 s, about ten shots a second.
        if (firing)
            fireGun();
    }

    public virtual void fireAI()
    {
        enemy = ((TankBehaviour)gameObject.GetComponent(typeof(TankBehaviour))).targetEnemy;
        attackRange = ((TankBehaviour)gameObject.GetComponent(typeof(TankBehaviour))).attackRange;

        if (enemy)
        {
            float enemyDis = (transform.position - enemy.transform.position).magnitude;
            
            // Uses gunRange, not attackRange, so an enemy beyond 5 units is targeted but not fired
            // on.
            if (enemyDis <= gunRange)
                fireGun();
        }
    }

    public virtual void fireGun()
    {
        if (shootCooler > Time.time)
            return;

        bullets--;

        shootCooler = Time.time + shootTimer;

        Transform gun = transform.Find("TankPivot").Find("TurretPivot").Find("MGunPivot");

        //checks if gunhit something
        RaycastHit gunHit;
        Vector3 fwd = gun.TransformDirection(Vector3.forward);
        Debug.DrawRay(gun.position, fwd * gunRange, Color.blue);

        // Hits beyond gunRange or on colliders without a rigidbody give no particles, force or
        // damage; the muzzle flash still shows.
        if (Physics.Raycast(gun.position, fwd, out gunHit, gunRange) && gunHit.rigidbody)
        {
            if (hitParticles)
            {
                hitParticles.transform.position = gunHit.point;
                hitParticles.emit = true;
                hitParticlesCooler = Time.time + hitParticlesTimer;
            }

            gunHit.rigidbody.AddForceAtPosition(fwd * force, gunHit.point);
            // Any doDamage receiver on the hit object or its parents, such as TankBehaviour, takes
            // the damage; objects without one are ignored.
            gunHit.collider.SendMessageUpwards("doDamage", damage, SendMessageOptions.DontRequireReceiver);
        }

        if (muzzleFlash)
            muzzleFlash.emit = true;

        // Update sets emit back to false once Time.time reaches this value.
        muzzleFlashCooler = Time.time + muzzleFlashTimer;
    }
}
