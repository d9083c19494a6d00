/*
 * Tracks whether the feather is moving by comparing its grandparent arm's rounded rotation from
 * frame to frame, and only deals damage while it moves. Upgrades enlarge the feather or raise the
 * poison rate that NPCs copy.
 */
using UnityEngine;

public class FeatherModifers : MonoBehaviour
{
    public float dps;
    public float poisonDps;

    [SerializeField] Transform arm;
    [SerializeField] float rotation;
    [SerializeField] float oldRotation;
    [SerializeField] bool canDamage;
    [SerializeField] PlayAudio playAudio;



    // Start is called before the first frame update
    void Start()
    {
        arm = this.transform.parent.parent;
    }

    // Update is called once per frame
    void Update()
    {
        CheckFeatherMovement();

     
        
    }

    void CheckFeatherMovement()
    {
        // Rounding to whole degrees ignores tiny jitter. A change from 45.4 to 45.6 still counts
        // as movement, because they round to 45 and 46.
        rotation = Mathf.Round(arm.rotation.eulerAngles.z);
       

        if (rotation == oldRotation)
        {
            canDamage = false;
        }
        else
        {
            canDamage = true;
        }

        oldRotation = Mathf.Round(arm.rotation.eulerAngles.z);
    }

    public float DealDamage() //unit is per second
    {
        if (canDamage)
        {
            playAudio.FeatherAudio();
            // The result is damage for one physics step. For example, a dps of 2 with a fixed step
            // of 0.02 gives 0.04.
            return dps * Time.fixedDeltaTime;
        }
        else
        {
            return 0;
        }

    }

    public void IncreaseSize(float percentIncrease)
    {
        // The argument is a fraction, so 0.1 multiplies the scale by 1.1.
        this.transform.localScale *= 1 + percentIncrease; 
    }

    public void AddPoison()
    {
        poisonDps += 0.05f;
    }


}
