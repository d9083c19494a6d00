/*
 * Each application multiplies the feather's dps by 1.2, so two give 1.44x.
 */
using UnityEngine;

public class FunnyBone : BaseUpgrade
{
    public override void ApplyUpgrade()
    {
        featherMods.dps *= 1.2f;
    }
}
