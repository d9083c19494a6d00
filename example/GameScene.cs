// Scene 0 in code: Unity's scene and prefab files are not part of the repo, so the host builds what
// the scripts look up. Art and sound are blank placeholders.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scene 0 entirely in code: every object the scripts look for is created, tagged, placed
/// and given its field values, private ones included, through reflection. Build goes camera, audio,
/// player, canvas UI, death cell, then street, because later objects receive references to earlier
/// ones, such as the PlayAudio handed to the feather and the menu, or the player transform and
/// XPandUpgrades handed to BackgroundPopIn. Templates are parented under an inactive holder, and
/// Person assembles the passer-by and police templates. Set and Get share Field, which finds a
/// field anywhere in the target's class chain.
/// </summary>
public static class GameScene
{
    // sets a field by name, private [SerializeField] ones included, as Unity's serializer would
    public static void Set(object target, string field, object value)
    {
        Field(target, field).SetValue(target, value);
    }

    public static T Get<T>(object target, string field)
    {
        // The cast unboxes value-type fields, so T must match the field's type, as with
        // Get<NpcBaseMove.State> in Program.Status; a wrong T throws InvalidCastException.
        return (T)Field(target, field).GetValue(target);
    }

    static FieldInfo Field(object target, string field)
    {
        FieldInfo found = null;
        // GetField on a derived type does not return private fields declared in its base classes,
        // so the search climbs one base type per pass; a name declared nowhere in the chain runs t
        // past System.Object to null, and the next GetField call then throws
        // NullReferenceException.
        for (Type t = target.GetType(); found == null; t = t.BaseType)
        {
            found = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        return found;
    }

    /// <summary>
    /// Creates the object with the given components, hangs it under parent (null leaves it at the
    /// scene root) and places it; z is always 0, which is why the camera's depth is set again after
    /// its Make call.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, params Type[] components)
    {
        GameObject g = new GameObject(name, components);
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    public static void Build()
    {
        // prefabs live under an inactive holder, so that only their clones run
        GameObject prefabs = Make("Prefabs", null, 0, 0);
        prefabs.SetActive(false);

        GameObject cameraObject = Make("Main Camera", null, 0, 1, typeof(Camera), typeof(CameraMovement));
        // Camera.main finds the camera by this tag, and Program.Status reads the camera through
        // it.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 1, -10);
        CameraMovement cameraMovement = cameraObject.GetComponent<CameraMovement>();
        cameraMovement.anticipationMultiplier = 0.5f;
        cameraMovement.speedMultiplier = 5;

        GameObject audio = Make("Audio Source", null, 0, 0, typeof(AudioSource), typeof(PlayAudio));
        PlayAudio playAudio = audio.GetComponent<PlayAudio>();
        playAudio.audioSource = audio.GetComponent<AudioSource>();
        playAudio.featherTimer = 0.3f;
        // Eleven clips in order: i = 0 to 2 give feather0 to feather2, i = 3 gives start3, and i =
        // 4 to 10 give laugh4 to laugh10, so each name also shows its index in audioClips.
        for (int i = 0; i < 11; i++)
        {
            playAudio.audioClips.Add(new AudioClip { name = (i < 3 ? "feather" : i == 3 ? "start" : "laugh") + i });
        }

        // the player; the feather hangs off the arm, so turning the arm sweeps it
        GameObject player = Make("Player", null, 0, 0, typeof(PlayerActions), typeof(BoxCollider2D));
        player.tag = "Player";
        player.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
        GameObject arm = Make("Arm", player.transform, 0, 0.5f);
        GameObject hand = Make("Hand", arm.transform, 0, -0.1f);
        GameObject feather = Make("Feather", hand.transform, 0, -1.3f, typeof(FeatherModifers), typeof(CapsuleCollider2D));
        feather.tag = "Feather";
        CapsuleCollider2D featherCollider = feather.GetComponent<CapsuleCollider2D>();
        featherCollider.size = new Vector2(0.5f, 1);
        // Disabled colliders are left out of the frame's trigger pass, so the feather touches
        // nothing until its collider is enabled again.
        featherCollider.enabled = false;
        FeatherModifers featherMods = feather.GetComponent<FeatherModifers>();
        featherMods.dps = 5;
        Set(featherMods, "playAudio", playAudio);
        PlayerActions actions = player.GetComponent<PlayerActions>();
        // A disabled behaviour is skipped by the frame's Start and Update passes, so the player
        // does nothing until some script enables it.
        actions.enabled = false;
        actions.targetMoveSpeed = 6;
        actions.maxHealth = 3;
        actions.arm = arm;
        Set(actions, "armRotationClamp", 60f);

        // the UI, in screen pixels
        GameObject canvas = Make("Canvas", null, 0, 0, typeof(RectTransform), typeof(XPandUpgrades), typeof(MainMenu), typeof(Retry));
        MainMenu menu = canvas.GetComponent<MainMenu>();
        menu.player = actions;
        // 960, 540 is the centre of the 1920 by 1080 screen the camera reports.
        menu.mainMenu = Make("Main Menu", canvas.transform, 960, 540, typeof(RectTransform));
        Set(menu, "playAudio", playAudio);

        XPandUpgrades xp = canvas.GetComponent<XPandUpgrades>();
        xp.levelUpXP = 5;
        // y 1340 is 260 pixels above the top edge at 1080, so the panel starts out of view.
        GameObject upgrades = Make("Upgrades", canvas.transform, 960, 1340, typeof(RectTransform));
        Set(xp, "upgrades", upgrades);
        for (int i = 1; i <= 3; i++)
        {
            // Upgrade 1, 2 and 3 sit at x = 560, 960 and 1360: 400 apart, with the middle one
            // centred.
            Set(xp, "upgrade" + i, Make("Upgrade " + i, upgrades.transform, 560 + 400 * (i - 1), 1340, typeof(RectTransform)));
        }
        Slider xpSlider = Make("XP Bar", canvas.transform, 960, 1040, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        // Read after levelUpXP is set above, so the bar is full at the 5 XP of the first level-up.
        xpSlider.maxValue = xp.levelUpXP;
        Set(xp, "xpSlider", xpSlider);
        foreach (Type upgrade in new[] { typeof(BigFeather), typeof(ChuckleRush), typeof(FeatherFoot), typeof(FunnyBone), typeof(Laughtershock), typeof(PersistantTickler) })
        {
            xp.upgradesList.Add(Make(upgrade.Name, prefabs.transform, 0, 0, typeof(RectTransform), upgrade));
        }

        GameObject cell = Make("Cell", canvas.transform, 960, 1620, typeof(RectTransform), typeof(DeathUI), typeof(AudioSource));
        cell.GetComponent<AudioSource>().clip = new AudioClip { name = "slam" };
        DeathUI deathUI = cell.GetComponent<DeathUI>();
        deathUI.retryButton = Make("Retry Button", cell.transform, 960, 300, typeof(RectTransform));
        deathUI.busted = Make("Busted", cell.transform, 960, 800, typeof(RectTransform));
        // Busted and the retry button start hidden inside a hidden cell; Program.Status reports
        // them with activeInHierarchy, so they count as shown only once both they and the cell are
        // active.
        deathUI.retryButton.SetActive(false);
        deathUI.busted.SetActive(false);
        cell.SetActive(false);
        Set(actions, "cell", cell);

        // the street: a row of buildings, its variants, and the passer-by and police prefabs
        GameObject street = Make("Street", null, 0, 0, typeof(BackgroundPopIn));
        BackgroundPopIn popIn = street.GetComponent<BackgroundPopIn>();
        popIn.playerTransform = player.transform;
        popIn.npcTransform = Make("People", null, 0, 0).transform;
        popIn.xP = xp;
        popIn.shiftPosAmount = 4;
        popIn.leftBuildingPos = -8;
        popIn.rightBuildingPos = 8;
        popIn.leftPosPopIn = -4;
        popIn.rightPosPopIn = 4;
        popIn.spawnTimer = 2;
        // Five buildings at x = -8, -4, 0, 4 and 8: spaced by shiftPosAmount and spanning
        // leftBuildingPos to rightBuildingPos.
        for (int x = -8; x <= 8; x += 4)
        {
            Make("Building", street.transform, x, 3).tag = "Building";
        }
        for (int i = 0; i < 3; i++)
        {
            GameObject variant = Make("Building " + i, prefabs.transform, 0, 3);
            variant.tag = "Building";
            popIn.buildingVariants.Add(variant);
        }
        popIn.npcVariants.Add(Person(prefabs.transform, typeof(NpcMove), 5, new Vector2(2, 3.5f), new Vector2(2, 4)));
        popIn.policeVariants.Add(Person(prefabs.transform, typeof(PoliceMove), 3, new Vector2(3, 4.5f), new Vector2(30, 30)));
        // an officer already on the street, out of sight, who comes running once the game starts
        UnityEngine.Object.Instantiate(popIn.policeVariants[0], popIn.npcTransform).transform.position = new Vector3(-25, 0, 0);
    }

    static GameObject Person(Transform prefabs, Type move, float health, Vector2 runSpeed, Vector2 closeness)
    {
        // move is the walker script type; GetComponent<NpcBaseMove> below finds it only if that
        // type derives from NpcBaseMove, and otherwise walker is null and the first Set fails.
        GameObject person = Make(move.Name, prefabs, 0, 0, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), move);
        person.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
        person.GetComponent<Animator>().enabled = false;
        Make("Laugh Emoji", person.transform, 0, 1.5f, typeof(ParticleSystem));
        GameObject featherParticles = Make("Feather Particles", person.transform, 0, 0, typeof(AnchorFeatherParticles), typeof(ParticleSystem));
        NpcBaseMove walker = person.GetComponent<NpcBaseMove>();
        Set(walker, "restTimeMinMax", new Vector2(1, 3));
        Set(walker, "wanderSpeedMinMax", new Vector2(0.5f, 1.5f));
        Set(walker, "wanderTimeMinMax", new Vector2(1, 3));
        Set(walker, "runSpeedMinMax", runSpeed);
        Set(walker, "playerClosenessMinMax", closeness);
        Set(walker, "tickleRunSpeed", 0.5f);
        Set(walker, "beforeFadeTime", 1f);
        Set(walker, "fadeTime", 1f);
        Set(walker, "health", health);
        Set(walker, "laughAnim", new Sprite { name = "laugh" });
        Set(walker, "featherPartiles", featherParticles.GetComponent<ParticleSystem>());
        return person;
    }
}
