/*
 * These tests drive GameManager through the Play helpers. Each test starts a fresh Host on its own
 * temporary save, either at startup or inside a crush of the first offered item. It then calls
 * game methods directly or sends Host commands such as "hold" and "wait", and checks fields, UI
 * text and the per-item character in the ItemSave string. Play.Start seeds UnityEngine.Random with
 * 1, so runs repeat exactly. Tests set static durabilities and the unfinished-crush count directly
 * to force particular branches.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths the jobs rest on.
/// </summary>
public class RuleTests {

    [Fact]
    public void EndCrushRecordsTheKindFromTheTrendMultiplierAndFailuresAsFound() {
        Host host = Play.InGame();
        GameManager game = host.game;
        game.trendMultiplier = 1.25f;
        // With a trend multiplier of 1.25 and all three flags true, the item's character in
        // ItemSave is expected to become '4'; with only the third flag true on a fresh host it
        // becomes '1'.
        game.EndCrush(true, true, true);
        Assert.Equal('4', PlayerPrefs.GetString("ItemSave")[game.currentItemIndex]);

        host = Play.InGame();
        host.game.EndCrush(false, false, true);
        Assert.Equal('1', PlayerPrefs.GetString("ItemSave")[host.game.currentItemIndex]);
        // Without a game running, nothing is recorded.
        host.game.EndCrush(true, true, true);
        Assert.Equal('1', PlayerPrefs.GetString("ItemSave")[host.game.currentItemIndex]);
    }

    [Fact]
    public void TheCrushThatReachesALimitUnlocksItsCollectionAndAccessIsNeverTakenBack() {
        // This host and the one below differ only in SavedItemSlots (2,0,0 here, 0,0,0 there), and
        // the crushed-item count reaches 2 here but 1 there.
        Host host = Play.InGame("ItemSave\t200000000", "SavedItemSlots\t2,0,0", "SavedTrends\t0,0,0");
        GameManager game = host.game;
        Assert.False(game.hasAccessToCollection2);
        host.Execute("hold 8");
        Assert.Equal("OH?", game.popUpMessageText.text);
        Assert.Equal("collection2", game.rewardString);
        Assert.Equal(2, game.amountOfCrushedItemsTotalIndependent);
        game.CheckCollectionAccess();
        Assert.True(game.hasAccessToCollection2);
        Assert.False(game.hasAccessToCollection3);

        // Zeroing the count and checking again must leave collection 2 open, because
        // CheckCollectionAccess grants access but does not revoke it.
        game.amountOfCrushedItemsTotalIndependent = 0;
        game.CheckCollectionAccess();
        Assert.True(game.hasAccessToCollection2);

        // An item crushed before does not count again.
        host = Play.InGame("ItemSave\t200000000", "SavedItemSlots\t0,0,0", "SavedTrends\t0,0,0");
        host.Execute("hold 8");
        Assert.Equal(1, host.game.amountOfCrushedItemsTotalIndependent);
    }

    [Fact]
    public void ObjectsAreSortedIntoCollectionsByTheirNamesSecondToLastCharacter() {
        GameManager game = Play.Start().game;
        // Its second-to-last character is '9', which matches no collection, so it is expected in
        // neither col3 nor col4.
        GameObject odd = new GameObject("ODD9a");
        game.allObjects.Add(odd);
        game.BuildObjectLists();
        Assert.Equal(new[] { "CAN1a", "BOTTLE1b", "PHONE1c" }, game.col1objects.ConvertAll(o => o.name));
        Assert.Equal(new[] { "TOASTER2a", "MELON2b" }, game.col2objects.ConvertAll(o => o.name));
        Assert.Equal(new[] { "DUCKXa", "ROBOTXb" }, game.colXobjects.ConvertAll(o => o.name));
        Assert.DoesNotContain(odd, game.col3objects.Concat(game.col4objects));
    }

    /// <summary>
    /// Maps a roll from 1 to 100 to a midgame bonus using the first band whose top is at least the
    /// roll. For example, a roll of 50 passes 6 and 44, stops at 78 (index 2) and gives bonus 2,
    /// while a roll of 95 stops at 97 and gives 6.
    /// </summary>
    static int Band(int roll) {
        int[] upTo = { 6, 44, 78, 92, 94, 97, 100 };
        int[] bonus = { 1, 3, 2, 4, 5, 6, 7 };
        return bonus[Array.FindIndex(upTo, top => roll <= top)];
    }

    [Fact]
    public void SideBonusRollsFallIntoTheirBands() {
        Host host = Play.InGame();
        GameManager game = host.game;
        // Each seed's expected roll comes from System.Random(seed).Next(1, 101); the test relies
        // on the game's draw after UnityEngine.Random.InitState(seed) matching that value.
        for (int seed = 0; seed < 300; seed++) {
            // A bonus already showing refuses a new one, so the pop-ups are closed before each
            // roll.
            game.CloseSidePopUpsImmediately();
            UnityEngine.Random.InitState(seed);
            game.ShowScreenSideBonus("MidgameBonus");
            Assert.Equal(Band(new System.Random(seed).Next(1, 101)), game.randomMidgameBonus);
        }

        // The start bonus: 1 to 50 the intro reaction, else slow motion, or diamonds where slow
        // motion could not happen (an item that cannot break, or camera level 8 and up).
        game.currentCamInt = 8;
        // At camera level 8 slow motion is ruled out, so only 1 or 3 can result.
        for (int seed = 0; seed < 50; seed++) {
            game.CloseSidePopUpsImmediately();
            UnityEngine.Random.InitState(seed);
            game.ShowScreenSideBonus("StartReaction");
            Assert.Equal(new System.Random(seed).Next(1, 101) <= 50 ? 1 : 3, game.randomStartBonus);
        }
    }

    [Fact]
    public void SideBonusesAreRefusedWhileOneShowsEarlyInTheTutorialAndInCosmeticCrushes() {
        Host host = Play.InGame();
        GameManager game = host.game;
        game.ShowScreenSideBonus("MidgameBonus");
        // Zeroing the result shows whether the second call rolled again; it stays 0 because the
        // first bonus is still showing.
        game.randomMidgameBonus = 0;
        game.ShowScreenSideBonus("MidgameBonus");
        Assert.Equal(0, game.randomMidgameBonus);

        game.CloseSidePopUpsImmediately();
        game.cosmeticCrush = true;
        game.ShowScreenSideBonus("MidgameBonus");
        Assert.Equal(0, game.randomMidgameBonus);

        game.cosmeticCrush = false;
        // With the tutorial unfinished, phase 4 refuses a bonus, while at phase 5 the start
        // reaction is accepted and sets randomStartBonus to 1.
        game.completedTutorial = false;
        game.tutorialPhaseInt = 4;
        game.ShowScreenSideBonus("MidgameBonus");
        Assert.Equal(0, game.randomMidgameBonus);
        game.tutorialPhaseInt = 5;
        game.ShowScreenSideBonus("StartReaction");
        Assert.Equal(1, game.randomStartBonus);
    }

    [Fact]
    public void TheLampClampsShakesToFourAndResetsAfterAFrame() {
        Host host = Play.InGame();
        Animator lamp = host.game.lampShakeAnimator;
        // A shake of 9 is clamped to 4. A shake of 0 writes -1, which turns into -10 after a short
        // wait. A negative argument then leaves -10 unchanged.
        host.game.ShakeLamp(9);
        Assert.Equal(4, lamp.GetInteger("ShakeInt"));
        host.game.ShakeLamp(0);
        Assert.Equal(-1, lamp.GetInteger("ShakeInt"));
        host.Execute("wait 0.02");
        Assert.Equal(-10, lamp.GetInteger("ShakeInt"));
        host.game.ShakeLamp(-5);
        Assert.Equal(-10, lamp.GetInteger("ShakeInt"));
    }

    [Fact]
    public void TheModifierRunsFromOneOnAWholeItemToFourFifthsOnAFlatOne() {
        GameManager game = Play.InGame().game;
        float lifespan = game.currentItemLifespan;
        Assert.Equal(1, game.GetModifier(), 3);
        // GetModifier falls linearly as the y scale flattens across the lifespan: squashing by
        // half the lifespan gives 0.9 and by the whole lifespan gives 0.8, that is 1 - 0.2 ×
        // squash / lifespan.
        game.currentObject.transform.localScale = new Vector3(1, 1 - lifespan / 2, 1);
        Assert.Equal(0.9f, game.GetModifier(), 3);
        game.currentObject.transform.localScale = new Vector3(1, 1 - lifespan, 1);
        Assert.Equal(0.8f, game.GetModifier(), 3);
    }

    [Fact]
    public void APartBreakingAfterTheItemBrokeFinishesTheCrushInsteadOfPausing() {
        Host host = Play.InGame();
        GameManager game = host.game;
        // The item is already broken when zero gear durability makes a part break, so the crush is
        // expected to end with the checkmark and an ItemSave character of '2' or higher instead of
        // pausing.
        game.currentObject.GetComponent<ItemScript>().broke = true;
        Collection.gearDurability = 0;
        host.Execute("wait 0.1");
        Assert.False(game.gamePaused);
        Assert.True(game.hugeCheckmark.activeSelf);
        Assert.True(PlayerPrefs.GetString("ItemSave")[game.currentItemIndex] >= '2');
    }

    [Fact]
    public void FromTheSecondUnfinishedCrushThePauseOffersOnlyContinueOrDiscard() {
        Host host = Play.InGame();
        // Two earlier unfinished crushes and zero frame durability make the pause drop publishing
        // and show the unable-to-publish button.
        DataCollection.amountOfUnfinishedCrushes = 2;
        Collection.frameDurability = 0;
        host.Execute("wait 1.1");
        Assert.Equal("YOUR FRAME BROKE!", host.game.pauseReasonText.text);
        Assert.Equal("CONTINUE OR DISCARD CRUSH", host.game.pauseCrushMessageText.text);
        Assert.True(host.game.pauseCrushUnableToPublishButton.activeSelf);
    }
}
