/*
 * Fires the tank's main gun. The player fires with a touch that begins on fireButton or with the X
 * key; the AI fires whenever TankBehaviour's targetEnemy is within gunRange. fireGun enforces a
 * cooldown and raycasts from the GunPivot. On a rigidbody hit, it pushes the body, shows hit
 * particles and sends doDamage up the hierarchy. It then recoils the firing tank and starts the
 * muzzle flash. Update switches both emitters off once their timers pass.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TankGun : MonoBehaviour
{
    public ParticleEmitter muzzleFlash;
    public ParticleEmitter hitParticles;

    public int bullets = 10;
    /// <summary>
    /// Minimum seconds between shots; with 1, the AI fires at most once a second even though it
    /// tries every frame.
    /// </summary>
    public float shootTimer = 1f;
    public float muzzleFlashTimer = 0.1f;
    public float hitParticlesTimer = 0.01f;
    public float gunRange = 7;
    public float damage = 10;
    public float force = 500;
    public GUITexture fireButton;

    private float shootCooler;

    /// <summary>
    /// Time.time after which Update switches the flash emitter off.
    /// </summary>
    private float muzzleFlashCooler;
    private float hitParticlesCooler;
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

        // Start caches these values, but fireAI reads targetEnemy and attackRange again each frame
        // because targetEnemy changes. isAI is read only here.
        aiScript = gameObject.GetComponent(typeof(TankBehaviour));
        enemy = ((TankBehaviour)gameObject.GetComponent(typeof(TankBehaviour))).targetEnemy;
        attackRange = ((TankBehaviour)gameObject.GetComponent(typeof(TankBehaviour))).attackRange;
        isAI = ((TankBehaviour)gameObject.GetComponent(typeof(TankBehaviour))).isAI;
    }

    //called once per frame
    public virtual void Update()
    {
        if (isAI)
            fireAI();
        else
            firePlayer();

        // Emitters stay on at least their timer length and until the next frame after it.
        if(muzzleFlashCooler <= Time.time)
        {
            if(muzzleFlash)
                muzzleFlash.emit = false;
        }

        if(hitParticlesCooler <= Time.time)
        {
            if(hitParticles)
                hitParticles.emit = false;
        }
    }
    
    //player fires tank gun
    public virtual void firePlayer()
    {
        int touchCount = Input.touchCount;

        if (touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            
            // Requiring the Began phase means a held touch fires once. While one finger is down,
            // the X key is not checked.
            if (touch.phase == TouchPhase.Began && fireButton.HitTest(touch.position))
                fireGun();
        }
        else if (Input.GetKeyDown("x"))
            fireGun();
    }
    
    //AI fires tank gun
    public virtual void fireAI()
    {
        enemy = ((TankBehaviour)gameObject.GetComponent(typeof(TankBehaviour))).targetEnemy;
        attackRange = ((TankBehaviour)gameObject.GetComponent(typeof(TankBehaviour))).attackRange;

        if (enemy)
        {
            float enemyDis = (transform.position - enemy.transform.position).magnitude;
            
            // Firing uses gunRange, not attackRange. With the defaults, an enemy chosen at 9 units
            // is not shot until it is within 7.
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

        Transform gun = transform.Find("TankPivot").Find("TurretPivot").Find("GunPivot");

        //checks if gunhit something
        RaycastHit gunHit;
        Vector3 fwd = gun.TransformDirection(Vector3.forward);
        Debug.DrawRay(gun.position, fwd * gunRange, Color.blue);
        
        // A hit on a collider without a rigidbody counts as no hit: no particles, push or damage.
        if (Physics.Raycast(gun.position, fwd, out gunHit, gunRange) && gunHit.rigidbody)
        {
            if (hitParticles)
            {
                hitParticles.transform.position = gunHit.point;
                hitParticles.emit = true;
                hitParticlesCooler = Time.time + hitParticlesTimer;
            }

            gunHit.rigidbody.AddForceAtPosition(fwd * force, gunHit.point);
            // Sent upwards, so a doDamage handler on the hit object or any of its parents receives
            // it; objects without one are skipped.
            gunHit.collider.SendMessageUpwards("doDamage", damage, SendMessageOptions.DontRequireReceiver);
        }

        //add force for the tank that is shooting
        transform.rigidbody.AddForceAtPosition(fwd * -force * 2, gun.position);

        if (muzzleFlash)
            muzzleFlash.emit = true;

        muzzleFlashCooler = Time.time + muzzleFlashTimer;
    }
}
