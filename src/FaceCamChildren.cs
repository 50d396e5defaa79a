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
		children = GetComponentsInChildren(typeof(Transform));
		builtinChildren = (Transform[])children.ToBuiltin(typeof(Transform));
	}
	
	public void Update()
	{
		foreach(Transform i in builtinChildren)
		{
			if(i != transform)
			{
				i.LookAt(lookAtTarget.transform);
				// With straight off, children keep full pitch and roll toward the camera.
				if(straight)
				{
					Quaternion rotation = i.rotation;
					rotation.x = 0;
					i.rotation = rotation;
					rotation = i.rotation;
					rotation.z = 0;
					i.rotation = rotation;
				}
			}
		}
	}
	
	public void Main()
	{
	}
}
