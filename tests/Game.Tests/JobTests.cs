using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the engine's state is static: one scene at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// the jobs of ../shared/JOBS.md, each through the example's scene, driven by its typed commands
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
    public void J1_StartButtonHidesTheMenuAndGivesControl()
    {
        Assert.EndsWith("sounds start3", Run("start"));
        Assert.False(Program.Find<MainMenu>().mainMenu.activeSelf);
        Assert.True(player.enabled);
        Assert.True(player.GetComponentInChildren<CapsuleCollider2D>().enabled);
    }
}
