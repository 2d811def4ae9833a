using UnityEngine;

/// <summary>
/// The heroine's Character. A copy with isEquipableCharacter false (e.g. the Date scene's couple
/// preview) is for display only: not registered with ShopManager nor dressed from the saved data.
/// </summary>
public class HeroineCharacter : Character
{
    public bool isEquipableCharacter = true;

    protected override bool isEquipable
    {
        get { return isEquipableCharacter; }
    }
}
