/*
 * Drives a player car each physics step by setting motor torque, brakes and steering on four wheel
 * colliders, holding speed under a cap read from ThirdPersonStatus and picking gears from wheel
 * RPM. Awake and Start look up scene objects, AI cars and waypoint transforms that FixedUpdate and
 * the public queries use later. NavigateTowardsWaypoint advances a wrapped waypoint index and an
 * unwrapped passed-waypoint count, and GetPlace ranks the player by comparing that count with each
 * AI car's. SpinOut, SpeedBoost, PrepForLoop and EndOfLoop only set flags, deadlines and physics
 * settings. FixedUpdate reads these on later steps to run the timed spin, the boost and the extra
 * downforce in loops.
 */
using Boo.Lang;
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class PlayerCar_FourWheelDrive : MonoBehaviour
{
	/// <summary>
	/// When true, throttle follows the Vertical axis. When false, throttle stays at full forward
	/// unless Vertical is negative.
	/// </summary>
	public bool control = false;
	
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;

	/// <summary>
	/// Must have at least one entry, because FixedUpdate indexes it with CurrentGear every step and
	/// divides EngineTorque by the selected ratio.
	/// </summary>
	public float[] GearRatio;
	public int CurrentGear = 0;

	public float EngineTorque = 600.0f;
	public float MaxEngineRPM = 2000.0f;
	public float MinEngineRPM = 1000.0f;

	public float fuelDecreaseRate = 2;
	public AudioClip spinOutSound;
	/// <summary>
	/// Recomputed every FixedUpdate from the front wheels' average rpm times the current ratio,
	/// then read by ShiftGears in the same step.
	/// </summary>
	private float EngineRPM = 0.0f;
	/// <summary>
	/// Speed cap, reloaded from playerStatus at the start of each driving step, so halving it for
	/// reverse never builds up across steps.
	/// </summary>
	private float maxVelocity = 0.0f;
    
	public float timeBetweenBoosts = 2.0f;
	public float speedBoostForce = 500;
	/// <summary>
	/// Time.time at which the current boost ends. It stays null until SpeedBoost first runs and is
	/// compared through dynamic operators.
	/// </summary>
	private object timeToNextBoost = null;
	private bool isBoosted = false;
	private bool boostAvailable = false;

	public float distanceBetweenWayPoints = 3.0f;
	
	/// <summary>
	/// Time.time at which the current spin ends. FixedUpdate also uses it to shrink the spin
	/// rotation toward zero.
	/// </summary>
	private object spinOutTime = null;
	public float maxTimeSpinning = 0.97f;
	private bool isSpinning = false;
	/// <summary>
	/// Yaw in degrees at the moment of the spin. It is written back when the spin ends, so the car
	/// leaves the spin facing its old heading.
	/// </summary>
	private object spinStartAngle = null;
	private Vector3 spinTargetPosition;

	private ThirdPersonStatus playerStatus = null;
	private WordSpawner wordSpawner = null;
	private CustomSmoothFollow cameraFollow = null;
	private LevelStatus levelStatus = null;
	private SoundPlayers soundPlayers = null;
	private bool isPositive = true;
	private float displayTimeOut = 0.0f;
	private float wordDisplayTime = 4.0f;

	public GameObject waypointContainer;
	/// <summary>
	/// Every Transform under waypointContainer except the container itself, in
	/// GetComponentsInChildren order.
	/// </summary>
	private UnityScript.Lang.Array waypoints = null;
	private int currentWaypoint = 0;
	/// <summary>
	/// Counts consecutive NavigateTowardsWaypoint calls where the car faces more than wrongWayAngle
	/// degrees away from its waypoint. Above wrongWayThreshhold the car counts as going the wrong
	/// way.
	/// </summary>
	private int wrongWayCounter = 0;
	private int wrongWayAngle = 100;
	private int wrongWayThreshhold = 105;
	
	/// <summary>
	/// Running, never-wrapped count of waypoints passed, adjusted by skips and backtracks. GetPlace
	/// compares it with each AI car's count.
	/// </summary>
	private int relativeWaypoint = 0;
	private UnityScript.Lang.Array AICars = null;
	private int numPoints = 0;

	//Sounds
	public AudioClip speedBoostSound;
    /// <summary>
    /// Seconds without steering input. Starting at 10 means the first idle clip can play about 10
    /// seconds after the level starts.
    /// </summary>
    private float idleTimer = 10.0f;
	public AudioClip[] idleSound;

	/// <summary>
	/// Set while inside a trigger tagged AICar or Wall. During a spin it stops the car from turning
	/// and drifting.
	/// </summary>
	private bool onWall = false;
	private string currentAnim = "idle";
	private bool willGoIntoLoop = false;
	/// <summary>
	/// Sign of the front-left wheel rpm, so +1 or -1 (Mathf.Sign gives 1 for zero). It halves the
	/// speed cap in reverse and sets which way a spin slides.
	/// </summary>
	public int travelDirection = 0;
	
	/// <summary>
	/// Finds one instance of each helper. Start and FixedUpdate use them without null checks, so
	/// each must exist in the scene.
	/// </summary>
	public void Awake()
	{
		playerStatus = (ThirdPersonStatus)(UnityEngine.Object.FindObjectOfType(typeof(ThirdPersonStatus)));
		wordSpawner = (WordSpawner)(UnityEngine.Object.FindObjectOfType(typeof(WordSpawner)));
		cameraFollow = (CustomSmoothFollow)(UnityEngine.Object.FindObjectOfType(typeof(CustomSmoothFollow)));
		levelStatus = (LevelStatus)(UnityEngine.Object.FindObjectOfType(typeof(LevelStatus)));
		soundPlayers = (SoundPlayers)(UnityEngine.Object.FindObjectOfType(typeof(SoundPlayers)));
		
	}
	
	/// <summary>
	/// Lowering the centre of mass to y = 0.05 makes the body harder to tip. AICars is filled
	/// before anything calls AddWordBall or GetPlace, and waypoints are only gathered when a
	/// container is assigned.
	/// </summary>
	public void Start()
	{
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = 0.05f;
		rigidbody.centerOfMass = centerOfMass;
		maxVelocity = playerStatus.GetAverageSpeed();
		AICars = new UnityScript.Lang.Array();
		UnityScript.Lang.Array foundCars = UnityEngine.Object.FindObjectsOfType(typeof(AICar_Script));
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(foundCars);
		while (enumerator.MoveNext())
		{
			AICar_Script aiCar = (AICar_Script)(Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof(AICar_Script)));
			// Writing at index length appends to the end of the array.
			AICars[AICars.length] = aiCar;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, aiCar);
		}
		if ((bool)waypointContainer)
		{
			GetWaypoints();
		}
	}
	
	/// <summary>
	/// Each gizmo draw also sets the centre of mass y to 0.01, then draws a 0.1-radius sphere at
	/// that world point.
	/// </summary>
	public void OnDrawGizmos()
	{
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = 0.01f;
		rigidbody.centerOfMass = centerOfMass;
		Gizmos.DrawSphere(transform.TransformPoint(rigidbody.centerOfMass), 0.1f);
	}
	
	/// <summary>
	/// The order matters: idle voice, game-over braking, then for a non-kinematic body the boost
	/// camera, drag, RPM, gear shift and waypoint tracking, and finally either the spin or normal
	/// driving.
	/// </summary>
	public void FixedUpdate()
	{
		travelDirection = (int)Mathf.Sign(FrontLeftWheel.rpm);
		if (levelStatus.isStarted && !rigidbody.isKinematic)
		{
			// The timer climbs by deltaTime until it passes 20. The next step plays a random idle
			// clip, unless the speech player is busy, and resets the timer. Any steering input
			// also resets it.
			if (idleTimer > 20)
			{
				print("IDLE!!");
				idleTimer = 0;
				if (!SoundPlayers.speachPlayer.isPlaying)
				{
					SoundPlayers.speachPlayer.PlayOneShot(idleSound[UnityEngine.Random.Range(0, idleSound.Length)]);
				}
			}
			else if (idleTimer < 20)
			{
				idleTimer += Time.deltaTime;
			}
			if (Input.GetAxis("Horizontal") != 0)
			{
				idleTimer = 0;
			}
		}
		
		if (playerStatus.IsGameOver())
		{
			// On game over every wheel brakes at 150 and mass rises to 10, so the car stops and is
			// hard to push.
			FrontLeftWheel.brakeTorque = 150;
			FrontRightWheel.brakeTorque = 150;
			BackLeftWheel.brakeTorque = 150;
			BackRightWheel.brakeTorque = 150;
			rigidbody.mass = 10;
		}
		else if(rigidbody.isKinematic == false)
		{	
			maxVelocity = playerStatus.GetAverageSpeed();
			if (isBoosted)
			{
				// While boosted, the field of view eases toward 80 and a small forward force adds
				// on each step. After the deadline it eases back to 60 at half that rate.
				cameraFollow.camera.fieldOfView = Mathf.Lerp(cameraFollow.camera.fieldOfView, 80, Time.deltaTime * 2);
				rigidbody.AddRelativeForce(Vector3.forward * 35);
				
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Time.time, timeToNextBoost)))
				{
					isBoosted = false;
				}
			}
			else if(cameraFollow.camera.fieldOfView != 60)
			{
				cameraFollow.camera.fieldOfView = Mathf.Lerp(cameraFollow.camera.fieldOfView, 60, Time.deltaTime);
			}
			
			// Drag grows with speed: 15 m/s gives drag 1 and 30 m/s gives drag 2.
			rigidbody.drag = rigidbody.velocity.magnitude / 15;
			// Example: front wheels at 300 and 340 rpm with ratio 4 give (320) * 4 = 1280.
			EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 * GearRatio[CurrentGear];
			ShiftGears();
			if ((bool)waypointContainer)
			{
				NavigateTowardsWaypoint();
			}
			// During a spin, mass 10 resists pushes. When the deadline passes, mass returns to 1,
			// car audio resumes, yaw spin is cleared and the heading is set back to
			// spinStartAngle.
			if (isSpinning)
			{
				rigidbody.mass = 10;
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Time.time, spinOutTime)))
				{
					rigidbody.mass = 1;
					SoundPlayers.carPlayer.Play();
					isSpinning = false;
					Vector3 angularVelocity = rigidbody.angularVelocity;
					angularVelocity.y = 0;
					rigidbody.angularVelocity = angularVelocity;
					Vector3 eulerAngles = transform.eulerAngles;
					eulerAngles.y = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(spinStartAngle);
					transform.eulerAngles = eulerAngles;
				}
				// Calls ForceWheelSlip on every WheelAlignment_Script under the car, on each spin
				// step.
				object componentsInChildren = GetComponentsInChildren(typeof(WheelAlignment_Script));
				for (int i = 0; Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", i, Boo.Lang.Runtime.RuntimeServices.GetProperty(componentsInChildren, "length"))); i++)
				{
					UnityScript.Lang.UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.GetSlice(componentsInChildren, string.Empty, new object[] { i }), "ForceWheelSlip", new object[0], typeof(MonoBehaviour));
				}
				// Each step turns by deltaTime * spinRate * (time left), so the turn speed falls
				// linearly to zero. Integrated over maxTimeSpinning this gives spinRate * T² / 2 =
				// 720 degrees. With T = 0.97, spinRate is 1440 / 0.9409, about 1530.
				float spinTurns = 2f;
				float spinAngle = spinTurns * 360f;
				float spinRate = 2 * spinAngle / (maxTimeSpinning * maxTimeSpinning);
				
				if(!onWall)
				{
					transform.Rotate(Vector3.up * Time.deltaTime * spinRate * Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", spinOutTime, Time.time)));	
				}

				// Horizontal velocity is zeroed so physics does not move the car. Position instead
				// eases toward spinTargetPosition unless the car is touching a wall or car
				// trigger.
				Vector3 velocity = rigidbody.velocity;
				velocity.x = 0;
				rigidbody.velocity = velocity;
				velocity = rigidbody.velocity;
				velocity.z = 0;
				rigidbody.velocity = velocity;
				if(!onWall)
				{
					float newX = Mathf.Lerp(transform.position.x, spinTargetPosition.x, Time.deltaTime * 2);
					Vector3 position = transform.position;
					position.x = newX;
					transform.position = position;
					float newZ = Mathf.Lerp(transform.position.z, spinTargetPosition.z, Time.deltaTime * 2);
					position = transform.position;
					position.z = newZ;
					transform.position = position;
				}
			}
			else
			{
				WheelHit wheelHit = default(WheelHit);
				WheelHit wheelHit2 = default(WheelHit);
				WheelHit wheelHit3 = default(WheelHit);
				WheelHit wheelHit4 = default(WheelHit);
				// The && chain stops at the first wheel with no hit, so all four hits are filled
				// only when every wheel touches ground. Downforce is then skipped if any of them
				// rests on a Wall collider.
				if (FrontLeftWheel.GetGroundHit(out wheelHit) && FrontRightWheel.GetGroundHit(out wheelHit2) && BackLeftWheel.GetGroundHit(out wheelHit3) && BackRightWheel.GetGroundHit(out wheelHit4))
				{
					
					if(!wheelHit.collider.CompareTag("Wall") && !wheelHit2.collider.CompareTag("Wall") && !wheelHit3.collider.CompareTag("Wall") && !wheelHit4.collider.CompareTag("Wall") )
					{
						rigidbody.AddRelativeForce(Vector3.up * -100);
					}
					// Before the level starts, a car that has landed on all four wheels freezes as
					// kinematic and disables this script. FixedUpdate then stops running until it
					// is enabled again, and the return skips steering for this step.
					if (!levelStatus.isStarted)
					{
						rigidbody.isKinematic = true;
						this.enabled = false;
						return;
					}

				}
				else if (FrontLeftWheel.isGrounded || FrontRightWheel.isGrounded || BackLeftWheel.isGrounded || BackRightWheel.isGrounded)
				{
					rigidbody.AddForce(Vector3.up * -50);
					if (willGoIntoLoop)
					{
						rigidbody.AddRelativeForce((Vector3.up * -150));
					}
					rigidbody.AddRelativeForce(Vector3.up * -10);
				}
				else
				{
					if(willGoIntoLoop)
					{
						rigidbody.AddRelativeForce((Vector3.up * -150));
					}
					rigidbody.AddForce(Vector3.up * -5);
				}
				if(travelDirection < 0)
				{
					// Reverse is capped at half the normal speed.
					maxVelocity /= 2;	
				}
				// Below the cap, torque per wheel is EngineTorque / ratio * throttle, for example
				// 600 / 2 * 1 = 300. Pulling back gives -0.5 throttle unless boosted, overriding
				// the axis value.
				if (rigidbody.velocity.magnitude < maxVelocity)
				{
					float throttle = 1f;
					if (control)
					{
						throttle = Input.GetAxis("Vertical");
					}
					if (Input.GetAxis("Vertical") < 0 && !isBoosted)
					{
						throttle = 0.5f * -1;
					}
					FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * throttle;
					FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * throttle;
					BackLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * throttle;
					BackRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * throttle;
					// Brakes hold at 50 only when the player controls the throttle and leaves it
					// at exactly zero. Otherwise brakes are released.
					if (control && throttle == 0f)
					{
					FrontLeftWheel.brakeTorque = 50;
					FrontRightWheel.brakeTorque = 50;
					BackLeftWheel.brakeTorque = 50;
					BackRightWheel.brakeTorque = 50;
					}
					else
					{
					FrontLeftWheel.brakeTorque = 0;
					FrontRightWheel.brakeTorque = 0;
					BackLeftWheel.brakeTorque = 0;
					BackRightWheel.brakeTorque = 0;
					}
				}
				else
				{
					// At or above the cap, motor torque is cut, and brake torque keeps whatever
					// value it last had.
					FrontLeftWheel.motorTorque = 0;
					FrontRightWheel.motorTorque = 0;
					BackLeftWheel.motorTorque = 0;
					BackRightWheel.motorTorque = 0;
				}
				// Speed is clamped to at least 1 so the divisions stay bounded. Example at 10 m/s:
				// full input asks for 160 / 10 = 16 degrees, and the limit 210 / 17 ≈ 12.35 clamps
				// it. At 1 m/s the limit is 26.25.
				float magnitude = rigidbody.velocity.magnitude;
				if (magnitude < 1f)
				{
					magnitude = 1f;
				}
				float maxSteer = 160f / magnitude;
				float steerLimit = 210 / (magnitude + 7);
				float steerAngle = maxSteer * Input.GetAxis("Horizontal");
				if (steerAngle > steerLimit)
				{
					steerAngle = steerLimit;
				}
				if (steerAngle < 1f * -1 * steerLimit)
				{
					steerAngle = 1f * -1 * steerLimit;
				}
				FrontLeftWheel.steerAngle = steerAngle;
				FrontRightWheel.steerAngle = steerAngle;
				BackRightWheel.steerAngle = 0;
				BackLeftWheel.steerAngle = 0;
				// Clearing pitch and roll spin leaves yaw as the only rotation the body keeps
				// between steps.
				Vector3 angularVelocity = rigidbody.angularVelocity;
				angularVelocity.x = 0;
				rigidbody.angularVelocity = angularVelocity;
				angularVelocity = rigidbody.angularVelocity;
				angularVelocity.z = 0;
				rigidbody.angularVelocity = angularVelocity;
			}
		}
	}
	/// <summary>
	/// Uses GetComponentsInChildren, so grandchildren are included too, and route order follows the
	/// hierarchy.
	/// </summary>
	public void GetWaypoints()
	{
		UnityScript.Lang.Array componentsInChildren = (UnityScript.Lang.Array)(waypointContainer.GetComponentsInChildren(typeof(Transform)));
		waypoints = new UnityScript.Lang.Array();
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(componentsInChildren);
		while (enumerator.MoveNext())
		{
			Transform waypoint = (Transform)(enumerator.Current);
			if (waypoint != waypointContainer.transform)
			{
				waypoints[waypoints.length] = waypoint;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, waypoint);
			}
		}
	}
	public bool IsBoostAvailable()
	{
		return boostAvailable;
	}
	
	public bool IsDisplayWordPositive()
	{
		return isPositive;
	}
	
	/// <summary>
	/// Sets the positive flag, reports the word to LevelStatus, calls AlterSpeed(true) by name on
	/// every AI car, and adds one point.
	/// </summary>
	public void AddWordBall(string str)
	{
		isPositive = true;
		displayTimeOut = Time.time + wordDisplayTime;
		levelStatus.CollectWord(str);
		for (int i = 0; i < AICars.length; i++)
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(AICars[i], "AlterSpeed", new object[] { isPositive }, typeof(MonoBehaviour));
		}
		numPoints++;
	}
	
	public int NumPoints()
	{
		return numPoints;
	}
	
	/// <summary>
	/// val may be negative. SpinOut later clamps a negative total to zero.
	/// </summary>
	public void IncreasePoints(int val)
	{
		numPoints += val;
	}
	public bool IsSpinning()
	{
		return isSpinning;
	}
	
	/// <summary>
	/// Does nothing after game over. The slide target lies ahead along the car's facing by speed /
	/// 1.5, for example 15 m/s gives 10 units, or behind when reversing. The car audio pauses until
	/// FixedUpdate ends the spin.
	/// </summary>
	public void SpinOut(string str)
	{
		if (playerStatus.IsGameOver())
		{
			return;
		}
		if(numPoints < 0)
		{
			numPoints = 0;	
		}
		levelStatus.SpinOutOnWord(str);
		spinOutTime = Time.time + maxTimeSpinning;
		spinTargetPosition = transform.position + (transform.forward * (rigidbody.velocity.magnitude / 1.5f)) * travelDirection;
		cameraFollow.CharacterSpinning(transform.eulerAngles.y);
		spinStartAngle = transform.eulerAngles.y;
		rigidbody.AddRelativeTorque(Vector3.up * 30);
		isSpinning = true;
		SoundPlayers.carPlayer.Pause();

	}
	
	/// <summary>
	/// Does nothing after game over. The force here is applied once, then FixedUpdate adds a
	/// smaller push each step until Time.time passes the deadline.
	/// </summary>
	public void SpeedBoost()
	{
		if (playerStatus.IsGameOver())
		{
			return;
		}
		levelStatus.UseSpeedBoost();
		SoundPlayers.carPlayer.PlayOneShot(speedBoostSound);
		rigidbody.AddRelativeForce(Vector3.forward * speedBoostForce);
		timeToNextBoost = Time.time + timeBetweenBoosts;
		isBoosted = true;
		boostAvailable = false;
	}
	public float GetSpeed()
	{
		return rigidbody.velocity.magnitude;
	}
	public bool IsBoosted()
	{
		return isBoosted;
	}
	/// <summary>
	/// Goes negative once the boost deadline has passed.
	/// </summary>
	public float BoostTimeRemaining()
	{
		return Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", timeToNextBoost, Time.time));
	}
	
	/// <summary>
	/// Draws debug rays along the contact normals, only when the other object has a rigidbody.
	/// </summary>
	public void OnCollisionEnter(Collision collision)
	{
		if ((bool)collision.rigidbody)
		{
			foreach (ContactPoint contactPoint in collision.contacts)
			{
				Debug.DrawRay(contactPoint.point, contactPoint.normal, Color.white);
			}
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
	    	if(other.gameObject.CompareTag("AICar") || other.gameObject.CompareTag("Wall"))
	    	{
				onWall = true;	
	    	}
	}
		
	public void OnTriggerExit(Collider other)
	{
		if(other.gameObject.CompareTag("AICar") || other.gameObject.CompareTag("Wall"))
		{
			onWall = false;
		}
	}
	
	/// <summary>
	/// relative puts the waypoint at the car's own height in local space, so distance checks ignore
	/// height, while the wrong-way angle uses the full 3D direction.
	/// </summary>
	public void NavigateTowardsWaypoint()
	{
	    	Vector3 relative = transform.InverseTransformPoint(new Vector3(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(waypoints[currentWaypoint], "position"), "x")), transform.position.y, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(waypoints[currentWaypoint], "position"), "z"))));
		object toWaypoint = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", Boo.Lang.Runtime.RuntimeServices.GetProperty(waypoints[currentWaypoint], "position"), transform.position);
		float angle = Vector3.Angle(transform.forward, (Vector3)toWaypoint);
		// When facing away, it looks up to five waypoints ahead, wrapping at the end. The first
		// one within 20 units becomes the one just passed. Example: current 7 with waypoint 9 near
		// at lookAhead 1 gives current 10 and count +3, for waypoints 7, 8 and 9.
		if (angle > wrongWayAngle)
		{
			int nextWaypoint = currentWaypoint;
			int lookAhead = 0;
			while (lookAhead < 5)
			{
				nextWaypoint++;
				if (nextWaypoint >= waypoints.length)
				{
					nextWaypoint = 0;
				}
				Vector3 nextRelative = transform.InverseTransformPoint(new Vector3(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(waypoints[nextWaypoint], "position"), "x")), transform.position.y, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(waypoints[nextWaypoint], "position"), "z"))));
				if (nextRelative.magnitude < 20)
				{
                            		currentWaypoint = nextWaypoint + 1;
					relativeWaypoint += lookAhead + 2;
					if (currentWaypoint >= waypoints.length)
					{
						currentWaypoint = 0;
					}
					break;
				}
				lookAhead++;
			}
			wrongWayCounter++;
		}
		else
		{
			// After a long wrong-way stretch, once the car faces correctly it looks back up to
			// five waypoints. It resumes just after the first one within six spacings and
			// subtracts lookBack from the count.
			if (wrongWayCounter > wrongWayThreshhold)
			{
				int previousWaypoint = currentWaypoint;
				int lookBack = 0;
				while (lookBack < 5)
				{
					previousWaypoint--;
					if (previousWaypoint < 0)
					{
						previousWaypoint = waypoints.length - 1;
					}
					Vector3 previousRelative = transform.InverseTransformPoint(new Vector3(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(waypoints[previousWaypoint], "position"), "x")), transform.position.y, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(waypoints[previousWaypoint], "position"), "z"))));
					if (previousRelative.magnitude < distanceBetweenWayPoints * 6)
					{
                            			currentWaypoint = previousWaypoint + 1;
                            			relativeWaypoint -= lookBack;
						if (currentWaypoint >= waypoints.length)
						{
							currentWaypoint = 0;
						}
						break;
					}
					lookBack++;
				}
			}
			wrongWayCounter = 0;
			// Normal progress: reaching within distanceBetweenWayPoints moves to the next index,
			// wrapping to 0, and adds one to the count.
			if (relative.magnitude < distanceBetweenWayPoints)
			{
				currentWaypoint++;
				relativeWaypoint++;
				if (currentWaypoint >= waypoints.length)
				{
					currentWaypoint = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Starts at 1 and adds one for each AI car with a higher passed count, or an equal count and a
	/// shorter distance to its waypoint. Example: player at 10 and AI counts 12, 10, 10, with one
	/// tied car closer, gives place 3. Without waypoints it returns 1.
	/// </summary>
	public int GetPlace()
	{
		int place = 1;
		int playerWaypoint = relativeWaypoint;
		if (waypoints != null)
		{
			Vector3 relative = transform.InverseTransformPoint(new Vector3(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(waypoints[currentWaypoint], "position"), "x")), transform.position.y, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(waypoints[currentWaypoint], "position"), "z"))));
            if (AICars != null)
            {
                for (int i = 0; i < AICars.length; i++)
                {
                    object aiWaypoint = UnityScript.Lang.UnityRuntimeServices.Invoke(AICars[i], "GetRelativeWayPoint", new object[0], typeof(MonoBehaviour));
                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", aiWaypoint, playerWaypoint)))
                    {
                        place++;
                    }
                    else if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(aiWaypoint, playerWaypoint) && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", Boo.Lang.Runtime.RuntimeServices.Invoke(AICars[i], "GetDistanceToWayPoint", new object[0]), relative.magnitude)))
                    {
                        place++;
                    }
                }
            }
		}
		return place;
	}
	
	/// <summary>
	/// Becomes true after more than 105 consecutive facing-away steps, about 2.1 seconds at a 0.02
	/// s fixed step.
	/// </summary>
	public bool IsGoingWrongWay()
	{
		return wrongWayCounter > wrongWayThreshhold;
	}
	
	public int GetWayPoint()
	{
		return currentWaypoint;
	}
	
	/// <summary>
	/// Falls back to lap 1 when no ThirdPersonStatus was found.
	/// </summary>
	public int GetCurrentLap()
	{
		if ((bool)playerStatus)
		{
			return playerStatus.GetCurrentLap();
		}
		return 1;
	}

	/// <summary>
	/// At or over max RPM, it picks the lowest-index gear whose front-left rpm times ratio falls
	/// below max. At or under min, it picks the highest-index gear above min, and keeps the current
	/// gear if none fits. Both tests read the EngineRPM computed before this call. Example: ratios
	/// [4, 3, 2], rpm 600, gear 0: 2400 ≥ 2000, and index 1 gives 1800, so gear 1.
	/// </summary>
	public void ShiftGears()
	{
		int gear;
		if (EngineRPM >= MaxEngineRPM)
		{
			gear = CurrentGear;
			for (int i = 0; i < GearRatio.Length; i++)
			{
				if (FrontLeftWheel.rpm * GearRatio[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(GearRatio, i)] < MaxEngineRPM)
				{
					gear = i;
					break;
				}
			}
			CurrentGear = gear;
		}
		if (EngineRPM <= MinEngineRPM)
		{
			gear = CurrentGear;
			for (int i = GearRatio.Length - 1; i >= 0; i--)
			{
				if (FrontLeftWheel.rpm * GearRatio[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(GearRatio, i)] > MinEngineRPM)
				{
					gear = i;
					break;
				}
			}
			CurrentGear = gear;
		}
	}

	/// <summary>
	/// Must be run as a coroutine. It starts the lightning on the object named source, waits 1.5
	/// seconds, then stops it.
	/// </summary>
	public IEnumerator ShowLightning()
	{
		UnityScript.Lang.UnityRuntimeServices.Invoke(GameObject.Find("source").GetComponent(typeof(lightning)), "StartLightning", new object[0], typeof(MonoBehaviour));
		yield return new UnityEngine.WaitForSeconds(1.5f);
		UnityScript.Lang.UnityRuntimeServices.Invoke(GameObject.Find("source").GetComponent(typeof(lightning)), "StopLightning", new object[0], typeof(MonoBehaviour));
		yield break;
	}
	
	/// <summary>
	/// Turns gravity off and turns on the extra relative downforce in FixedUpdate, and locks the
	/// camera. EndOfLoop must follow to restore gravity and the camera.
	/// </summary>
	public void PrepForLoop()
	{
		willGoIntoLoop = true;
		rigidbody.useGravity = false;
		cameraFollow.LockCam();
	}
	public void EndOfLoop()
	{
		willGoIntoLoop = false;
		rigidbody.useGravity = true;
		cameraFollow.UnLockCam();
	}
}
