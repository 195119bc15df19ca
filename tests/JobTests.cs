/*
 * Drives the game through a test host: each test builds a host from saved tab-separated key and
 * value lines with Play.Start, Play.InGame or Play.Finished, sends it commands such as hold, wait,
 * tap, press, slot and back, and then reads GameManager fields, static part durabilities in
 * Collection and DataCollection, and saved preferences. Many tests set GameManager fields between
 * commands to force a known state, such as a pressure, a bonus roll or a crushing flag, so the
 * next command runs from fixed values. Play.Until is used to wait out timed phases such as editing
 * and upload before acting in them.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, each through the example's scene, frames and typed input.
/// </summary>
public class JobTests {

    [Fact]
    public void StartLoadsTheSaveAndBuildsTheCollection() {
        // Only money, diamonds, freezes, pump durability, tutorial phase and ItemSave are saved,
        // so everything else checked below shows what loading fills in by itself.
        Host host = Play.Start("money\t5", "diamonds\t3", "freezes\t2", "PUMPDurability\t40", "tutorialPhaseInt\t3", "ItemSave\t220000000");
        GameManager game = host.game;
        host.Run(Host.frame);

        Assert.Equal(5, game.money);
        Assert.Equal(3, game.diamonds);
        Assert.Equal("2", game.freezesText.text);
        Assert.Equal(40, Collection.pumpDurability);
        // The crusher has no saved value, so it is expected to start at full durability of 100.
        Assert.Equal(100, Collection.crusherDurability);
        Assert.Equal(3, game.tutorialPhaseInt);
        // With no DiscoverySave saved, loading is expected to write one of nine zeros.
        Assert.Equal("000000000", PlayerPrefs.GetString("DiscoverySave"));
        // The two items marked 2 in ItemSave count as crushed, giving 2 here and "2/3" on
        // collection 1's progress.
        Assert.Equal(2, game.amountOfCrushedItemsTotalIndependent);
        Assert.Equal("2/3", game.collection1progressText.text);
        Assert.Equal(3, game.collectionTab1items.transform.GetChild(0).childCount);
    }

    [Fact]
    public void ACrushEndsThroughEditingAndUploadBackAtTheMenuWithTheItemRecorded() {
        Host host = Play.InGame();
        GameManager game = host.game;
        int item = game.currentItemIndex;

        // Eight seconds of holding is expected to finish the crush on day 1, with the item either
        // broken or at a breaking point of 0.
        host.Execute("hold 8");
        Assert.False(game.gameOn);
        Assert.True(game.currentObject.GetComponent<ItemScript>().broke || game.currentObject.GetComponent<ItemScript>().breakingPoint == 0);
        Assert.True(game.hugeCheckmark.activeSelf);
        Assert.Equal(1, game.day);
        Play.Until(host, () => game.editPhase);
        float before = game.editingTime;
        host.Execute("tap");
        // The tap takes reduceEditTimePerClick off and one frame also runs, so for example 3 s
        // left, 0.5 per click and a 0.02 s frame give 2.48, compared to three decimals.
        Assert.Equal(before - game.reduceEditTimePerClick - Host.frame, game.editingTime, 3);
        Play.Until(host, () => game.uploadPhase);
        before = game.uploadTime;
        host.Execute("tap");
        Assert.Equal(before - game.reduceUploadTimePerClick - Host.frame, game.uploadTime, 3);
        Play.Until(host, () => !game.endCurtainsPhase);
        // The last 1.1 s wait lets the closing curtains finish before the menu state is checked.
        host.Execute("wait 1.1");

        Assert.Equal("menu", game.currentWindow);
        Assert.False(game.UploadScreen.activeSelf);
        Assert.True(game.allButtons.activeSelf);
        Assert.Equal(0, game.currentObjectHolder.transform.childCount);
        // The played item's ItemSave digit must reach at least '2', the mark the other tests use
        // for a crushed item, and its crush count in ItemAmountSave becomes 1.
        Assert.True(PlayerPrefs.GetString("ItemSave")[item] >= '2');
        Assert.Equal("1", PlayerPrefs.GetString("ItemAmountSave").Split(',')[item]);
        Assert.False(PlayerPrefs.HasKey("SavedItemSlots"));
        Assert.Equal(1, game.amountOfCrushedItemsTotalIndependent);
    }

    [Fact]
    public void HoldingBuildsPressureWearsThePartsAndChargesThePowerSection() {
        Host host = Play.InGame();
        GameManager game = host.game;

        // Before the press reaches the item, pressure rises at a tenth of its rate and nothing wears.
        host.Execute("hold 1");
        // Pressure rises at a tenth of its rate for one second, so a pressureIncreaser of 5 would
        // give 0.5.
        Assert.Equal(game.pressureIncreaser / 10, game.pressure, 2);
        Assert.Equal(100, Collection.gearDurability);
        // The pointer turns backwards by the filled share of a full circle: pressure 2.5 of a
        // maximum 10 gives -90 degrees.
        Assert.Equal(-(game.pressure / game.maxPressure) * 360, game.meterPointer.transform.localEulerAngles.z, 2);

        // Released, pressure decays; in the power band the charge rises to 5, outside it falls to 1.
        game.pressure = 7;
        host.Execute("wait 0.5");
        // Decay is linear while released: 7 minus half a second of pressureDecreaser.
        Assert.Equal(7 - game.pressureDecreaser * 0.5f, game.pressure, 2);
        // With no decay, pressure holds at 7 for the whole wait, which keeps it inside the power
        // band until the charge has reached 5.
        game.pressureDecreaser = 0;
        game.pressure = 7;
        host.Execute("wait 5");
        Assert.Equal(5, game.powerSectionModifier);
        Assert.Equal(1, game.powerChargeOnAnimator.GetInteger("State"));
        // Pressure 0 lies outside the band, so five seconds bring the charge back down to 1 and
        // the charge animation to state 0.
        game.pressure = 0;
        host.Execute("wait 5");
        Assert.Equal(1, game.powerSectionModifier);
        Assert.Equal(0, game.powerChargeOnAnimator.GetInteger("State"));

        // Crushing: the band sets the wear, and the full gauge shakes the pointer and wears the pump most.
        game.crushing = true;
        // A zero increaser keeps pressure where the test puts it during each hold, so each 0.1 s
        // of wear is measured in one band only.
        game.pressureIncreaser = 0;
        game.pressure = 0.5f;
        host.Execute("hold 0.1");
        float lowBandWear = 100 - Collection.gearDurability;
        game.pressure = 9.9f;
        host.Execute("hold 0.1");
        // The second hold's wear, the total lost minus the first hold's, must be five times the
        // low band's: 0.4 lost at 0.5 would mean 2 lost at 9.9.
        Assert.Equal(5 * lowBandWear, 100 - lowBandWear - Collection.gearDurability, 2);
        // An increaser of 100 drives pressure to its cap within the 0.1 s hold, where the pump is
        // expected to lose 2.5 times what the gear loses.
        game.pressureIncreaser = 100;
        float gear = Collection.gearDurability, pump = Collection.pumpDurability;
        host.Execute("hold 0.1");
        Assert.Equal(game.maxPressure, game.pressure);
        Assert.True(game.pointerAnim.GetBool("PointerShake"));
        Assert.Equal(2.5f * (gear - Collection.gearDurability), pump - Collection.pumpDurability, 2);
    }

    /// <summary>
    /// Starts a crush, zeroes the pump and waits 1.1 s, after which the tests that use it expect
    /// the game to be paused on a broken pump.
    /// </summary>
    static Host Broken() {
        Host host = Play.InGame();
        Collection.pumpDurability = 0;
        host.Execute("wait 1.1");
        return host;
    }

    [Fact]
    public void ABrokenPartPausesTheCrushAndContinueRepairsIt() {
        Host host = Broken();
        GameManager game = host.game;
        Assert.True(game.gamePaused);
        Assert.False(game.gameOn);
        Assert.Equal("YOUR PUMP BROKE!", game.pauseReasonText.text);
        Assert.True(game.pauseCrushHolder.activeSelf);
        Assert.Equal("PUBLISH UNFINISHED VIDEO?", game.pauseCrushMessageText.text);
        Assert.True(game.pauseCrushPublishButton.activeSelf);

        // Continuing must restore the pump to 100 and resume the crush, and the press is then
        // expected to move down from its height of 8.
        host.Execute("press ContinueCrush");
        Assert.Equal(100, Collection.pumpDurability);
        Assert.True(game.gameOn);
        Assert.False(game.gamePaused);
        host.Execute("hold 0.5");
        Assert.True(game.pressObject.transform.position.y < 8);
    }

    [Fact]
    public void PublishingAnUnfinishedCrushRecordsItFailedAndIsRefusedPastItsLimit() {
        Host host = Broken();
        GameManager game = host.game;
        host.Execute("press PublishUnfinishedVideo");
        // DataCollection.amountOfUnfinishedCrushes is static and set directly before the second
        // publish below, so that publish meets a count of 3.
        Assert.Equal(1, DataCollection.amountOfUnfinishedCrushes);
        // A published unfinished crush marks the item '1' in ItemSave, one below the crushed mark
        // checked in other tests.
        Assert.Equal('1', PlayerPrefs.GetString("ItemSave")[game.currentItemIndex]);
        Assert.False(game.gamePaused);

        host = Broken();
        DataCollection.amountOfUnfinishedCrushes = 3;
        // At a count of 3 the publish is refused: the game stays paused and shows the pop-up
        // instead.
        host.Execute("press PublishUnfinishedVideo");
        Assert.True(host.game.gamePaused);
        Assert.Equal("NOT AVAILABLE", host.game.popUpMessageText.text);
        Assert.True(host.game.popUpMessageHolder.activeSelf);
    }

    [Fact]
    public void DiscardingCountsAFailedCrushAndGoesBackToTheMenu() {
        Host host = Broken();
        GameManager game = host.game;
        host.Execute("press Discard");
        // The 1.5 s wait lets the return to the menu finish before the menu and cleared holder are
        // checked.
        host.Execute("wait 1.5");
        Assert.Equal(1, PlayerPrefs.GetInt(DataCollection.itemsFailedCrushes));
        Assert.Equal("menu", game.currentWindow);
        Assert.False(game.gamePaused);
        Assert.False(game.pauseCrushHolder.activeSelf);
        Assert.Equal(0, game.currentObjectHolder.transform.childCount);
        Assert.Equal(1, game.playButtonAnimator.GetInteger("State"));
    }

    [Fact]
    public void AFreezeStopsPressureAndWearUntilItRunsOut() {
        Host host = Play.InGame("freezes\t1");
        GameManager game = host.game;
        // Using the one saved freeze must write the new count of 0 to preferences at once, not
        // only to the field.
        host.Execute("press ClickUseFreeze");
        Assert.Equal(0, game.freezes);
        Assert.Equal(0, PlayerPrefs.GetInt("freezes"));
        Assert.True(game.frozenMeterIsOn);
        game.crushing = true;
        game.pressure = 3;
        // While frozen, two seconds of crushing leave pressure at 3 and the gear at 100.
        host.Execute("hold 2");
        Assert.Equal(3, game.pressure);
        Assert.Equal(100, Collection.gearDurability);
        // After the two-second hold and this four-second wait the freeze is expected to have
        // ended.
        host.Execute("wait 4");
        Assert.False(game.frozenMeterIsOn);
        Assert.False(game.frozenMeterItems[0].activeSelf);

        // With none left, the store opens on tab 2.
        host.Execute("press ClickUseFreeze");
        Assert.True(game.store.activeSelf);
        Assert.True(game.storeTab2.activeSelf);
        Assert.False(game.storeTab1.activeSelf);

        // Outside a crush, on a fresh host, the freeze is refused with a message and the saved one
        // is kept.
        host = Play.Start("freezes\t1");
        host.Execute("press ClickUseFreeze");
        Assert.Equal("NOT YET AVAILABLE", host.game.popUpMessageText.text);
        Assert.Equal(1, host.game.freezes);
    }

    [Theory]
    [InlineData(1, "freezes", 1)]
    [InlineData(2, "diamonds", 1)]
    [InlineData(3, "repairs", 1)]
    [InlineData(4, "money", 5)]
    [InlineData(5, "treasureChests", 1)]
    [InlineData(6, "diamonds", 10)]
    [InlineData(7, "money", 50)]
    public void EachMidGameBonusPaysOutWhenClicked(int bonus, string currency, int amount) {
        Host host = Play.InGame();
        GameManager game = host.game;
        // Zeroing randomStartBonus makes the click act on the mid-game roll, as a nonzero start
        // bonus is handled first in the next test.
        game.randomStartBonus = 0;
        game.randomMidgameBonus = bonus;
        host.Execute("press ClickSidePopUp");
        // The payout is read back from preferences, so it must be saved when clicked; with nothing
        // saved before, the balance equals the amount.
        Assert.Equal(amount, PlayerPrefs.GetInt(currency));
        Assert.Equal(0, game.reactRightAnimator.GetInteger("State"));
    }

    [Fact]
    public void SidePopUpsShowTheirRollAndCloseOnTimeOrAtOnce() {
        Host host = Play.InGame();
        GameManager game = host.game;
        // The crush opened with a start reaction on one side.
        Assert.NotEqual(0, game.randomStartBonus);
        // One side's reaction animator shows state 1 at the start, and 2.1 s later both sides are
        // back at 0.
        Assert.Equal(1, Math.Max(game.reactLeftAnimator.GetInteger("State"), game.reactRightAnimator.GetInteger("State")));
        host.Execute("wait 2.1");
        Assert.Equal(0, Math.Max(game.reactLeftAnimator.GetInteger("State"), game.reactRightAnimator.GetInteger("State")));

        // A reaction: the shout counts, the bomb damages every part by 3 to 9.
        game.ShowScreenSideBonus("Reaction");
        game.randomReaction = 1;
        host.Execute("press ClickSidePopUp");
        Assert.Equal(1, PlayerPrefs.GetInt(DataCollection.extrasReactions));
        game.randomReaction = 2;
        host.Execute("press ClickSidePopUp");
        // Only frameDurability is checked for the bomb's damage of 3 to 9 from a starting 100.
        Assert.InRange(100 - Collection.frameDurability, 3, 9);

        // The start reaction's intro, and the slow-motion bonus.
        game.randomReaction = 0;
        game.randomStartBonus = 1;
        host.Execute("press ClickSidePopUp");
        Assert.True(game.usedStartReactionThisGame);
        game.randomStartBonus = 2;
        host.Execute("press ClickSidePopUp");
        Assert.True(game.usedSlowMotionBonusThisGame);
        Assert.True(game.slowMotionOnObject.activeSelf);

        game.ShowScreenSideBonus("MidgameBonus");
        host.Execute("press CloseSidePopUpsImmediately");
        Assert.Equal(0, Math.Max(game.reactLeftAnimator.GetInteger("State"), game.reactRightAnimator.GetInteger("State")));
    }

    [Fact]
    public void ShakesMoveCameraAndLampAndSlowMotionComesFromCameraLevel8() {
        // The saved camera 9 is what lets shake 6 start slow motion here; the plain host from
        // Play.InGame below does not.
        Host host = Play.InGame("currentCamInt\t9");
        GameManager game = host.game;
        game.ShakeCamera(6, true);
        Assert.True(game.cameraAnim.GetBool("Shake6"));
        // The lamp's shake value is expected at 4 at once and at -10 after 0.1 s.
        Assert.Equal(4, game.lampShakeAnimator.GetInteger("ShakeInt"));
        host.Execute("wait 0.1");
        Assert.Equal(-10, game.lampShakeAnimator.GetInteger("ShakeInt"));
        Assert.True(game.slowMotionInProgress);
        // After 0.1 s, slowMoTime is expected to stand 0.05 below 0.8, that is 0.75.
        Assert.Equal(0.8f, game.slowMoTime + 0.1f * 0.5f, 2);
        host.Execute("wait 1");
        // One second in, time runs at 0.05 of normal, and six seconds later it is back to 1 with
        // slow motion over.
        Assert.Equal(0.05f, Time.timeScale, 3);
        host.Execute("wait 6");
        Assert.Equal(1, Time.timeScale);
        Assert.False(game.slowMotionInProgress);

        host = Play.InGame();
        host.game.ShakeCamera(6, true);
        Assert.False(host.game.slowMotionInProgress);
        host.game.usedSlowMotionBonusThisGame = true;
        // Once the slow-motion bonus is used, a shake of -1 still starts no slow motion, while a
        // shake of 0 sets slowMoTime to 0.5.
        host.game.ShakeCamera(-1, true);
        Assert.False(host.game.slowMotionInProgress);
        host.game.ShakeCamera(0, true);
        Assert.Equal(0.5f, host.game.slowMoTime);
    }

    [Fact]
    public void TheBackKeyClosesOneWindowAtATimeInItsOrder() {
        Host host = Play.Finished();
        GameManager game = host.game;
        // Opening the collection, tab 1 and slot 0 stacks three windows, which the back presses
        // below close in reverse order.
        Play.Run(host, "press CollectionOnOff", "press CollectionTab1", "slot 0");
        Assert.Equal("iteminfo", game.currentWindow);
        host.Execute("back");
        Assert.Equal("collection", game.currentWindow);
        Assert.False(game.itemInfoHolder.activeSelf);
        host.Execute("back");
        Assert.Equal("menu", game.currentWindow);
        Assert.False(game.collectionView.activeSelf);

        // The statistics window opened over item choice closes back to showchooseitem, and the
        // next back returns to the menu with the play button shown.
        Play.Run(host, "press ClickPlayButton", "press StatisticsOnOff", "back");
        Assert.Equal("showchooseitem", game.currentWindow);
        Assert.False(game.statistics.activeSelf);
        host.Execute("back");
        Assert.Equal("menu", game.currentWindow);
        Assert.False(game.chooseItemWindow.activeSelf);
        Assert.True(game.playButton.activeSelf);

        Play.Run(host, "press StoreOnOff true", "back");
        Assert.False(game.store.activeSelf);
        Assert.Equal("menu", game.currentWindow);

        // On the bare menu it asks whether to quit; the next press closes that.
        host.Execute("back");
        Assert.True(game.areYouSureToQuitHolder.activeSelf);
        host.Execute("back");
        Assert.False(game.areYouSureToQuitHolder.activeSelf);

        // During the tutorial it closes nothing.
        host = Play.Start();
        Play.Run(host, "press CollectionOnOff", "back");
        Assert.True(host.game.collectionView.activeSelf);
    }

    [Fact]
    public void TheCollectionShowsTabsLocksColoursProgressMarkersAndItemInfo() {
        // Items 0 and 1 crushed, 2 found, the rest unseen; item 7 is new.
        Host host = Play.Finished("ItemSave\t520000000", "DiscoverySave\t000000010", "ItemAmountSave\t3,1,0,0,0,0,0,0,0");
        GameManager game = host.game;
        host.Execute("press CollectionOnOff");
        Assert.Equal("COLLECTION 1", game.collectionTitleText.text);
        Assert.Equal("2/3", game.collection1progressText.text);
        Transform grid = game.collectionTab1items.transform.GetChild(0);
        // Each slot's colour is on the Image three levels down: slot, its first child, then that
        // child's first child.
        Assert.Equal(game.crushedItemColor, grid.GetChild(0).GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal(game.notFoundItemColor, grid.GetChild(2).GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().color);

        host.Execute("slot 0");
        Assert.Equal("CAN1a", game.itemInfoNameText.text);
        // The crush count shown comes from the first entry of ItemAmountSave, 3.
        Assert.Equal("CRUSHED 3 TIMES", game.itemInfoCrushedText.text);
        Assert.Equal(0, game.collectionSidePipe.GetInteger("State"));

        // Two unique crushes open collection 2, not 3.
        host.Execute("press CollectionTab2");
        Assert.True(game.collectionTab2items.activeSelf);
        Assert.False(game.collectionTab2locked.activeSelf);
        // Building one tab leaves the others' counts standing.
        Assert.Equal("2/3", game.collection1progressText.text);
        host.Execute("press CollectionTab3");
        Assert.True(game.collectionTab3locked.activeSelf);
        // Collection 3 asks for four unique crushes where two are done, and its slider is turned
        // off while locked.
        Assert.Equal("COLLECT 2/4 ITEMS TO UNLOCK", game.collection3lockedText.text);
        Assert.False(game.collection3slider.enabled);

        // The collab tab marks new items and those still to unlock.
        host.Execute("press CollectionTabX");
        Transform collab = game.collectionTabXitems.transform.GetChild(0);
        // Slot 0 of the collab tab shows the marker at child 2 and hides the one at child 1, and
        // slot 1 the other way round.
        Assert.True(collab.GetChild(0).GetChild(0).GetChild(2).gameObject.activeSelf);
        Assert.False(collab.GetChild(1).GetChild(0).GetChild(2).gameObject.activeSelf);
        Assert.False(collab.GetChild(0).GetChild(0).GetChild(1).gameObject.activeSelf);
        Assert.True(collab.GetChild(1).GetChild(0).GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void TheStatisticsWindowShowsTheCountedDataInItsTabs() {
        Host host = Play.Finished("itemsFailedCrushes\t4", "extrasBombs\t2");
        GameManager game = host.game;
        host.Execute("press StatisticsOnOff");
        Assert.True(game.statistics.activeSelf);
        // The statistics text is expected to list each saved counter as its key name, a colon and
        // its value.
        Assert.Contains("itemsFailedCrushes: 4", DataCollection.dataInstance.statisticsText.text);
        Assert.Contains("extrasBombs: 2", DataCollection.dataInstance.statisticsText.text);
        host.Execute("press StatisticsTab5");
        Assert.Equal("EXTRAS", game.statisticsTitleText.text);
        Assert.True(game.statisticsTab5.activeSelf);
        Assert.False(game.statisticsTab1.activeSelf);
        // Tab 5 sets the statistics side pipe to state 1, while the store's pipe below reads 1 on
        // tab 1 and 0 on tab 2.
        Assert.Equal(1, game.statisticsSidePipe.GetInteger("State"));
        host.Execute("press StatisticsOnOff");
        Assert.False(game.statistics.activeSelf);
        Assert.True(game.menuButtonsHolder.activeSelf);
    }

    [Fact]
    public void TheStoreOpensFromTheMenuInAGameAndFromTheWorkshop() {
        Host host = Play.Finished("currentCamInt\t4");
        GameManager game = host.game;
        host.Execute("press StoreOnOff true");
        Assert.Equal("store", game.currentWindow);
        Assert.False(game.storeDeactivateOverlay.activeSelf);
        // The store shows the sprite that matches the saved camera level 4.
        Assert.Same(game.cam4sprite, game.storeCameraImage.sprite);
        Assert.Equal(1, game.storeSidePipe.GetInteger("State"));
        host.Execute("press StoreTab2 true");
        Assert.True(game.storeTab2.activeSelf);
        Assert.Equal(0, game.storeSidePipe.GetInteger("State"));
        host.Execute("press StoreOnOff true");
        Assert.False(game.store.activeSelf);

        game.workshopHolder.SetActive(true);
        // Opened from the workshop, the store shows its overlay without counting as the in-game
        // store, and back returns to the workshop.
        host.Execute("press StoreOnOff true");
        Assert.True(game.storeDeactivateOverlay.activeSelf);
        Assert.False(game.ingameStoreIsOpen);
        host.Execute("back");
        Assert.Equal("workshop", game.currentWindow);

        host = Play.InGame();
        host.Execute("press StoreOnOff true");
        Assert.True(host.game.ingameStoreIsOpen);
        Assert.True(host.game.storeDeactivateOverlay.activeSelf);
        host.Execute("hold 0.5");
        // While the in-game store is open, holding does not move the press from its height of 8.
        Assert.Equal(8, host.game.pressObject.transform.position.y);
        host.Execute("press CloseStoreOverlayClick");
        Assert.False(host.game.store.activeSelf);
        Assert.False(host.game.ingameStoreIsOpen);
    }

    [Fact]
    public void AFinishedGameGivesItsHintThenTheDailyReport() {
        Host host = Play.InGame();
        GameManager game = host.game;
        host.Execute("hold 8");
        Play.Until(host, () => game.afterGameHintHolder.activeSelf);
        host.Execute("press CloseHint");
        Assert.False(game.afterGameHintHolder.activeSelf);
        Assert.True(game.dailyReportHolder.activeSelf);
        // The daily report after the first crush is expected to read "DAY 1".
        Assert.Equal("DAY 1", game.dailyReportText.text);
    }

    [Fact]
    public void ANewPlayerFinishesTheTutorialByCrushing() {
        Host host = Play.Start();
        GameManager game = host.game;
        for (int crush = 0; crush < 7; crush++) {
            Assert.False(game.completedTutorial);
            // Each round chooses item 0 and holds for eight seconds; the tutorial must not be
            // complete before the seventh crush.
            Play.Run(host, "press ClickPlayButton", "press ChooseItem 0", "hold 8");
            Play.Until(host, () => game.afterGameHintHolder.activeSelf && game.currentWindow == "menu");
            // The hint is hidden directly so the next round's Play.Until waits for it to open
            // again and does not stop at once.
            game.afterGameHintHolder.SetActive(false);
        }
        Assert.True(game.completedTutorial);
        Assert.Equal(1, PlayerPrefs.GetInt("completedTutorial"));
        // Completing the tutorial saves the flag as 1 and the tutorial phase as 8.
        Assert.Equal(8, PlayerPrefs.GetInt("tutorialPhaseInt"));
    }
}
