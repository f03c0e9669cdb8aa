/*
 * Turns a camera target left and right from the mouse position and keeps the camera behind it.
 * Mouse positions arrive through the static BaseInputManager.MouseInputEvent, subscribed in
 * OnStart. Each event maps the position to a look value from -1 to 1, with a central dead zone,
 * and adds the resulting yaw to the target. FollowPlayer places the camera behind and above the
 * target, applies CollisionAvoidance and aims at the target. The target is found by tag, and the
 * camera is parented to it.
 */
using UnityEngine;

public class ThirdPersonLookCamera3D : ThirdPersonCamera3D
{
    public Transform CameraTarget;
    public float MaxPitch = 45.0f;
    public float MinPitch = 0.0f;
    public float MaxYaw = 90.0f;
    public float MinYaw = -90.0f;
    public float DeadZone = 40.0f;

    protected Vector3 CameraLook = Vector3.zero;
    protected Vector3 LastInputPosition = Vector3.zero;

    protected override void OnStart()
    {
        base.OnStart();
        BaseInputManager.MouseInputEvent += OnMouseInput;

        FirstRun = false;

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    /// <summary>
    /// The event is static, so without this a destroyed camera would keep turning the target.
    /// </summary>
    protected virtual void OnDestroy()
    {
        BaseInputManager.MouseInputEvent -= OnMouseInput;
    }

    private void OnMouseInput(object sender, MouseInputEventArgs e)
    {
        // A zero position is skipped entirely, leaving CameraLook and LastInputPosition unchanged.
        if (e.MousePosition != Vector3.zero)
        {
            // Outside the screen the look value is zeroed and the target is not turned.
            if (e.MousePosition.x > Screen.width || e.MousePosition.x < 0f ||
                e.MousePosition.y > Screen.height || e.MousePosition.y < 0f)
            {
                CameraLook = Vector3.zero;
            }
            else
            {
                // Screen.width / 2 is integer division done before the float conversion, so a
                // width of 1921 gives 960.
                float screenHalfWidth = Screen.width / 2;
                float screenHalfHeight = Screen.height / 2;

                // Left of the dead zone the value runs from -1 at the edge toward 0. With width
                // 1920 and DeadZone 40, x = 200 gives -1 + 200/960 ≈ -0.79, and any x from 920 to
                // 1000 gives 0.
                if (e.MousePosition.x < screenHalfWidth - DeadZone)
                {
                    CameraLook.x = -1f + e.MousePosition.x / screenHalfWidth;
                }
                else if (e.MousePosition.x > screenHalfWidth + DeadZone)
                {
                    // To the right the value is (x - 960) / 960 for width 1920, reaching 1 at the
                    // right edge.
                    CameraLook.x = (e.MousePosition.x - screenHalfWidth) / screenHalfWidth;
                }
                else
                    CameraLook.x = 0f;

                // The vertical axis uses the same mapping against the screen height.
                if (e.MousePosition.y < screenHalfHeight - DeadZone)
                {
                    CameraLook.y = -1f + e.MousePosition.y / screenHalfHeight;
                }
                else if (e.MousePosition.y > screenHalfHeight + DeadZone)
                {
                    CameraLook.y = (e.MousePosition.y - screenHalfHeight) / screenHalfHeight;
                }
                else
                    CameraLook.y = 0f;

                if (CameraTarget == null)
                    FindCameraTarget();

                if (CameraTarget != null)
                {
                    float pitch = CameraLook.y * MaxPitch;
                    if (pitch < MinPitch)
                        pitch = MinPitch;
                    pitch += CameraTarget.localEulerAngles.x;
                    if (pitch > 360)
                        pitch -= 360;

                    // Example: -0.79 × 90 ≈ -71 degrees, raised to MinYaw if lower. The yaw is
                    // added to the current local y angle on every event, so an off-centre mouse
                    // keeps turning the target.
                    float yaw = CameraLook.x * MaxYaw;
                    if (yaw < MinYaw)
                        yaw = MinYaw;
                    yaw += CameraTarget.localEulerAngles.y;
                    if (yaw > 360)
                        yaw -= 360;

                    // Only yaw changes here: the current x angle is carried over and z is set to
                    // zero.
                    CameraTarget.localEulerAngles = new Vector3(CameraTarget.localEulerAngles.x, yaw, 0);
                }
            }

            LastInputPosition = e.MousePosition;
        }
    }

    protected override void FollowPlayer()
    {
        if (CameraTarget == null)
            FindCameraTarget();

        // With FollowDistance 2.5 and CameraHeight 2, a target at the origin facing +z puts the
        // camera at (0, 2, -2.5) before the collision check.
        if (CameraTarget != null)
        {
            // Determine camera position target.
            transform.position = CameraTarget.position - (CameraTarget.forward.normalized * FollowDistance) + new Vector3(0.0f, CameraHeight);

            // Runs after placement, so a sphere-cast hit can pull the camera to the hit point
            // without being overwritten.
            CollisionAvoidance();

            transform.LookAt(CameraTarget);
        }
    }

    protected virtual void FindCameraTarget()
    {
        GameObject[] cameraTargetObjects = GameObject.FindGameObjectsWithTag("CameraTarget");
        // With several tagged objects, the first one whose root has a NetworkBehaviour marked as
        // local player is used. CameraTarget then becomes that root's transform, not the tagged
        // object's, and stays unchanged if none is local.
        if (cameraTargetObjects != null)
        {
            if (cameraTargetObjects.Length > 1)
            {
                foreach (GameObject targetObject in cameraTargetObjects)
                {
                    UnityEngine.Networking.NetworkBehaviour mp = targetObject.transform.root.GetComponent<UnityEngine.Networking.NetworkBehaviour>();

                    if (mp != null && mp.isLocalPlayer)
                    {
                        CameraTarget = mp.transform;
                        break;
                    }
                }
            }
            else if (cameraTargetObjects.Length == 1)
            {
                // A single tagged object is used directly, whoever owns it.
                CameraTarget = cameraTargetObjects[0].transform;
            }
            else
                CameraTarget = null;
        }

        // Parenting makes the camera move with the target between FollowPlayer calls.
        if (CameraTarget != null)
            transform.SetParent(CameraTarget);
    }
}
