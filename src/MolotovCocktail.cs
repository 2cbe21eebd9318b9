/*
 * Throwing weapon using ThrowingWeapon's behavior unchanged.
 */
using UnityEngine;

public class MolotovCocktail : ThrowingWeapon
{
    public MolotovCocktail() : base() { }
}
