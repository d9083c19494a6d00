using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the engine's state is static: one scene at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// the game's jobs, each through the example's scene, driven by its typed commands
public class JobTests
{
    readonly PlayerActions player;
    readonly XPandUpgrades xp;

    public JobTests()
    {
        UnityEngine.Random.InitState(7);
        Input.keysHeld.Clear();
        Input.mousePosition = Vector3.zero;
        Program.Begin();
        player = Program.Find<PlayerActions>();
        xp = Program.Find<XPandUpgrades>();
    }

    static string Run(params string[] commands)
    {
        return string.Join("\n", commands.Select(Program.Command));
    }

    static float X(Component c)
    {
        return c.transform.position.x;
    }

    static NpcBaseMove.State State(NpcBaseMove person)
    {
        return GameScene.Get<NpcBaseMove.State>(person, "currentState");
    }

    static float Health(NpcBaseMove person)
    {
        return GameScene.Get<float>(person, "health");
    }

    // a passer-by or officer clone, placed as BackgroundPopIn places them
    static NpcBaseMove Place(bool police, float x)
    {
        BackgroundPopIn popIn = Program.Find<BackgroundPopIn>();
        GameObject clone = UnityEngine.Object.Instantiate((police ? popIn.policeVariants : popIn.npcVariants)[0], popIn.npcTransform);
        clone.transform.position = new Vector3(x, 0, 0);
        return clone.GetComponent<NpcBaseMove>();
    }

    // the pointer moved up and down on the right, one frame a move: the feather sweeps a passer-by at 1.8
    static string Sweep(int frame)
    {
        return Run("mouse 1500 " + (frame % 2 == 0 ? 486 : 520));
    }

    static string Wiggle(int frames)
    {
        return string.Concat(Enumerable.Range(0, frames).Select(Sweep));
    }

    string[] Offered()
    {
        return new[] { 1, 2, 3 }.Select(i => GameScene.Get<GameObject>(xp, "setUpgrade" + i).name).ToArray();
    }

    // offers upgrades until T is among them, and chooses it
    void Choose<T>() where T : BaseUpgrade
    {
        int chosen = 0;
        while (chosen == 0)
        {
            xp.ShowUpgrades();
            chosen = Array.IndexOf(Offered(), typeof(T).Name) + 1;
            Run("upgrade " + chosen);
        }
    }

    [Fact]
    public void StartButtonHidesTheMenuAndGivesControl()
    {
        Assert.EndsWith("sounds start3", Run("start"));
        Assert.False(Program.Find<MainMenu>().mainMenu.activeSelf);
        Assert.True(player.enabled);
        Assert.True(player.GetComponentInChildren<CapsuleCollider2D>().enabled);
    }

    [Fact]
    public void QuitButtonEndsTheProgram()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Run("quit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void KeysWalkAtSpeedByHealthOnlyAfterStart()
    {
        Run("hold d", "wait 0.5");
        Assert.Equal(0, X(player));
        Run("start", "wait 0.5");
        Assert.Equal(3, X(player), 3);
        player.ModifyHealth(-1);
        Run("wait 0.5");
        Assert.Equal(5, X(player), 3);
        Assert.Equal(1, player.transform.localScale.x);
        Run("release", "hold a", "wait 0.5");
        Assert.Equal(5 - 31 * 4 / 60f, X(player), 3);
        Assert.Equal(-1, player.transform.localScale.x);
    }

    [Fact]
    public void ArmTurnsTowardThePointerClampedOnItsSide()
    {
        Run("start");
        foreach ((string pointer, float angle) in new[] { ("1500 486", 90f), ("420 486", 270), ("1000 1080", 150), ("1000 0", 30), ("920 1080", 210), ("920 0", 330) })
        {
            Run("mouse " + pointer);
            Assert.Equal(angle, player.arm.transform.rotation.eulerAngles.z, 0);
        }
    }

    [Fact]
    public void CameraLeadsTheWalkAndZoomsWithHealth()
    {
        Transform cameraTransform = Camera.main.transform;
        Run("start", "hold d", "wait 1");
        Assert.True(cameraTransform.position.x > X(player) + 1);
        Run("release", "hold a", "wait 1");
        Assert.True(cameraTransform.position.x < X(player) - 1);
        player.ModifyHealth(-1);
        Run("wait 0");
        Assert.Equal(5f * 12 / 13, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void WalkingPastThePopInPointsShiftsTheStreet()
    {
        Func<float[]> buildings = () => GameObject.FindGameObjectsWithTag("Building").Select(b => b.transform.position.x).OrderBy(x => x).ToArray();
        Run("start", "hold d", "wait 1");
        Assert.Equal(new float[] { -4, 0, 4, 8, 12 }, buildings());
        Run("release", "hold a", "wait 2");
        Assert.Equal(new float[] { -12, -8, -4, 0, 4 }, buildings());
    }

    [Fact]
    public void PassersByAndPoliceAppearBesideThePlayer()
    {
        Run("start", "wait 2.05");
        Assert.Equal(20, Math.Abs(X(Assert.Single(UnityEngine.Object.FindObjectsOfType<NpcMove>()))), 0);
        Run("wait 3");
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<PoliceMove>(), officer => Math.Round(Math.Abs(X(officer))) == 20);
    }

    [Fact]
    public void PassersByWanderRestRunAndAreRemovedFarAway()
    {
        NpcBaseMove walker = Place(false, 12), far = Place(false, 51);
        Run("start");
        Assert.DoesNotContain(far, UnityEngine.Object.FindObjectsOfType<NpcMove>());
        NpcBaseMove.State[] states = Enumerable.Range(0, 190).Select(i => { Run("wait 0"); return State(walker); }).ToArray();
        Assert.Contains(NpcBaseMove.State.wander, states);
        Assert.Contains(NpcBaseMove.State.rest, states);
        Run("hold d", "wait 2.5", "release");
        Assert.Equal(NpcBaseMove.State.run, State(walker));
        float gap = Math.Abs(X(walker) - X(player));
        Run("wait 0.5");
        Assert.True(Math.Abs(X(walker) - X(player)) > gap + 0.5);
    }

    [Fact]
    public void MovingFeatherTicklesAPasserByUntilItLeaves()
    {
        Run("start", "mouse 1500 486");
        NpcBaseMove walker = Place(false, 1.8f);
        string sounds = Wiggle(30);
        Assert.Equal(NpcBaseMove.State.tickling, State(walker));
        Assert.InRange(Health(walker), 1, 4);
        ParticleSystem particles = GameScene.Get<ParticleSystem>(walker, "featherPartiles");
        Assert.True(particles.isEmitting);
        Assert.InRange(X(particles) - X(walker), -0.5f, 0.5f);
        Assert.Single(Regex.Matches(sounds, "feather"));
        Run("mouse 420 486", "wait 0");
        Assert.Equal(NpcBaseMove.State.run, State(walker));
    }

    [Fact]
    public void StillFeatherDealsNoDamage()
    {
        Run("start", "mouse 1500 486", "wait 0.1");
        NpcBaseMove walker = Place(false, 1.8f);
        Run("wait 0.5");
        Assert.Equal(NpcBaseMove.State.tickling, State(walker));
        Assert.Equal(5, Health(walker));
    }

    [Fact]
    public void TickledPasserByLaughsGivesXPAndFadesAway()
    {
        Run("start", "mouse 1500 486");
        NpcBaseMove walker = Place(false, 1.8f);
        string sounds = "";
        for (int i = 0; i < 120 && State(walker) != NpcBaseMove.State.dead; i++)
        {
            sounds += Sweep(i);
        }
        Assert.Equal(NpcBaseMove.State.dead, State(walker));
        Assert.Equal(6 * 1.3f, player.targetMoveSpeed, 3);
        Assert.Equal(1, xp.currentXP);
        Assert.Equal("laugh", walker.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(walker.GetComponent<Animator>().enabled);
        Assert.True(walker.GetComponentInChildren<ParticleSystem>().isEmitting);
        Assert.Matches("laugh[4-9]$", sounds);
        Run("wait 3.1");
        Assert.DoesNotContain(walker, UnityEngine.Object.FindObjectsOfType<NpcMove>());
    }

    [Fact]
    public void LaughtershockPoisonsAPasserByThatLeavesTheFeather()
    {
        Run("start");
        Choose<Laughtershock>();
        Run("mouse 1500 486");
        NpcBaseMove walker = Place(false, 1.8f);
        Wiggle(10);
        Run("mouse 420 486", "wait 0");
        float health = Health(walker);
        Run("wait 1");
        Assert.Equal(health - 0.05f, Health(walker), 3);
    }

    [Fact]
    public void PoliceTackleAndTicklingOneFreesThePlayer()
    {
        Run("start");
        NpcBaseMove officer = Place(true, 3);
        Run("wait 1");
        Assert.Equal(NpcBaseMove.State.tackling, State(officer));
        Assert.Equal(2, player.health);
        float offset = X(officer) - X(player);
        Run("hold d", "wait 0.5", "release");
        Assert.Equal(offset, X(officer) - X(player), 3);
        Run("mouse 1500 0", "wait 0");
        Assert.Equal(NpcBaseMove.State.tickling, State(officer));
        Assert.Equal(3, player.health);
    }

    [Fact]
    public void ZeroHealthIsBusted()
    {
        Run("start");
        foreach (float x in new[] { 2f, 3, 4 })
        {
            Place(true, x);
        }
        Assert.Contains("slam", Run("wait 3"));
        Assert.True(player.isDead);
        DeathUI cell = Program.Find<DeathUI>();
        Assert.True(cell.busted.activeSelf && cell.retryButton.activeSelf);
        Assert.InRange(cell.transform.position.y, 540, 600);
        float x0 = X(player);
        Run("hold d", "wait 0.5");
        Assert.Equal(x0, X(player));
    }

    [Fact]
    public void RetryReloadsAFreshGame()
    {
        Run("start", "hold d", "wait 0.5", "retry");
        PlayerActions fresh = Assert.Single(UnityEngine.Object.FindObjectsOfType<PlayerActions>());
        Assert.NotSame(player, fresh);
        Assert.Equal(0, X(fresh));
        Assert.False(fresh.enabled);
        Assert.True(Program.Find<MainMenu>().mainMenu.activeSelf);
    }

    [Fact]
    public void LevelUpOffersThreeUpgradesAndPauses()
    {
        Run("start");
        for (int i = 0; i < 5; i++)
        {
            xp.AddXP();
        }
        Assert.Equal((1, 0, 8), (xp.currentLevel, xp.currentXP, xp.levelUpXP));
        Slider xpSlider = GameScene.Get<Slider>(xp, "xpSlider");
        Assert.Equal((0f, 8f), (xpSlider.value, xpSlider.maxValue));
        Run("hold d", "wait 1");
        Assert.Equal(0, X(player));
        Assert.InRange(GameScene.Get<GameObject>(xp, "upgrades").transform.position.y, 540, 545);
        Run("upgrade 2");
        Assert.False(XPandUpgrades.isUpgrading);
        Run("wait 1");
        Assert.NotEqual(0, X(player));
    }

    [Fact]
    public void OffersAreThreeDifferentUpgradesAndAnInvalidChoiceAppliesNone()
    {
        Run("start");
        Func<string> stats = () => $"{player.targetMoveSpeed} {player.maxHealth} {GameScene.Get<float>(player, "tempSpeedBoostTime")} {Program.Find<FeatherModifers>().dps} {Program.Find<FeatherModifers>().poisonDps} {Program.Find<FeatherModifers>().transform.localScale.x}";
        string before = stats();
        StringWriter log = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(log);
        for (int i = 0; i < 20; i++)
        {
            xp.ShowUpgrades();
            Assert.Equal(3, Offered().Distinct().Count());
            Run("upgrade 4");
        }
        Console.SetError(stderr);
        Assert.Contains("Invalid Upgrade Chosen", log.ToString());
        Assert.False(XPandUpgrades.isUpgrading);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BaseUpgrade>());
        Assert.Equal(before, stats());
    }

    [Fact]
    public void EachUpgradeDoesItsPart()
    {
        Run("start");
        FeatherModifers feather = Program.Find<FeatherModifers>();
        Choose<BigFeather>();
        Assert.Equal(1.2f, feather.transform.localScale.x, 3);
        Choose<ChuckleRush>();
        Assert.Equal(1, GameScene.Get<float>(player, "tempSpeedBoostTime"));
        Choose<FeatherFoot>();
        Assert.Equal(6.6f, player.targetMoveSpeed, 3);
        Choose<FunnyBone>();
        Assert.Equal(6, feather.dps, 3);
        Choose<Laughtershock>();
        Assert.Equal(0.05f, feather.poisonDps, 3);
        Choose<PersistantTickler>();
        Assert.Equal((4, 4), (player.health, player.maxHealth));
    }

    [Fact]
    public void NothingMovesWhileUpgrading()
    {
        Run("start");
        NpcBaseMove walker = Place(false, 8);
        Run("wait 0.1");
        xp.ShowUpgrades();
        float x = X(walker);
        int people = UnityEngine.Object.FindObjectsOfType<NpcBaseMove>().Length;
        Run("hold d", "wait 3");
        Assert.Equal((0f, x), (X(player), X(walker)));
        Assert.Equal(people, UnityEngine.Object.FindObjectsOfType<NpcBaseMove>().Length);
    }
}
