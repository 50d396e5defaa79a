/*
 * Pressing Fire1 calls SpeedBoost on the PlayerCar_FourWheelDrive found in the scene during Awake.
 */
using UnityEngine;
using System;


[Serializable]
  public class Test : MonoBehaviour
{
	PlayerCar_FourWheelDrive playerController;
	
	public void Awake()
	{
		playerController = (PlayerCar_FourWheelDrive)FindObjectOfType(typeof(PlayerCar_FourWheelDrive));
	}

	public void Update()
	{
		if(Input.GetButtonDown("Fire1"))
		{
			playerController.SpeedBoost();
		}
	}
	
	public void Main()
	{
	}
}
