using UnityEngine;

/// <summary>
/// MouseLook rotates the transform based on the mouse delta.
/// Minimum and Maximum values can be used to constrain the possible rotation
/// </summary>

/// To make an FPS style character:
/// - Create a capsule.
/// - Add a rigid body to the capsule
/// - Add the MouseLook script to the capsule.
///   -> Set the mouse look to use LookX. (You want to only turn character but not tilt it)
/// - Add FPSWalker script to the capsule

/// - Create a camera. Make the camera a child of the capsule. Reset it's transform.
/// - Add a MouseLook script to the camera.
///   -> Set the mouse look to use LookY. (You want the camera to tilt up and down like a head. The character already turns.)
[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{

    public enum RotationAxes{
        MouseXAndY = 0,
        MouseX = 1,
        MouseY = 2
    }
    /// <summary>
    /// Rotations are in degrees, accumulated from the start rotation rather than applied per frame.
    /// </summary>
    public RotationAxes axes;
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;

    public float minimumX = -360F;
    public float maximumX = 360F;

    public float minimumY = -30F;
    /// <summary>
    /// Vertical limits are uneven: down to 30 degrees but up to a full turn.
    /// </summary>
    public float maximumY = 360F;

    private float rotationX = 0F;
    private float rotationY = 0F;

    private Quaternion originalRotation;

    void Update ()
    {
        if (axes == RotationAxes.MouseXAndY)
        {
            Debug.Log(Input.GetAxis ("Mouse X"));
            rotationX += Input.GetAxis("Mouse X") * sensitivityX;
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;

            rotationX = ClampAngle (rotationX, minimumX, maximumX);
            rotationY = ClampAngle (rotationY, minimumY, maximumY);

            Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
            Quaternion yQuaternion = Quaternion.AngleAxis (rotationY, -Vector3.right);

            Debug.Log(transform.localRotation + " " + originalRotation + " " + xQuaternion);

            // Yaw comes before pitch so looking up and down stays relative to the turned heading.
            transform.localRotation = originalRotation * xQuaternion * yQuaternion;
            Debug.Log(transform.localRotation);
       }
        else if (axes == RotationAxes.MouseX)
        {
            rotationX += Input.GetAxis("Mouse X") * sensitivityX;
            rotationX = ClampAngle (rotationX, minimumX, maximumX);

            Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
            transform.localRotation = originalRotation * xQuaternion;
        }
        else
        {
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = ClampAngle (rotationY, minimumY, maximumY);

            // The MouseY-only branch negates the angle instead of the axis, which gives the same
            // result as the combined branch.
            Quaternion yQuaternion = Quaternion.AngleAxis (-rotationY, Vector3.right);
            transform.localRotation = originalRotation * yQuaternion;
        }
    }
    
    void Start ()
    {
        // Make the rigid body not change rotation
       if (GetComponent<Rigidbody>())
          GetComponent<Rigidbody>().freezeRotation = true;

        // Captured at Start; every later rotation is an offset from this pose.
        originalRotation = transform.localRotation;
    }
    
    /// <summary>
    /// Wraps a single turn only: 370 becomes 10, but 800 only becomes 440 and is then clamped to
    /// max.
    /// </summary>
    public static float ClampAngle (float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp (angle, min, max);
    }
}
