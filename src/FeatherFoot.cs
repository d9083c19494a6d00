/*
 * Each application multiplies the player's target move speed by 1.1, so two give 1.21x.
 */
using UnityEngine;

public class FeatherFoot : BaseUpgrade
{
    public override void ApplyUpgrade()
    {
        playerActions.targetMoveSpeed *= 1.1f;
    }
}
