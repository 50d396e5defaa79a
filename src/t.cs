/*
 * Renames this object and every descendant to its index in the GetComponentsInChildren result,
 * starting at "0", printing the count and each new name.
 */
using UnityEngine;
using System;

[Serializable]
  public class t : MonoBehaviour
{
	public void Awake()
	{
		UnityScript.Lang.Array children;
		
		children = GetComponentsInChildren(typeof(Transform));
		print(children.length);
		for(int i = 0; i < children.length; i +=1)
		{
			String childName = "" + i;
			Transform child = (Transform)children[i];
			child.gameObject.name = childName;
			print (child.name);
		}
	}

	public void Main()
	{
	}
}
