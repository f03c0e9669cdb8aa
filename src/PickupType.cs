/*
 * Kinds of pickup; the 3D player's trigger handler applies Health, Life and Ammo and ignores None.
 */
using UnityEngine;

public enum PickupType {
    None,
    Health,
    Life,
    Ammo
}
