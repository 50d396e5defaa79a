using UnityEngine;

[System.Serializable]
public class WheelAlignment_Script : MonoBehaviour {
	public float slipSpinSpeed = 1500;

	// Called every physics step while the car spins out: the wheel turns freely as if it slips.
	public void ForceWheelSlip() {
		transform.Rotate(new Vector3(slipSpinSpeed * Time.deltaTime, 0, 0));
	}
}
