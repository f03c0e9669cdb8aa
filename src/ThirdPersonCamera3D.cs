using UnityEngine;

/// <summary>
/// Follows behind the player at FollowDistance and CameraHeight, easing toward the spot and
/// snapping once close.
/// </summary>
public class ThirdPersonCamera3D : BaseCamera
{
    protected Vector3 _cameraPosition;
    public float FollowDistance = 2.5f;
    public float CameraHeight = 2.0f;
    public float CameraSpeed = 5.0f;
    public bool UseCameraHoming = true;

    protected bool _homing = true;
    protected bool FirstRun = true;

    // Use this for initialization
    void Start()
    {
        OnStart();    
    }

    protected virtual void OnStart()
    {

    }

    protected override void FollowPlayer()
    {
        CollisionAvoidance();

        // Determine camera position target.
        _cameraPosition = _player.position - (_player.forward.normalized * FollowDistance) + new Vector3(0.0f, CameraHeight);

        // Lerp to the target's position.
        if (UseCameraHoming && _homing || FirstRun)
        {
            // Runs when homing is enabled and active, or on the first run even if UseCameraHoming
            // is off, since && binds before ||. At 60 fps and speed 5, each frame closes about 8%
            // of the gap.
            transform.position = Vector3.Lerp(transform.position, _cameraPosition, Time.deltaTime * CameraSpeed);

            // Check the distance to is either overshooting the desired position
            // or is is within reasonable distance so that it can be canceled.
            if (Vector3.Distance(transform.position, _cameraPosition) < 0.2f)
            {
                // Within 0.2 units the camera snaps to the spot and stops easing.
                transform.position = _cameraPosition;
                _homing = false;
                FirstRun = false;
            }
        }

        // Easing resumes only past 0.4 units, so between 0.2 and 0.4 the camera holds still.
        if (Vector3.Distance(transform.position, _cameraPosition) > 0.4f)
        {
            _homing = true;
        }

        transform.LookAt(_player.position + new Vector3(0, 1.6f, 0.0f));
    }

    protected void CollisionAvoidance()
    {
        // Collision avoidance...
        Vector3 origin = _player.position + new Vector3(0f, 1.6f, 0f);
        Ray ray = new Ray(origin, transform.position - origin);
        RaycastHit hitInfo;

        // A 1-unit sphere cast from head height toward the camera pulls it in to any hit within
        // FollowDistance.
        if (Physics.SphereCast(ray, 1.0f, out hitInfo, FollowDistance))
        {
            transform.position = hitInfo.point;
        }
    }
}
