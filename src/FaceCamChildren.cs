/*
 * Each frame, turns every descendant transform toward the MainCamera-tagged object and, while
 * straight is set, zeroes the x and z components of each child's rotation quaternion.
 */
using UnityEngine;
using System;


[Serializable]
  public class FaceCamChildren : MonoBehaviour
{
	GameObject lookAtTarget;
	UnityScript.Lang.Array children;
	public bool straight = true;
	Transform[] builtinChildren;
	
	public void Awake()
	{
		lookAtTarget = UnityEngine.GameObject.FindWithTag("MainCamera");
		// The list is taken once, here, and includes this object's own transform, which Update
		// skips; descendants added later are never turned.
		children = GetComponentsInChildren(typeof(Transform));
		builtinChildren = (Transform[])children.ToBuiltin(typeof(Transform));
	}
	
	public void Update()
	{
		foreach(Transform child in builtinChildren)
		{
			if(child != transform)
			{
				child.LookAt(lookAtTarget.transform);
				if(straight)
				{
					Quaternion rotation = child.rotation;
					rotation.x = 0;
					child.rotation = rotation;
					rotation = child.rotation;
					rotation.z = 0;
					child.rotation = rotation;
				}
			}
		}
	}
	
	public void Main()
	{
	}
}
