/*
 * Provides pedestrian movement for the base NPC state machine. The run and tickling states both
 * push the NPC away from the player, and their start methods reset position and timers.
 */
using UnityEngine;

public class NpcMove : NpcBaseMove
{

    protected override void DeriveStart()
    {

    }

    protected override void DeriveUpdate()
    {

    }

    protected override void Run()
    {
        runTimer += Time.deltaTime;
        int directionFromPlayer;

        // The sign is +1 when the NPC is right of the player, so adding it moves the NPC further
        // away. The scale flip faces the sprite the same way.
        if (transform.position.x > player.position.x)
        {
            directionFromPlayer = 1;
            this.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            directionFromPlayer = -1;
            this.transform.localScale = new Vector3(-1, 1, 1);
        }

        transform.position += Vector3.right * runSpeed * directionFromPlayer * Time.deltaTime;
        // Y is replaced rather than added, which gives a hop between 0 and about 0.67 units whose
        // rate rises with run speed.
        transform.position = new Vector3(transform.position.x, Mathf.Abs(Mathf.Sin(runSpeed * 5 * runTimer)) / 1.5f, 0);//high value = bad
    }

    protected override void StartRun()
    {
        currentState = State.run;
        runSpeed = UnityEngine.Random.Range(runSpeedMinMax.x, runSpeedMinMax.y);
        featherPartiles.Stop();
        transform.position = new Vector3(transform.position.x, 0, 0);
    }

    protected override void Tickling()
    {
        tickleTimer += Time.deltaTime;
        int directionFromPlayer;
        if (transform.position.x > player.position.x)
        {
            directionFromPlayer = 1;
        }
        else
        {
            directionFromPlayer = -1;
        }

        transform.position += Vector3.right * tickleRunSpeed * directionFromPlayer * Time.deltaTime;

        if (tickleTimer > 0.1)
        {
            transform.position += Vector3.right * 0.2f * tickleDir;
            // Subtracting twice the value negates it, so the 0.2-unit jolt alternates 1, -1, 1
            // every 0.1 s and makes the NPC shake.
            tickleDir -= tickleDir * 2;
            tickleTimer = 0;
        }
    }

    protected override void StartTickling()
    {
        currentState = State.tickling;
        featherPartiles.Stop();
        transform.position = new Vector3(transform.position.x, 0, 0);
        tickleDir = 1;
        tickleTimer = 0;
    }



}
