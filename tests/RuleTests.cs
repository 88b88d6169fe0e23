/*
 * Checks the rules the jobs rest on: rising store prices and unaffordable rows, negative oxygen
 * and one-time banking, the picture cooldown and the need for the capture view, which fish score,
 * the album and capture view excluding each other, input cut at the end of a run, the best score
 * across runs, and fish fleeing the diver.
 */
using System.Linq;
using Infra;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void PricesRiseWithEachPurchaseAndATooDearRowDoesNothing()
    {
        // With 90 banked, row 3's price of 100 is too dear and the click changes nothing. Row 1
        // costs 80, leaving 10, and its price rises to 100.
        Data.UpgradesData.TotalScore = 90;
        EndRun();
        Click("ToShopButton");
        Click("BuyButton", 3);
        Assert.Equal(90, Data.UpgradesData.TotalScore);
        Assert.Equal("100", Price(3));

        Click("BuyButton", 1);
        Assert.Equal(10, Data.UpgradesData.TotalScore);
        Assert.Equal("10", Text("Balance"));
        Assert.Equal("100", Price(1));
        Assert.Equal(1, Data.UpgradesData.IncreaseMinBubbleSize.AmountBought);
    }

    [Fact]
    public void OxygenBelowZeroReportsZeroAndTheScoreIsBankedOnceWhenSwimmingAndBlowing()
    {
        // The upgrade value is set before the scene is reloaded so that the new scene reads it.
        // Swimming and blowing together drain the oxygen below zero, the normalized value is held
        // at 0, and the score of 5 is banked only once.
        Data.UpgradesData.SlowMovementOxygenTankDecreaseRate.setValue(2);
        SceneManager.LoadScene("Game");
        float current = 1, normalized = 1;
        Find<BubbleSpawner>().RegisterToOxygenChangedEvent((delta, c, n) => (current, normalized) = (c, n));
        Data.CurrentScore = 5;
        Input.SetKey(KeyCode.Space, true);
        Frames(1);
        Input.SetAxis("Vertical", 1);
        Frames(300);
        Assert.True(current < 0);
        Assert.Equal(0, normalized);
        Assert.Equal(5, Data.UpgradesData.TotalScore);
    }

    [Fact]
    public void PicturesNeedTheCaptureViewAndWaitOutTheCooldown()
    {
        var shots = Find<ScreenshotManager>().Screenshots;
        Frames(60);
        // Without the capture view a click takes no picture. A second click right after the first
        // falls within the cooldown, and one 50 frames later succeeds.
        Tap(KeyCode.Mouse0);
        Assert.Empty(shots);
        Tap(KeyCode.Mouse1);
        Tap(KeyCode.Mouse0);
        Tap(KeyCode.Mouse0);
        Assert.Single(shots);
        Frames(50);
        Tap(KeyCode.Mouse0);
        Assert.Equal(2, shots.Count);
    }

    [Fact]
    public void FishNotBehindABubbleOrOutOfViewScoreNothing()
    {
        OnlyPlacedSpawner();
        Frames(60);
        // Without a bubble, the fish in view score nothing. After 150 frames of sideways input, a
        // picture through a bubble is taken, as the second screenshot shows, but it still scores
        // 0.
        Tap(KeyCode.Mouse1);
        Tap(KeyCode.Mouse0);
        Assert.Equal(0, Data.CurrentScore);

        Input.SetAxis("Horizontal", 1);
        Frames(150);
        Input.SetAxis("Horizontal", 0);
        Input.SetKey(KeyCode.Space, true);
        Frames(5);
        Tap(KeyCode.Mouse0);
        Assert.Single(Find<ScreenshotManager>().Screenshots.Skip(1));
        Assert.Equal(0, Data.CurrentScore);
    }

    [Fact]
    public void TheAlbumAndTheCaptureViewRefuseToOpenOverEachOther()
    {
        Frames(2);
        // Q opens the album, which blocks the capture view. Once the album is closed the view
        // opens, and it then blocks the album.
        Tap(KeyCode.Q);
        Tap(KeyCode.Mouse1);
        Assert.False(Get("CaptureView").activeSelf);
        Tap(KeyCode.Q);
        Tap(KeyCode.Mouse1);
        Assert.True(Get("CaptureView").activeSelf);
        Tap(KeyCode.Q);
        Assert.False(Get("Album").activeSelf);
    }

    [Fact]
    public void InputStopsWhenTheRunEndsAndComesBackWhenTheStoreCloses()
    {
        Tap(KeyCode.Mouse1);
        // The end of the run closes the capture view, and movement and Q are ignored. Closing the
        // store restores input, and the diver moves more than 0.5 in 10 frames.
        EndRun();
        Assert.False(Get("CaptureView").activeSelf);
        var player = Get("Player").transform;
        Input.SetAxis("Vertical", 1);
        Frames(10);
        Assert.Equal(0, player.position.z);
        Tap(KeyCode.Q);
        Assert.False(Get("Album").activeSelf);

        Click("ToShopButton");
        Click("CloseStoreButton");
        Frames(10);
        Assert.True(Get("Player").transform.position.z > 0.5f);
    }

    [Fact]
    public void TheBestScoreIsKeptAcrossRunsAndEachRunIsBanked()
    {
        // Starting 3 above the stored best makes this run the new best. The next run of 1 keeps
        // that best, and both runs add to the fresh total.
        int best = Data.BestScore + 3;
        Data.CurrentScore = best;
        EndRun();
        Click("ToShopButton");
        Click("CloseStoreButton");
        Assert.Equal(0, Data.CurrentScore);
        Data.CurrentScore = 1;
        EndRun();
        Assert.Equal("1", Text("RunScore"));
        Assert.Equal(best.ToString(), Text("BestScore"));
        Assert.Equal(best + 1, Data.UpgradesData.TotalScore);
    }

    [Fact]
    public void AFishFleesFromTheDiverWithinItsThresholdThenWandersAgain()
    {
        OnlyPlacedSpawner();
        Frames(2);
        var fish = Get("Fish(Clone)").transform;
        var player = Get("Player").transform;
        // Placed 2.5 behind the fish, the diver is within its flee threshold. After 55 frames the
        // gap is about 6.5, and the fish later wanders on. Destroying a fish near the diver must
        // print no errors.
        player.position = fish.position + new Vector3(0, 0, -2.5f);
        Frames(55);
        Assert.InRange(Vector3.Distance(player.position, fish.position), 6.3f, 6.7f);
        var fled = fish.position;
        Frames(100);
        Assert.NotEqual(fled, fish.position);

        player.position = fish.position + new Vector3(0, 0, -2.5f);
        Frames(2);
        Object.Destroy(fish.gameObject);
        Assert.Equal("", ErrorsWhile(() => Frames(60)));
    }
}
