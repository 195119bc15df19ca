/*
 * Runs one crush at a time and the menus around it, and keeps currency and progress in
 * PlayerPrefs. ClickPlayButton rolls and saves an offer of items; ChooseItem reads that offer,
 * instantiates the chosen item and sets gameOn. PauseCrush, Discard, PublishUnfinishedVideo and
 * EndCrush then suspend or close the crush, and BackToMenu or Discard put the menu back.
 * ShowScreenSideBonus rolls a side pop-up into one of randomStartBonus, randomReaction or
 * randomMidgameBonus, and ClickSidePopUp pays out whichever is set. Per-object records live in the
 * ItemSave, DiscoverySave and ItemAmountSave strings, indexed by each object's position in
 * allObjects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;

public partial class GameManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake. This class reaches itself through it, and so can any other script; a second
    /// GameManager would replace the first one's reference when it wakes.
    /// </summary>
    public static GameManager gameInstance;

    // Inspector references, filled from the scene.
    public GameObject UploadScreen, afterGameHintHolder, allButtons, areYouSureToQuitHolder, businessWindow, cantGetAdsWindow, chooseItemWindow;
    public GameObject collectionView, collectionNewObject, collection1newObject, collection2newObject, collection3newObject, collection4newObject, collectionXnewObject;
    public GameObject collectionTab1, collectionTab2, collectionTab3, collectionTab4, collectionTabX;
    public GameObject collectionTab1items, collectionTab2items, collectionTab3items, collectionTab4items, collectionTabXitems;
    public GameObject collectionTab2locked, collectionTab3locked, collectionTab4locked;
    public GameObject collectionTab1buttonCrushAmountTextObject, collectionTab2buttonCrushAmountTextObject, collectionTab3buttonCrushAmountTextObject, collectionTab4buttonCrushAmountTextObject;
    public GameObject collectionTab1buttonLockImage, collectionTab2buttonLockImage, collectionTab3buttonLockImage, collectionTab4buttonLockImage;
    public GameObject collectionItemSlot, currentObject, currentObjectHolder, currentTrendStreakHolder, diamondWindow, discoveryScreen, editingUploadingGuideHand, guideForDummies;
    public GameObject hugeCheckmark, hugeFailmark, itemInfoHolder, mainCanvas, menuButtonsHolder, meterPointer, pauseCrushHolder, pauseCrushPublishButton, pauseCrushUnableToPublishButton;
    public GameObject playButton, pressObject, prizeScreenHolder, rateTheAppSreen, reactHolderLeft, reactHolderRight, reactLeftTutorialHand, reactRightTutorialHand, rerollButton, rewardScreen;
    public GameObject showChooseItemCurtainObject, slowMotionOnObject, statistics, statisticsExtraButtons, statisticsTab1, statisticsTab2, statisticsTab3, statisticsTab4, statisticsTab5;
    public GameObject store, storeConfirmPurchaseWindow, storeDeactivateOverlay, storeNewObject, storeTab1, storeTab2, storeTab3, storeTab4, storeTab5, storeTutorialHand1, storeTutorialHand2;
    public GameObject unlockedScreen, whatsNewHolder, workshopButton, workshopHolder, youGotChestHolder, popUpMessageHolder, dailyReportHolder;
    public GameObject settingsHolder, creditsHolder, getMoreItemSlotsHolder, quitMenuHolder;
    /// <summary>
    /// StartFrozenMeter and EndCrush switch every entry of frozenMeterItems on or off together.
    /// HandleStoreIapPageStuff reads collectionPurchaseButtons at indices 0 to 2 only, so the array
    /// needs at least three entries.
    /// </summary>
    public GameObject[] frozenMeterItems, collectionPurchaseButtons;
    public Animator cameraAnim, cameraHolderAnim, chooseItemsUIcurtainAnim, collectExtraFreezeAnimator, collectExtraRepairAnimator, collectionSidePipe, statisticsSidePipe, storeSidePipe;
    public Animator collectionTab1buttonAnim, collectionTab2buttonAnim, collectionTab3buttonAnim, collectionTab4buttonAnim, collectionTabXbuttonAnim;
    public Animator editingCurtainBumbAnim, editingCurtainImageBumbAnim, uploadingCurtainBumbAnim, uploadingCurtainImageBumbAnim, endCurtainsAnimator;
    public Animator haloAnimator, ingameItems, lampShakeAnimator, pauseCurtainAnimator, pauseHolderAnimator, pointerAnim, powerChargeOnAnimator, powerSectionAnimator;
    public Animator reactLeftAnimator, reactRightAnimator, slowMotionLeftSideAnimator, wallDarkener, wallDarkenerSpotlight, workshopButtonAnimator, topBarAnimator, playButtonAnimator;
    public Animator collectionButtonAnim, statisticsButtonAnim, storeButtonAnim;
    public Text collectionTitleText, collection1progressText, collection2progressText, collection3progressText, collection4progressText, collectionXprogressText;
    public Text collection2lockedText, collection3lockedText, collection4lockedText, pauseCrushMessageText, pauseReasonText, statisticsTitleText;
    public Text currencyText, freezesText, repairsText, treasureChestText, popUpMessageText, dailyReportText, storeCameraText, itemInfoNameText, itemInfoCrushedText;
    /// <summary>
    /// UpdateIapPriceTexts pairs iapPriceTexts with iapPrices by index. The length of
    /// chooseItemSlotTexts sets how many item slots ClickPlayButton rolls and shows.
    /// </summary>
    public Text[] iapPriceTexts, chooseItemSlotTexts;
    /// <summary>
    /// Must hold at least as many entries as iapPriceTexts, or UpdateIapPriceTexts indexes past its
    /// end.
    /// </summary>
    public string[] iapPrices = { "0.99", "2.99", "4.99" };
    public Slider collection1slider, collection2slider, collection3slider, collection4slider, collectionXslider;
    public Slider statistics1slider, statistics2slider, statistics3slider, statistics4slider, statistics5slider, storeCameraSlider, storeIapSlider, storeMerchandiseSlider;
    public Image collection2sliderKnob, collection3sliderKnob, collection4sliderKnob, editUploadTimeMeterFill, reactImageLeft, reactImageRight, storeCameraImage, itemInfoImage;
    public Image collectionTab1buttonImage, collectionTab2buttonImage, collectionTab3buttonImage, collectionTab4buttonImage, collectionTabXbuttonImage;
    public Image statisticsTab1buttonImage, statisticsTab2buttonImage, statisticsTab3buttonImage, statisticsTab4buttonImage, statisticsTab5buttonImage;
    public Image storeTab1buttonImage, storeTab2buttonImage, storeTab3buttonImage, storeTab4buttonImage, storeTab5buttonImage;
    public Sprite bombReactionSprite, laughReactionSprite, shoutReactionSprite, startReactionSprite, midGameSlowMotionSprite, specialMeterSymbolSprite, repairSymbol;
    public Sprite midGameDiamondSprite, midGameDiamondPackSprite, midGameMoneySprite, midGameMoneyPackSprite, treasureChestSideBonusSprite;
    public Sprite selectedTab, unSelectedTab, sliderHandle, lockedHandle;
    public Sprite cam1sprite, cam2sprite, cam3sprite, cam4sprite, cam5sprite, cam6sprite, cam7sprite, cam8sprite, cam9sprite, cam10sprite;
    public ParticleSystem[] confettiParticles;
    public Color notFoundItemColor = new Color(0, 0, 0), unCrushedItemColor = new Color(0.5f, 0.5f, 0.5f), crushedItemColor = new Color(1, 1, 1);
    /// <summary>
    /// The order of allObjects fixes the index of every object in ItemSave, DiscoverySave,
    /// ItemAmountSave and SavedItemSlots. Reordering or inserting objects shifts saved records onto
    /// other objects.
    /// </summary>
    public List<GameObject> allObjects = new List<GameObject>();
    public List<GameObject> col1objects = new List<GameObject>(), col2objects = new List<GameObject>(), col3objects = new List<GameObject>(), col4objects = new List<GameObject>(), colXobjects = new List<GameObject>();

    // Tuning, as set in the inspector. The meter has eight bands, each gap wide.
    public float gap = 1f / 8, maxPressure = 10, pressureIncreaser = 4, pressureDecreaser = 3, offerSpecialMeterAtY = 0.8f;
    public float meterSection1damage = 0.5f, meterSection2damage = 0.5f, meterSection3damage = 0.75f, meterSection4damage = 1;
    public float meterSection5damage = 1.25f, meterSection6damage = 1.5f, meterSection7damage = 2, meterSection8damage = 2.5f;
    public int currentPowerSection = 6;
    public float defaultPressingSpeed = 3.5f, pressingSpeedNew = 0.6f, pressingSpeed = 3.5f, handedOnPressingSpeed;
    /// <summary>
    /// ChooseItem turns a slot's trend of 0 to 5 into trendMultiplier = 1 +
    /// multiplierBonusPerTrendPoint * trend, so with 0.1 the multiplier runs from 1.0 to 1.5.
    /// EndCrush maps it back to an item record kind from 2 to 7.
    /// </summary>
    public float reduceEditTimePerClick = 1, reduceUploadTimePerClick = 1, multiplierBonusPerTrendPoint = 0.1f, frozenMeterDuration = 5;
    /// <summary>
    /// EndCrush compares the count of first-time crushes against each limit minus one before it
    /// adds one. With 2, 4 and 6, the rewards therefore come on the 2nd, 4th and 6th distinct item
    /// crushed.
    /// </summary>
    public int limitForCollection2 = 2, limitForCollection3 = 4, limitForCollection4 = 6;
    /// <summary>
    /// When set, the reaction pop-up is always type 1, and the pop-up roll after a successful crush
    /// always succeeds.
    /// </summary>
    public bool thisIsCheatBuild = false;

    // Saved progress.
    public int money, diamonds, freezes, repairs, treasureChests, day, tutorialPhaseInt, currentCamInt = 1;
    public bool completedTutorial, hasAccessToCollection2, hasAccessToCollection3, hasAccessToCollection4;
    public bool hasPurchasedCollection2, hasPurchasedCollection3, hasPurchasedCollection4;

    // State of the menus and the current crush.
    public string currentWindow = "menu", rewardString;
    public bool multipleAdRewardsPreventerAbleToWatchAdNow = true, ableToManouverGlobal = true, ableToTakeDamage = true;
    /// <summary>
    /// PauseCrush sets gamePausedAlternative at once. It sets gamePaused one frame later, and only
    /// if the item has not broken. ClickUseFreeze refuses while either flag is set.
    /// </summary>
    public bool gameOn, gamePaused, gamePausedAlternative, ingameStoreIsOpen, cosmeticCrush, sponsoredCrush, successfulCrush, hasDestroyedCurrentItemBefore;
    public bool crushing, touchingTable, down, up, hasGoneUp, overUi, isOnPowerSection, frozenMeterIsOn, midgameBonusOfferedThisGame, slowMotionInProgress;
    public bool endCurtainsPhase, editPhase, uploadPhase;
    public bool usedBombThisGame, usedDiamondThisGame, usedFreezeThisGame, usedReactionThisGame, usedRepairThisGame;
    public bool usedSlowMotionBonusThisGame, usedStartReactionThisGame, usedTreasureChestThisGame;
    /// <summary>
    /// ShowScreenSideBonus zeroes all three rolls before it sets at most one of them, so after a
    /// roll no more than one is non-zero.
    /// </summary>
    public int currentItemIndex, clickedReactInteger, randomStartBonus, randomReaction, randomMidgameBonus;
    public int amountOfCrushedItemsTotal, amountOfCrushedItemsTotalIndependent, amountOfCrushedItemsCollection1, amountOfCrushedItemsCollection2;
    public int amountOfCrushedItemsCollection3, amountOfCrushedItemsCollection4, amountOfCrushedItemsCollectionX;
    public float pressure, minPressure, powerSectionModifier = 1, currentItemLifespan, currentItemToughness, percentageOfItemCrushed;
    public float frozenMeterTime, timeItTookToMakeTheVideo, editingTime, uploadTime, slowMoTime, trendMultiplier = 1;

    
    /// <summary>
    /// Keeps the upload screen up for one more second after FinishedUploading has already brought
    /// the menu back in the same frame.
    /// </summary>
    private IEnumerator DisableUploadScreenWithDelay() {
        yield return new WaitForSeconds(1f);
        UploadScreen.SetActive(false);
    }

    /// <summary>
    /// Closing the after-game hint that FinishedUploading opened brings up the daily report,
    /// showing the current day.
    /// </summary>
    public void CloseHint() {
        DailyReportViewsVisual(true);
        SoundManager.soundInstance.ClickSoundFunction();
        afterGameHintHolder.SetActive(false);
    }

    /// <summary>
    /// Pauses in two stages. The store and the power and halo animators shut down at once. If a
    /// crush was running, gameOn is cleared and PauseDoubleCheck decides one frame later whether
    /// this is a pause or a finished break. With gameOn already false, nothing more happens, so a
    /// repeated call starts no second check.
    /// </summary>
    public void PauseCrush() {

        powerSectionAnimator.SetInteger("State", 0);
        haloAnimator.SetInteger("State", 0);
        gamePausedAlternative = true;
        store.SetActive(false);
        ingameStoreIsOpen = false;
        storeConfirmPurchaseWindow.SetActive(false);
        if (gameOn) {
            gameOn = false;
            // The broke check waits for the end of the frame, so it sees the item's state as this
            // frame leaves it rather than at the moment of the click.
            StartCoroutine(PauseDoubleCheck());
        }
    }

    private IEnumerator PauseDoubleCheck() {
        yield return new WaitForEndOfFrame();
        // An unbroken item means a real pause: failmark, sound, then the pause options after a
        // delay. A broken item sends the crush through EndCrush as broken and successful, with
        // requireGameOn false because gameOn was cleared above.
        if (!currentObject.GetComponent<ItemScript>().broke) {
            store.SetActive(false);
            storeConfirmPurchaseWindow.SetActive(false);
            ingameStoreIsOpen = false;
            gamePaused = true;
            reactLeftAnimator.SetInteger("State", 0);
            reactRightAnimator.SetInteger("State", 0);
            gameInstance.SwitchCurrencyFunction(1, false);

            // Is 1 while the item's y scale is still 1 and falls to 0 when it reaches 1 -
            // lifespan. For example, with lifespan 0.6 and y scale 0.7 this gives (0.7 - 0.4) /
            // 0.6 = 0.5.
            percentageOfItemCrushed = (currentObject.transform.localScale.y - (1 - currentItemLifespan)) / currentItemLifespan;


            gameOn = false;

            pauseReasonText.text = "YOUR " + Collection.BrokenPart() + " BROKE!";
            down = false;
            hugeFailmark.SetActive(true);
            SoundManager.soundInstance.FailedCrushSound();
            // The options come one second later, so the failmark and its sound play first.
            StartCoroutine(ShowPauseOptionsWithDelay());
        }

        else {
            EndCrush(true, true, false);
        }
    }

    private IEnumerator ShowPauseOptionsWithDelay() {
        yield return new WaitForSeconds(1f);
        SoundManager.soundInstance.CurtainShowSoundFunction();
        pauseCrushHolder.SetActive(true);
        // Sponsored crushes show neither publish button. Other crushes may publish until
        // DataCollection.amountOfUnfinishedCrushes reaches 2; from then on they get the button
        // that only shows "NOT AVAILABLE".
        if (!sponsoredCrush) {
            pauseCrushMessageText.text = "PUBLISH UNFINISHED VIDEO?";
            pauseCrushPublishButton.SetActive (true);
            pauseCrushUnableToPublishButton.SetActive (false);
            if (DataCollection.amountOfUnfinishedCrushes >= 2) {
                pauseCrushMessageText.text = "CONTINUE OR DISCARD CRUSH";
                pauseCrushPublishButton.SetActive (false);
                pauseCrushUnableToPublishButton.SetActive (true);
            }
        } else {
            pauseCrushMessageText.text = "CONTINUE OR DISCARD CRUSH";
            pauseCrushPublishButton.SetActive (false);
            pauseCrushUnableToPublishButton.SetActive (false);
        }
        // Top bar state 0 is the one used outside a running crush; ChooseItem sets state 1 when a
        // crush starts.
        ChangeTopBarItemsToSelectedState(0);
    }

    public void ClickUnableToPublishButton() {
        SoundManager.soundInstance.ClickSoundFunction();
        ShowPopUpMessage("NOT AVAILABLE");
    }

    /// <summary>
    /// Resumes the paused crush. The collection is repaired to full, the pause closes with stayDark
    /// true so the darkened in-game wall stays, and gameOn comes back with both pause flags
    /// cleared.
    /// </summary>
    public void ContinueCrush() {
        SoundManager.soundInstance.ClickSoundFunction();
        hugeFailmark.SetActive(false);
        Collection.collectionInstance.RepairAllToFull(true);
        pauseHolderAnimator.SetTrigger("Hide");
        pauseCurtainAnimator.SetTrigger("Up");
        StartCoroutine(ClosePauseCrapWithDelay(true));
        gameOn = true;
        gamePaused = false;
        gamePausedAlternative = false;
    }

    /// <summary>
    /// Publishing is refused once three unfinished crushes have been counted. The counter goes up
    /// before EndCrush(false, false, false) runs. That call counts as unsuccessful, so the counter
    /// is not reset and the item is recorded with kind 1. Past tutorial phase 5 the video still
    /// goes through the checkmark, day++, editing and upload.
    /// </summary>
    public void PublishUnfinishedVideo() {

        if (DataCollection.amountOfUnfinishedCrushes < 3) {
            DataCollection.amountOfUnfinishedCrushes++;
            SoundManager.soundInstance.ClickSoundFunction();
            pauseHolderAnimator.SetTrigger("Hide");
            pauseCurtainAnimator.SetTrigger("Up");
            EndCrush(false, false, false);
            gamePaused = false;
            gamePausedAlternative = false;
            StartCoroutine(ClosePauseCrapWithDelay(false));
        } else {
            ShowPopUpMessage("NOT AVAILABLE");
        }
    }

    /// <summary>
    /// Shared tail of Discard and BackToMenu: clears the slow-motion flag, allows manoeuvring again
    /// and sets currentWindow back to "menu".
    /// </summary>
    public void ShitToDoAfterEnteringMenuFromAnyGame() {
        usedSlowMotionBonusThisGame = false;
        MerchandiseManager.merchandiseInstance.HandleMerchandiseNotificationStuff ();
        ableToManouverGlobal = true;
        currentWindow = "menu";
        GooglePlayCrap.googlePlayInstance.UpdateSubAchis();
        powerChargeOnAnimator.SetInteger("State", 0);

    }

    /// <summary>
    /// Abandons a paused crush without going through EndCrush. It tallies one failed and one total
    /// crush, records kind 1 for the item, and dismantles the in-game scene the same way BackToMenu
    /// does. SavedItemSlots and SavedTrends stay, so the next ClickPlayButton shows the same offer.
    /// </summary>
    public void Discard() {
        Mail.mailInstance.HideShowIncomingMail(0);
        SoundManager.soundInstance.CurtainHideSoundFunction();

        // Only a stored value of 1 under this purchase key counts; when it does, the collection
        // gets this boosted repair before the tallies.
        if (PlayerPrefs.HasKey ("hasPurchasedLauri") && PlayerPrefs.GetInt ("hasPurchasedLauri") == 1) {
            Collection.collectionInstance.RepairWithLauriBoost ();
        }


        usedSlowMotionBonusThisGame = false;
        DataCollection.dataInstance.AddData(DataCollection.itemsFailedCrushes, 1);
        DataCollection.dataInstance.AddData(DataCollection.itemsTotalCrushes, 1);

		// With overwrite false, kind 1 only marks the item as found and never lowers a better
		// record already saved.
		WriteCrushedItemsString(false, 1);

        gamePaused = false;
        gamePausedAlternative = false;
        PlayButtonColors();
        SoundManager.soundInstance.ClickSoundFunction();
        ChangeTopBarItemsToSelectedState(0);
		pauseHolderAnimator.SetTrigger("Hide");

        ingameItems.SetTrigger("Hide");
        allButtons.SetActive(true);
        DeactivateAllItems();
        // y = 8 is the press's resting position; BackToMenu parks it at the same point.
        pressObject.transform.position = new Vector3(0, 8, 0);
        crushing = false;
        SetPressingSpeedToDefault();
        cameraHolderAnim.SetInteger("State", 0);
        Mail.mailInstance.DeleteCurrentMailItemIndexData();
        StartCoroutine(ClosePauseCrapWithDelay(false));
        ShitToDoAfterEnteringMenuFromAnyGame();
    }

    /// <summary>
    /// stayDark is true from ContinueCrush, which keeps the darkeners as they are, and false from
    /// Discard and PublishUnfinishedVideo, which reset them. The holder is switched off a second
    /// after the curtain trigger, so it stays up while the curtain animates, about 1.2 s in all.
    /// </summary>
    private IEnumerator ClosePauseCrapWithDelay(bool stayDark) {
        yield return new WaitForSeconds(0.2f);

        if (!stayDark) {			
            wallDarkenerSpotlight.SetInteger("State", 0);
            wallDarkener.SetInteger("State", 0);
        }
        pauseCurtainAnimator.SetTrigger("Up");
        showChooseItemCurtainObject.SetActive(false);
        yield return  new WaitForSeconds(1f);

        pauseCrushHolder.SetActive(false);
    }


    /// <summary>
    /// ClickSidePopUp calls this for any reaction pop-up, whichever reaction was rolled.
    /// </summary>
    public void PlayConfettiParticles() {
        foreach (ParticleSystem part in confettiParticles) {
            part.Play();
        }
    }

    /// <summary>
    /// Before the tutorial is done, this only shows a message. During a running, unpaused crush it
    /// spends one freeze, but a click while the meter is already frozen does nothing and costs
    /// nothing. With no freezes left, or outside a crush and not paused, it opens the store on tab
    /// 2.
    /// </summary>
    public void ClickUseFreeze() {
        SoundManager.soundInstance.ClickSoundFunction();
        if (completedTutorial) {
            if (gameOn && gamePaused == false && gamePausedAlternative == false) {
                if (freezes >= 1) {

                    if (frozenMeterIsOn == false) {
                        freezes--;
                        DataCollection.dataInstance.AddData(DataCollection.extrasFreezesUsed, 1);
                        // The spent freeze reaches PlayerPrefs at once, before the frozen meter
                        // starts.
                        gameInstance.SaveMoney();
                        gameInstance.UpdateFreezesText();
                        SoundManager.soundInstance.FreezeSoundFunction();
                        StartFrozenMeter();
                        usedFreezeThisGame = true;
                    }
                } else {
                    gameInstance.StoreOnOff(false);
                    gameInstance.StoreTab2(false);
                }
            } else {
                if (gamePaused == false && gamePausedAlternative == false) {
                    gameInstance.StoreOnOff(false);
                    gameInstance.StoreTab2(false);
                }
            }
        }

        else {
            ShowPopUpMessage("NOT YET AVAILABLE");
        }

    }

    /// <summary>
    /// Pays out the pop-up that ShowScreenSideBonus rolled and then hides both sides. Each
    /// HasClicked key it sets makes ShowScreenSideBonus stop showing that type's tutorial hand. The
    /// roll fields are cleared only by the next ShowScreenSideBonus call.
    /// </summary>
    public void ClickSidePopUp() {

        if (randomStartBonus != 0) {
            if (randomStartBonus == 1) {
                usedStartReactionThisGame = true;
                SoundManager.soundInstance.PlayRandomStartReaction();
                DataCollection.dataInstance.AddData(DataCollection.extrasStartReactions, 1);
                PlayerPrefs.SetInt("HasClickedIntroPopUp", 1);

            }
            if (randomStartBonus == 2) {
                // This branch only sets usedSlowMotionBonusThisGame and plays a sound.
                // ShitToDoAfterEnteringMenuFromAnyGame and Discard clear the flag again.
                usedSlowMotionBonusThisGame = true;
                SoundManager.soundInstance.AddDiamondFunction();
                PlayerPrefs.SetInt("HasClickedSlowMotionPopUp", 1);
            }
            if (randomStartBonus == 3) {
                usedDiamondThisGame = true;
                diamonds++;
                SoundManager.soundInstance.MidGameDiamondFunction();
                SaveMoney();
                // The diamond is already added and saved above; AddDiamondMidGameOrder only shows
                // the gain on the top bar.
                StartCoroutine(AddDiamondMidGameOrder(1));
                DataCollection.dataInstance.AddData(DataCollection.currencyDiamondsFromIngame, 1);
                DataCollection.dataInstance.AddData(DataCollection.extrasDiamondPopUpsCollected, 1);
				PlayerPrefs.SetInt("HasClickedDiamondPopUp", 1);
            }

        }


        if (randomReaction != 0) {
            PlayConfettiParticles();
           

            if (randomReaction == 1) {
                // Which sound plays depends on whether the item's breakingPoint is above 0.
                if (currentObject.GetComponent<ItemScript>().breakingPoint > 0) {
                    SoundManager.soundInstance.PlayRandomReactionExplosion();
                } else {
                    SoundManager.soundInstance.PlayRandomReactionBoring();
                }
                clickedReactInteger = 1;
                usedReactionThisGame = true;
                DataCollection.dataInstance.AddData(DataCollection.extrasReactions, 1);
                PlayerPrefs.SetInt("HasClickedReactionPopUp", 1);
            }
            if (randomReaction == 2) {
                usedBombThisGame = true;
                SoundManager.soundInstance.PlayBombReaction();

                // Integer Random.Range excludes its maximum, so damage is 3 to 9.
                int damage = Random.Range(3, 10);

                DataCollection.dataInstance.AddData(DataCollection.extrasBombs, 1);

                int shaky = damage;
                // Shake strength is at least 10 for damage 3 to 7. Damage 8 and 9 shake with their
                // own value; for example, damage 8 shakes with 8.
                if (shaky < 8) {
                    shaky = 10;
                }
                ShakeCamera(shaky, false);

                Collection.collectionInstance.DamageStuffFromExplosion(damage);
            }

        }

        // Payouts by roll: 1 gives a freeze, 2 one diamond, 3 a repair, 4 five money, 5 a treasure
        // chest, 6 ten diamonds and 7 fifty money. Each one is saved at once through SaveMoney.
        if (randomMidgameBonus != 0) {
            if (randomMidgameBonus == 1) {
                SoundManager.soundInstance.AddDiamondFunction();
                freezes++;
                SaveMoney();
                UpdateFreezesText();
                collectExtraFreezeAnimator.SetTrigger("Collect");
                DataCollection.dataInstance.AddData(DataCollection.extrasFreezesMidGame, 1);
				PlayerPrefs.SetInt("HasClickedFreezePopUp", 1);
            }
            if (randomMidgameBonus == 2) {
                usedDiamondThisGame = true;
                diamonds++;
                SoundManager.soundInstance.MidGameDiamondFunction();
                SaveMoney();
                StartCoroutine(AddDiamondMidGameOrder(1));
                DataCollection.dataInstance.AddData(DataCollection.currencyDiamondsFromIngame, 1);
                DataCollection.dataInstance.AddData(DataCollection.extrasDiamondPopUpsCollected, 1);
				PlayerPrefs.SetInt("HasClickedDiamondPopUp", 1);
            }
            if (randomMidgameBonus == 3) {
                usedRepairThisGame = true;
                repairs++;
                SaveMoney();
                SoundManager.soundInstance.AddDiamondFunction();
                collectExtraRepairAnimator.SetTrigger("Collect");
                UpdateRepairsText();
                DataCollection.dataInstance.AddData(DataCollection.extrasRepairsMidGame, 1);
				PlayerPrefs.SetInt("HasClickedRepairPopUp", 1);
            }
            if (randomMidgameBonus == 4) {
                SoundManager.soundInstance.MidGameDiamondFunction();
                money += 5;
                DataCollection.dataInstance.AddData(DataCollection.currencyMoneyFromIngame, 5);
                SaveMoney();
                StartCoroutine(AddMoneyMidGameOrder(5));
				PlayerPrefs.SetInt("HasClickedMoneyPopUp", 1);
            }
            if (randomMidgameBonus == 5) {
                usedTreasureChestThisGame = true;
                treasureChests++;
                SaveMoney();
                SoundManager.soundInstance.CollectTreasureChestSoundFunction();
                UpdateTreasureChestText();
				PlayerPrefs.SetInt("HasClickedChestPopUp", 1);
            }
            if (randomMidgameBonus == 6) {
                usedDiamondThisGame = true;
                diamonds += 10;
                SoundManager.soundInstance.MidGameDiamondFunction();
                SaveMoney();
                StartCoroutine(AddDiamondMidGameOrder(10));
                DataCollection.dataInstance.AddData(DataCollection.currencyDiamondsFromIngame, 10);
                // The diamond pack adds 10 to the diamond pop-up tally, where the single diamond
                // adds 1.
                DataCollection.dataInstance.AddData(DataCollection.extrasDiamondPopUpsCollected, 10);
				PlayerPrefs.SetInt("HasClickedDiamondPackPopUp", 1);
            }
            if (randomMidgameBonus == 7) {
                SoundManager.soundInstance.MidGameDiamondFunction();
                money += 50;
                DataCollection.dataInstance.AddData(DataCollection.currencyMoneyFromIngame, 50);
                SaveMoney();
				StartCoroutine (AddMoneyMidGameOrder (50));
				PlayerPrefs.SetInt("HasClickedMoneyPackPopUp", 1);
            }
        }
        // Whatever was paid, both side pop-ups close right after the click.
        reactLeftAnimator.SetInteger("State", 0);
        reactRightAnimator.SetInteger("State", 0);
        SoundManager.soundInstance.SwitchSoundFunction();



    }



    /// <summary>
    /// Top bar state 0, then after 0.5 s the diamonds are added on screen, and 1.5 s later the bar
    /// returns to state 1. If the crush ended within those 2 s, the bar stays in state 0.
    /// </summary>
    private IEnumerator AddDiamondMidGameOrder(int amount) {
        ChangeTopBarItemsToSelectedState(0);
        yield return new WaitForSeconds(0.5f);
        Collection.collectionInstance.AddDiamondsVisually(amount);
        yield return new WaitForSeconds(1.5f);
        if (gameOn) {
            ChangeTopBarItemsToSelectedState(1);
        }
    }

    /// <summary>
    /// Same timing as AddDiamondMidGameOrder, for money.
    /// </summary>
    private IEnumerator AddMoneyMidGameOrder(int amount) {
        ChangeTopBarItemsToSelectedState(0);
        yield return new WaitForSeconds(0.5f);
        Collection.collectionInstance.AddMoneyVisually(amount);
        yield return new WaitForSeconds(1.5f);
        if (gameOn) {

            ChangeTopBarItemsToSelectedState(1);
        }
    }

    /// <summary>
    /// Refused while either side pop-up is showing, in the tutorial before phase 5, and in cosmetic
    /// crushes. Otherwise it resets the images' layout, rolls the requested type, sizes both images
    /// to their sprite's texture, places the pop-up on a random side and height with a matching
    /// tilt, and starts the close timer.
    /// </summary>
    public void ShowScreenSideBonus(string type) {
        bool acceptable = false;
        if (reactLeftAnimator.GetInteger("State") == 0 && reactRightAnimator.GetInteger("State") == 0) {
            acceptable = true;
        }

        if (!completedTutorial && tutorialPhaseInt < 5) {
            acceptable = false;
        }

        if (cosmeticCrush) {
            acceptable = false;
        }

        if (acceptable) {
            reactLeftTutorialHand.SetActive(false);
            reactRightTutorialHand.SetActive(false);
            bool showTutorialHand = false;
            reactImageRight.rectTransform.localScale = new Vector3(1f, 1f, 1f);
            reactImageLeft.rectTransform.localScale = new Vector3(1f, 1f, 1f);
            reactImageLeft.rectTransform.anchoredPosition = new Vector2(83.5f, 0f);
            reactImageRight.rectTransform.anchoredPosition = new Vector2(-83.5f, 0f);

            float showTime = 1.5f;

            randomReaction = 0;
            randomMidgameBonus = 0;
            randomStartBonus = 0;

            if (type == "StartReaction") {

                // Integer Random.Range(1, 101) gives 1 to 100, an even split between a start
                // reaction (1 to 50) and slow motion (51 to 100). Before the tutorial is complete
                // the roll is forced to 1, and that reaction stays up 4 s.
                int rand = Random.Range(1, 101);
                if (completedTutorial == false) {
                    rand = 1;
                }

                if (rand >= 1 && rand <= 50) {
                    randomStartBonus = 1;
                } else
                if (rand >= 51 && rand <= 100) {
                    randomStartBonus = 2;
                }

                // Slow motion needs an item whose breakingPoint is not 0, read from the first
                // child of currentObjectHolder, and a currentCamInt below 8. Otherwise the roll
                // falls back to a single diamond (3).
                if (randomStartBonus == 2) {
                    if (currentObjectHolder.transform.GetChild(0).GetComponent<ItemScript>().breakingPoint != 0) {
                        if (currentCamInt < 8) {
                            reactImageRight.sprite = midGameSlowMotionSprite;
                            reactImageLeft.sprite = midGameSlowMotionSprite;
                            showTime = 2f;
                            if (!PlayerPrefs.HasKey("HasClickedSlowMotionPopUp")) {
                                showTutorialHand = true;
                            } else {
                                showTutorialHand = false;
                            }
                        } else {
                            randomStartBonus = 3;
                        }
                    } else {
                        randomStartBonus = 3;
                    }
                }

                if (randomStartBonus == 1) {
                    if (completedTutorial == false)
                        showTime = 4;
                    reactImageRight.sprite = startReactionSprite;
                    reactImageLeft.sprite = startReactionSprite;

                    // The start reaction sprite is shown at 0.7 scale and 7 units higher than the
                    // other pop-ups.
                    reactImageRight.rectTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    reactImageLeft.rectTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    reactImageLeft.rectTransform.anchoredPosition = new Vector2(83.5f, 7f);
                    reactImageRight.rectTransform.anchoredPosition = new Vector2(-83.5f, 7f);

                    if (!PlayerPrefs.HasKey("HasClickedIntroPopUp")) {
                        showTutorialHand = true;
                    } else {
                        showTutorialHand = false;
                    }
                }
                if (randomStartBonus == 3) {
                    reactImageRight.sprite = midGameDiamondSprite;
                    reactImageLeft.sprite = midGameDiamondSprite;
                    showTime = 2f;

                    if (!PlayerPrefs.HasKey("HasClickedDiamondPopUp")) {
                        showTutorialHand = true;
                    } else {
                        showTutorialHand = false;
                    }

                }

            }

            if (type == "Reaction") {


                // Integer Random.Range(1, 3) gives 1 or 2, so shout and bomb are about equally
                // likely.
                randomReaction = Random.Range(1, 3);
                if (thisIsCheatBuild) {
                    randomReaction = 1;
                }

                if (randomReaction == 1) {

                    reactImageRight.sprite = shoutReactionSprite;
                    reactImageLeft.sprite = shoutReactionSprite;

                    if (!PlayerPrefs.HasKey("HasClickedReactionPopUp")) {
                        showTutorialHand = true;
                    } else {
                        showTutorialHand = false;
                    }
                }
                // The bomb pop-up shows no tutorial hand, even the first time it appears.
                if (randomReaction == 2) {
                    reactImageRight.sprite = bombReactionSprite;
                    reactImageLeft.sprite = bombReactionSprite;

                    showTutorialHand = false;
                }


                if (randomReaction == 3) {
                    reactImageRight.sprite = laughReactionSprite;
                    reactImageLeft.sprite = laughReactionSprite;
                }
            }

            if (type == "MidgameBonus") {

                // The ranges cover 1 to 100 and give these chances: freeze 6%, repair 38%, diamond
                // 34%, money 14%, treasure chest 2%, diamond pack 3% and money pack 3%.
                int rand = Random.Range(1, 101);

                randomMidgameBonus = 2;

                if (rand >= 1 && rand <= 6) {
                    reactImageRight.sprite = specialMeterSymbolSprite;
                    reactImageLeft.sprite = specialMeterSymbolSprite;
                    showTime = 2f;

                    randomMidgameBonus = 1;
                    if (!PlayerPrefs.HasKey("HasClickedFreezePopUp")) {
                        showTutorialHand = true;
                    } else {
                        showTutorialHand = false;
                    }
                }

                if (rand >= 7 && rand <= 44) {
                    reactImageRight.sprite = repairSymbol;
                    reactImageLeft.sprite = repairSymbol;
                    showTime = 2f;
                    randomMidgameBonus = 3;

                    if (!PlayerPrefs.HasKey("HasClickedRepairPopUp")) {
                        showTutorialHand = true;
                    } else {
                        showTutorialHand = false;
                    }
                }

                if (rand >= 45 && rand <= 78) {
                    reactImageRight.sprite = midGameDiamondSprite;
                    reactImageLeft.sprite = midGameDiamondSprite;
                    showTime = 2f;
                    randomMidgameBonus = 2;

                    if (!PlayerPrefs.HasKey("HasClickedDiamondPopUp")) {
                        showTutorialHand = true;
                    } else {
                        showTutorialHand = false;
                    }
                }

                if (rand >= 79 && rand <= 92) {
                    reactImageRight.sprite = midGameMoneySprite;
                    reactImageLeft.sprite = midGameMoneySprite;
                    reactImageRight.rectTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    reactImageLeft.rectTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    showTime = 2.5f;
                    randomMidgameBonus = 4;

                    if (!PlayerPrefs.HasKey("HasClickedMoneyPopUp")) {
                        showTutorialHand = true;
                    } else {
                        showTutorialHand = false;
                    }
                }

                if (rand >= 93 && rand <= 94) {
                    reactImageRight.sprite = treasureChestSideBonusSprite;
                    reactImageLeft.sprite = treasureChestSideBonusSprite;
                    showTime = 2.5f;
                    randomMidgameBonus = 5;

                    if (!PlayerPrefs.HasKey("HasClickedChestPopUp")) {
                        showTutorialHand = true;
                    } else {
                        showTutorialHand = false;
                    }
                }

                if (rand >= 95 && rand <= 97) {
                    reactImageRight.sprite = midGameDiamondPackSprite;
                    reactImageLeft.sprite = midGameDiamondPackSprite;
                    reactImageRight.rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    reactImageLeft.rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    showTime = 2f;
                    randomMidgameBonus = 6;

                    if (!PlayerPrefs.HasKey("HasClickedDiamondPackPopUp")) {
                        showTutorialHand = true;
                    } else {
                        showTutorialHand = false;
                    }
                }

                if (rand >= 98 && rand <= 100) {
                    reactImageRight.sprite = midGameMoneyPackSprite;
                    reactImageLeft.sprite = midGameMoneyPackSprite;
                    reactImageRight.rectTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    reactImageLeft.rectTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    showTime = 2.5f;
                    randomMidgameBonus = 7;

                    if (!PlayerPrefs.HasKey("HasClickedMoneyPackPopUp")) {
                        showTutorialHand = true;
                    } else {
                        showTutorialHand = false;
                    }
                }
            }
            // Both images take their sprite texture's pixel size; the localScale set above shrinks
            // some of them to 0.7 or 0.8 of it.
            reactImageRight.rectTransform.sizeDelta = new Vector2(reactImageRight.sprite.texture.width,
                reactImageRight.sprite.texture.height);
            reactImageLeft.rectTransform.sizeDelta = new Vector2(reactImageLeft.sprite.texture.width,
                reactImageLeft.sprite.texture.height);
            // 1 puts the pop-up on the right holder and 2 on the left.
            int side = Random.Range(1, 3);

            float canvasSizeY = mainCanvas.GetComponent<CanvasScaler>().referenceResolution.y;
            float canvasSizeX = mainCanvas.GetComponent<CanvasScaler>().referenceResolution.x;


            // The float Random.Range includes both ends, so the height can be anywhere from 0 up
            // to the canvas reference height.
            float randomY = Random.Range(0, canvasSizeY);
            float randomX = Random.Range(0, canvasSizeX);


            float realRotation = 0;


            float middleSizeY = canvasSizeY / 2;


            // Tilt grows linearly from the middle: 0° at the centre, +45° at the top and -45° at
            // the bottom. For example, with a reference height of 1920 and randomY 1440, the tilt
            // is 45 * (480 / 960) = 22.5°.
            if (randomY > middleSizeY) {
                float distanceFromMiddle = randomY - middleSizeY;
                realRotation = 45 * (distanceFromMiddle / middleSizeY);
            } else {
                float distanceFromMiddle = middleSizeY - randomY;
                realRotation = -45 * (distanceFromMiddle / middleSizeY);
            }

            if (side == 1) {
                if (showTutorialHand) {
                    reactRightTutorialHand.SetActive(true);
                }
                reactHolderRight.transform.parent.gameObject.SetActive(true);
                reactRightAnimator.SetInteger("State", 1);
                SoundManager.soundInstance.SwitchSoundFunction();
                reactHolderRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, randomY);
                reactHolderRight.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, realRotation);

            } else if (side == 2) {
                if (showTutorialHand) {
                    reactLeftTutorialHand.SetActive(true);
                }
                reactHolderLeft.transform.parent.gameObject.SetActive(true);
                reactLeftAnimator.SetInteger("State", 1);
                SoundManager.soundInstance.SwitchSoundFunction();
                // The left holder takes the negated angle, so both sides tilt the same way as seen
                // from the screen's edge.
                reactHolderLeft.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, -realRotation);
                reactHolderLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, randomY);
            }

            // Started by name, so the same string can stop it. A new pop-up cancels the old timer
            // and gets its full showTime, rather than being closed early by the previous timer.
            StopCoroutine("CloseSidePopUpWithDelay");
            StartCoroutine("CloseSidePopUpWithDelay", showTime);


        }
    }

    /// <summary>
    /// After showTime it hides both sides, but only while a crush is still running and one side is
    /// still in state 1.
    /// </summary>
    private IEnumerator CloseSidePopUpWithDelay(float showTime) {
        yield return new WaitForSeconds(showTime);
        if (gameOn) {
            if (reactLeftAnimator.GetInteger("State") == 1 || reactRightAnimator.GetInteger("State") == 1) {
                reactLeftAnimator.SetInteger("State", 0);
                reactRightAnimator.SetInteger("State", 0);
                SoundManager.soundInstance.SwitchSoundFunction();
            }
        }
    }

    /// <summary>
    /// Cancels the pending timer so it cannot play the switch sound a second time later on.
    /// </summary>
    public void CloseSidePopUpsImmediately() {
        StopCoroutine("CloseSidePopUpWithDelay");
        reactLeftAnimator.SetInteger("State", 0);
        reactRightAnimator.SetInteger("State", 0);
        SoundManager.soundInstance.SwitchSoundFunction();
    }


    /// <summary>
    /// With requireGameOn true, the call does nothing unless a crush is running, and it clears
    /// gameOn itself. A second call of that kind therefore skips the main body, though
    /// SaveOptimizers at the end still runs on every call.
    /// </summary>
    public void EndCrush(bool broke, bool successful, bool requireGameOn) {
        bool acceptable = true;
        if (requireGameOn) {
            if (gameOn) {
                acceptable = true;
            } else
                acceptable = false;
        }
        if (acceptable) {

            powerSectionAnimator.SetInteger("State", 0);
            haloAnimator.SetInteger("State", 0);

            if (completedTutorial == false) {
                reactLeftAnimator.SetInteger("State", 0);
                reactRightAnimator.SetInteger("State", 0);
            }

            // Release sounds depend on powerSectionModifier: above 4.5 both play, above 3 up to
            // 4.5 only the second, and 3 or below none.
            if (powerSectionModifier > 4.5) {
                SoundManager.soundInstance.PressureReleaseSound2function();
                SoundManager.soundInstance.PressureReleaseSound1function();
            } else if (powerSectionModifier > 3) {
                SoundManager.soundInstance.PressureReleaseSound2function();
            }

            int kind = 0;
            // A frozen meter is cancelled here, so no freeze carries over into the next crush.
            if (frozenMeterIsOn == true) {
                frozenMeterIsOn = false;
                Collection.collectionInstance.UnFreezeFills();
                SoundManager.soundInstance.UnFreezeSoundFunction();
                foreach (GameObject obj in frozenMeterItems) {
                    obj.SetActive(false);
                }
            }


            acceptable = false;
            gameOn = false;
            showChooseItemCurtainObject.SetActive(false);

            down = false;
            minPressure = 0;

            clickedReactInteger = 0;

            successfulCrush = successful;

            // Only a successful, non-cosmetic crush resets the unfinished-video counter. The
            // collection reward checks and the count of distinct items apply only when
            // hasDestroyedCurrentItemBefore is false, which ChooseItem derives from the item's
            // saved record. Here only rewardString and the "OH?" message are set.
            if (successful && !cosmeticCrush) {
                DataCollection.amountOfUnfinishedCrushes = 0;
                if (!hasDestroyedCurrentItemBefore) {
                    if (amountOfCrushedItemsTotalIndependent == limitForCollection2 - 1 && !hasAccessToCollection2) {
                        ShowPopUpMessage("OH?");
                        rewardString = "collection2";
                    }
                    if (amountOfCrushedItemsTotalIndependent == limitForCollection3 - 1 && !hasAccessToCollection3) {
                        ShowPopUpMessage("OH?");
                        rewardString = "collection3";
                    }
                    if (amountOfCrushedItemsTotalIndependent == limitForCollection4 - 1 && !hasAccessToCollection4) {
                        ShowPopUpMessage("OH?");
                        rewardString = "collection4";
                    }

                    amountOfCrushedItemsTotalIndependent++;


                    GooglePlayCrap.googlePlayInstance.UpdateCollector();
                }
            }

            SoundManager.soundInstance.SuccessfulCrushSound();
            // Past tutorial phase 5, a crush goes on to editing and upload. Earlier non-cosmetic
            // crushes go through NextTutorialPhase, and cosmetic crushes return to the menu after
            // 1.5 s.
            if (tutorialPhaseInt > 5 && !cosmeticCrush) {
                if (successfulCrush) {


                    // Integer Random.Range(0, 2) gives 0 or 1, so about half of successful crushes
                    // show a reaction pop-up once the tutorial is complete.
                    int rand = Random.Range(0, 2);
                    if (thisIsCheatBuild) {
                        rand = 1;
                    }
                    if (rand == 1 && completedTutorial) {
                        ShowScreenSideBonus("Reaction");
                    }
                }
                hugeCheckmark.SetActive(true);
                wallDarkenerSpotlight.SetInteger("State", 0);
                UploadScreen.SetActive(true);
                // The day advances for every non-cosmetic crush that reaches this point past phase
                // 5, whether or not it was successful.
                day++;
                // At phase 7 the upload screen stays hidden and both times are set to 15 s.
                // NextTutorialPhase then copies the same 15 s again and moves to phase 8.
                if (tutorialPhaseInt == 7) {
                    UploadScreen.SetActive(false);
                    if (timeItTookToMakeTheVideo > 30) {
                        timeItTookToMakeTheVideo = 30;
                    }
                    timeItTookToMakeTheVideo = 15;
                    editingTime = timeItTookToMakeTheVideo;
                    uploadTime = timeItTookToMakeTheVideo;
                    NextTutorialPhase();
                } else {
                    // Editing and upload take as long as the crush did, capped at 30: a 45-second
                    // crush gives 30 s for each.
                    if (timeItTookToMakeTheVideo > 30) {
                        timeItTookToMakeTheVideo = 30;
                    }
                    editingTime = timeItTookToMakeTheVideo;
                    uploadTime = timeItTookToMakeTheVideo;
                    StartCoroutine(StartEditingPhaseWithSlightDelay());
                }
            } else if (!cosmeticCrush) {

                NextTutorialPhase();
            } else {
                StartCoroutine(EndCosmeticCrushWithDelay());
            }
            // Clearing the saved offer makes the next ClickPlayButton roll new items and trends.
            DeleteSavedItemSlots();
            DeleteSavedTrends();
            Mail.mailInstance.DeleteCurrentMailItemIndexData();

            // Progress is saved before the item records below are written.
            WriteSave();

            // Kind 1 is a failed crush. A success starts at 2 and gains one per trend step
            // reached. The thresholds are built as 1 + bonus * n, the same way ChooseItem builds
            // the multiplier, so trend 3 gives kind 5 and trend 5 gives kind 7.
            if (successfulCrush == true) {
                kind = 2;
                if (trendMultiplier >= 1 + multiplierBonusPerTrendPoint * 1) {
                    kind = 3;
                }
                if (trendMultiplier >= 1 + multiplierBonusPerTrendPoint * 2) {
                    kind = 4;
                }
                if (trendMultiplier >= 1 + multiplierBonusPerTrendPoint * 3) {
                    kind = 5;
                }
                if (trendMultiplier >= 1 + multiplierBonusPerTrendPoint * 4) {
                    kind = 6;
                }
                if (trendMultiplier >= 1 + multiplierBonusPerTrendPoint * 5) {
                    kind = 7;
                }
            } else {
                kind = 1;
            }

			// Cosmetic crushes leave the item records alone, and only a success adds to the item's
			// crush count.
			if (!cosmeticCrush) {
				WriteCrushedItemsString (false, kind);
				if (successfulCrush) {
					WriteCrushedItemsAmountString (false);
				}
			}
        }
        // Runs even when requireGameOn turned the call away.
        Collection.collectionInstance.SaveOptimizers();

    }

    /// <summary>
    /// Awake runs before any Start of objects loaded with the scene, so gameInstance is set by the
    /// time their Start methods run.
    /// </summary>
    private void Awake() {
        gameInstance = this;
    }

    /// <summary>
    /// Loads the save, gives ItemSave and DiscoverySave one '0' per object where they are absent,
    /// then builds the object lists and the whole collection and shows the counts.
    /// </summary>
    private void Start() {
        money = PlayerPrefs.GetInt("money");
        diamonds = PlayerPrefs.GetInt("diamonds");
        freezes = PlayerPrefs.GetInt("freezes");
        repairs = PlayerPrefs.GetInt("repairs");
        treasureChests = PlayerPrefs.GetInt("treasureChests");
        day = PlayerPrefs.GetInt("day");
        tutorialPhaseInt = PlayerPrefs.GetInt("tutorialPhaseInt");
        currentCamInt = PlayerPrefs.GetInt("currentCamInt", 1);
        // Flags are stored as ints; only 1 reads as true.
        completedTutorial = PlayerPrefs.GetInt("completedTutorial") == 1;
        hasAccessToCollection2 = PlayerPrefs.GetInt("hasAccessToCollection2") == 1;
        hasAccessToCollection3 = PlayerPrefs.GetInt("hasAccessToCollection3") == 1;
        hasAccessToCollection4 = PlayerPrefs.GetInt("hasAccessToCollection4") == 1;
        hasPurchasedCollection2 = PlayerPrefs.GetInt("hasPurchasedCollection2") == 1;
        hasPurchasedCollection3 = PlayerPrefs.GetInt("hasPurchasedCollection3") == 1;
        hasPurchasedCollection4 = PlayerPrefs.GetInt("hasPurchasedCollection4") == 1;
        foreach (string key in new[] { "ItemSave", "DiscoverySave" }) {
            if (!PlayerPrefs.HasKey(key)) {
                // Each record string gets one '0' per object in allObjects, so it must already
                // hold every object when Start runs.
                PlayerPrefs.SetString(key, new string('0', allObjects.Count));
            }
        }
        BuildObjectLists();
        RefreshAndBuildCollection(0);
        UpdateFreezesText();
        UpdateRepairsText();
        UpdateTreasureChestText();
        SwitchCurrencyFunction(0, false);
        PlayButtonColors();
    }

    /// <summary>
    /// Saves only the five counters; WriteSave saves these and the rest of the progress.
    /// </summary>
    public void SaveMoney() {
        PlayerPrefs.SetInt("money", money);
        PlayerPrefs.SetInt("diamonds", diamonds);
        PlayerPrefs.SetInt("freezes", freezes);
        PlayerPrefs.SetInt("repairs", repairs);
        PlayerPrefs.SetInt("treasureChests", treasureChests);
    }

    public void WriteSave() {
        SaveMoney();
        PlayerPrefs.SetInt("day", day);
        PlayerPrefs.SetInt("tutorialPhaseInt", tutorialPhaseInt);
        PlayerPrefs.SetInt("currentCamInt", currentCamInt);
        PlayerPrefs.SetInt("completedTutorial", completedTutorial ? 1 : 0);
        PlayerPrefs.SetInt("hasAccessToCollection2", hasAccessToCollection2 ? 1 : 0);
        PlayerPrefs.SetInt("hasAccessToCollection3", hasAccessToCollection3 ? 1 : 0);
        PlayerPrefs.SetInt("hasAccessToCollection4", hasAccessToCollection4 ? 1 : 0);
    }

    public void UpdateFreezesText() {
        freezesText.text = freezes.ToString();
    }

    public void UpdateRepairsText() {
        repairsText.text = repairs.ToString();
    }

    public void UpdateTreasureChestText() {
        treasureChestText.text = treasureChests.ToString();
    }

    /// <summary>
    /// The top bar shows money for currency 0 and diamonds for 1.
    /// </summary>
    public void SwitchCurrencyFunction(int currency, bool clickSound) {
        if (clickSound) {
            SoundManager.soundInstance.ClickSoundFunction();
        }
        // Any value other than 0 shows diamonds. For example, money 120 shows "$120", and 7
        // diamonds show "7 DIAMONDS".
        currencyText.text = currency == 0 ? "$" + money : diamonds + " DIAMONDS";
    }

    public void ChangeTopBarItemsToSelectedState(int state) {
        topBarAnimator.SetInteger("State", state);
    }

    /// <summary>
    /// Shows only tab 2 and marks its button selected. It also hides the camera, IAP and
    /// merchandise sliders, resets the side pipe and puts money back on the top bar.
    /// </summary>
    public void StoreTab2(bool clickSound) {
        if (clickSound) {
            SoundManager.soundInstance.ClickSoundFunction();
        }
        storeTab1.SetActive(false);
        storeTab1buttonImage.sprite = unSelectedTab;
        storeTab2.SetActive(true);
        storeTab2buttonImage.sprite = selectedTab;
        storeTab3.SetActive(false);
        storeTab3buttonImage.sprite = unSelectedTab;
        storeTab4.SetActive(false);
        storeTab4buttonImage.sprite = unSelectedTab;
        storeTab5.SetActive(false);
        storeTab5buttonImage.sprite = unSelectedTab;

        storeCameraSlider.gameObject.SetActive(false);
        storeIapSlider.gameObject.SetActive(false);
        storeMerchandiseSlider.gameObject.SetActive(false);
        storeSidePipe.SetInteger("State", 0);
        SwitchCurrencyFunction(0, false);
    }

    /// <summary>
    /// Restarting the named coroutine gives each message a full 2 s. Without it, a message shown
    /// 1.5 s after another would be hidden 0.5 s later by the older timer.
    /// </summary>
    public void ShowPopUpMessage(string message) {
        popUpMessageText.text = message;
        popUpMessageHolder.SetActive(true);
        StopCoroutine("HidePopUpMessageWithDelay");
        StartCoroutine("HidePopUpMessageWithDelay");
    }

    private IEnumerator HidePopUpMessageWithDelay() {
        yield return new WaitForSeconds(2f);
        popUpMessageHolder.SetActive(false);
    }

    public void DailyReportViewsVisual(bool show) {
        dailyReportText.text = "DAY " + day;
        dailyReportHolder.SetActive(show);
    }

    /// <summary>
    /// The play button turns to its warning state while a part is broken.
    /// </summary>
    public void PlayButtonColors() {
        playButtonAnimator.SetInteger("State", Collection.AnyPartIsBroken() ? 1 : 0);
    }

    public void UpdateAllButtonAnimators() {
        // activeInHierarchy is false when a parent is inactive, so a window under a hidden parent
        // counts as closed.
        collectionButtonAnim.SetInteger("State", collectionView.activeInHierarchy ? 1 : 0);
        statisticsButtonAnim.SetInteger("State", statistics.activeInHierarchy ? 1 : 0);
        storeButtonAnim.SetInteger("State", store.activeInHierarchy ? 1 : 0);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the children are still present, and still
    /// listed, until then.
    /// </summary>
    public void DeactivateAllItems() {
        foreach (Transform item in currentObjectHolder.transform) {
            Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// Parses a comma-separated list of integers. If the key is absent, the default is one zero per
    /// object, for example "0,0,0" for three objects. Any entry that is not an integer makes
    /// int.Parse throw.
    /// </summary>
    private int[] SavedNumbers(string key) {
        return System.Array.ConvertAll(PlayerPrefs.GetString(key, string.Join(",", new int[allObjects.Count])).Split(','), int.Parse);
    }

    /// <summary>
    /// The key must already hold a string longer than index. A missing key reads as an empty
    /// string, and writing into it throws.
    /// </summary>
    private void SetSavedCharacter(string key, int index, char value) {
        char[] save = PlayerPrefs.GetString(key).ToCharArray();
        save[index] = value;
        PlayerPrefs.SetString(key, new string(save));
    }

    /// <summary>
    /// Records the current item in ItemSave: kind 1, a failed crush, marks it found ('1'), and 2 to
    /// 7 crushed. Unless overwrite is set, a better record already there is kept.
    /// </summary>
    public void WriteCrushedItemsString(bool overwrite, int kind) {
        // The stored character is read as a digit. With '3' stored, kind 1 keeps the 3 because 1 >
        // 3 is false, while kind 5 writes '5'. Overwrite writes in any case.
        if (overwrite || kind > PlayerPrefs.GetString("ItemSave")[currentItemIndex] - '0') {
            SetSavedCharacter("ItemSave", currentItemIndex, (char)('0' + kind));
        }
    }

    /// <summary>
    /// ItemAmountSave counts each object's successful crushes, comma separated in allObjects order.
    /// </summary>
    public void WriteCrushedItemsAmountString(bool reset) {
        int[] amounts = SavedNumbers("ItemAmountSave");
        // reset sets the item's count back to 0; otherwise one is added. The array keeps the saved
        // string's length.
        amounts[currentItemIndex] = reset ? 0 : amounts[currentItemIndex] + 1;
        PlayerPrefs.SetString("ItemAmountSave", string.Join(",", amounts));
    }

    public void StartFrozenMeter() {
        frozenMeterIsOn = true;
        // The frozen meter runs from frozenMeterDuration (5 by default); EndCrush switches it off
        // and hides the items.
        frozenMeterTime = frozenMeterDuration;
        foreach (GameObject obj in frozenMeterItems) {
            obj.SetActive(true);
        }
    }

    /// <summary>
    /// One second after a successful crush, the curtains move to the editing state.
    /// </summary>
    private IEnumerator StartEditingPhaseWithSlightDelay() {
        yield return new WaitForSeconds(1f);
        endCurtainsAnimator.SetInteger("State", 1);
        endCurtainsPhase = true;
        editPhase = true;
        // Started by name so UploadingPhase and FinishedUploading can stop it with the same
        // string.
        StartCoroutine("EnableEditUploadHand");
    }

    /// <summary>
    /// Shows the guide hand when the player has not tapped for a while.
    /// </summary>
    private IEnumerator EnableEditUploadHand() {
        yield return new WaitForSeconds(3f);
        editingUploadingGuideHand.SetActive(true);
    }

    /// <summary>
    /// Moves the curtains to the upload state and restarts the 3-second timer for the guide hand.
    /// </summary>
    public void UploadingPhase() {
        editPhase = false;
        uploadPhase = true;
        endCurtainsAnimator.SetInteger("State", 2);
        StopCoroutine("EnableEditUploadHand");
        StartCoroutine("EnableEditUploadHand");
    }

    /// <summary>
    /// Ends the upload. It hides the guide hand and cancels its timer, takes the upload screen down
    /// a second later, and goes back to the menu with the after-game hint open.
    /// </summary>
    public void FinishedUploading() {
        uploadPhase = false;
        endCurtainsPhase = false;
        StopCoroutine("EnableEditUploadHand");
        editingUploadingGuideHand.SetActive(false);
        StartCoroutine(DisableUploadScreenWithDelay());
        // Phase 6 of the tutorial is the first video seen through to its upload.
        if (tutorialPhaseInt == 6) {
            // Only phase 6 is advanced here; the later tutorial steps move through
            // NextTutorialPhase.
            tutorialPhaseInt++;
            WriteSave();
        }
        BackToMenu();
        // CloseHint closes this hint and shows the daily report.
        afterGameHintHolder.SetActive(true);
    }

    /// <summary>
    /// Cosmetic crushes skip editing and upload and return to the menu 1.5 s after EndCrush.
    /// </summary>
    private IEnumerator EndCosmeticCrushWithDelay() {
        yield return new WaitForSeconds(1.5f);
        BackToMenu();
    }

    /// <summary>
    /// The way back to the menu after a finished crush, as Discard takes after a failed one.
    /// </summary>
    private void BackToMenu() {
        hugeCheckmark.SetActive(false);
        endCurtainsAnimator.SetInteger("State", 0);
        ChangeTopBarItemsToSelectedState(0);
        ingameItems.SetTrigger("Hide");
        allButtons.SetActive(true);
        DeactivateAllItems();
        pressObject.transform.position = new Vector3(0, 8, 0);
        crushing = false;
        SetPressingSpeedToDefault();
        cameraHolderAnim.SetInteger("State", 0);
        // EndCrush has already reset the spotlight; this resets the wall darkener that
        // ClickPlayButton turned on.
        wallDarkener.SetInteger("State", 0);
        PlayButtonColors();
        EnterMainmenuStuff();
        ShitToDoAfterEnteringMenuFromAnyGame();
    }

    /// <summary>
    /// A tutorial crush ends here: the tutorial moves one phase on, complete after phase 7, is
    /// saved, and the crush goes on to the editing phase.
    /// </summary>
    public void NextTutorialPhase() {
        tutorialPhaseInt++;
        // Completion is derived from the phase: going from 7 to 8 sets completedTutorial, and
        // lower phases clear it.
        completedTutorial = tutorialPhaseInt > 7;
        WriteSave();
        editingTime = timeItTookToMakeTheVideo;
        uploadTime = timeItTookToMakeTheVideo;
        StartCoroutine(StartEditingPhaseWithSlightDelay());
    }

    public void DeleteSavedItemSlots() {
        // ClickPlayButton rolls a new offer when this key is missing.
        PlayerPrefs.DeleteKey("SavedItemSlots");
    }

    public void DeleteSavedTrends() {
        PlayerPrefs.DeleteKey("SavedTrends");
    }

    public bool IsPointerOverUIObject() {
        // Relies on EventSystem.current existing in the scene.
        return EventSystem.current.IsPointerOverGameObject();
    }

    public void CalculatePressingSpeed(float speed) {
        // Only stores the value in handedOnPressingSpeed.
        handedOnPressingSpeed = speed;
    }

    public void DamageItemsRunTime(bool updateFills) {
        // Forwards to the collection's UpdateFills only when asked to.
        if (updateFills) {
            Collection.collectionInstance.UpdateFills();
        }
    }

    public void CloseYouGotChest(bool clickSound) {
        if (clickSound) {
            SoundManager.soundInstance.ClickSoundFunction();
        }
        youGotChestHolder.SetActive(false);
    }

    public void CloseDiamondWindow() {
        diamondWindow.SetActive(false);
    }

    public void CloseConfirmPurchaseClick() {
        // The confirm window sits over the store, so closing it leaves the player in "store".
        storeConfirmPurchaseWindow.SetActive(false);
        currentWindow = "store";
    }

    public void CloseWorkshop() {
        workshopHolder.SetActive(false);
        currentWindow = "menu";
        EnterMainmenuStuff();
    }

    public void CloseSettings() {
        settingsHolder.SetActive(false);
        currentWindow = "menu";
    }

    public void CloseCredits() {
        creditsHolder.SetActive(false);
        // Credits open from settings, so closing them returns there.
        currentWindow = "settings";
    }

    public void CloseGetMoreItemSlots() {
        getMoreItemSlotsHolder.SetActive(false);
    }

    public void CloseQuitMenu() {
        quitMenuHolder.SetActive(false);
        currentWindow = "ingame";
    }

    public void OpenQuitMenu() {
        areYouSureToQuitHolder.SetActive(true);
    }

    public void UpdateIapPriceTexts() {
        // Loops over the text fields, so iapPrices must have at least as many entries.
        for (int i = 0; i < iapPriceTexts.Length; i++) {
            iapPriceTexts[i].text = iapPrices[i];
        }
    }

    /// <summary>
    /// The collections' purchase buttons show only while not bought.
    /// </summary>
    public void HandleStoreIapPageStuff() {
        // Indices 0, 1 and 2 belong to collections 2, 3 and 4.
        collectionPurchaseButtons[0].SetActive(!hasPurchasedCollection2);
        collectionPurchaseButtons[1].SetActive(!hasPurchasedCollection3);
        collectionPurchaseButtons[2].SetActive(!hasPurchasedCollection4);
    }

    public void UpdateStore() {
        storeCameraImage.sprite = GetCurrentCameraSprite();
        storeCameraText.text = "CAMERA " + currentCamInt;
        UpdateIapPriceTexts();
    }

    /// <summary>
    /// Shows the clicked slot's item, found by its picture, in the item info.
    /// </summary>
    public void ClickItemInCollection() {
        // Finds the clicked item by reference equality of sprites. The slot's picture is compared
        // with the SpriteRenderer on each object's first child, and the first match wins. A
        // picture that matches no object gives index -1, which the lookups below cannot take.
        // ChooseItem sets an object's DiscoverySave character to '1' when it is first found, and
        // opening its info here sets it back to '0'.
        SoundManager.soundInstance.ClickSoundFunction();
        Sprite picture = EventSystem.current.currentSelectedGameObject.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite;
        int index = allObjects.FindIndex(item => item.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite == picture);
        SetSavedCharacter("DiscoverySave", index, '0');
        itemInfoImage.sprite = picture;
        // The name stays hidden as "???" while the item's record is '0', which means it has never
        // been chosen.
        itemInfoNameText.text = PlayerPrefs.GetString("ItemSave")[index] == '0' ? "???" : allObjects[index].name;
        itemInfoCrushedText.text = "CRUSHED " + SavedNumbers("ItemAmountSave")[index] + " TIMES";
        itemInfoHolder.SetActive(true);
        collectionSidePipe.SetInteger("State", 0);
        currentWindow = "iteminfo";
    }

    /// <summary>
    /// The play button opens the choose-item window, the reverse of the back key's way out of it.
    /// The items offered and their trend points are rolled once and saved until a crush ends.
    /// </summary>
    public void ClickPlayButton() {
        currentWindow = "showchooseitem";
        SoundManager.soundInstance.CurtainShowSoundFunction();
        wallDarkener.SetInteger("State", 1);
        cameraHolderAnim.SetInteger("State", 1);
        chooseItemWindow.SetActive(true);
        chooseItemsUIcurtainAnim.SetInteger("State", 0);
        playButton.SetActive(false);
        rerollButton.SetActive(true);
        ExitMainmenuStuff();

        if (!PlayerPrefs.HasKey("SavedItemSlots")) {
            int[] slots = new int[chooseItemSlotTexts.Length];
            int[] trends = new int[chooseItemSlotTexts.Length];
            for (int i = 0; i < slots.Length; i++) {
                // Slots pick any index from 0 to allObjects.Count - 1, and two slots can hold the
                // same object. Trends run from 0 to 5.
                slots[i] = Random.Range(0, allObjects.Count);
                trends[i] = Random.Range(0, 6);
            }
            PlayerPrefs.SetString("SavedItemSlots", string.Join(",", slots));
            PlayerPrefs.SetString("SavedTrends", string.Join(",", trends));
        }
        // Both lists are read back from PlayerPrefs even right after rolling, so the window always
        // shows the saved offer. Each label is the object's name, then TREND and the number.
        int[] savedSlots = SavedNumbers("SavedItemSlots"), savedTrends = SavedNumbers("SavedTrends");
        for (int i = 0; i < chooseItemSlotTexts.Length; i++) {
            chooseItemSlotTexts[i].text = allObjects[savedSlots[i]].name + " TREND " + savedTrends[i];
        }
    }

    /// <summary>
    /// Starts the crush with the item in the given slot of the choose-item window.
    /// </summary>
    public void ChooseItem(int slot) {
        // slot indexes the saved offer. For example, a slot saved with trend 4 gives
        // trendMultiplier 1 + 0.1 * 4 = 1.4.
        currentItemIndex = SavedNumbers("SavedItemSlots")[slot];
        trendMultiplier = 1 + multiplierBonusPerTrendPoint * SavedNumbers("SavedTrends")[slot];
        // A copy of the prefab from allObjects is parented to currentObjectHolder, where
        // DeactivateAllItems later destroys it.
        currentObject = Instantiate(allObjects[currentItemIndex]);
        currentObject.transform.SetParent(currentObjectHolder.transform);
        currentObject.SetActive(true);
        currentItemLifespan = currentObject.GetComponent<ItemScript>().lifespan;
        currentItemToughness = currentObject.GetComponent<ItemScript>().toughness;
        // Record characters: '0' never chosen, '1' found or failed, '2' to '7' crushed. Only a
        // crushed record sets hasDestroyedCurrentItemBefore, so EndCrush skips its first-time
        // count. A first choice marks the item found in ItemSave and as a new discovery in
        // DiscoverySave.
        char record = PlayerPrefs.GetString("ItemSave")[currentItemIndex];
        hasDestroyedCurrentItemBefore = record > '1';
        if (record == '0') {
            SetSavedCharacter("ItemSave", currentItemIndex, '1');
            SetSavedCharacter("DiscoverySave", currentItemIndex, '1');
        }

        // Clears every per-crush flag and value, so nothing carries over from the previous crush.
        usedBombThisGame = usedDiamondThisGame = usedFreezeThisGame = usedReactionThisGame = usedRepairThisGame = false;
        usedSlowMotionBonusThisGame = usedStartReactionThisGame = usedTreasureChestThisGame = midgameBonusOfferedThisGame = false;
        crushing = touchingTable = down = overUi = isOnPowerSection = false;
        pressure = 0;
        powerSectionModifier = 1;
        frozenMeterTime = 0;
        timeItTookToMakeTheVideo = 0;
        gameOn = true;
        currentWindow = "ingame";

        // The in-game screen, the reverse of what Discard puts back.
        chooseItemWindow.SetActive(false);
        playButton.SetActive(true);
        rerollButton.SetActive(false);
        allButtons.SetActive(false);
        ingameItems.SetTrigger("Show");
        ChangeTopBarItemsToSelectedState(1);
        wallDarkenerSpotlight.SetInteger("State", 1);
        // Every crush start tries a start pop-up; ShowScreenSideBonus refuses it in the early
        // tutorial and in cosmetic crushes.
        ShowScreenSideBonus("StartReaction");
    }

}
