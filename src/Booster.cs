/// <summary>
/// Pushes any rigidbody inside this trigger along that body's own forward axis: force 500 on entry,
/// then 100 each physics step it stays.
/// </summary>
[System.Serializable]
public class Booster : UnityEngine.MonoBehaviour{
	public Booster(){
	}
	public void OnTriggerStay(UnityEngine.Collider other){
		if((bool)other.rigidbody){
			other.rigidbody.AddRelativeForce((UnityEngine.Vector3.forward * 100));
		}
	}
	public void OnTriggerEnter(UnityEngine.Collider other){
		if((bool)other.rigidbody){
			other.rigidbody.AddRelativeForce((UnityEngine.Vector3.forward * 500));
		}
	}
	public void Main(){
	}
}
