/*
 * Serializable entry pairing an NPC type with a count and options.
 */
using UnityEngine;

[System.Serializable]
public class EnemyItem
{
    public NpcTypes.NpcType npcType;
    public int count;
    public bool isRandom;
    public string keyName;
}
