/*
 * Dresses the scene's player car in the parts of a car prefab chosen by a shared game setting.
 * Awake turns GameState.car into an index into cars, spawns that prefab and sizes two parallel
 * part arrays. Start then finds each scene part and its prefab counterpart by hierarchy path, in
 * the same slot of each array. It copies their transforms, meshes, materials and wheel collider
 * settings, moves the prefab's body across and copies collider and camera values. It also rebuilds
 * the car's Animation from the prefab's clips when the prefab has one, and finally destroys the
 * spawned prefab. Start depends on temp and both arrays, which only Awake sets up.
 */
using System;
using UnityScript.Lang;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class PlayerSpawn : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] cars;

	public int choice;

	public UnityEngine.GameObject[] currentStuff;

	public UnityEngine.GameObject[] newStuff;

	public UnityEngine.GameObject temp;

	public int numberOfComponents;

	public CustomSmoothFollow cameraFollow;

	public PlayerSpawn()
	{
		numberOfComponents = 12;
	}

	public virtual void Awake()
	{
		// GameState.car is read as 1-based, so a value of 3 selects cars[2]; a value of 0 gives
		// -1, which the check below sends back to 0.
		choice = GameState.car - 1;
		UnityEngine.Debug.Log(RuntimeServices.op_Addition("choice: ", choice));
		// An index outside the array, or a slot left empty in the Inspector, falls back to the
		// first car, so cars must have at least one assigned entry.
		if (!(choice >= 0 && choice <= cars.Length - 1) || !cars[RuntimeServices.NormalizeArrayIndex(cars, choice)])
		{
			choice = 0;
			UnityEngine.Debug.Log("No Car");
		}
		// The clone sits at the scene root. Start builds every prefab path from "/" plus its name,
		// which includes the "(Clone)" suffix Unity adds.
		temp = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(cars[RuntimeServices.NormalizeArrayIndex(cars, choice)]);
		// Both arrays are filled with the same slot layout: 0–3 wheel meshes, 4–6 colliders, 7–10
		// wheel colliders, 11 body. Swap pairs entries only by index, so the slots must line up.
		currentStuff = new UnityEngine.GameObject[numberOfComponents];
		newStuff = new UnityEngine.GameObject[numberOfComponents];
		cameraFollow = (CustomSmoothFollow)UnityEngine.Object.FindObjectOfType(typeof(CustomSmoothFollow));
	}

	public virtual IEnumerator Start()
	{
		// Looked up again here as well as in Awake; Start reads distance and height from it below.
		cameraFollow = (CustomSmoothFollow)UnityEngine.Object.FindObjectOfType(typeof(CustomSmoothFollow));
		// The wheel colliders in slots 7–10 are listed in a different order from the wheel meshes.
		// That is fine, because only the pairing between currentStuff and newStuff at each index
		// matters.
		currentStuff[0] = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/Car/wheels/car_g_wheel_front_left");
		currentStuff[1] = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/Car/wheels/car_g_wheel_front_right");
		currentStuff[2] = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/Car/wheels/car_g_wheel_back_left");
		currentStuff[3] = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/Car/wheels/car_g_wheel_back_right");
		newStuff[0] = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/", temp.name), "/wheels/car_g_wheel_front_left"));
		newStuff[1] = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/", temp.name), "/wheels/car_g_wheel_front_right"));
		newStuff[2] = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/", temp.name), "/wheels/car_g_wheel_back_left"));
		newStuff[3] = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/", temp.name), "/wheels/car_g_wheel_back_right"));
		currentStuff[4] = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/Car/colliders/collider1");
		currentStuff[5] = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/Car/colliders/collider2");
		currentStuff[6] = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/Car/colliders/collider3");
		newStuff[4] = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/", temp.name), "/colliders/collider1"));
		newStuff[5] = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/", temp.name), "/colliders/collider2"));
		newStuff[6] = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/", temp.name), "/colliders/collider3"));
		currentStuff[7] = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/Car/wheelColliders/Front_Wheel_Right_Col");
		currentStuff[8] = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/Car/wheelColliders/Back_Wheel_Left_Col");
		currentStuff[9] = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/Car/wheelColliders/Back_Wheel_Right_Col");
		currentStuff[10] = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/Car/wheelColliders/Front_Wheel_Left_Col");
		newStuff[7] = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/", temp.name), "/wheelColliders/Front_Wheel_Right_Col"));
		newStuff[8] = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/", temp.name), "/wheelColliders/Back_Wheel_Left_Col"));
		newStuff[9] = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/", temp.name), "/wheelColliders/Back_Wheel_Right_Col"));
		newStuff[10] = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/", temp.name), "/wheelColliders/Front_Wheel_Left_Col"));
		currentStuff[11] = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/Car/body");
		newStuff[11] = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/", temp.name), "/body"));
		// The body is moved, not copied. Setting the parent keeps the world pose, so the prefab's
		// local position and rotation are saved first and restored under the scene car's parent.
		// The old body is then destroyed. Because it leaves the clone, the new body survives
		// Destroy(temp) at the end.
		UnityEngine.Vector3 savedPos = newStuff[11].transform.localPosition;
		UnityEngine.Quaternion savedRot = newStuff[11].transform.localRotation;
		newStuff[11].transform.parent = currentStuff[11].transform.parent;
		newStuff[11].transform.localPosition = savedPos;
		newStuff[11].transform.localRotation = savedRot;
		UnityEngine.Object.Destroy(currentStuff[11]);
		UnityEngine.GameObject currentLookat = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/cameraLookAt");
		UnityEngine.GameObject newLookat = UnityEngine.GameObject.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition("/", temp.name), "/cameraLookAt"));
		{
			// The loop stops at index 10 because the body in slot 11 has already been replaced
			// above.
			for (int i = 0; i < numberOfComponents - 1; i++)
			{
				Swap(currentStuff[RuntimeServices.NormalizeArrayIndex(currentStuff, i)], newStuff[RuntimeServices.NormalizeArrayIndex(newStuff, i)]);
			}
		}
		// The capsule collider on this object takes radius, height and center from the capsule
		// collider on the prefab root.
		RuntimeServices.SetProperty(GetComponent(typeof(UnityEngine.CapsuleCollider)), "radius", RuntimeServices.GetProperty(temp.GetComponent(typeof(UnityEngine.CapsuleCollider)), "radius"));
		RuntimeServices.SetProperty(GetComponent(typeof(UnityEngine.CapsuleCollider)), "height", RuntimeServices.GetProperty(temp.GetComponent(typeof(UnityEngine.CapsuleCollider)), "height"));
		RuntimeServices.SetProperty(GetComponent(typeof(UnityEngine.CapsuleCollider)), "center", RuntimeServices.GetProperty(temp.GetComponent(typeof(UnityEngine.CapsuleCollider)), "center"));
		// The prefab's cameraLookAt carries camera settings. Its local position places the scene
		// look-at point, and its localScale x and y become the follow distance and height, so a
		// scale of (6, 2, 1) gives distance 6 and height 2.
		currentLookat.transform.localPosition = newLookat.transform.localPosition;
		cameraFollow.distance = newLookat.transform.localScale.x;
		cameraFollow.height = newLookat.transform.localScale.y;
		// Animation is rebuilt only when the prefab root has an Animation; otherwise the scene car
		// keeps whatever it had.
		if (RuntimeServices.ToBool(temp.GetComponent(typeof(UnityEngine.Animation))))
		{
			if (RuntimeServices.ToBool(gameObject.GetComponentInChildren(typeof(UnityEngine.Animation))))
			{
				UnityEngine.Object.Destroy(gameObject.GetComponentInChildren(typeof(UnityEngine.Animation)));
			}
			// The new component goes on the scene Car object. The one-second wait lets the
			// deferred Destroy above finish, so that GetComponentInChildren later finds this
			// component and not the removed one.
			object animationParent = UnityEngine.GameObject.Find("/AllLevelItems/playerControlledCar/Car").AddComponent(typeof(UnityEngine.Animation));
			yield return new UnityEngine.WaitForSeconds((float)1);
			// The default clip is installed first under its own name. The loop then adds any other
			// prefab state not yet present and puts every state on layer 3.
			RuntimeServices.SetProperty(animationParent, "clip", temp.animation.clip);
			UnityScript.Lang.UnityRuntimeServices.Invoke(animationParent, "AddClip", new object[] { temp.animation.clip, temp.animation.clip.name }, typeof(UnityEngine.MonoBehaviour));
			IEnumerator stateEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(temp.animation);
			while (stateEnumerator.MoveNext())
			{
				UnityEngine.AnimationState state = (UnityEngine.AnimationState)RuntimeServices.Coerce(stateEnumerator.Current, typeof(UnityEngine.AnimationState));
				{
					if (!RuntimeServices.ToBool(RuntimeServices.GetSlice(animationParent, string.Empty, new object[] { state.name })))
					{
						UnityScript.Lang.UnityRuntimeServices.Invoke(animationParent, "AddClip", new object[] { temp.animation[state.name].clip, state.name }, typeof(UnityEngine.MonoBehaviour));
						UnityScript.Lang.UnityRuntimeServices.Update(stateEnumerator, state);
					}
					RuntimeServices.SetProperty(RuntimeServices.GetSlice(animationParent, string.Empty, new object[] { state.name }), "layer", 3);
					UnityScript.Lang.UnityRuntimeServices.Update(stateEnumerator, state);
				}
			}
			// The four driving states, when present, are moved down to layer 2, overriding the
			// layer 3 set in the loop.
			if (RuntimeServices.ToBool(RuntimeServices.GetSlice(animationParent, string.Empty, new object[] { "left" })))
			{
				RuntimeServices.SetProperty(RuntimeServices.GetSlice(animationParent, string.Empty, new object[] { "left" }), "layer", 2);
			}
			if (RuntimeServices.ToBool(RuntimeServices.GetSlice(animationParent, string.Empty, new object[] { "right" })))
			{
				RuntimeServices.SetProperty(RuntimeServices.GetSlice(animationParent, string.Empty, new object[] { "right" }), "layer", 2);
			}
			if (RuntimeServices.ToBool(RuntimeServices.GetSlice(animationParent, string.Empty, new object[] { "straight" })))
			{
				RuntimeServices.SetProperty(RuntimeServices.GetSlice(animationParent, string.Empty, new object[] { "straight" }), "layer", 2);
			}
			if (RuntimeServices.ToBool(RuntimeServices.GetSlice(animationParent, string.Empty, new object[] { "idle" })))
			{
				RuntimeServices.SetProperty(RuntimeServices.GetSlice(animationParent, string.Empty, new object[] { "idle" }), "layer", 2);
			}
			// StopSameLayer means starting "idle" stops only other layer 2 states. If the default
			// clip has another name, it is started as well on its own layer.
			UnityScript.Lang.UnityRuntimeServices.Invoke(gameObject.GetComponentInChildren(typeof(UnityEngine.Animation)), "Play", new object[] { "idle", UnityEngine.PlayMode.StopSameLayer }, typeof(UnityEngine.MonoBehaviour));
			if (!RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(RuntimeServices.GetProperty(gameObject.GetComponentInChildren(typeof(UnityEngine.Animation)), "clip"), "name"), "idle"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(gameObject.GetComponentInChildren(typeof(UnityEngine.Animation)), "Play", new object[] { UnityEngine.PlayMode.StopSameLayer }, typeof(UnityEngine.MonoBehaviour));
			}
		}
		// All values have been copied off the clone by this point, and the body has been
		// reparented out of it, so only the unused prefab parts are destroyed.
		UnityEngine.Object.Destroy(temp);
		yield break;
	}

	/// <summary>
	/// Copies the local transform of newObj onto currentObj, along with its mesh, material and
	/// wheel collider center and radius. The mesh and wheel collider steps run only when currentObj
	/// has that component and read the same component from newObj. The material is copied only when
	/// both objects have a renderer.
	/// </summary>
	public virtual void Swap(UnityEngine.GameObject currentObj, UnityEngine.GameObject newObj)
	{
		currentObj.transform.localPosition = newObj.transform.localPosition;
		currentObj.transform.localRotation = newObj.transform.localRotation;
		currentObj.transform.localScale = newObj.transform.localScale;
		if (RuntimeServices.ToBool(currentObj.transform.GetComponent(typeof(UnityEngine.MeshFilter))))
		{
			RuntimeServices.SetProperty(currentObj.transform.GetComponent(typeof(UnityEngine.MeshFilter)), "mesh", RuntimeServices.GetProperty(newObj.transform.GetComponent(typeof(UnityEngine.MeshFilter)), "mesh"));
		}
		if (currentObj.renderer && newObj.renderer)
		{
			currentObj.renderer.material = newObj.renderer.material;
		}
		if (RuntimeServices.ToBool(currentObj.transform.GetComponent(typeof(UnityEngine.WheelCollider))))
		{
			RuntimeServices.SetProperty(currentObj.transform.GetComponent(typeof(UnityEngine.WheelCollider)), "center", RuntimeServices.GetProperty(newObj.transform.GetComponent(typeof(UnityEngine.WheelCollider)), "center"));
			RuntimeServices.SetProperty(currentObj.transform.GetComponent(typeof(UnityEngine.WheelCollider)), "radius", RuntimeServices.GetProperty(newObj.transform.GetComponent(typeof(UnityEngine.WheelCollider)), "radius"));
		}
	}
}
