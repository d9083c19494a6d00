using UnityEngine;

//base scrpt for upgrades tto iheit from so every upgrade has generally the same componants
public abstract class BaseUpgrade : MonoBehaviour
{
    protected FeatherModifers featherMods;
    protected PlayerActions playerActions;

    //abstract calss that that is overriten in derived classes
    public abstract void ApplyUpgrade();

    private void Start()
    {
        //locating feather and player actions
        featherMods = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<FeatherModifers>();
        playerActions = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerActions>();
    }
}
