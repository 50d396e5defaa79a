/*
 * Each frame, turns this object to face the object tagged MainCamera, which Awake looks up once,
 * then zeroes the x and z components of the rotation quaternion.
 */
using UnityEngine;
using System;


[Serializable]
  public class FaceCam : MonoBehaviour
{
	GameObject lookAtTarget;
	
	public void Awake()
	{
		lookAtTarget = UnityEngine.GameObject.FindWithTag("MainCamera");
	}

	public void Update () 
	{
		transform.LookAt(lookAtTarget.transform);
		Quaternion rotation = transform.rotation;
		rotation.x = 0;
		transform.rotation = rotation;
		rotation = transform.rotation;
		rotation.z = 0;
		transform.rotation = rotation;
	}
	
	public void Main()
	{
	}
}
