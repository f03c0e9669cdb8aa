using UnityEngine;

public class TopDownCamera3D : BaseCamera
{
    protected float _cameraHeight = 5.0f;
    
    protected override void FollowPlayer()
    {
        // All three axes ease toward a point _cameraHeight above the player, and the camera then
        // aims at the player.
        float offset = _smoothingFactor * Time.deltaTime;

        float newX = Mathf.Lerp(transform.position.x, _player.position.x, offset);
        float newY = Mathf.Lerp(transform.position.y, _player.position.y + _cameraHeight, offset);
        float newZ = Mathf.Lerp(transform.position.z, _player.position.z, offset);

        transform.position = new Vector3(newX, newY, newZ);

        transform.LookAt(_player);
    }
}
