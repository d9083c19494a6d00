using UnityEngine;

public class BigFeather : BaseUpgrade
{
    //calls function of same name in feather mod script to increase the size of the players feather
    public override void ApplyUpgrade()
    {
        featherMods.IncreaseSize(0.2f);
    }
}
