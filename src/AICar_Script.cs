/*
 * Drives a computer-controlled car around a chain of waypoints using four wheel colliders, and
 * keeps retuning its speed cap to stay near the player. Awake derives the velocity bounds from the
 * level's average speed and the difficulty. Start then lowers the center of mass, collects the
 * waypoint transforms and finds the player car. Each Update, after a start delay,
 * NavigateTowardsWaypoint turns the current waypoint into steer and throttle inputs,
 * ReactToPlayerPerformance nudges maxVelocity, ShiftGears picks a gear, and a short forward
 * raycast brakes for rigidbodies ahead. Lap counting needs MarkHalfWay to be called before
 * IncreaseLap, and SpinOut overrides normal driving for a short time.
 */
using UnityEngine;
using UnityScript.Lang;

//	Will control the AI cars behaviour
[System.Serializable]
public class AICar_Script : MonoBehaviour
{
    public WheelCollider FrontLeftWheel;
    
    public WheelCollider FrontRightWheel;
    
    public WheelCollider BackLeftWheel;
    
    public WheelCollider BackRightWheel;
    
    /// <summary>
    /// Update indexes this with CurrentGear every frame, so it must hold at least CurrentGear + 1
    /// entries.
    /// </summary>
    public float[] GearRatio;
    
    public int CurrentGear = 0;
    
    public float EngineTorque = 600;
    
    public float MaxEngineRPM = 3000;
    
    public float MinEngineRPM = 1000;
    
    private float EngineRPM = 0;
    
    /// <summary>
    /// Boxed Time.time stored in Awake and cast back to float in Update to work out the start
    /// delay.
    /// </summary>
    private object startTime;
    
    public float waitBeforeStart = 2;
    
    //	cars difficulty
    public float difficulty = 1;
    
    /// <summary>
    /// Radius around the current waypoint; once the car is closer than this,
    /// NavigateTowardsWaypoint advances to the next one.
    /// </summary>
    public float distanceBetweenWayPoints = 3;
    
    public bool isRacing = false;
    
    //	cars velocity is visually missleading so slower is faster
    private float maxVelocity = 7;
    
    //	cars velocity is visually missleading so slower is faster
    private float averageVelocity = 7;
    
    //	cars velocity is visually missleading so slower is faster
    private float maximumVelocity = 9.5f;
    
    //	cars velocity is visually missleading so slower is faster
    private float minimumVelocity = 3;
    
    //	cars velocity is visually missleading so slower is faster
    private float velocityIncrement = 0.5f;
    
    //	for calculating how fast the cars slow down or speed up based on player performance
    private float velocityIncrementRateOverTime = 0.00001f;
    
    /// <summary>
    /// Absolute Time.time at which a spin started by SpinOut ends.
    /// </summary>
    private float spinOutTime;
    
    public float maxTimeSpinning = 0.97f;
    
    //	used to restrict control while it is spinning
    private bool isSpinning = false;
    
    //	object waypoints are stored within this object
    public GameObject waypointContainer;
    
    /// <summary>
    /// Holds the descendant transforms of waypointContainer in hierarchy order; its length is used
    /// for wrap-around and for race position.
    /// </summary>
    private Array waypoints;
    
    //	current waypoint ai car has as a target
    public int currentWaypoint = 0;
    
    /// <summary>
    /// Ratio of sideways offset to distance, so it stays within -1 to 1; it scales both the yaw
    /// torque and the 10-degree steer angle.
    /// </summary>
    private float inputSteer = 0f;
    
    private float inputTorque = 0f;
    
    //	allows waypoint to be skipped
    private bool attemptingToSteerAround = false;
    
    /// <summary>
    /// Absolute time, one second after an obstacle is first seen, at which normal steering resumes.
    /// </summary>
    private float steerAroundStopTime;
    
    private PlayerCar_FourWheelDrive playerCar;
    
    /// <summary>
    /// Starts at 1; only IncreaseLap raises it.
    /// </summary>
    private int currentLap = 1;
    
    //	makes sure the AI car doesnt count moving away from finish zone as lap increment
    private bool halfWayMet = false;
    
    private float distanceToWayPoint = 0f;
    
    //	has the car entered finish zone
    private bool isInFinishZone = false;
    
    //	waypoint relative to player car
    private int relativeWaypoint = 0;
    
    //	used to make ai cars start and stop
    private LevelStatus levelStateMachine;
    
    //	sound players
    private SoundPlayers soundPlayers;
    
    public AudioClip collisionSound;
    
    //	lower the center of mass, get waypoints and get the player car
    public void Start()
    {
        // centerOfMass is a struct copy, so it must be written back for the lowered y to take
        // effect.
        Vector3 centerOfMass = this.rigidbody.centerOfMass;
        centerOfMass.y = 0.05f;
        this.rigidbody.centerOfMass = centerOfMass;
        this.GetWaypoints();
        // If no player car exists, playerCar stays null and ReactToPlayerPerformance does nothing.
        UnityEngine.Object[] playerCars = UnityEngine.Object.FindObjectsOfType(typeof(PlayerCar_FourWheelDrive));
        if (playerCars.Length > 0)
        {
            this.playerCar = (PlayerCar_FourWheelDrive)playerCars[0];
        }
    }
    
    //	get level machine and sound players, set the speeds from the level's average speed and the difficulty
    public void Awake()
    {
        this.levelStateMachine = (LevelStatus)UnityEngine.Object.FindObjectOfType(typeof(LevelStatus));
        float averageSpeed = this.levelStateMachine.averageSpeed;
        this.soundPlayers = (SoundPlayers)UnityEngine.Object.FindObjectOfType(typeof(SoundPlayers));
        // A car that is not racing has its difficulty halved before any bounds are derived; for
        // example, 2 becomes 1.
        if (!this.isRacing)
        {
            this.difficulty /= 2f;
        }
        // This overrides the field defaults. With averageSpeed 16 and difficulty 2 it gives
        // average 32, maximum 36, minimum 30, increment 1 and rate 0.01. With difficulty 1 the
        // increment and rate are both 0, so the car never adapts.
        this.averageVelocity = averageSpeed * this.difficulty;
        this.maxVelocity = this.averageVelocity;
        this.maximumVelocity = this.maxVelocity + this.difficulty * 2f;
        this.minimumVelocity = this.maxVelocity - this.difficulty;
        this.velocityIncrement = this.difficulty - 1f;
        this.velocityIncrementRateOverTime = this.velocityIncrement / 100f;
        this.startTime = Time.time;
    }
    
    //	react to player action and moves the ai car
    public void Update()
    {
        // Nothing at all happens for waitBeforeStart seconds after Awake, including navigation and
        // braking.
        if (Time.time < (float)this.startTime + this.waitBeforeStart)
        {
            return;
        }
        // Drag grows linearly with speed: at 15 units per second it is 1, at 30 it is 2.
        this.rigidbody.drag = this.rigidbody.velocity.magnitude / 15;
        this.NavigateTowardsWaypoint();
        if (this.isRacing)
        {
            this.ReactToPlayerPerformance();
        }
        // Averages the front wheel rpm and scales it by the current ratio; for example, 200 and
        // 220 rpm with ratio 5 give 1050.
        this.EngineRPM = (this.FrontLeftWheel.rpm + this.FrontRightWheel.rpm) / 2 * this.GearRatio[this.CurrentGear];
        this.ShiftGears();
        RaycastHit hit = default(RaycastHit);
        Vector3 position = this.transform.position;
        // The ray starts 0.25 above the pivot and reaches 1.5 units forward.
        Vector3 origin = new Vector3(position.x, position.y + 0.25f, position.z);
        Vector3 direction = this.transform.TransformDirection(Vector3.forward);
        float distance = 1.5f;
        UnityEngine.Debug.DrawRay(origin, direction * distance, Color.white);
        if (UnityEngine.Physics.Raycast(origin, direction, out hit, distance))
        {
            if (hit.rigidbody)
            {
                // Brake torque is 1000 divided by the hit distance, capped at 1000 inside one
                // unit; a hit at 1.25 gives 800, and the yaw torque is 500 times that.
                float maximumTorque = (hit.distance >= 1f) ? (1000 / hit.distance) : 1000f;
                float brakingTorque = maximumTorque * 500;
                if (this.isRacing)
                {
                    // Reads the player's vertical input axis; a negative value reverses the
                    // direction of the avoidance yaw.
                    if (Input.GetAxis("Vertical") < 0)
                    {
                        brakingTorque *= -1;
                    }
                    // Opens a one-second avoidance window only once per obstacle; while it is
                    // open, the normal steering at the end of Update is skipped.
                    if (!this.attemptingToSteerAround)
                    {
                        this.attemptingToSteerAround = true;
                        this.steerAroundStopTime = Time.time + 1;
                    }
                    // Brakes and yaw are only applied while the angular velocity magnitude is
                    // under 500.
                    if (this.rigidbody.angularVelocity.magnitude < 500)
                    {
                        this.FrontLeftWheel.brakeTorque = maximumTorque;
                        this.FrontRightWheel.brakeTorque = maximumTorque;
                        this.BackLeftWheel.brakeTorque = maximumTorque;
                        this.BackRightWheel.brakeTorque = maximumTorque;
                        this.rigidbody.AddRelativeTorque(Vector3.up * brakingTorque);
                    }
                }
                else
                {
                    // When not racing, the car only brakes and never yaws around the obstacle.
                    this.FrontLeftWheel.brakeTorque = maximumTorque;
                    this.FrontRightWheel.brakeTorque = maximumTorque;
                    this.BackLeftWheel.brakeTorque = maximumTorque;
                    this.BackRightWheel.brakeTorque = maximumTorque;
                }
            }
            else
            {
                this.FrontLeftWheel.brakeTorque = 0;
                this.FrontRightWheel.brakeTorque = 0;
                this.BackLeftWheel.brakeTorque = 0;
                this.BackRightWheel.brakeTorque = 0;
            }
        }
        else
        {
            this.FrontLeftWheel.brakeTorque = 0;
            this.FrontRightWheel.brakeTorque = 0;
            this.BackLeftWheel.brakeTorque = 0;
            this.BackRightWheel.brakeTorque = 0;
        }
        // While spinning, the car's velocity is zeroed every frame and Update returns here, so no
        // motor torque or steering is applied. On the frame the spin ends, the yaw rate is cleared
        // but the extra torque is still added once.
        if (this.isSpinning)
        {
            if (Time.time > this.spinOutTime)
            {
                this.isSpinning = false;
                Vector3 angularVelocity = this.rigidbody.angularVelocity;
                angularVelocity.y = 0;
                this.rigidbody.angularVelocity = angularVelocity;
            }
            this.rigidbody.AddRelativeTorque(Vector3.up * 10);
            this.rigidbody.velocity = Vector3.zero;
            this.rigidbody.AddRelativeForce(Vector3.up * -10);
            return;
        }
        // With all four wheels grounded, a strong downforce is added. If the level has not started
        // yet, the car becomes kinematic and disables this component, which stops further Update
        // calls.
        if (this.FrontLeftWheel.isGrounded && this.FrontRightWheel.isGrounded && this.BackLeftWheel.isGrounded && this.BackRightWheel.isGrounded)
        {
            this.rigidbody.AddRelativeForce(Vector3.up * -100);
            if (!this.levelStateMachine.isStarted)
            {
                this.rigidbody.isKinematic = true;
                this.enabled = false;
                return;
            }
        }
        else if (this.FrontLeftWheel.isGrounded || this.FrontRightWheel.isGrounded || this.BackLeftWheel.isGrounded || this.BackRightWheel.isGrounded)
        {
            // With only some wheels grounded, both a world and a local downward force are added.
            this.rigidbody.AddForce(Vector3.up * -50);
            this.rigidbody.AddRelativeForce(Vector3.up * -10);
        }
        else
        {
            // Fully airborne, only a weak world gravity boost is added.
            this.rigidbody.AddForce(Vector3.up * -5);
        }
        // Motor torque is EngineTorque divided by the gear ratio times the throttle; for example,
        // 600 / 2 * 0.5 gives 150. It is cut to zero at or above maxVelocity.
        if (this.rigidbody.velocity.magnitude < this.maxVelocity)
        {
            this.FrontLeftWheel.motorTorque = this.EngineTorque / this.GearRatio[this.CurrentGear] * this.inputTorque;
            this.FrontRightWheel.motorTorque = this.EngineTorque / this.GearRatio[this.CurrentGear] * this.inputTorque;
            this.BackLeftWheel.motorTorque = this.EngineTorque / this.GearRatio[this.CurrentGear] * this.inputTorque;
            this.BackRightWheel.motorTorque = this.EngineTorque / this.GearRatio[this.CurrentGear] * this.inputTorque;
        }
        else
        {
            this.FrontLeftWheel.motorTorque = 0;
            this.FrontRightWheel.motorTorque = 0;
            this.BackLeftWheel.motorTorque = 0;
            this.BackRightWheel.motorTorque = 0;
        }
        // When the avoidance window expires, the flag clears and Update returns, so steering
        // resumes on the next frame.
        if (this.attemptingToSteerAround)
        {
            if (Time.time > this.steerAroundStopTime)
            {
                this.attemptingToSteerAround = false;
                return;
            }
        }
        else
        {
            this.rigidbody.AddRelativeTorque(Vector3.up * this.inputSteer * 20);
            this.FrontLeftWheel.steerAngle = 10 * this.inputSteer;
            this.FrontRightWheel.steerAngle = 10 * this.inputSteer;
        }
    }
    
    /// <summary>
    /// Uses only the front-left wheel rpm to pick a gear. At or above MaxEngineRPM it takes the
    /// lowest index whose product falls below the maximum. At or below MinEngineRPM it takes the
    /// highest index whose product exceeds the minimum. If no entry fits, the gear is unchanged.
    /// </summary>
    public void ShiftGears()
    {
        int gear;
        if (!(this.EngineRPM < this.MaxEngineRPM))
        {
            gear = this.CurrentGear;
            for (int i = 0; i < this.GearRatio.Length; i = checked(i + 1))
            {
                if (this.FrontLeftWheel.rpm * this.GearRatio[i] < this.MaxEngineRPM)
                {
                    gear = i;
                    break;
                }
            }
            this.CurrentGear = gear;
        }
        if (!(this.EngineRPM > this.MinEngineRPM))
        {
            gear = this.CurrentGear;
            for (int j = checked(this.GearRatio.Length - 1); j >= 0; j = checked(j - 1))
            {
                if (this.FrontLeftWheel.rpm * this.GearRatio[j] > this.MinEngineRPM)
                {
                    gear = j;
                    break;
                }
            }
            this.CurrentGear = gear;
        }
    }
    
    //	ai cars aren't in finish zone
    public void ExitLapFinishZone()
    {
        this.isInFinishZone = false;
    }
    
    //	ai car has entered finish zone
    public void EnterLapFinishZone()
    {
        this.isInFinishZone = true;
    }
    
    public bool IsInFinishZone()
    {
        return this.isInFinishZone;
    }
    
    public int GetCurrentLap()
    {
        return this.currentLap;
    }
    
    //	a half lap has been completed
    public void MarkHalfWay()
    {
        this.halfWayMet = true;
    }
    
    //	an ai car has completed a lap by entering finish zone and going half a lap away
    public void IncreaseLap()
    {
        // Counts a lap only after MarkHalfWay, then clears the flag, so repeated entries into the
        // finish zone add nothing.
        if (this.halfWayMet)
        {
            this.currentLap = checked(this.currentLap + 1);
            this.halfWayMet = false;
        }
    }
    
    //	react to player performance by speeding up depending on how close they are to the player
    public void ReactToPlayerPerformance()
    {
        if (this.playerCar)
        {
            // Progress is the waypoint index plus lap times the waypoint count. With 20 waypoints,
            // the player on lap 2 at waypoint 5 scores 45 and the AI on lap 2 at waypoint 3 scores
            // 43, so the AI's cap rises by the rate, clamped to maximumVelocity. A tie resets it
            // to average, and being ahead lowers it toward minimumVelocity.
            int currentPlayerWayPoint = this.playerCar.GetWayPoint();
            int currentPlayerLap = this.playerCar.GetCurrentLap();
            int currentLapWayPoint = checked(currentPlayerWayPoint + currentPlayerLap * this.waypoints.length);
            int placeInRaceAIWaypoint = checked(this.currentWaypoint + this.currentLap * this.waypoints.length);
            if (placeInRaceAIWaypoint < currentLapWayPoint)
            {
                this.maxVelocity += this.velocityIncrementRateOverTime;
                if (this.maxVelocity > this.maximumVelocity)
                {
                    this.maxVelocity = this.maximumVelocity;
                    return;
                }
            }
            else if (placeInRaceAIWaypoint == currentLapWayPoint)
            {
                this.maxVelocity = this.averageVelocity;
                return;
            }
            else
            {
                this.maxVelocity -= this.velocityIncrementRateOverTime;
                if (this.maxVelocity < this.minimumVelocity)
                {
                    this.maxVelocity = this.minimumVelocity;
                    return;
                }
            }
        }
    }
    
    //	react to player level of race experience
    public void AlterSpeed(bool isPositive)
    {
        if (!this.isRacing)
        {
            return;
        }
        // A positive call lowers both maxVelocity and averageVelocity by the increment, each
        // clamped at minimumVelocity. A negative call raises only averageVelocity, by half the
        // increment, clamped at maximumVelocity.
        if (isPositive)
        {
            this.maxVelocity -= this.velocityIncrement;
            this.averageVelocity -= this.velocityIncrement;
            if (this.maxVelocity < this.minimumVelocity)
            {
                this.maxVelocity = this.minimumVelocity;
            }
            if (this.averageVelocity < this.minimumVelocity)
            {
                this.averageVelocity = this.minimumVelocity;
                return;
            }
        }
        else
        {
            this.averageVelocity += this.velocityIncrement / 2;
            if (this.averageVelocity > this.maximumVelocity)
            {
                this.averageVelocity = this.maximumVelocity;
            }
        }
    }
    
    public int GetWayPoint()
    {
        return this.currentWaypoint;
    }
    
    //	get my waypoints
    public void GetWaypoints()
    {
        // GetComponentsInChildren includes the container's own transform and all nested
        // descendants, so the container is filtered out below.
        Component[] waypointsTransform = this.waypointContainer.GetComponentsInChildren(typeof(Transform));
        this.waypoints = new Array();
        foreach (Transform waypoint in waypointsTransform)
        {
            if (waypoint != this.waypointContainer.transform)
            {
                // Writing at index length appends to the UnityScript Array.
                this.waypoints[this.waypoints.length] = waypoint;
            }
        }
    }
    
    //	spin out ai car temporarly
    public void SpinOut()
    {
        // Sets the end time and gives an initial yaw kick; Update handles the rest of the spin.
        this.spinOutTime = Time.time + this.maxTimeSpinning;
        this.isSpinning = true;
        this.rigidbody.AddRelativeTorque(Vector3.up * 100);
    }
    
    //	play collision sound of car colliding into them
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("playerCollider") || collision.collider.CompareTag("Player"))
        {
            // Plays through the static SoundPlayers.carPlayer rather than the soundPlayers field,
            // and only for colliders tagged playerCollider or Player.
            SoundPlayers.carPlayer.PlayOneShot(this.collisionSound);
        }
    }
    
    public float GetDistanceToWayPoint()
    {
        return this.distanceToWayPoint;
    }
    
    public int GetRelativeWayPoint()
    {
        return this.relativeWaypoint;
    }
    
    //	navigate the ai car around the map
    public void NavigateTowardsWaypoint()
    {
        Transform waypoint = (Transform)this.waypoints[this.currentWaypoint];
        // The waypoint is flattened to the car's own height and moved into local space, so only
        // the horizontal offset counts.
        Vector3 relative = this.transform.InverseTransformPoint(new Vector3(waypoint.position.x, this.transform.position.y, waypoint.position.z));
        // For a local offset of (3, 0, 4), steer is 0.6 and, being at least 0.5, the throttle is
        // fixed at 0.5. For (1, 0, 4), steer is about 0.24 and the throttle is about 0.97 - 0.24 =
        // 0.73.
        this.inputSteer = relative.x / relative.magnitude;
        if (Mathf.Abs(this.inputSteer) < 0.5f)
        {
            this.inputTorque = ((relative.z < 0) ? (relative.z / relative.magnitude) : (relative.z / relative.magnitude - Mathf.Abs(this.inputSteer)));
        }
        else
        {
            this.inputTorque = 0.5f;
        }
        // A waypoint behind the car gives a negative throttle, which is cut to a quarter and
        // paired with a yaw kick to turn around.
        if (this.inputTorque < 0)
        {
            this.inputTorque *= 0.25f;
            this.rigidbody.AddRelativeTorque(Vector3.up * 100);
        }
        this.distanceToWayPoint = relative.magnitude;
        // currentWaypoint wraps to 0 after the last waypoint, while relativeWaypoint keeps
        // counting without wrapping.
        if (relative.magnitude < this.distanceBetweenWayPoints)
        {
            this.currentWaypoint = checked(this.currentWaypoint + 1);
            this.relativeWaypoint = checked(this.relativeWaypoint + 1);
            if (!(this.currentWaypoint < this.waypoints.length))
            {
                this.currentWaypoint = 0;
            }
        }
    }
    
    public void Main()
    {
    }
}
