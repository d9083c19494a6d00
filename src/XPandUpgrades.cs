/*
 * Counts kills as XP, levels up with a growing threshold, and slides in a panel showing three
 * different random upgrade prefabs. The static isUpgrading flag pauses NPCs until a choice is
 * applied. After the choice, the panel slides away and deactivates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XPandUpgrades : MonoBehaviour
{
    public int currentXP;
    public int levelUpXP;

    public int currentLevel;

    [SerializeField] GameObject upgrades;
    [SerializeField] GameObject upgrade1;
    [SerializeField] GameObject upgrade2;
    [SerializeField] GameObject upgrade3;
    [SerializeField] Slider xpSlider;
    public List<GameObject> upgradesList = new List<GameObject>();
    List<GameObject> upgradeSelections = new List<GameObject>();
    GameObject randomUpgrade1;
    GameObject randomUpgrade2;
    GameObject randomUpgrade3;
    GameObject setUpgrade1;
    GameObject setUpgrade2;
    GameObject setUpgrade3;


    /// <summary>
    /// Static and shared with every NPC, which skip their Update while this is true.
    /// </summary>
    public static bool isUpgrading = false;

    void Start()
    {
        isUpgrading = false;
        upgrades.SetActive(false);
        // Parks the panel above the screen at y 1340, from which it slides in to y 540.
        upgrades.transform.position = new Vector3(960, 1340);
    }

    void Update()
    {
        if (isUpgrading)
        {
            // Moves 10% of the remaining distance each frame, so the slide eases out and depends
            // on frame rate.
            upgrades.transform.position = Vector2.Lerp(upgrades.transform.position, new Vector3(960, 540), 0.1f);
        }

        if (!isUpgrading && upgrades.activeSelf)
        {
            upgrades.transform.position = Vector2.Lerp(upgrades.transform.position, new Vector3(960, 1340), 0.1f);
            // Deactivates the panel once it is near its off-screen spot, which stops this branch
            // from running.
            if (upgrades.transform.position.y > 1300)
            {
                upgrades.SetActive(false);
            }
        }
    }

    public void AddXP()
    {
        currentXP += 1;
        xpSlider.value = currentXP;

        if (currentXP >= levelUpXP)
        {
            currentLevel += 1;
            // Extra XP carries over, but the slider restarts at 0.
            currentXP -= levelUpXP;
            levelUpXP *= 2;
            // The threshold doubles, then loses a fifth by integer division. For example, 10
            // becomes 20, then 16; 5 becomes 10, then 8.
            levelUpXP -= levelUpXP / 5;

            xpSlider.value = 0;
            xpSlider.maxValue = levelUpXP;
            ShowUpgrades();
        }
    }

    public void ShowUpgrades()
    {
        upgradeSelections.Clear();

        // The three picks must differ, so upgradesList needs at least three distinct entries for
        // the retry loops to finish.
        randomUpgrade1 = upgradesList[UnityEngine.Random.Range(0, upgradesList.Count)];
        Debug.Log(randomUpgrade1);
        upgradeSelections.Add(randomUpgrade1);
        // Copies the prefab under the slot's transform so it appears in that panel slot.
        setUpgrade1 = Instantiate(randomUpgrade1, upgrade1.transform);

        randomUpgrade2 = upgradesList[UnityEngine.Random.Range(0, upgradesList.Count)];
        while (randomUpgrade1 == randomUpgrade2)
        {
            randomUpgrade2 = upgradesList[UnityEngine.Random.Range(0, upgradesList.Count)];
        }
        Debug.Log(randomUpgrade2);
        upgradeSelections.Add(randomUpgrade2);
        setUpgrade2 = Instantiate(randomUpgrade2, upgrade2.transform);

        randomUpgrade3 = upgradesList[UnityEngine.Random.Range(0, upgradesList.Count)];
        while (randomUpgrade1 == randomUpgrade3 || randomUpgrade2 == randomUpgrade3)
        {
            randomUpgrade3 = upgradesList[UnityEngine.Random.Range(0, upgradesList.Count)];
        }
        Debug.Log(randomUpgrade3);
        upgradeSelections.Add(randomUpgrade3);
        setUpgrade3 = Instantiate(randomUpgrade3, upgrade3.transform);

        upgrades.SetActive(true);
        isUpgrading = true;
    }

    /// <summary>
    /// The argument is the 1-based slot. Any other value logs a message, but the three instances
    /// are still destroyed and the game resumes.
    /// </summary>
    public void ApplyUpgrade(int upgradeChosen)
    {
        switch (upgradeChosen)
        {
            case 1:
                setUpgrade1.GetComponent<BaseUpgrade>().ApplyUpgrade();
                break;
            case 2:
                setUpgrade2.GetComponent<BaseUpgrade>().ApplyUpgrade();
                break;
            case 3:
                setUpgrade3.GetComponent<BaseUpgrade>().ApplyUpgrade();
                break;
            default:
                Debug.Log("Invalid Upgrade Chosen");
                break;
        }
        Destroy(setUpgrade1);
        Destroy(setUpgrade2);
        Destroy(setUpgrade3);
        isUpgrading = false;

        Debug.Log("Upgrade Get");
    }

}
