/*
 * Singleton weapon catalog. Instance loads the asset named WeaponAsset from a Resources folder on
 * first use, and GetWeapon returns the first listed weapon with the given id, or null if none
 * matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponAsset : ScriptableObject
{
    private const string WeaponAssetPath = "Resources";
    private const string WeaponAssetName = "WeaponAsset";
    private const string WeaponAssetExtension = ".asset";

    public List<Weapon> weapons = new List<Weapon>();

    private static WeaponAsset instance;

    public static WeaponAsset Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<WeaponAsset>(WeaponAssetName);

                // A created fallback has an empty list, so GetWeapon then returns null for every
                // id.
                if (instance == null)
                {
                    // If not found, autocreate the asset object.
                    instance = CreateInstance<WeaponAsset>();
                }
            }
            return instance;
        }
    }

    public Weapon GetWeapon(Weapon.WeaponID weaponID)
    {
        return weapons.Find(x => x.weaponID == weaponID);
    }
}
