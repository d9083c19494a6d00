/*
 * Keeps the street scenery and its pedestrians moving with the player. Each frame, unless an
 * upgrade is in progress or the player is dead or disabled, it recycles background buildings and
 * runs two separate timers that spawn NPCs and police to either side of the player. The buildings
 * form a fixed-size strip. Crossing a trigger edge shifts all the edge positions by one step, adds
 * a random building at the new end and destroys the building at the opposite end.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundPopIn : MonoBehaviour
{
    public List<GameObject> backgroundBuildings = new List<GameObject>();
    public List<GameObject> buildingVariants = new List<GameObject>();
    public List<GameObject> npcVariants = new List<GameObject>();
    public List<GameObject> policeVariants = new List<GameObject>();

    public Transform playerTransform;
    PlayerActions playerActions;
    public Transform npcTransform;

    public float leftPosPopIn;
    public float rightPosPopIn;
    public float leftBuildingPos;
    public float rightBuildingPos;
    public float shiftPosAmount;

    public float spawnTimer;//spawn NPC
    float spawnTime;

    float policeTimer;//spawn police
    float policeTime;

    public XPandUpgrades xP;

    void Start()
    {
        // Refilled from every object tagged Building so the list holds the scene's starting strip.
        // Index 0 is treated as the leftmost building and the last index as the rightmost.
        backgroundBuildings.Clear();

        foreach (GameObject building in GameObject.FindGameObjectsWithTag("Building"))
        {
            backgroundBuildings.Add(building);
        }

        playerActions = playerTransform.gameObject.GetComponent<PlayerActions>();
    }

    void Update()
    {
        if(XPandUpgrades.isUpgrading || playerActions.isDead || !playerActions.isActiveAndEnabled)
        {
            return;
        }
        UpdateBuildings();

        SpawnNPCs();

        SpawnPolice();
    }

    void SpawnNPCs()
    {
        spawnTime += Time.deltaTime;

        // The interval shortens by the current XP level divided by ten.
        if (spawnTime > spawnTimer - xP.currentLevel / 10)
        {
            GameObject npc = Instantiate(npcVariants[Random.Range(0, npcVariants.Count)], npcTransform);

            if (Random.Range(0, 2) == 0)
            {
                // NPCs appear five building steps away, on a random side, at ground height. With a
                // step of 2 that is 10 units from the player.
                npc.transform.position = new Vector3(playerTransform.position.x - shiftPosAmount * 5, 0, 0);
            }
            else
            {
                npc.transform.position = new Vector3(playerTransform.position.x + shiftPosAmount * 5, 0, 0);
            }

            spawnTime = 0;
            // Once the level-reduced interval reaches 0.2 s or less, the base timer is pushed back
            // up by 0.1 after each spawn.
            if (spawnTimer - xP.currentLevel / 10 <= 0.2f)
            {
                spawnTimer += 0.1f;
            }
        }
    }

    void SpawnPolice()
    {
        policeTime += Time.deltaTime;
        // Recomputed every frame from the level. Level 4 gives 5 - 2 = 3 s between officers, and
        // from level 10 on it would be zero or less, so it is floored at 0.2 s.
        policeTimer = 5 - xP.currentLevel / 2f;
        Debug.Log(policeTimer);

        if (policeTimer < 0.2f)
        {
            policeTimer = 0.2f;
        }

        if (policeTime > policeTimer)
        {
            GameObject officer = Instantiate(policeVariants[Random.Range(0, policeVariants.Count)], npcTransform);

            if (Random.Range(0, 2) == 0)
            {
                officer.transform.position = new Vector3(playerTransform.position.x - shiftPosAmount * 5, 0, 0);
            }
            else
            {
                officer.transform.position = new Vector3(playerTransform.position.x + shiftPosAmount * 5, 0, 0);
            }

            policeTime = 0;

        }


    }

    void UpdateBuildings()
    {
        //if player is close to the left
        if (playerTransform.position.x < leftPosPopIn)
        {
            // Moving all four edges by one step keeps the triggers and build points a constant
            // distance apart. Only one shift happens per frame, even if the player has moved
            // further.
            leftBuildingPos -= shiftPosAmount;
            leftPosPopIn -= shiftPosAmount;
            rightBuildingPos -= shiftPosAmount;
            rightPosPopIn -= shiftPosAmount;

            GameObject leftBuilding = buildingVariants[UnityEngine.Random.Range(0, buildingVariants.Count)];
            GameObject placeLeft = Instantiate(leftBuilding, this.transform);
            placeLeft.transform.position = new Vector3(leftBuildingPos, leftBuilding.transform.position.y, 0.3f);
            backgroundBuildings.Insert(0, placeLeft);

            GameObject destroy = backgroundBuildings[backgroundBuildings.Count - 1];
            backgroundBuildings.Remove(destroy);
            Destroy(destroy);
        }
        //if player is close to the right
        else if (playerTransform.position.x > rightPosPopIn)
        {
            leftBuildingPos += shiftPosAmount;
            leftPosPopIn += shiftPosAmount;
            rightBuildingPos += shiftPosAmount;
            rightPosPopIn += shiftPosAmount;

            GameObject rightBuilding = buildingVariants[UnityEngine.Random.Range(0, buildingVariants.Count)];
            GameObject placeRight = Instantiate(rightBuilding, this.transform);
            placeRight.transform.position = new Vector3(rightBuildingPos, rightBuilding.transform.position.y, 0.3f);
            backgroundBuildings.Add(placeRight);

            GameObject destroy = backgroundBuildings[0];
            backgroundBuildings.Remove(destroy);
            Destroy(destroy);
        }
    }


}
