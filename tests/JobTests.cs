/*
 * Drives the scenes as a player would, with one job of the game checked per test: the start
 * button, swimming and oxygen drain, camera turning, bubbles, the capture view, pictures and their
 * score, the album, the oxygen dial, the end of a run, the upgrade store, fish spawning and the
 * key sounds. Each test starts from GameTest's freshly loaded Game scene and chains frames, key
 * taps and button clicks, then reads positions, texts and the shared PlayerData.
 */
using System;
using System.IO;
using System.Linq;
using DefaultNamespace;
using Infra;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the design, through the start's scenes.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartButtonLoadsTheGameScene()
    {
        // The constructor has already moved on to Game, so the menu is loaded again here for its
        // start button to be clicked.
        SceneManager.LoadScene("Menu");
        Click("StartButton");
        Frames(1);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.True(Get("InGameUi").activeInHierarchy);
    }

    [Fact]
    public void SwimmingMovesAlongTheViewDrainsOxygenAndStaysAboveHeightOne()
    {
        float oxygen = 0;
        Find<BubbleSpawner>().RegisterToOxygenChangedEvent((delta, current, normalized) => oxygen = current);
        var player = Get("Player").transform;
        // With full forward input the test expects the diver to be at z 1 and the oxygen to read
        // 98 after 10 frames.
        Input.SetAxis("Vertical", 1);
        Frames(10);
        Assert.Equal(1, player.position.z, 3);
        Assert.Equal(98, oxygen, 3);

        // Turns the view down with the forward input still held, and the diver's height must still
        // stay between 1 and 1.04.
        Input.SetAxis("Mouse Y", -5);
        Frames(100);
        Assert.InRange(player.position.y, 1, 1.04f);
    }

    [Fact]
    public void MouseTurnsTheCameraWithinTheLimitAndTheCursorIsLocked()
    {
        Input.SetAxis("Mouse X", 3);
        Input.SetAxis("Mouse Y", 3);
        Frames(10);
        var angles = Get("Main Camera").transform.localRotation.eulerAngles;
        // Yaw reads 20 and pitch reads 340, which is a pitch of minus 20 in Unity's 0 to 360 Euler
        // range.
        Assert.Equal(20, angles.y, 2);
        Assert.Equal(340, angles.x, 2);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void SpaceSpawnsGrowsAndReleasesABubbleThatFloatsAndExpires()
    {
        // Held Space spawns a bubble at SpawnPoint on the first frame, and it grows to a scale of
        // 1.5 by 200 frames.
        Input.SetKey(KeyCode.Space, true);
        Frames(1);
        var bubble = Get("Bubble(Clone)").transform;
        Assert.Equal(Get("SpawnPoint").transform.position, bubble.position);
        Frames(200);
        Assert.Equal(1.5f, bubble.localScale.x, 4);

        // Releasing Space detaches the bubble. It then rises 1 unit in 50 frames and is gone 105
        // frames later, and the == null check uses Unity's equality, under which a destroyed
        // object equals null.
        Input.SetKey(KeyCode.Space, false);
        Frames(1);
        Assert.Null(bubble.parent);
        float y = bubble.position.y;
        Frames(50);
        Assert.Equal(y + 1, bubble.position.y, 3);
        Frames(105);
        Assert.True(bubble == null);
    }

    [Fact]
    public void RightMouseTurnsTheCaptureViewOnAndOff()
    {
        var main = Get("Main Camera").GetComponent<Camera>();
        var capture = Get("Capture Camera").GetComponent<Camera>();
        // Each tap of the right button toggles the view. While it is on, the main camera renders
        // into the capture camera's target texture.
        Tap(KeyCode.Mouse1);
        Assert.True(Get("CaptureView").activeSelf);
        Assert.Same(capture.targetTexture, main.targetTexture);
        Assert.True(capture.enabled);

        Tap(KeyCode.Mouse1);
        Assert.False(Get("CaptureView").activeSelf);
        Assert.Null(main.targetTexture);
        Assert.False(capture.enabled);
    }

    [Fact]
    public void APictureScoresEachFishSeenThroughTheBubbleAndFades()
    {
        // Only the placed spawner runs, so the fish stay at its first batch. Space stays held
        // through the taps below, so the picture is taken through a growing bubble.
        OnlyPlacedSpawner();
        Frames(60);
        Input.SetKey(KeyCode.Space, true);
        Frames(5);
        Tap(KeyCode.Mouse1);
        Tap(KeyCode.Mouse0);
        // Each fish seen is expected to score one point, so the score and its text equal the fish
        // count.
        int fish = Count("Fish(Clone)");
        Assert.InRange(fish, 2, 3);
        Assert.Equal(fish, Data.CurrentScore);
        Assert.Equal(fish.ToString(), Text("Score"));
        Assert.Single(Find<ScreenshotManager>().Screenshots);

        var flash = Get("Flash").GetComponent<Image>();
        // The flash is partly visible right after the shot and fully faded 45 frames later.
        Assert.InRange(flash.color.a, 0.5f, 0.99f);
        Frames(45);
        Assert.Equal(0, flash.color.a, 3);
    }

    [Fact]
    public void TheAlbumShowsEachPictureFullScreenAndFreesTheCursor()
    {
        Frames(60);
        Tap(KeyCode.Mouse1);
        Tap(KeyCode.Mouse0);
        // The capture view is closed before Q because the album refuses to open over it.
        Tap(KeyCode.Mouse1);
        Tap(KeyCode.Q);
        Assert.True(Get("Album").activeSelf);
        Assert.Equal(1, Get("Content").transform.childCount);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        // Clicking the only thumbnail shows that same screenshot texture, not a copy, full screen.
        Click("Thumbnail(Clone)");
        Assert.True(Get("FullScreen").activeSelf);
        Assert.Same(Find<ScreenshotManager>().Screenshots[0], Get("FullScreen").GetComponent<RawImage>().texture);
        Click("CloseFullScreenButton");
        Assert.False(Get("FullScreen").activeSelf);

        Tap(KeyCode.Q);
        Assert.False(Get("Album").activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void TheDialTurnsToTheOxygenLevel()
    {
        var dial = Get("OxygenDial").transform;
        Frames(60);
        // Full oxygen puts the dial at 180 degrees. After 250 frames of blowing and 60 of rest it
        // reads 90.
        Assert.Equal(180, dial.eulerAngles.z, 1);
        Input.SetKey(KeyCode.Space, true);
        Frames(250);
        Input.SetKey(KeyCode.Space, false);
        Frames(60);
        Assert.Equal(90, dial.eulerAngles.z, 0);
    }

    [Fact]
    public void RunningOutOfOxygenEndsTheRunAndBanksTheScore()
    {
        Frames(60);
        // Opens the album so that the test also checks that the end of the run closes it.
        Tap(KeyCode.Q);
        Data.CurrentScore = 7;
        // PlayerData is one shared instance and the constructor does not reset BestScore, so the
        // expected best has to include any earlier test's best.
        int best = Math.Max(Data.BestScore, 7);
        EndRun();
        Assert.True(Get("RunEnded").activeSelf);
        Assert.False(Get("InGameUi").activeSelf);
        Assert.False(Get("Album").activeSelf);
        Assert.Equal("7", Text("RunScore"));
        Assert.Equal(best.ToString(), Text("BestScore"));
        // UpgradesData is fresh for each test, so the banked total is just this run's 7.
        Assert.Equal(7, Data.UpgradesData.TotalScore);
    }

    [Fact]
    public void TheStoreSellsAnUpgradeForTheNextRun()
    {
        var store = Find<MetaStoreController>();
        // Turns the store off and on again before the run ends, and the steps below still expect
        // it to work as usual.
        store.enabled = false;
        store.enabled = true;
        Data.UpgradesData.TotalScore = 150;
        EndRun();
        Click("ToShopButton");
        // Shows the run-ended view again by hand and goes to the shop a second time. The balance
        // must still read 150.
        Find<UI.RunEndedView>().Show(0, 0);
        Click("ToShopButton");
        Assert.False(Get("RunEnded").activeSelf);
        Assert.True(Get("MetaStore").activeSelf);
        Assert.Equal(5, Count("StoreOption(Clone)"));
        Assert.Equal("150", Text("Balance"));

        // Row 3 costs 100, so 150 leaves 50, and its next price rises to 150.
        Click("BuyButton", 3);
        Assert.Equal("50", Text("Balance"));
        Assert.Equal("150", Price(3));

        Click("CloseStoreButton");
        // Closing the store starts a new run with the score back at 0. The bought upgrade
        // stretches the oxygen: a default run ends within EndRun's 510 frames, while this one is
        // still going at 590 and has ended by 610.
        Assert.Equal("0", Text("Score"));
        Input.SetKey(KeyCode.Space, true);
        Frames(590);
        Assert.False(Get("RunEnded").activeSelf);
        Frames(20);
        Assert.True(Get("RunEnded").activeSelf);
    }

    [Fact]
    public void SpawnersFillAndSpawnWanderingFishInBatches()
    {
        // With one spawner, the first frame brings 2 or 3 fish. After 95 frames the count is
        // unchanged but the fish has moved, and 160 more frames add a batch of at least 2.
        OnlyPlacedSpawner();
        Frames(1);
        int first = Count("Fish(Clone)");
        Assert.InRange(first, 2, 3);
        var fish = Get("Fish(Clone)").transform;
        var start = fish.position;
        Frames(95);
        Assert.Equal(first, Count("Fish(Clone)"));
        Assert.NotEqual(start, fish.position);
        Frames(160);
        Assert.True(Count("Fish(Clone)") >= first + 2);

        // Re-enabling the manager adds spawners until there are 3.
        Find<Fish.FishSpawnerManager>().enabled = true;
        Frames(1);
        Assert.Equal(3, Count("FishSpawner(Clone)"));
    }

    [Fact]
    public void OldSpawnersStopQuietlyAfterAReload()
    {
        // Reloads the scene while the old spawner's fish exist. Only the new scene's 2 or 3 fish
        // must remain, and nothing may be printed to standard error.
        OnlyPlacedSpawner();
        Frames(10);
        string errors = ErrorsWhile(() =>
        {
            SceneManager.LoadScene("Game");
            OnlyPlacedSpawner();
            Frames(90);
        });
        Assert.InRange(Count("Fish(Clone)"), 2, 3);
        Assert.Equal("", errors);
    }

    [Fact]
    public void KeysPlayARandomClipOfTheirList()
    {
        // The AudioSource stub prints "plays" and the clip name, so standard output shows which
        // clip each key played.
        var output = new StringWriter();
        var previous = Console.Out;
        Console.SetOut(output);
        try
        {
            Tap(KeyCode.Q);
            Tap(KeyCode.Space);
            Tap(KeyCode.Mouse0);
        }
        finally
        {
            Console.SetOut(previous);
        }
        Assert.Contains("plays camOpen", output.ToString());
        Assert.Contains("plays blowBubble", output.ToString());
        Assert.Contains("plays camPicture", output.ToString());
    }
}
