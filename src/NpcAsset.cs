using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The NPC prefabs by type and by name. Loaded from Resources as WeaponAsset is.
/// </summary>
public class NpcAsset : ScriptableObject
{
    [System.Serializable]
    public class Npc
    {
        public NpcTypes.NpcType type;
        public Transform prefab;
    }

    private const string NpcAssetName = "NpcAsset";

    public List<Npc> npcs = new List<Npc>();

    private static NpcAsset instance;

    public static NpcAsset Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<NpcAsset>(NpcAssetName);
                if (instance == null)
                {
                    instance = CreateInstance<NpcAsset>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Null when no NPC has this type.
    /// </summary>
    public Transform GetRandomNpc(NpcTypes.NpcType type)
    {
        var ofType = npcs.FindAll(x => x.type == type);
        return ofType.Count > 0 ? ofType[Random.Range(0, ofType.Count)].prefab : null;
    }

    public Transform GetExactNpc(string keyName)
    {
        var npc = npcs.Find(x => x.prefab.name == keyName);
        return npc != null ? npc.prefab : null;
    }
}
