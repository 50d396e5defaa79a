using UnityEngine;
using System;

[Serializable]
  public class t : MonoBehaviour
{
	public void Awake()
	{
		UnityScript.Lang.Array diz;
		
		diz = GetComponentsInChildren(typeof(Transform));
		print(diz.length);
		for(int i = 0; i < diz.length; i +=1)
		{
			String thisTeddy = "" + i;
			Transform child = (Transform)diz[i];
			child.gameObject.name = thisTeddy;
			print (child.name);
		}
	}

	public void Main()
	{
	}
}
