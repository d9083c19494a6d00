/*
 * Drives a police NPC on top of NpcBaseMove: while running it chases the player horizontally with
 * a hopping bob, feather contact damages it and switches it to tickling, and touching the player
 * mid-run starts a tackle. Last frame's state is kept so player health changes once, when tackling
 * ends.
 */
using UnityEngine;

public class PoliceMove : NpcBaseMove
{
    private State oldState;
    protected override void DeriveStart()
    {
     
    }

    protected override void DeriveUpdate()
    {
        // Fires once per exit from tackling, since oldState is overwritten right after.
        if(currentState != oldState && oldState == State.tackling)
        {
            playerActions.ModifyHealth(1);
        }

        oldState = currentState;
    }

    protected override void Run()
    {
        int direction;
        if (transform.position.x > player.position.x)
        {
            direction = -1;
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            direction = 1;
            transform.localScale = new Vector3(1, 1, 1);
        }

        transform.position += Vector3.right * runSpeed * direction * Time.deltaTime;
        // Height is |sin(runSpeed*5*runTimer)|/1.5, so it stays between 0 and about 0.67.
        transform.position = new Vector3(transform.position.x, Mathf.Abs(Mathf.Sin(runSpeed * 5 * runTimer)) / 1.5f, 0f);
    }

    protected override void StartRun()
    {
        currentState = State.run;
        featherPartiles.Stop();
        runSpeed = UnityEngine.Random.Range(runSpeedMinMax.x, runSpeedMinMax.y);
        transform.position = new Vector3(transform.position.x, 0f,0f);
    }

    protected override void Tickling()
    {
        //Do NTh
    }

    protected override void StartTickling()
    {
        currentState = State.tickling;
        featherPartiles.Stop();
        transform.position = new Vector3(transform.position.x, 0f, 0f);
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Feather")
        {
            TakeDamage(featherMods.DealDamage());
            // Damage repeats every physics step of overlap; the health check stops an NPC at zero
            // health from re-entering tickling.
            if (currentState != State.tickling && health > 0)
            {
                StartTickling();
            }
        }
        if (collision.tag == "Player" && currentState == State.run)
        {
            StartTackling();
            Debug.Log("On trigger enter start tackling");
        }
    }

}
