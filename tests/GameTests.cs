// One test for each thing the game does, through the level scene as example/ builds it.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All tests share the static engine, Input and the PlayerPrefs file, hence the attribute above
/// that turns off parallel runs.
/// </summary>
public class GameTests
{
    /// <summary>
    /// GameObject.Find and Count see only active objects in the scene; Shows uses Transform.Find,
    /// which also finds inactive canvas children.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name);
    static Vector3 At(string name) => Find(name).transform.position;
    static void Place(string name, float x, float y, float z) => Find(name).transform.position = new Vector3(x, y, z);
    static bool Shows(string name) => Find("Canvas").transform.Find(name).gameObject.activeSelf;
    static int Count<T>() => Object.FindObjectsOfType<T>().Length;
    static string TrapMaterial => Find("trap").GetComponent<Renderer>().sharedMaterial.name;

    /// <summary>
    /// The level goes into the PlayerPrefs file before Load builds the scene; the click comes after
    /// that first frame.
    /// </summary>
    static gameManager Start(int level, bool click = true)
    {
        PlayerPrefs.SetInt("level", level);
        Program.Load();
        if (click)
        {
            Program.Click();
        }
        var game = Object.FindObjectsOfType<gameManager>()[0];
        game.boss.timeUntilShooting = 1000; // no fireball slips past the walls into a test by chance
        return game;
    }

    [Fact]
    public void PlayButtonHoldsTheLevelThenPlacesItsPrincesses()
    {
        // Before the click, 50 frames of up leave the player at x -50.
        Start(1, click: false);
        Program.Hold("up", 1);
        Assert.Equal(-50, At("player").x);
        Program.Click();
        Assert.False(Shows("gameButton"));
        Assert.Equal(1, Count<princessController>());
    }

    [Fact]
    public void ArrowKeysWalkAndSpaceJumpsBackOntoTheFloor()
    {
        // Up moves along +x and right along -z: 50 frames of up end near x -44, and 13 frames of
        // right end near z -1.5. The floor's top is at y 0 (centre -0.5, height 1), so Move lands
        // the 2-tall player at y 1.
        Start(0);
        Assert.Equal(0, Count<princessController>());
        Program.Hold("up", 1);
        Assert.InRange(At("player").x, -44.5f, -43.5f);
        Program.Hold("right", 0.26f);
        Assert.InRange(At("player").z, -1.6f, -1.4f);
        Program.Hold("space", 0.2f);
        Assert.True(At("player").y > 2);
        Program.Hold("-", 1);
        Assert.Equal(1, At("player").y, 3);
    }

    [Fact]
    public void FallingOrTouchingAnEnemyOrLosingAllLifeReloadsTheLevel()
    {
        // Each cause must bring a new player object back at x -50 within 2 seconds; a second of
        // right carries z past -3, the edge of the 6-deep floor.
        void Dies(System.Action<gameManager> cause)
        {
            var game = Start(0);
            cause(game);
            Program.Hold("-", 2);
            Assert.NotSame(game.player.gameObject, Find("player"));
            Assert.Equal(-50, At("player").x);
        }
        Dies(game => Program.Hold("right", 1));
        Dies(game => Object.Instantiate(game.boss.fireballPreFab, new Vector3(-47, 1, 0), new Quaternion()));
        Dies(game => game.player.life = 0);
    }

    [Fact]
    public void StoryPausesForTheFirstDialogAndTheBossTriggerLoadsTheNextLevel()
    {
        // While dialog1 shows, up no longer moves the player. At x 9.2 the player's box meets the
        // boss trigger's box: their centres are 0.8 apart, within a reach of 1. The next level is
        // a new scene, so its gameManager is looked up again.
        var game = Start(0);
        Program.Hold("up", 5.1f);
        float x = At("player").x;
        Program.Hold("up", 9.8f);
        Assert.True(Shows("dialog1") && x == At("player").x);
        Program.Hold("up", 0.4f);
        Assert.False(Shows("dialog1"));
        Place("player", 9.2f, 1, 0);
        Program.Hold("-", 0.5f);
        Assert.True(Shows("dialog2") && game.audioMan.sources[2].isPlaying);
        Program.Hold("-", 5.5f);
        Assert.True(At("boss").y < 0.5f);
        Program.Hold("-", 3);
        game = Object.FindObjectsOfType<gameManager>()[0];
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Assert.Equal("dialog3 dialog4", game.story1.name + " " + game.story2.name);
    }

    [Fact]
    public void AfterTheLastBossTheEndShowsAndTheGameQuits()
    {
        // Hold stops once Application.Quit clears isPlaying, so the last check sees the game quit.
        var game = Start(4);
        Place("player", 9.2f, 1, 0);
        Program.Hold("-", 35);
        Assert.True(Shows("theEnd") && Application.isPlaying && game.level == 5);
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
        Program.Hold("-", 15);
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void ReturnKeyResetsTheSavedLevel()
    {
        Start(3);
        Program.Hold("return", 0.02f);
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void TitleStopsThenIntroThenLevelMusicAndBossMusicIsNotRestarted()
    {
        var music = Start(0).audioMan;
        // Each digit stands for one source, in index order. Source 0's 4 second clip does not
        // loop, so the 4 second hold outlasts it. A time of at least 1 after the second
        // playthirdMusic shows that source 2 kept its first start.
        string Playing() => string.Concat(music.sources.Select(s => s.isPlaying ? 1 : 0));
        Assert.Equal("0001", Playing());
        Place("player", -19, 1, 0);
        Program.Hold("-", 0.1f);
        Assert.Equal("1000", Playing());
        Program.Hold("-", 4);
        Assert.Equal("0100", Playing());
        music.playthirdMusic();
        Program.Hold("-", 1);
        music.playthirdMusic();
        Assert.Equal("0010", Playing());
        Assert.True(music.sources[2].time >= 1);
    }

    [Fact]
    public void CameraOpensFixedFollowsTheHeroThenWidens()
    {
        Start(0);
        var cam = Find("Main Camera").GetComponent<Camera>();
        var behavior = cam.GetComponent<cameraBehavior>();
        Program.Hold("up", 2);
        Assert.Equal(behavior.initialCamPos.x, cam.transform.position.x, 3);
        Program.Hold("up", 1.5f);
        float gap = At("player").x - cam.transform.position.x;
        Program.Hold("up", 1);
        Assert.Equal(gap, At("player").x - cam.transform.position.x, 3);
        Program.Hold("up", 2);
        Assert.Equal(behavior.finalCamPos.y, cam.transform.position.y, 1);
        Assert.Equal(behavior.finalZoom, cam.orthographicSize, 1);
    }

    [Fact]
    public void AnimationsFollowTheDirectionOfMovement()
    {
        // Each key is held 5 frames, and GetBool reports a trigger set in the last frame; +z
        // counts as left, since right moved the player towards -z.
        Start(1);
        var anim = Find("player").GetComponent<Animator>();
        foreach (var key in new[] { "up", "down", "left", "right" })
        {
            Program.Hold(key, 0.1f);
            Assert.True(anim.GetBool(key) && anim.GetBool("stand"));
        }
        Assert.Equal(0.12f, anim.GetFloat("speed"), 3);
        Find("wife").transform.Translate(0, 0, 1);
        Program.Hold("-", 0.04f);
        Assert.True(Find("wife").GetComponent<Animator>().GetBool("left"));
    }

    [Fact]
    public void PrincessesWanderAheadOfTheHeroLeftOfMaxXAndPopHearts()
    {
        // Pop times of 1 for one frame, then 60, give one heart near 1 second, 1 above its
        // princess and gone 10 seconds later; the princess at -54 starts behind the player at -50.
        Start(2);
        var wives = Object.FindObjectsOfType<princessController>();
        wives[0].transform.position = new Vector3(0, 1, 0);
        wives[1].transform.position = new Vector3(-54, 1, 0);
        wives[0].heartPopMinTime = wives[0].heartPopMaxTime = 1;
        Program.Hold("-", 0.02f);
        wives[0].heartPopMinTime = wives[0].heartPopMaxTime = 60;
        Program.Hold("-", 1.1f);
        Assert.True(wives[0].transform.position.x < 0 && wives[1].transform.position.x > -54);
        Assert.Equal(1, At("heart").y - wives[0].transform.position.y, 3);
        Program.Hold("-", 10);
        Assert.Null(Find("heart"));
    }

    [Fact]
    public void BossShootsOnItsTimerUnlessPausedOrKilled()
    {
        // Before the click, even a 0.1 second timer shoots nothing. With 0.3 seconds, 1 frame
        // gives no shoot trigger, 4 frames give it with no fireball yet, and 19 frames give one
        // fireball.
        var boss = Start(0, click: false).boss;
        var anim = boss.GetComponent<Animator>();
        boss.timeUntilShooting = 0.1f;
        Program.Hold("-", 1);
        Assert.Equal(0, Count<fireball>());
        Program.Click();
        boss.timeUntilShooting = 0.3f;
        Program.Hold("-", 0.02f);
        Assert.False(anim.GetBool("shoot"));
        Program.Hold("-", 0.06f);
        Assert.True(anim.GetBool("shoot") && Count<fireball>() == 0);
        Program.Hold("-", 0.3f);
        Assert.Equal(1, Count<fireball>());
        boss.kill();
        Program.Hold("-", 5);
        Assert.Equal(0, Count<fireball>());
        Assert.True(At("boss").y < 0);
    }

    [Fact]
    public void FireballFliesLeftSinksAndBreaksOnWhatItHits()
    {
        // 60 frames take the first ball from x -35 to about -43.4, or 7 units a second; Count sees
        // only active objects.
        var prefab = Start(0).boss.fireballPreFab;
        var ball = Object.Instantiate(prefab, new Vector3(-35, 3, 2), new Quaternion());
        Program.Hold("-", 1.2f);
        Assert.Equal(-43.4f, ball.transform.position.x, 1);
        Assert.InRange(ball.transform.position.y, 0.33f, 0.4f);
        ball = Object.Instantiate(prefab, new Vector3(-22, 1, 0), new Quaternion());
        Program.Hold("-", 1);
        Assert.DoesNotContain(ball, Engine.scene);
        Assert.Equal(1, Count<badThing>());
        Assert.Equal("unclicked", TrapMaterial);
    }

    [Fact]
    public void TrapSendsTheFireWallAndLightsWhileStoodOn()
    {
        // The player and trap boxes overlap while x is between -27.5 and -24.5 (reach 1.5; in y, a
        // reach of 1.2 against a gap of 1). Walking up from -28 enters within 0.2 seconds, and 0.5
        // seconds more carry the player out.
        Start(0);
        Place("player", -28, 1, 0);
        Program.Hold("up", 0.2f);
        Assert.Equal("clicked", TrapMaterial);
        Assert.Equal(1, Count<badThing>());
        Program.Hold("up", 0.5f);
        Assert.Equal("unclicked", TrapMaterial);
    }

    [Fact]
    public void FireWallMovesAlongItsVectorAndBreaksOnWhatItHits()
    {
        // Over 25 frames the wall moves by (0, 0, -2), its vector (0, 0, -4) times 0.5 seconds;
        // the rock at z -4 lies ahead of it.
        Start(0);
        Place("player", -26, 1, 0);
        new GameObject("rock").AddComponent<Collider>().transform.position = new Vector3(-23, 1, -4);
        Program.Hold("-", 0.5f);
        var from = At("fireWall");
        Program.Hold("-", 0.5f);
        Assert.Equal(0, Vector3.Distance(from + new Vector3(0, 0, -2), At("fireWall")), 3);
        Program.Hold("-", 2);
        Assert.Equal(0, Count<badThing>());
    }

    [Fact]
    public void WallsRiseAndSinkInTurn()
    {
        // Each frame for 6 seconds the walls' heights sum to minY plus maxY, and the wall must
        // reach maxY, then minY again.
        Start(0);
        var wall = Find("wall").GetComponent<dynamicWall>();
        bool rose = false, sankAgain = false;
        for (int i = 0; i < 300; i++)
        {
            Program.Hold("-", 0.02f);
            float y = wall.transform.position.y;
            Assert.Equal(wall.minY + wall.maxY, y + wall.otherWall.transform.position.y, 3);
            rose |= y == wall.maxY;
            sankAgain |= rose && y == wall.minY;
        }
        Assert.True(sankAgain);
    }

    [Fact]
    public void PlatformTurnsAtMinAndMax()
    {
        // Over 600 frames z must reach each end, overshooting it by at most 0.03.
        Start(0);
        var platform = Find("platform").GetComponent<platform>();
        var seen = Enumerable.Range(0, 600).Select(i => { Program.Hold("-", 0.02f); return platform.transform.position.z; }).ToList();
        Assert.InRange(seen.Min(), platform.min - 0.03f, platform.min);
        Assert.InRange(seen.Max(), platform.max, platform.max + 0.03f);
    }

    [Fact]
    public void WhatLeavesTheBoundsIsDestroyed()
    {
        // y 30 is outside the bounds box's y range of -20 to 20, so the next Physics step sends
        // the exit; 2 frames pass.
        Start(0);
        Place("boss", 5, 30, 0);
        Program.Hold("-", 0.04f);
        Assert.Null(Find("boss"));
    }

    [Fact]
    public void DialogBoxAdvancesOnAnyKey()
    {
        // Five frames with no key leave no next trigger; one frame of a sets it.
        Start(0);
        var anim = Find("Canvas").GetComponent<Animator>();
        Program.Hold("-", 0.1f);
        Assert.False(anim.GetBool("next"));
        Program.Hold("a", 0.02f);
        Assert.True(anim.GetBool("next"));
    }
}
