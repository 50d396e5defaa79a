/*
 * Trigger volume that reports lap progress to the racer that entered it: a ThirdPersonStatus if
 * the collider has one, otherwise an AICar_Script.
 */
using UnityEngine;
using System;


[Serializable]
  public class LapCounter : MonoBehaviour
{
	public LapType lapType = LapType.lapEnd;

	public void OnTriggerEnter( Collider col  )
	{
		ThirdPersonStatus playerStatus = (ThirdPersonStatus)col.GetComponent(typeof(ThirdPersonStatus));

		// A collider carrying both components counts only as the player.
		if (playerStatus != null)
		{
			// lapMiddle marks halfway, lapEnd adds a lap, and any other LapType enters the finish
			// zone.
			if (lapType == LapType.lapMiddle)
			{
				playerStatus.MarkHalfWay();
			}
			else if(lapType == LapType.lapEnd)
			{
				playerStatus.IncreaseLap();
			}
			else
			{
				playerStatus.EnterLapFinishZone();
			}
		}
		else
		{
			AICar_Script aiController = (AICar_Script)col.GetComponent(typeof(AICar_Script));
			
			if ( aiController )
			{
				if (lapType == LapType.lapMiddle)
				{
					aiController.MarkHalfWay();
				}
				else if(lapType == LapType.lapEnd)
				{
					aiController.IncreaseLap();
				}
				else
				{
					aiController.EnterLapFinishZone();
				}
			}
		}
	}
	
	public void Main()
	{
	}
}
