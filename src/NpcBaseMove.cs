/*
 * Base state machine for NPCs that rest, wander, run, get tickled, tackle and die. Subclasses
 * supply the run and tickling behaviour. Each frame it applies poison, checks for death, despawns
 * NPCs far from the player and switches to running when the player gets close. Feather contact
 * deals damage and starts tickling. Death awards XP, a speed boost and a laugh sound, then fades
 * and destroys the NPC. All of this pauses while XPandUpgrades.isUpgrading is set.
 */
using UnityEngine;

public abstract class NpcBaseMove : MonoBehaviour
{

    protected Transform player;
    protected PlayerActions playerActions;
    protected FeatherModifers featherMods;
    protected SpriteRenderer spriteRenderer;

    #region Variables

    [Header("Dead")]
    [SerializeField] protected bool isBeforeFade = true;

    [Header("State")]
    [SerializeField] protected State currentState;
    public enum State { rest, wander, run, tickling, dead, tackling };

    [Header("Rest")]
    [SerializeField] protected Vector2 restTimeMinMax;
    protected float restTime;
    protected float restTimer;

    [Header("Wander")]
    [SerializeField] protected Vector2 wanderSpeedMinMax;
    protected float wanderSpeed;
    [SerializeField] protected Vector2 wanderTimeMinMax;
    protected float wanderTime;
    protected float wanderTimer;
    protected int wanderDirection;

    [Header("Run")]
    [SerializeField] protected Vector2 runSpeedMinMax;
    protected float runSpeed;
    protected float runTimer;
    [SerializeField] protected Vector2 playerClosenessMinMax;
    protected float playerCloseness;

    [Header("Tickling")]
    [SerializeField] protected float tickleRunSpeed;
    protected float tickleTimer;
    protected int tickleDir;
    [SerializeField] protected float beforeFadeTime;
    protected float beforeFadeTimer;
    [SerializeField] protected float fadeTime;
    protected float fadeTimer;

    [Header("Tackling")]
    Vector3 tackleOffset;

    [Header("Feather Interaction")]
    [SerializeField] protected float health;

    [Header("Laugh Sprite")]
    [SerializeField] protected Sprite laughAnim;

    [Header("XP&Upgrades")]
    [SerializeField] protected XPandUpgrades xpUpgrades;

    [SerializeField] protected PlayAudio playAudio;

    [SerializeField] protected ParticleSystem featherPartiles;
    protected Vector3 featherParticlesPos;

    protected AnchorFeatherParticles anchorFeather; 

    /// <summary>
    /// Set from the feather's poisonDps only when the feather leaves this NPC, so it stays 0 until
    /// the first contact ends.
    /// </summary>
    float poison = 0;
    #endregion




    #region Functions/Derivations
    protected abstract void Run();

    protected abstract void StartRun();

    protected abstract void Tickling();

    protected abstract void StartTickling();

    void Start()
    {

        player = GameObject.FindWithTag("Player").transform;
        playerActions = player.gameObject.GetComponent<PlayerActions>();
        featherMods = player.gameObject.GetComponentInChildren<FeatherModifers>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        anchorFeather = GetComponentInChildren<AnchorFeatherParticles>();

        // Each NPC rolls its own aggro radius once, so a group reacts at different distances.
        playerCloseness = UnityEngine.Random.Range(playerClosenessMinMax.x, playerClosenessMinMax.y);

        // Subclass setup runs before the first wander state is chosen.
        DeriveStart();

        StartWander();

        // These lookups replace any inspector references. They run after StartWander, which relies
        // only on the serialized particle system.
        xpUpgrades = GameObject.Find("Canvas").GetComponent<XPandUpgrades>();
        playAudio = GameObject.Find("Audio Source").GetComponent<PlayAudio>();
    }

    protected virtual void DeriveStart()
    {

    }

    void Update()
    {
        // Stops timers, poison and movement while the upgrade panel is open.
        if (XPandUpgrades.isUpgrading)
        {
            return;
        }

        health -= poison * Time.deltaTime;

        // The check is strict, so health of exactly 0 does not trigger death. The state check
        // makes StartDead run once.
        if (health < 0 && currentState != State.dead)
        {
            StartDead();
        }

        if (Vector3.Distance(player.position, transform.position) > 50)
        {
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs.
            Destroy(this.gameObject);
            Debug.Log("Killed far npc");
        }
        bool closeToPlayer = Vector3.Distance(transform.position, player.position) <  playerCloseness;
        // Only rest and wander count as calm. An NPC already chasing, tickled, tackling or dead
        // never restarts its run here.
        bool notAgro = currentState != State.run && currentState != State.tickling && currentState != State.dead && currentState != State.tackling;
        
        // Requiring an enabled PlayerActions keeps NPCs calm until the game has started.
        if (closeToPlayer && notAgro && playerActions.isActiveAndEnabled)
        {
            StartRun();
        }

        DoAction();
        DeriveUpdate();
    }

    protected virtual void DeriveUpdate()
    {
    }

    protected void DoAction()
    {
        switch (currentState)
        {
            case State.rest:
                Rest();
                return;

            case State.wander:
                Wander();
                return;

            case State.run:
                Run();
                return;

            case State.tickling:
                Tickling();
                return;

            case State.dead:
                Dead();
                return;
            case State.tackling:
                Tackling();
                return;

            default:
                Debug.LogError("npc has no valid state in \"NpcBaseMove\"");
                return;
        }
    }

    void Rest()
    {
        restTimer += Time.deltaTime;

        if (restTimer > restTime)
        {
            restTimer = 0;
            StartWander();
        }
    }
    void StartRest()
    {
        currentState = State.rest;
        restTime = UnityEngine.Random.Range(restTimeMinMax.x, restTimeMinMax.y);
        featherPartiles.Stop();
        // Snaps the NPC back to ground height after a wander hop.
        transform.position = new Vector3(transform.position.x, 0, 0);
    }

    void Wander()
    {
        wanderTimer += Time.deltaTime;
        if (wanderTimer > wanderTime)
        {
            wanderTimer = 0;
            StartRest();
        }

        // Direction is +1 or -1, so this moves wanderSpeed units per second along x.
        transform.position += Vector3.right * wanderSpeed * wanderDirection * Time.deltaTime;
        // The height is |sin(5 × speed × t)| / 1.5, which gives hops between 0 and about 0.67
        // units.
        transform.position = new Vector3(transform.position.x, Mathf.Abs(Mathf.Sin(wanderSpeed * 5 * wanderTimer)) / 1.5f, 0);//high value = bad
    }

    void StartWander()
    {

        currentState = State.wander;
        featherPartiles.Stop();

        if (UnityEngine.Random.Range(0, 2) == 0) //50% chance for the walker to start walking towards player
        {
            wanderDirection = 1;
            // Flipping the x scale mirrors the sprite to face the walk direction.
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            wanderDirection = -1;
            transform.localScale = new Vector3(-1, 1, 1);
        }

        wanderSpeed = UnityEngine.Random.Range(wanderSpeedMinMax.x, wanderSpeedMinMax.y); //sets a random speed between the min and max speed
        wanderTime = UnityEngine.Random.Range(wanderTimeMinMax.x, wanderTimeMinMax.y);//sets a random time at wandering (before resting) between the min and max time
    }



    protected void Dead()
    {
        if (isBeforeFade)
        {
            beforeFadeTimer += Time.deltaTime;
            if(beforeFadeTimer > beforeFadeTime)
            {
                isBeforeFade = false;
                // The laugh particles play for beforeFadeTime, and then the sprite fade begins.
                GetComponentInChildren<ParticleSystem>().Stop();
            }
            return;
        }
        fadeTimer += Time.deltaTime;

        // Alpha falls linearly from 1 to 0. With a fadeTime of 2, it is 0.5 after 1 second.
        Color fadeColour = new Color(1, 1, 1, (fadeTime - fadeTimer) / fadeTime);
        spriteRenderer.color = fadeColour;

        // The NPC lingers one extra second after the fade ends before it is removed.
        if(fadeTimer> fadeTime + 1)
        {
            Destroy(this.gameObject);
        }

    }

    protected void StartDead()
    {
        featherPartiles.Stop();
        currentState = State.dead;
        // Disabling the collider stops further feather trigger events, so a dead NPC takes no more
        // damage.
        GetComponent<BoxCollider2D>().enabled = false; //stops collision with feather 
        spriteRenderer.sprite = laughAnim;
        GetComponent<Animator>().enabled = true;
        GetComponentInChildren<ParticleSystem>().Play(); //laugh emoji...

        xpUpgrades.AddXP();
        playerActions.StartTempSpeedBoost();

        playAudio.Laugh();

    }

    void Tackling()
    {
        // The offset captured at StartTackling keeps the NPC fixed relative to the player as the
        // player moves.
        transform.position = player.position + tackleOffset;
    }

    public void StartTackling()
    {
        featherPartiles.Stop();
        currentState = State.tackling;
        tackleOffset = transform.position - player.position;
        // Each tackle costs the player one health, once, when the tackle starts.
        playerActions.ModifyHealth(-1);
    }

    #endregion

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Feather")
        {
            // This runs every physics step while the feather overlaps, so damage builds up only
            // while the feather is moving.
            TakeDamage(featherMods.DealDamage());

            if (currentState != State.tickling && health > 0)
            {
                StartTickling();
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // The health check keeps a dying NPC from restarting its run or picking up poison.
        if (collision.tag == "Feather" && health > 0)
        {
            TakeDamage(featherMods.DealDamage());
            poison = featherMods.poisonDps;

            if (currentState != State.dead && currentState != State.tackling)
            {
                StartRun();
            }
        }


    }

    protected void TakeDamage(float damage)
    {
        health -= damage;

        // Feather particles start on the first nonzero hit and anchor where it happened. They stop
        // when contact brings zero damage because the feather is still.
        if (!featherPartiles.isEmitting && damage != 0)
        {
            featherPartiles.Play();
            anchorFeather.SetAnchor(transform.position);

        }
        else if (featherPartiles.isEmitting && damage == 0)
        {
            featherPartiles.Stop();
        }
    }

}
