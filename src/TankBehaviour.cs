/*
 * Runs one tank each frame. Player input (a single touch outside both fire buttons, or a mouse
 * click) or AI logic sets targetPosition and the moving flag, then updateTargetEnemy,
 * turnToTarget, updateFormation and moveToTarget run in that order. These methods share
 * targetPosition, targetDistance, moving, speed and collision, so a later step can undo an earlier
 * one in the same frame, as when updateFormation clears moving before moveToTarget sets speed.
 * moveToTarget only computes a movement vector, which FixedUpdate writes into the rigidbody. Hits
 * arrive through doDamage, which shrinks the armor bar and swaps the tank for a wreck once armor
 * reaches zero.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TankBehaviour : MonoBehaviour
{
    /// <summary>
    /// Turns touch or mouse screen positions into rays for picking the player's move target.
    /// </summary>
    public Camera rayCamera;
    public float bodyRotate = 0.4f;
    public float turretRotate = 0.2f;
    public float machineGunRotate = 0.5f;
    /// <summary>
    /// Current speed at run time; Start copies the inspector value into realSpeed as the cruise
    /// target and resets this to 0, so the tank ramps up from rest.
    /// </summary>
    public float speed = 2;
    public float maxSpeed = 3;
    /// <summary>
    /// Added to speed once per frame while moving and unblocked, not scaled by frame time.
    /// </summary>
    public float acceleration = 0.01f;
    /// <summary>
    /// Bar scale is armor * 0.01, so 100 armor fills the bar.
    /// </summary>
    public float armor = 100;
    public Transform armorBar;
    /// <summary>
    /// Enemies farther than this are never chosen as targetEnemy.
    /// </summary>
    public float attackRange = 10;
    /// <summary>
    /// The AI stops approaching once its enemy is within this distance.
    /// </summary>
    public float comeCloserRange = 5;
    public GameObject destroyedTank;
    public int teamID;
    public bool isAI;
    public bool isLeader;

    /// <summary>
    /// Nearest enemy within attackRange, rechosen once per second; TankGun reads it to aim and
    /// fire.
    /// </summary>
    [HideInInspector]
    public GameObject targetEnemy;

    private Vector3 targetPosition;

    /// <summary>
    /// Horizontal distance to targetPosition, refreshed by updateTargetDistance.
    /// </summary>
    private float targetDistance;
    private Rigidbody rigid;
    private Vector3 movement;
    private float realSpeed;
    private bool moving;
    /// <summary>
    /// Distance when the current target was set; turnToTarget compares it with targetDistance to
    /// turn faster as the tank closes in.
    /// </summary>
    private float totalTargetDistance;
    /// <summary>
    /// A touch hit nearer than this leaves the target at the tank's own position, although moving
    /// is still set.
    /// </summary>
    private float minimumDistanceToMove = 0.1f;
    private bool destroyed;
    private GameObject teamLeader;
    /// <summary>
    /// Time.time before which updateFormation skips its work.
    /// </summary>
    private float updateFormationTime;

    private float updateTargetEnemyTime;
    /// <summary>
    /// Set by updateFormation when a tank blocks the way ahead; it stops acceleration until the
    /// next formation pass clears it.
    /// </summary>
    private bool collision;

    //called when the script loads
    public virtual void Start()
    {
        rigid = (Rigidbody)GetComponent(typeof(Rigidbody));
        movement = Vector3.zero;
        targetPosition = transform.position;
        targetDistance = 0;
        totalTargetDistance = 0;
        updateFormationTime = 0;
        updateTargetEnemyTime = 0;
        realSpeed = speed;
        speed = 0;
        moving = false;
        targetEnemy = null;
        destroyed = false;
        collision = false;
        // The leader is looked up only once, here.
        teamLeader = getTeamLeader();
    }

    //called every fixed physics step
    public virtual void FixedUpdate()
    {
        if (destroyed)
            return;

        // Velocity is replaced, not added to, on every physics step.
        rigid.velocity = movement;
    }

    //called once per frame
    public virtual void Update()
    {
        if (destroyed)
            return;
        
        int touchCount = Input.touchCount;
        if (touchCount == 1 && !isAI)
        {
            Touch touch = Input.GetTouch(0);
            GUITexture gun_fireButton = ((TankGun)transform.GetComponent(typeof(TankGun))).fireButton;
            GUITexture mgun_fireButton = ((TankMachineGun)transform.GetComponent(typeof(TankMachineGun))).fireButton;

            // Touches on either gun's fire button are ignored here, so firing does not also steer
            // the tank.
            if (!gun_fireButton.HitTest(touch.position) && !mgun_fireButton.HitTest(touch.position))
            {
                targetPosition = transform.position;
                moving = false;

                Ray ray = rayCamera.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y));
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit))
                {
                    // A hit closer than minimumDistanceToMove keeps the current position as the
                    // target; the y value is then flattened to the tank's height.
                    float d = (transform.position - hit.point).magnitude;
                    if (d > minimumDistanceToMove)
                        targetPosition = hit.point;
                    targetPosition.y = transform.position.y;
                    totalTargetDistance = Vector3.Distance(targetPosition, transform.position);
                    moving = true;
                }
            }
        }
        else if (Input.GetMouseButtonDown(0) && !isAI)
            updateTargetPositionPlayer();
        else if (isAI)
            updateTargetPositionAI();

        updateTargetEnemy();
        turnToTarget();
        updateFormation();
        moveToTarget();
    }

    /// <summary>
    /// Returns the first other tagged tank on the same team with isLeader set, or null. A leader
    /// gets another leader of its team if one exists.
    /// </summary>
    public virtual GameObject getTeamLeader()
    {
        GameObject[] go = GameObject.FindGameObjectsWithTag("Tank");

        foreach (GameObject tank in go)
        {
            TankBehaviour tb = (TankBehaviour)tank.GetComponent(typeof(TankBehaviour));

            if (tb == null)
                continue;

            if (tank == gameObject)
                continue;

            if (tb.teamID != teamID)
                continue;

            if (tb.isLeader)
            {
                return tank;
            }
        }

        return null;
    }

    //makes all tanks follow their team leader
    public virtual void updateFormation()
    {
        // Throttled to twice a second. collision is reset each pass, so blocking lasts only until
        // a pass finds nothing in the way.
        if (updateFormationTime > Time.time)
            return;

        updateFormationTime = Time.time + 0.5f;

        GameObject[] go = GameObject.FindGameObjectsWithTag("Tank");
        int aux_index = 0;
        int i_index = 0;
        collision = false;

        foreach (GameObject tank in go)
        {
            TankBehaviour tb = (TankBehaviour)tank.GetComponent(typeof(TankBehaviour));

            if (tb == null)
                continue;

            aux_index = aux_index + 1;
            
            if (tank == gameObject)
            {
                i_index = aux_index;
                continue;
            }
            
            float targetDis = (transform.position - tank.transform.position).magnitude;

            // An AI tank with no enemy heads for its leader only when more than 3 units away;
            // nearer than that, its target is left as it was.
            if (targetEnemy == null && teamLeader != null && tank == teamLeader && isAI && tb.teamID == teamID )
            {
                if (targetDis > 3)
                {
                    targetPosition = teamLeader.transform.position;
                    moving = true;
                }
            }

            Transform pivot = transform.Find("TankPivot");
            // Point one unit ahead of the body; a tank within blockingDistance of it and nearer than
            // the tank's centre counts as blocking.
            Vector3 direction = pivot.position + pivot.rotation * Vector3.forward;
            Debug.DrawLine(pivot.position, direction, Color.cyan);
            float disBetwen = (direction - tank.transform.position).magnitude;
            // Blocking reach is 3 units for AI tanks and 1 for the player.
            float blockingDistance = 3f;

            if (!isAI)
                blockingDistance = 1f;

            // Example: a tank 2 units straight ahead gives disBetwen 1, which is below 2 and
            // within reach, so it blocks. A tank 2 units behind gives 3, so it does not. Each
            // blocking tank halves speed again.
            if (disBetwen < targetDis && disBetwen <= blockingDistance)
            {
                moving = false;
                speed = speed * 0.5f;
                collision = true;
            }
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
    }

    /// <summary>
    /// Runs at most once a second and replaces targetEnemy with null when no enemy is in range.
    /// With equal distances, the first tank found is kept because the comparison is strict.
    /// </summary>
    public virtual void updateTargetEnemy()
    {
        if (updateTargetEnemyTime > Time.time)
            return;

        updateTargetEnemyTime = Time.time + 1;

        GameObject[] go = GameObject.FindGameObjectsWithTag("Tank");
        GameObject targetTank = null;
        float minimumTargetDis = 99999999;
        targetEnemy = null;

        foreach (GameObject tank in go)
        {
            TankBehaviour tb = (TankBehaviour)tank.GetComponent(typeof(TankBehaviour));
            float targetDis = (transform.position - tank.transform.position).magnitude;

            if (tb == null)
                continue;

            if (tank == gameObject)
                continue;

            if (tb.teamID == teamID)
                continue;

            if (targetDis < minimumTargetDis && targetDis <= attackRange)
            {
                minimumTargetDis = targetDis;
                targetTank = tank;
            }
        }

        targetEnemy = targetTank;
    }

    /// <summary>
    /// Stops the tank when it is within speed * 0.3 of the target; at speed 2 that is 0.6 units.
    /// </summary>
    public virtual void updateTargetDistance()
    {
        targetPosition.y = transform.position.y;
        targetDistance = Vector3.Distance(targetPosition, transform.position);

        if (targetDistance <= speed * 0.3f)
            moving = false;
    }

    //updates the position of the target for the player
    public virtual void updateTargetPositionPlayer()
    {
        // The plane is horizontal through the tank. If the ray misses it, the tank stays put with
        // moving cleared.
        Plane playerPlane = new Plane(Vector3.up, transform.position);
        Ray ray = rayCamera.ScreenPointToRay(Input.mousePosition);
        float hitdist = 0;
        targetPosition = transform.position;
        moving = false;

        if (playerPlane.Raycast(ray, out hitdist))
        {
            targetPosition = ray.GetPoint(hitdist);
            targetPosition.y = transform.position.y;
            totalTargetDistance = Vector3.Distance(targetPosition, transform.position);
            moving = true;
        }
    }

    /// <summary>
    /// Chases the enemy's current position. Without an enemy but with a leader, it keeps the
    /// previous target, such as a leader position set by updateFormation, and keeps moving.
    /// </summary>
    public virtual void updateTargetPositionAI()
    {
        if (targetEnemy)
            targetPosition = targetEnemy.transform.position;

        updateTargetDistance();

        if (targetEnemy && targetDistance <= comeCloserRange)
        {
            targetPosition = transform.position;
            moving = false;
        }
        else if (targetEnemy && targetDistance <= 0.5f)
        {
            targetPosition = transform.position;
            moving = false;
        }
        else if (targetEnemy == null && teamLeader == null)
        {
            targetPosition = transform.position;
            moving = false;
        }
        else
        {
            targetPosition.y = transform.position.y;
            totalTargetDistance = Vector3.Distance(targetPosition, transform.position);
            moving = true;
        }
    }

    //turns the turret and body to face the target position
    public virtual void turnToTarget()
    {
        updateTargetDistance();
        Vector3 pos = targetPosition;
        Quaternion dir = Quaternion.LookRotation(pos - transform.position);
        Transform tankPivot = transform.Find("TankPivot");

        if (moving)
        {
            // The bonus grows as the tank advances. Example: total 10 and remaining 4 give ms 6.3,
            // so the slerp factor is deltaTime * 6.7; at the start ms is 0.3. It is clamped at 0
            // when the target has moved farther away.
            float ms = ((totalTargetDistance + 0.3f) - targetDistance);
            if (ms < 0)
                ms = 0;

            tankPivot.rotation = Quaternion.Slerp(tankPivot.rotation, dir, Time.deltaTime * (bodyRotate + ms));
        }

        // The turret aims at the enemy if there is one; otherwise it aims where the body is
        // heading.
        if (targetEnemy)
            dir = Quaternion.LookRotation(targetEnemy.transform.position - transform.position);

        Transform turretPivot = tankPivot.Find("TurretPivot");

        Quaternion q2 = Quaternion.Slerp(turretPivot.rotation, dir, Time.deltaTime * turretRotate);
        // Only the slerped yaw is kept; pitch and roll are copied from the hull so the turret
        // stays level with it.
        q2.eulerAngles = new Vector3(tankPivot.rotation.eulerAngles.x, q2.eulerAngles.y,
                                     tankPivot.rotation.eulerAngles.z);
        turretPivot.rotation = q2;

        Transform mgPivot = turretPivot.Find("MGunPivot");

        q2 = Quaternion.Slerp(mgPivot.rotation, dir, Time.deltaTime * machineGunRotate);
        q2.eulerAngles = new Vector3(tankPivot.rotation.eulerAngles.x, q2.eulerAngles.y,
                                     tankPivot.rotation.eulerAngles.z);
        mgPivot.rotation = q2;
    }

    //moves the tank towards the target position
    public virtual void moveToTarget()
    {
        Transform tankPivot = transform.Find("TankPivot");

        // Within 1 unit, speed decays 2% per frame. If the tank is also not moving, both decays
        // apply, giving 0.98 squared, about 0.96 per frame.
        if (targetDistance <= 1f)
            speed = speed * 0.98f;

        if (!moving)
            speed = speed * 0.98f;
        else if (moving && !collision)
        {
            Debug.DrawLine(tankPivot.position, tankPivot.position + tankPivot.forward, Color.green);
            Debug.DrawLine(tankPivot.position, targetPosition, Color.red);

            if (speed < realSpeed)
                speed = speed + acceleration;
        }

        // Acceleration can overshoot realSpeed by up to one step, so maxSpeed caps the result.
        if (speed > maxSpeed)
            speed = maxSpeed;

        // Example: speed 2 at 60 fps gives 2 * 0.0167 * 50, about 1.67 units per second.
        movement = tankPivot.forward * speed * Time.deltaTime;
        //adjust movement speed                   
        movement = movement * 50;
        //reset vertical velocity to 0
        movement.y = 0;
        //adjust so that it is always like if it has a gravity 
        movement.y = Physics.gravity.y * Time.deltaTime;
    }

    //gun calls this by sending a SendMessageUpwards
    public virtual void doDamage(float damage)
    {
        // Hits after destruction are ignored.
        if (destroyed)
            return;

        armor -= damage;

        if (armorBar)
        {
            float percent = armor * 0.01f;
            Vector3 tempScale = armorBar.localScale;
            tempScale.x = percent;
            armorBar.localScale = tempScale;

            // Armor above 100 would stretch the bar past full, so its scale is capped at 1.
            if (armorBar.localScale.x > 1)
            {
                percent = 1;
                tempScale = armorBar.localScale;
                tempScale.x = percent;
                armorBar.localScale = tempScale;
            }
        }

        if (armor > 0)
            return;

        // The flag stops this tank's Update and FixedUpdate work until Destroy takes effect. The
        // wreck is spawned at the hull pivot's pose.
        destroyed = true;
        armor = 0;

        Transform tankPivot = transform.Find("TankPivot");
        Instantiate(destroyedTank, tankPivot.position, tankPivot.rotation);

        Destroy(gameObject);
    }
}
