/*
 * Enemy stats kept as an editor-created asset; enemies read health, speed, damage, attack timing,
 * range, XP and sprite from it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy", fileName = "Enemy.asset")]
public class EnemyConfig : ScriptableObject
{
    public string Name = "Enemy";

    public float MaxHealth = 10;
    public float MovementSpeed = 4f;
    public float AttackRange = 1.5f;
    public float Damage = 10f;
    public float AttackRate = 1;
    public float TurnRate = 10;

    public int XP = 100;

    public Sprite Visuals = null;
}
