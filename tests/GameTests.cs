// One test for each job in the game, run through the host's scenes with typed commands, and the branches the jobs rest on.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts keep their state in statics
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Ends the last test's scene with an empty one, sets back the statics that the scripts keep,
    // then loads a scene as the host does
    static void Load(int scene, int levelsDone = 0, int startLevel = 0, params int[] stars)
    {
        // Building index 2 as an empty scene and loading it removes every root object that is not
        // kept, so the last test's scene has had its final frame before any static below is set.
        SceneManager.builders[2] = () => { };
        SceneManager.LoadSceneAsync(2);
        Engine.Frame();
        system.levelNum = levelsDone;
        system.startLvl = startLevel;
        system.currentScore = 0;
        StarScript.starCount = new int[10];
        // The stars fill levels from the first in order: Load(0, 3, 0, 3, 3, 1) leaves starCount
        // as 3, 3, 1 and then seven zeros.
        stars.CopyTo(StarScript.starCount, 0);
        StarScript.whichStar = 0;
        TimerScript.lvlEnd = false;
        TimerScript.restart = false;
        PlayerMovement.canReset = true;
        // Register puts back the builders for 0 and 1; index 2 keeps its empty builder, which
        // nothing else loads.
        Host.Register();
        SceneManager.LoadSceneAsync(scene);
        // LoadPending builds the scene near the end of this frame and the closing StartScripts
        // runs its Start calls, so each test begins on a started scene that has had no Update yet.
        Engine.Frame();
    }

    static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Host.Run follows each key or click with 50 frames of 0.02 s, so a slide the key
            // starts has ended before the next command.
            Host.Run(command);
        }
    }

    // Lands, collects both pieces of litter and reaches the goal
    static readonly string[] route = { "wait 2", "s", "w", "d" };

    static Transform Player
    {
        get { return GameObject.Find("Player").transform; }
    }

    static T Part<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static string Quota(string level)
    {
        // The quota text sits two levels down, under the button's first child.
        return GameObject.Find(level).transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text;
    }

    static JointAngleLimits2D Door(string name)
    {
        return Part<HingeJoint2D>(name).limits;
    }

    static void AssertAt(float x, float y)
    {
        Assert.Equal(x, Player.position.x, 3);
        Assert.Equal(y, Player.position.y, 3);
    }

    [Fact]
    public void LevelButtonsOpenWithProgressAndLockedOnesRefuseClicks()
    {
        Load(0, levelsDone: 1);
        Assert.True(Part<Animator>("2").GetBool("unlock"));
        Assert.False(Part<Button>("3").interactable);
        // With one level done the button for 3 is locked, and Host.Run refuses the click on it, so
        // scene 0 is still loaded after the full second.
        Assert.Equal("16", Quota("7"));
        Assert.Equal("27", Quota("10"));
        Play("click 3");
        Assert.Equal(0, SceneManager.loadedScene);
    }

    [Fact]
    public void StarQuotaHoldsBackALevelThatProgressReached()
    {
        // Levels 1 to 3 done with 3, 3 and 1 stars make 7, one short of level 4's quota of 8; the
        // second load's 3, 3 and 2 make 8 and unlock it.
        Load(0, 3, 0, 3, 3, 1);
        Assert.False(Part<Button>("4").interactable);
        Assert.Equal("8", Quota("4"));
        Load(0, 3, 0, 3, 3, 2);
        Assert.True(Part<Button>("4").interactable);
        Assert.True(Part<Animator>("4").GetBool("unlock"));
    }

    [Fact]
    public void MenuShowsTheStarTotal()
    {
        Load(0, 0, 0, 3, 2);
        Assert.Equal("5", Part<TextMeshProUGUI>("Star").text);
    }

    [Fact]
    public void OneMusicObjectLivesAcrossScenes()
    {
        // Each Load(0) builds another Music object, so finding only the first one at the end shows
        // it outlived every load in between and the newer copy did not stay.
        Load(0);
        GameObject music = GameObject.FindWithTag("Music");
        Load(1);
        Load(0);
        Assert.Same(music, GameObject.FindGameObjectsWithTag("Music").Single());
    }

    [Fact]
    public void ClickingALevelFadesThenLoadsItASecondLater()
    {
        Load(0, levelsDone: 2);
        // Calling onClick directly skips Run's second of frames, so the waits below count from the
        // click: 49 frames leave the menu up and the 50th loads the game.
        Part<Button>("3").onClick();
        Assert.NotNull(GameObject.Find("Fade"));
        Play("wait 0.98");
        Assert.Equal(0, SceneManager.loadedScene);
        Play("wait 0.02");
        Assert.Equal(1, SceneManager.loadedScene);
        Assert.NotNull(GameObject.Find("Level3"));
        Assert.Null(GameObject.Find("Level1"));
    }

    [Fact]
    public void LevelShowsWithLitterOnItsTrashTiles()
    {
        Load(1);
        Assert.Equal(2, system.totalScore);
        GameObject[] pieces = GameObject.FindGameObjectsWithTag("Holder");
        Assert.Equal(new[] { (0f, -1f), (3f, 1f) }, pieces.Select(p => (p.transform.position.x, p.transform.position.y)).OrderBy(p => p));
        Assert.All(pieces, p => Assert.Equal("Level1", p.transform.parent.gameObject.name));
        Assert.Null(GameObject.Find("Trash"));

        // A trash tilemap placed higher up still has its litter found
        Part<system>("System").levels[1].level.transform.GetChild(0).position = new Vector3(0, 1, 0);
        // The tilemap moved above is Level2's Trash, its first child in BuildLevel; the pieces
        // expected after nextLevel are the map's (0, -1) and (3, 1) raised by that 1.
        system.currentLevel = 1;
        Part<system>("System").nextLevel();
        pieces = GameObject.FindGameObjectsWithTag("Holder");
        Assert.Equal(new[] { (0f, 0f), (3f, 2f) }, pieces.Select(p => (p.transform.position.x, p.transform.position.y)).OrderBy(p => p));
    }

    [Fact]
    public void PlayerDropsInThenSlidesUntilAWall()
    {
        Load(1);
        // In the first second after the load the player is still scaled up from the drop and d
        // leaves it at the start; later w slides it to (0, 1), facing 180.
        Play("d");
        Assert.True(Player.localScale.x > 8.01f);
        AssertAt(0, 0);
        Play("wait 1", "w");
        AssertAt(0, 1);
        Assert.Equal(180, Player.rotation.eulerAngles.z);
    }

    [Fact]
    public void SameDirectionTwiceDoesNothing()
    {
        Load(1);
        // At (0, 1) the player rests against the wall above, so a second w for one frame leaves
        // isWalking false, while d, a new direction, sets it.
        Play("wait 2", "w");
        Input.Press("w");
        Engine.Frame();
        Assert.False(Part<Animator>("Player").GetBool("isWalking"));
        Input.Press("d");
        Engine.Frame();
        Assert.True(Part<Animator>("Player").GetBool("isWalking"));
    }

    [Fact]
    public void SlidingOverLitterCollectsIt()
    {
        Load(1);
        Play("wait 2", "s");
        Assert.Equal(1, system.currentScore);
        GameObject[] pieces = GameObject.FindGameObjectsWithTag("Holder");
        Assert.Equal(new[] { true, false }, pieces.OrderBy(p => p.transform.position.y).Select(p => p.GetComponent<Animator>().GetBool("Collect")));
    }

    [Fact]
    public void ObstacleSpinsThePlayerThenRestartsTheLevel()
    {
        Load(1);
        // w, d and s bring the player to (4, 1), where the goal stops it with litter left, then
        // down to (4, 0) above door 2; the last d runs it into the obstacle at (5, 0).
        Play("wait 2", "w", "d", "s", "d");
        Assert.NotEqual(90, Player.rotation.eulerAngles.z);
        Assert.InRange(Player.localScale.x, 7.64f, 8f);
        // 1.5 s later the level has restarted: start cell, score 0, litter back, door 1 at -90 and
        // the clock under 100 hundredths.
        Play("wait 1.5");
        AssertAt(0, 0);
        Assert.Equal(0, system.currentScore);
        Assert.All(GameObject.FindGameObjectsWithTag("Holder"), p => Assert.False(p.GetComponent<Animator>().GetBool("Collect")));
        Assert.Equal(-90, Door("Door1").max);
        Assert.True(TimerScript.finalTime < 100);
    }

    [Fact]
    public void ResetAndMenuDoNothingWhileThePlayerSpins()
    {
        Load(1);
        // d from the start runs straight into the obstacle at (5, 0), so both calls come while the
        // player spins at (4, 0).
        Play("wait 2", "d");
        Part<Button>("Reset").onClick();
        Part<system>("System").returnTitle();
        AssertAt(4, 0);
        Assert.Null(GameObject.Find("Fade"));
        Assert.True(Part<PlayerMovement>("Player").enabled);
    }

    [Fact]
    public void TriggerOpensOnlyTheDoorsThatMatchIt()
    {
        // Scene.Send writes what a script throws to Console.Error with the exception's type name,
        // so capturing it over the load and finding no "Exception" shows the doors' Start calls
        // did not throw.
        TextWriter error = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        Load(1);
        Console.SetError(error);
        Assert.DoesNotContain("Exception", errors.ToString());
        Play("wait 2", "w");
        Input.Press("d");
        // 12 frames after d the player is past x 2, over the trigger; door 1 still shows -90 then
        // and -2 another 0.3 s later, while door 2, whose number no trigger in the map sends,
        // keeps -90.
        Play("wait 0.24");
        Assert.True(Player.position.x > 2);
        Assert.Equal(-90, Door("Door1").max);
        Play("wait 0.3");
        Assert.Equal(-2, Door("Door1").max);
        Assert.Equal(-90, Door("Door2").max);
    }

    [Fact]
    public void ResetButtonRestartsTheLevel()
    {
        Load(1);
        Play("wait 2", "s", "click Reset");
        AssertAt(0, 0);
        Assert.Equal(0, system.currentScore);
    }

    [Fact]
    public void GoalWithAllLitterEndsTheLevel()
    {
        Load(1);
        Play(route);
        Assert.NotNull(GameObject.Find("EndPanel"));
        Assert.Equal(1, system.levelNum);
        string time = Part<TextMeshProUGUI>("Timer").text;
        // The Timer text staying the same over 50 more frames, and matching the end panel's Time
        // text, shows the clock stopped at the goal.
        Play("wait 1");
        Assert.Equal(time, Part<TextMeshProUGUI>("Timer").text);
        Assert.Equal(time, Part<TextMeshProUGUI>("Time").text);
    }

    [Fact]
    public void GoalWithLitterLeftOnlyStopsThePlayer()
    {
        Load(1);
        Play("wait 2", "w", "d");
        AssertAt(4, 1);
        Assert.Null(GameObject.Find("EndPanel"));
        Play("s");
        AssertAt(4, 0);
    }

    [Fact]
    public void TimerCountsMinutesSecondsAndHundredths()
    {
        Load(1);
        Play("wait 61");
        // After 3050 frames of 0.02 s the clock reads 1 minute, 1 second and 2 hundredths, and
        // finalTime holds that time as 6102 hundredths.
        Assert.Equal("01.01.02", Part<TextMeshProUGUI>("Timer").text);
        Assert.Equal(6102, TimerScript.finalTime);
    }

    [Fact]
    public void EndPanelFillsStarsByTimeAndCountsThem()
    {
        Load(1);
        Play(route);
        Play("wait 2");
        Assert.StartsWith("Fact: ", Part<TextMeshProUGUI>("Fact").text);
        // Star2 reports its fill under Filled2, the other two under Filled.
        Assert.True(Part<Animator>("Star1").GetBool("Filled") && Part<Animator>("Star2").GetBool("Filled2") && Part<Animator>("Star3").GetBool("Filled"));
        Assert.Equal(3, StarScript.starCount[0]);
        Assert.True(Part<Button>("Next").interactable);
        StarScript.starCount[0] = 0;
        // With starCount[0] cleared, pressing q brings it back to 3.
        Play("q");
        Assert.Equal(3, StarScript.starCount[0]);
    }

    // Gold is missed after 8 s, silver after 15 s, bronze after a minute
    [Theory]
    [InlineData(10, 2)]
    [InlineData(20, 1)]
    [InlineData(60, 0)]
    public void SlowerTimesWinFewerStars(int wait, int stars)
    {
        Load(1);
        Play("wait " + wait);
        // The route reaches the goal under 5 s after the load, so waiting 10, 20 or 60 s first
        // finishes near 14, 24 and 64 s: silver, bronze and none.
        Play(route);
        Play("wait 2");
        Assert.Equal(stars, StarScript.starCount[0]);
        bool[] filled = { Part<Animator>("Star1").GetBool("Filled"), Part<Animator>("Star2").GetBool("Filled2"), Part<Animator>("Star3").GetBool("Filled") };
        Assert.Equal(new[] { stars >= 1, stars >= 2, stars >= 3 }, filled);
    }

    [Fact]
    public void NextIsLockedShortOfTheNextLevelsQuota()
    {
        // Starting on level 3 with no stars banked, at most the 3 won here count, short of level
        // 4's quota of 8.
        Load(1, 2, 2);
        Play(route);
        Play("wait 2");
        Assert.False(Part<Button>("Next").interactable);
    }

    [Fact]
    public void NextShowsTheNextLevelAndDropsThePlayerIn()
    {
        Load(1);
        Play(route);
        // AnimationEvents enables and restarts the player a frame after Next, so the second after
        // the click is the drop into level 2: start cell, scaled up, clock reset; after 1.5 s
        // more, s collects level 2's lower litter.
        Play("wait 2", "click Next");
        Assert.Null(GameObject.Find("EndPanel"));
        Assert.Null(GameObject.Find("Level1"));
        Assert.All(GameObject.FindGameObjectsWithTag("Holder"), p => Assert.Equal("Level2", p.transform.parent.gameObject.name));
        AssertAt(0, 0);
        Assert.True(Player.localScale.x > 8.01f);
        Assert.True(TimerScript.finalTime <= 100);
        Play("wait 1.5", "s");
        Assert.Equal(1, system.currentScore);
    }

    [Fact]
    public void MenuButtonFadesThenLoadsTheMenu()
    {
        Load(1);
        Play(route);
        Play("wait 2");
        Part<Button>("Menu").onClick();
        Assert.NotNull(GameObject.Find("Fade"));
        Play("wait 1");
        Assert.Equal(0, SceneManager.loadedScene);
    }

    [Fact]
    public void LastLevelCountsItsStarsThenReturnsToTheMenu()
    {
        Load(1, 9, 9);
        Play(route);
        // Level 10 has no next level: 6 s after the finish its 3 stars are counted and the fade is
        // up with the game still loaded, and the menu loads within the next second.
        Play("wait 6");
        Assert.Equal(3, StarScript.starCount[9]);
        Assert.NotNull(GameObject.Find("Fade"));
        Assert.Equal(1, SceneManager.loadedScene);
        Play("wait 1");
        Assert.Equal(0, SceneManager.loadedScene);
    }

    [Fact]
    public void CameraFollowsThePlayerWithinTheLevelsBounds()
    {
        Load(1);
        // The player ends at (4, 1), but the host bounds level 1's camera to x 0 to 3 and y 0, so
        // the camera closes on x 3 and stays at y 0.
        Play("wait 2", "w", "d", "wait 1");
        Vector3 camera = GameObject.Find("Main Camera").transform.position;
        Assert.InRange(camera.x, 2.9f, 3);
        Assert.Equal(0, camera.y);
    }
}
