/*
 * Keeps a pickup ball resting on the surface tagged "track" and, while the Player-tagged object is
 * within dist, swaps the ball for the letters of its Pickup word. PositionBall drops the ball onto
 * the track, and Update watches the player's distance. On entry Update starts the SpawnWord
 * coroutine, which builds the letters from newMesh, lays them out in a centered row, plays the
 * word animation and reshapes the collider. On exit DeSpawnWord restores the ball's meshes and
 * destroys the letters. exploded and deSpawnCount are shared between these steps so each entry and
 * exit is handled once.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class ballExplode : MonoBehaviour  {
	
	public	bool isMovie = false;
	
	public	GameObject newMesh;
	
	public	float dist = 10;
	
	public	float spacing = 1.3f;
	
	public	float y_axis_position = 1.5f;
	
	public	bool exploded = false;
	
	private	string word;
	
	private	UnityScript.Lang.Array wordBall;
	
	private	GameObject guest;
	
	private	Vector3 game_position;
	
	private	GameObject[] letterArray;
	
	private	GameObject ballChild;
	
	private	GameObject wordChild;
	
	private	GameObject lookAtObj;
	
	private	Transform myTransform;
	
	private	Transform guestTrasnform;
	
	private	ObjectBobber objectBobber;
	
	public	float animationSpeed;
	
	private	Collider coll;
	
	private	bool inPosition = false;
	
	private	int deSpawnCount = 0;
	
	/// <summary>
	/// Needs child objects named "ball" and "word" and an ObjectBobber below this object; the word
	/// child's default clip is registered again as "go" so its speed can be set from animationSpeed
	/// before any spawn plays it.
	/// </summary>
	public void Awake() {
		ballChild = transform.Find("ball").gameObject;
		wordChild = transform.Find("word").gameObject;
		wordChild.animation.AddClip(wordChild.animation.clip, "go");
		wordChild.animation["go"].speed = animationSpeed;
		lookAtObj = GameObject.FindWithTag("MainCamera");
		myTransform = transform;
		objectBobber = (ObjectBobber)GetComponentInChildren(typeof(ObjectBobber));
	}
	
	/// <summary>
	/// Runs after Awake and looks up the Player-tagged object and the uppercased Pickup word;
	/// letterArray is sized from this first word and later spawns fill it by index.
	/// </summary>
	public void Start() {
		wordBall = (UnityScript.Lang.Array)GetComponentsInChildren(typeof(MeshFilter));
		guest = GameObject.FindWithTag("Player");
		guestTrasnform = guest.transform;
		word = (string)RuntimeServices.Coerce(UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.GetProperty(GetComponent(typeof(Pickup)), "word"), "ToUpper", new object[0], typeof(MonoBehaviour)), typeof(string));
		letterArray = new GameObject[word.Length];
	}
	
	public void Update() {
		// The ball probes for the track every frame until PositionBall finds a track surface below
		// it.
		if (!(inPosition)) {
			PositionBall();
		}
		if (guest) {
			// exploded makes this an edge check: spawning starts once on coming within dist and
			// despawning runs once on leaving, not on every frame.
			if (Vector3.Distance(guestTrasnform.position, myTransform.position) <= dist) {
				if (!(Boo.Lang.Runtime.RuntimeServices.ToBool(exploded))) {
					exploded = true;
					objectBobber.moving = true;
					StartCoroutine(SpawnWord());
				}
			}
			else {
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(exploded)) {
					objectBobber.ResetPos();
					objectBobber.moving = false;
					exploded = false;
					DeSpawnWord();
				}
			}
		}
	}
	
	public System.Collections.IEnumerator SpawnWord() {
		word = (string)RuntimeServices.Coerce(UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.GetProperty(GetComponent(typeof(Pickup)), "word"), "ToUpper", new object[0], typeof(MonoBehaviour)), typeof(string));
		// Letters appear only after this delay; a DeSpawnWord within it, before any letters exist,
		// cancels this spawn, so leaving and coming back spawns one set of letters.
		int deSpawnsBefore;
		deSpawnsBefore = deSpawnCount;
		yield return new WaitForSeconds(0.3f);
		if (deSpawnsBefore != deSpawnCount) {
			yield break;
		}
		exploded = true;
		Boo.Lang.Runtime.RuntimeServices.Invoke(GetComponentInChildren(typeof(ParticleEmitter)), "Emit", new object[0]);
		float[] letterWidths;
		letterWidths = new float[word.Length];
		float totalWidth;
		totalWidth = 0f;
		int i;
		i = 0;
		// Each character selects the child of newMesh with the same name, so newMesh needs one
		// child per uppercase character that can appear; each copy goes under the word child and
		// its mesh width is kept for layout.
		while (i < word.Length) {
			string letterName;
			letterName = word[i].ToString();
			Transform letter;
			letter = (Transform)UnityEngine.Object.Instantiate(newMesh.transform.Find(letterName));
			letter.position = transform.position;
			letter.rotation = transform.rotation;
			letter.localScale = new Vector3(1, 1, 1);
			letter.parent = transform.Find("word");
			letter.name = i.ToString();
			letterWidths[i] = ((MeshFilter)letter.GetComponent(typeof(MeshFilter))).sharedMesh.bounds.size.x;
			totalWidth += letterWidths[i];
			letterArray[i] = letter.gameObject;
			letterArray[i].layer = 9;
			i = i + 1;
		}
		// The n-1 gaps are added to the widths. For "AB" with widths 2 and 1 and spacing 1.3,
		// totalWidth is 4.3; A moves 1 - 2.15 = -1.15 along its local x, and B starts at A and
		// moves 1.3 + 0.5 + 1 = 2.8 to 1.65, so the row spans -2.15 to 2.15 around the ball.
		totalWidth += (UnityBuiltins.parseFloat(word.Length) - 1f) * spacing;
		i = 0;
		while (i < word.Length) {
			if (i == 0) {
				letterArray[i].transform.Translate(letterWidths[i] / 2f - totalWidth / 2f, 0, 0);
			}
			else {
				letterArray[i].transform.position = letterArray[i - 1].transform.position;
				letterArray[i].transform.Translate(spacing + letterWidths[i] / 2f + letterWidths[i - 1] / 2f, 0, 0);
			}
			i = i + 1;
		}
		i = 0;
		// Hides the ball's own meshes while the letters show; DeSpawnWord turns them back on.
		while (i < wordBall.length) {
			((Component)wordBall[i]).renderer.enabled = false;
			i = i + 1;
		}
		// Lowers the word by the same height that PositionBall raised the ball above the track hit
		// point.
		wordChild.transform.Translate(new Vector3(0f, y_axis_position * -1, 0f));
		wordChild.animation.Play("go");
		// Moves the collider to the word, raises it by half of 1.7 and widens it to the row's full
		// width; each struct change only reaches the collider through the
		// PropagateValueTypeChanges write-back.
		Boo.Lang.Runtime.RuntimeServices.SetProperty(collider, "center", wordChild.transform.localPosition);
		object centerY;
		centerY = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(collider, "center"), "y"), 1.7f / 2f);
		object center;
		center = Boo.Lang.Runtime.RuntimeServices.GetProperty(collider, "center");
		Boo.Lang.Runtime.RuntimeServices.SetProperty(center, "y", centerY);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(collider, "center", center)});
		object size;
		size = Boo.Lang.Runtime.RuntimeServices.GetProperty(collider, "size");
		Boo.Lang.Runtime.RuntimeServices.SetProperty(size, "x", totalWidth);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(collider, "size", size)});
	}
	
	/// <summary>
	/// Runs when the player leaves range. Bumping deSpawnCount cancels a SpawnWord still inside its
	/// delay, and the word child is put back on the ball at unit scale for the next spawn.
	/// </summary>
	public void DeSpawnWord() {
		word = (string)RuntimeServices.Coerce(UnityRuntimeServices.Invoke(Boo.Lang.Runtime.RuntimeServices.GetProperty(GetComponent(typeof(Pickup)), "word"), "ToUpper", new object[0], typeof(MonoBehaviour)), typeof(string));
		exploded = false;
		deSpawnCount = deSpawnCount + 1;
		int i;
		i = 0;
		while (i < Boo.Lang.Runtime.RuntimeServices.UnboxInt32(wordBall.length)) {
			bool isEnabled;
			isEnabled = true;
			object item;
			item = wordBall[i];
			object itemRenderer;
			itemRenderer = Boo.Lang.Runtime.RuntimeServices.GetProperty(item, "renderer");
			Boo.Lang.Runtime.RuntimeServices.SetProperty(itemRenderer, "enabled", isEnabled);
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(item, "renderer", itemRenderer)});
			i = i + 1;
		}
		DestroyLetter();
		wordChild.transform.position = transform.position;
		wordChild.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Walks letterArray for the length of word, which DeSpawnWord refreshes just before calling
	/// this.
	/// </summary>
	public void DestroyLetter() {
		int i;
		i = 0;
		while (i < word.Length) {
			UnityEngine.Object.Destroy(letterArray[RuntimeServices.NormalizeArrayIndex(letterArray, i)]);
			i = i + 1;
		}
	}
	
	/// <summary>
	/// Casts straight down with no range limit. Only a hit on a collider tagged "track" moves the
	/// ball to the hit point plus y_axis_position, and it sets inPosition so Update stops calling
	/// this.
	/// </summary>
	public void PositionBall() {
		RaycastHit hit;
		hit = default(RaycastHit);
		if (Physics.Raycast(transform.position, -Vector3.up, out hit, Mathf.Infinity)) {
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.Invoke(hit.collider, "CompareTag", new object[]{"track"}))) {
				game_position = hit.point + new Vector3(0, y_axis_position, 0);
				transform.position = game_position;
				inPosition = true;
			}
		}
	}
	
	public void Main() {
	}
}
