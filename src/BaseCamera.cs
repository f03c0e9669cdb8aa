/*
 * Finds an object tagged Player and, on each physics step, passes it to an overridable follow
 * step, which does nothing in this class. FixedUpdate repeats the search until a player is found.
 * FindPlayer takes a single tagged object directly. With several, it picks the one whose
 * NetworkBehaviour reports isLocalPlayer.
 */
using UnityEngine;
using UnityEngine.Networking;
/// <summary>
/// This component manages the camera transform for the player, finding the local
/// player and following it.
/// </summary>
[RequireComponent(typeof(Camera))]
public class BaseCamera : MonoBehaviour
{
    protected Transform _player;

    [SerializeField]
    protected float _smoothingFactor = 5f;

    private void Awake()
    {
    }

    private void FixedUpdate()
    {
        // A destroyed player also compares equal to null here, so the search runs again.
        if (_player == null)
            FindPlayer();

        if (_player != null)
            FollowPlayer();
    }

    protected virtual void FollowPlayer()
    {

    }

    protected virtual void FindPlayer()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        if (players != null && players.Length > 0)
        {
            // A single match is used without checking for a NetworkBehaviour.
            if (players.Length == 1)
                _player = players[0].transform;
            else
            {
                // If no match is the local player, _player keeps its previous value, which is null
                // when FixedUpdate calls this.
                foreach (GameObject obj in players)
                {
                    NetworkBehaviour net = obj.GetComponent<NetworkBehaviour>();

                    if (net != null && net.isLocalPlayer)
                    {
                        _player = net.transform;
                        break;
                    }

                }
            }
        }
        else
            _player = null;
    }
}
