using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Look At")]
public class SmoothLookAt : MonoBehaviour
{
    public Transform target;
    public float damping = 6.0f;
    public bool smooth = true;
	
    //Slerp makes the camera lookat the object smoothly, if smooth is false it just looks at the target
    public void LateUpdate ()
    {
        if (target)
        {
            if (smooth)
            {
                // Look at and dampen the rotation
                Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
                // The fraction deltaTime times damping closes part of the remaining angle each
                // frame. With the default damping at 60 fps that is about a tenth.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
            }
            else
            {
                // Just lookat
                transform.LookAt(target);
            }
        }
    }

    //Just freezes rigidbody rotations
    public void Start()
    {
        // Freezing rotation stops physics from fighting the rotation this script sets.
        if (rigidbody)
            rigidbody.freezeRotation = true;
    }

    public void Main() {
    }
}
