using UnityEngine;
/// <summary>
/// PickupConfig.cs 
/// Holds the attribute data of a pickup object.
/// Each asset made from this menu describes one kind of pickup; Amount is read according to PType.
/// </summary>
[CreateAssetMenu(menuName = "Pickup", fileName = "Pickup.asset")]
public class PickupConfig : ScriptableObject
{
    public string Name;
    public PickupType PType;
    public float Amount;
}
