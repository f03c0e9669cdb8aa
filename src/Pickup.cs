using UnityEngine;

//======================================================================================
//Pickup CLASS
//This class defines a Pickup object.
//=====================================================================================
[RequireComponent(typeof(SpriteRenderer))]     //Ensure we have a Sprite Renderer Component Attached 
public class Pickup : MonoBehaviour                           //Inherit from Monobehaviour Class                       
{
    /// <summary>
    /// Tag the object is assigned.
    /// </summary>
    public static string Tag = "Pickup";
    /// <summary>
    /// Sorting Layer this object will be set on.
    /// </summary>
    public static string SortingLayerName = "Interactables";
    /// <summary>
    /// Contains attribute data about a pickup object.
    /// </summary>
    public PickupConfig Config;
    /// <summary>
    /// Is the Pickup Instance active?
    /// </summary>
    public bool IsActive { get; private set; }

    /// <summary>
    /// Initialisation.
    /// </summary>
    private void Start()
    {
        // Set in Start rather than at declaration, so during the frame before Start runs the
        // pickup reports inactive.
        IsActive = true;       //Destroyed when false.
    }
    /// <summary>
    /// Deactivates and destroys the pickup when it is interacted with.
    /// </summary>
    public void OnInteract()
    {
        // Cleared before Destroy because Destroy only takes effect at the end of the frame, and
        // readers later in this frame must already see it as taken.
        IsActive = false;
        Destroy(gameObject);
    }


    //Tidying up.
    private void OnDestroy()
    {
        // Also cleared here so a pickup removed by any other route, such as a scene unload, never
        // reports active.
        IsActive = false;
    }
}
//=========================================================
//END
//=========================================================
