/*
 * Applying this upgrade calls AddPoison on the player's feather modifiers.
 */
using UnityEngine;

public class Laughtershock : BaseUpgrade
{
    public override void ApplyUpgrade()
    {
        featherMods.AddPoison();
    }
}
