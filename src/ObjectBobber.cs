/*
 * Bobs a word ball up and down while its parent's ballExplode has not exploded. Once moving is
 * set, it eases the ball toward a point lowered by the parent's y_axis_position. Update runs only
 * while the object is visible.
 */
using UnityEngine;
using System;

[Serializable]
  public class ObjectBobber : MonoBehaviour
{
	public float bobSpeed = 1f;
	public float bobHeight = 1f;
	public float animationSpeed_Layer1 = 1f;
	public float animationSpeed_Layer2 = 2f;
	float moveDirection = 1f;
	float incrementTime = 0f;
	public bool moving = false;
	Vector3 target_pos;
	float constantVar;
	ballExplode ballExplodeScript;
	Transform myTransform;
	
	public void Start()
	{
	
		target_pos = new Vector3(transform.localPosition.x,transform.localPosition.y  - ((ballExplode)transform.parent.GetComponent(typeof(ballExplode))).y_axis_position,transform.localPosition.z);

		// With bobSpeed 1 and bobHeight 1 this is 1, so velocity falls linearly from 2 to -2 over
		// each 2-second cycle. The ball rises 1 unit and returns; then moveDirection flips and the
		// next cycle dips 1 unit and returns.
		constantVar = bobHeight/(bobSpeed*bobSpeed);
		myTransform = transform;
		myTransform.localPosition = new Vector3(0,0,0);

		UnityScript.Lang.Array animations;
		
		animations = GetComponentsInChildren(typeof(Animation));
		
		foreach(Animation a in animations)
		{
			if( a["FlatWordBallSpin_Layer1"] != null)
			{
				a["FlatWordBallSpin_Layer1"].speed = animationSpeed_Layer1;
			}
			
			if( a["FlatWordBallSpin_Layer2"] != null)
			{
				a["FlatWordBallSpin_Layer2"].speed = animationSpeed_Layer2;
			}
		}
		
		ballExplodeScript = (ballExplode)transform.parent.GetComponent(typeof(ballExplode));
	}

	public void Update()
	{
		
		if( !ballExplodeScript.exploded )
		{
			incrementTime += Time.deltaTime;
			
			if(incrementTime > (bobSpeed * 2.0f))
			{
				incrementTime = 0f;
				moveDirection *= -1;
			}

			float velocity = 2.0f * constantVar * (bobSpeed - incrementTime);
				myTransform.Translate(Vector3.up * Time.deltaTime   * moveDirection * velocity );
		}
		if( moving )
		{
			// Each frame covers 5·deltaTime of the remaining gap, an eased approach that slows as
			// it nears the target.
			myTransform.localPosition = Vector3.Lerp (myTransform.localPosition, target_pos, Time.deltaTime*5);
		}
	}
	
	public void ResetPos()
	{
		enabled = true;
		myTransform.localPosition = new Vector3(0,0,0);
		incrementTime = 0f;
	}
	
	public void OnBecameVisible()
	{
		enabled = true;
	}
	
	public void OnBecameInvisible()
	{
		enabled = false;
	}
	
	public void Main()
	{
	}
}
