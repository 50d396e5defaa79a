using UnityEngine;

//This class is used to smoothly follow a player/object the game and get information from the player script.

[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class CustomSmoothFollow : MonoBehaviour
{
    //Variables
    public Transform target;
    /// <summary>
    /// Worked example for the default values of distance and height: 3 units behind the car and 0.4
    /// above it, measured along the car's own axes in LateUpdate.
    /// </summary>
    public float distance = 3.0f;
    public float height = 0.4f;
    public float heightDamping = 1.5f;
    public float rotationDamping = 3.0f;
    
    private Transform camTarget;
    private PlayerCar_FourWheelDrive playerController;
    private ThirdPersonStatus playerStatus;
    private bool wasSpinning = false;
    private object storedRotation;
    private Vector3 upVector;
    private bool cameraLock = false;
    private float spinToFrontStartTime;
    private bool spinTimeSet = false;
    private Quaternion spinStartRot;
    private SoundPlayers soundPlayers;
    private Transform myTransform;

    //Creates camera target and gets playercar, status, and soundplayers in scene
    public void Awake()
    {
        GameObject cameraTarget = new GameObject("Camera Target");
        
        camTarget = cameraTarget.transform;
        camTarget.parent = transform;
        // LateUpdate uses playerStatus and playerController without a null check, so the scene
        // must contain both objects.
        playerStatus = FindObjectOfType(typeof(ThirdPersonStatus)) as ThirdPersonStatus;
        playerController = FindObjectOfType(typeof(PlayerCar_FourWheelDrive)) as PlayerCar_FourWheelDrive;
        soundPlayers = FindObjectOfType(typeof(SoundPlayers)) as SoundPlayers;
        myTransform = transform;
    }

    //Called from the playercar when they call collides with an obstacle and spins out
    public void CharacterSpinning(object rotationAngle)
    {
        // The rotationAngle argument is not used. The look-at rotation at this moment is frozen
        // instead, as if the spin had been detected in LateUpdate.
        storedRotation = camTarget.rotation;
        wasSpinning = true;
    }
    
    //Called at an interval to chagne the camera's position and rotation, and slow down the music if the player is finished
    public void LateUpdate()
    {
        if (cameraLock)
        {
            upVector = target.up;
        }
        else upVector = Vector3.up;

        if (!target) return;
        // This point sits distance units back and height units up along the car's own axes, so it
        // follows the car when it pitches or rolls.
        Vector3 cameraPos = target.position - (target.forward * distance) + (target.up * height);

        
        camTarget.position = cameraPos;

        //The lookat target is the car's position so the camera board will rotate around with the car if it spins
        camTarget.LookAt(target, target.up);

        //set wasSpinning to true so this if statement won't run after the first time
        bool isSpinning = playerController.IsSpinning();
        if (isSpinning && !wasSpinning)
        {
            // The rotation is only captured on the first spinning frame, so later frames keep the
            // heading the car had before the spin.
            storedRotation = camTarget.rotation;
            wasSpinning = true;
        }

        //For the distance move behind the car more using the stored rotation don't look at target
        Quaternion rotation = camTarget.rotation;
        if (isSpinning)
        {
            // While spinning, the frozen rotation replaces the look-at rotation so the camera does
            // not whirl with the car. storedRotation is always set by then, either above or by
            // CharacterSpinning.
            rotation = (Quaternion)storedRotation;

        }

        if (playerStatus.IsGameOver())
        {
            // At game over the target yaw is turned 180 degrees so the camera swings round to the
            // front of the car. rotationDamping stays at 0.75 from then on.
            float ROTATE_RATE = 0.75f;
            //rotate from camera rotation to 180 constanly
            float camRotY = 180 + rotation.eulerAngles.y;
            Vector3 newEuler = rotation.eulerAngles;
            newEuler.y = camRotY;
            rotation.eulerAngles = newEuler;
            rotationDamping = ROTATE_RATE;


            // The start time is recorded only on the first game-over frame.
            if (!spinTimeSet)
            {
                spinStartRot = myTransform.rotation;
                spinToFrontStartTime = Time.time;
                spinTimeSet = true;
            }
        }

        Quaternion currentRotation = myTransform.rotation;
        if (playerStatus.IsGameOver())
        {
            //Bit less jerky with the lerp over half a second
            float timeSinceSpin = Time.time - (spinToFrontStartTime + 0.5F);
            currentRotation = Quaternion.Lerp(currentRotation, rotation, rotationDamping * Time.deltaTime * Mathf.Sign(timeSinceSpin));

            // The volume moves a fraction of 0.2 times deltaTime toward zero each frame, about
            // 0.3% at 60 fps. It fades gradually and never reaches exactly zero.
            SoundPlayers.musicPlayer.volume = Mathf.Lerp(SoundPlayers.musicPlayer.volume, 0, Time.deltaTime * 0.2f);
        }
        else currentRotation = Quaternion.Lerp(currentRotation, rotation, rotationDamping * Time.deltaTime);
        // Height comes only from the pitch of the rotation, because camTarget looks down at the
        // car from height units above it.
        myTransform.position = target.position;
        myTransform.position -= (currentRotation * Vector3.forward) * distance;

        
        //Look at the target
        myTransform.LookAt(target, upVector);
    }

    //Makes the camera use the target's up vector
    public void LockCam()
    {
        cameraLock = true;
    }

    //Makes the camera use the world up vector
    public void UnLockCam()
    {
        cameraLock = false;
    }

    public void Main() {
    }
}
