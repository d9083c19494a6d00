/*
 * Applying this upgrade calls IncreaseHealth on the player's actions component.
 */
using UnityEngine;

public class PersistantTickler : BaseUpgrade
{
    public override void ApplyUpgrade()
    {
        playerActions.IncreaseHealth();
    }
}
