/*
 * Runs in the editor as well as in play. It swaps each descendant renderer's shared material for a
 * same-named one loaded from the Resources Materials folder and, where possible, swaps its texture
 * for a same-named Resources texture.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
[ExecuteInEditMode]
  public class ReassignMats : MonoBehaviour
{
	public object[] mats;
	public object[] texts;
	public Hashtable matTable;
	public Hashtable texTable;

	public void Awake()
	{
		mats = Resources.LoadAll("Materials", typeof(Material));
		texts = Resources.LoadAll("Textures", typeof(Texture2D));
		print(gameObject.name);
		matTable = new Hashtable();
		texTable = new Hashtable();
		int i = 0;
		for (i = 0; i < mats.Length; i += 1)
		{
			// Asset names are the keys, so a later asset with a duplicate name replaces an earlier
			// one.
			matTable[((UnityEngine.Object)mats[i]).name] = mats[i];
		}
		for (i = 0; i < texts.Length; i += 1)
		{
			texTable[((UnityEngine.Object)texts[i]).name] = texts[i];
		}
		UnityScript.Lang.Array renderers;
		
		renderers = GetComponentsInChildren(typeof(Renderer));

		for(int j = 0; j < renderers.length; j +=1)
		{
			Renderer childRenderer = (Renderer)renderers[j];
			if (childRenderer.sharedMaterial && childRenderer.sharedMaterial.mainTexture)
			{
				// Casting a missing Hashtable entry gives null, which tests false, so an unknown
				// name skips the swap. A material named like its texture, such as "grass" with
				// texture "grass", takes this branch; otherwise a material named after the texture
				// is used.
				if (childRenderer.sharedMaterial.name == childRenderer.sharedMaterial.mainTexture.name && (Material)matTable[childRenderer.sharedMaterial.name])
				{
					childRenderer.sharedMaterial = (Material)matTable[childRenderer.sharedMaterial.name];
					if (childRenderer.sharedMaterial.mainTexture && (Texture2D)texTable[childRenderer.sharedMaterial.mainTexture.name])
					{
						childRenderer.sharedMaterial.mainTexture = (Texture2D)texTable[childRenderer.sharedMaterial.mainTexture.name];
					}
					else
					{
						print ("error reassigning texture on " + childRenderer.sharedMaterial.name);
					}
				}
				else if ((Material)matTable[childRenderer.sharedMaterial.mainTexture.name])
				{
					childRenderer.sharedMaterial = (Material)matTable[childRenderer.sharedMaterial.mainTexture.name];
				}
			}
		}
	}

	public void Update()
	{
	}
	
	public void Main()
	{
	}
}
