using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The cameras follow the player; the look camera turns its target with the mouse.
/// </summary>
public class CameraTests
{
    private static Transform Camera<T>(Vector3 cameraAt, Vector3 playerAt) where T : BaseCamera
    {
        Transform camera = null;
        Play.Scene(() =>
        {
            Play.Object("Player", playerAt).tag = "Player";
            camera = Play.Object("Camera", cameraAt, typeof(Camera), typeof(T)).transform;
        });
        Play.Seconds(3f);
        return camera;
    }

    // Job 15: the 2D top-down camera eases to the player in x and y and keeps its z.
    [Fact]
    public void TopDownCamera2DFollowsInThePlane()
    {
        Transform camera = Camera<TopDownCamera2D>(new Vector3(0f, 0f, -10f), new Vector3(4f, 3f, 0f));
        Assert.True(Vector3.Distance(new Vector3(4f, 3f, -10f), camera.position) < 0.01f);
    }

    // Job 15: the 3D top-down camera eases to _cameraHeight above the player and looks down at it.
    [Fact]
    public void TopDownCamera3DFollowsFromAbove()
    {
        Transform camera = Camera<TopDownCamera3D>(Vector3.zero, new Vector3(4f, 1f, 2f));
        Assert.True(Vector3.Distance(new Vector3(4f, 6f, 2f), camera.position) < 0.01f);
        Assert.True(camera.forward.y < -0.99f);
    }

    // Job 15: the third-person camera follows the local player at CameraHeight above it and is pulled in by an obstacle.
    [Fact]
    public void ThirdPersonCameraFollowsTheLocalPlayerAndAvoidsObstacles()
    {
        Transform camera = null;
        GameObject obstacle = null;
        Play.Scene(() =>
        {
            Play.Object("Other Player", new Vector3(10f, 0f, 0f), typeof(BasePlayerController)).tag = "Player";
            GameObject local = Play.Object("Local Player", new Vector3(0f, 3f, 0f), typeof(BasePlayerController));
            local.tag = "Player";
            Host.AddLocalPlayer(local);
            camera = Play.Object("Camera", new Vector3(0f, 5f, -6f), typeof(Camera), typeof(ThirdPersonCamera3D)).transform;
            obstacle = Play.Object("Obstacle", new Vector3(0f, 4.9f, -2f), typeof(SphereCollider));
            obstacle.GetComponent<SphereCollider>().radius = 0.3f;
            obstacle.SetActive(false);
        });
        Play.Seconds(3f);
        Assert.True(Vector3.Distance(new Vector3(0f, 5f, -2.5f), camera.position) < 0.2f);
        obstacle.SetActive(true);
        Play.Seconds(1f);
        Assert.True(Vector3.Distance(camera.position, new Vector3(0f, 4.6f, 0f)) < 2.2f);
    }

    private static float TargetYaw()
    {
        return GameObject.FindGameObjectWithTag("CameraTarget").transform.localEulerAngles.y;
    }

    private static void Mouse(float x, float y)
    {
        Host.SetMousePosition(new Vector3(x, y, 0f));
        Play.Frames(1);
    }

    // Job 15: the look camera turns its target with the mouse outside the dead zone, also after a reload.
    [Fact]
    public void LookCameraTurnsItsTargetOutsideTheDeadZone()
    {
        Play.Example();
        Mouse(1440f, 540f);
        Assert.Equal(45f, TargetYaw(), 2);
        Mouse(990f, 560f);
        Mouse(2500f, 540f);
        Mouse(-1f, 540f);
        Assert.Equal(45f, TargetYaw(), 2);
        Play.Seconds(0.5f);
        Transform camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        Assert.True(camera.position.x < -1.5f);
        Assert.Equal(3.8f, camera.position.y, 2);

        Mouse(960f, 540f);
        SceneManager.LoadScene(0);
        Play.Frames(1);
        Mouse(1440f, 540f);
        Assert.Equal(45f, TargetYaw(), 2);
    }
}
