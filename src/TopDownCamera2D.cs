/*
 * Each call eases the camera's x and y toward the player by _smoothingFactor × frame time, leaving
 * its own z unchanged.
 */
using UnityEngine;

public class TopDownCamera2D : BaseCamera
{
    protected override void FollowPlayer()
    {
        float offset = _smoothingFactor * Time.deltaTime;

        float newX = Mathf.Lerp(transform.position.x, _player.position.x, offset);
        float newY = Mathf.Lerp(transform.position.y, _player.position.y, offset);

        transform.position = new Vector3(newX, newY, transform.position.z);
    }
}
