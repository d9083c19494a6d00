/*
 * Applying this upgrade adds one temporary speed boost stack to the player.
 */
using UnityEngine;

public class ChuckleRush : BaseUpgrade
{
    public override void ApplyUpgrade()
    {
        playerActions.AddTempSpeedBoostStack();
    }
}
