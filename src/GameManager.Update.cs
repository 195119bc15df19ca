/*
 * Runs the game's per-frame logic and the collection screens. Update first routes an Escape press
 * through a priority chain of open windows. It then runs the edit and upload countdowns of the end
 * curtains. During play it turns a held mouse button into pressure, press movement, part wear and
 * a power-section boost, and afterwards it decays pressure, turns the meter pointer and eases
 * Time.timeScale in and out of slow motion. ShakeCamera pairs a lamp shake with a camera trigger
 * and can start that slow motion. The collection methods open, close and switch tabs and write
 * currentWindow, which the Escape chain reads on later frames to decide what to close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class GameManager : MonoBehaviour
{
   /// <summary>
   /// Order matters each frame: Escape handling, slow motion button, end curtain timers, in-game
   /// pressing, pressure decay, meter pointer, then slow motion time scale, so the pointer always
   /// shows the pressure after this frame's rise or decay.
   /// </summary>
   private void Update()
    {
        // The checks below run in priority order, from overlays on top down to the bare main menu,
        // and share one flag so a single press is consumed by the first window that claims it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //escapekey


            SoundManager.soundInstance.ClickSoundFunction();
            // Set true by whichever check handles the press; every branch that closes or opens
            // something tests it first, so at most one of those branches acts per press.
            bool otherOpenWindows = false;
            //make it so if tutorial is open, do nothing because this should be only window that is open during tutorial
            if (!completedTutorial && !otherOpenWindows)
            {
                // While the tutorial is unfinished the press is claimed here and nothing is
                // closed.
                otherOpenWindows = true;
            }

            //whats new message
            if (whatsNewHolder.activeInHierarchy && !otherOpenWindows)
            {
                // The what's new message swallows Escape without closing.
                otherOpenWindows = true;
                
            }

            //are you sure you want to quit
            if (areYouSureToQuitHolder.activeInHierarchy && !otherOpenWindows)
            {
                // Closing the quit confirmation returns to the menu state; because the flag is now
                // set, the menu check at the end of the chain does not reopen it in the same
                // frame.
                currentWindow = "menu";
                otherOpenWindows = true;
                areYouSureToQuitHolder.SetActive(false);
            }

            //MAIL
            if (Mail.mailInstance.mailHolder.activeInHierarchy && !otherOpenWindows)
            {
                // Mail swallows Escape here; it is not closed by this chain.
                otherOpenWindows = true;
            }

            //first big chest
            if (rewardScreen.activeInHierarchy && !otherOpenWindows)
            {
                // The big chest reward screen blocks Escape and stays open.
                otherOpenWindows = true;
            }

            //final prize screen for claim reward button
            if (prizeScreenHolder.activeInHierarchy && !otherOpenWindows)
            {
                // The final prize screen blocks Escape and stays open.
                otherOpenWindows = true;
            }


            //review the app screen
            if (rateTheAppSreen.activeInHierarchy && !otherOpenWindows)
            {
                // The rate-the-app screen blocks Escape and stays open.
                otherOpenWindows = true;
            }

            //collection unlocked at 5 streak
            if (unlockedScreen.activeInHierarchy && !otherOpenWindows)
            {
                // The unlocked screen blocks Escape and stays open.
                otherOpenWindows = true;
            }

            //hit 1st upgrade leve.., get 2nd!
            if (discoveryScreen.activeInHierarchy && !otherOpenWindows)
            {
                // The discovery screen blocks Escape and stays open.
                otherOpenWindows = true;
            }

            //you got a chest window
            if (youGotChestHolder.activeInHierarchy && !otherOpenWindows)
            {
                otherOpenWindows = true;
                // The chest window is one of the few overlays that Escape actually closes, via
                // CloseYouGotChest(false).
                CloseYouGotChest(false);
            }

            //ability to watch ad now window
            if (!multipleAdRewardsPreventerAbleToWatchAdNow)
            {
                // This check ignores the flag: while multipleAdRewardsPreventerAbleToWatchAdNow is
                // false, everything below is blocked regardless of what came before.
                otherOpenWindows = true;
            }

            //tutorial open
            if (!completedTutorial)
            {
                // Also unconditional, so with the tutorial unfinished no later branch can run.
                otherOpenWindows = true;
            }

            //long press for dummies window open
            if (guideForDummies.activeInHierarchy && !otherOpenWindows)
            {
                // The long-press guide is closed directly by deactivating it.
                otherOpenWindows = true;
                guideForDummies.SetActive(false);
            }
            //cant get ads window for dummies
            if (cantGetAdsWindow.activeInHierarchy && !otherOpenWindows)
            {
                // The can't-get-ads window is closed the same way.
                otherOpenWindows = true;
                cantGetAdsWindow.SetActive(false);
            }


            //diamond window active
            if (diamondWindow.activeInHierarchy && !otherOpenWindows)
            {
                // The diamond window closes through CloseDiamondWindow.
                otherOpenWindows = true;
                CloseDiamondWindow();
            }
            //purchase confirm window
            if (storeConfirmPurchaseWindow.activeInHierarchy && !otherOpenWindows)
            {
                // The purchase confirmation closes through CloseConfirmPurchaseClick, leaving the
                // store itself open for the next press.
                otherOpenWindows = true;
                CloseConfirmPurchaseClick();
                
            }
            //store open, no sub window active (unboxings etc), main store tabs open
            if (store.activeInHierarchy && !otherOpenWindows && completedTutorial)
            {
                // The store is closed only after its sub-windows above; where it returns to
                // depends on how it was opened.
                otherOpenWindows = true;
                // An active overlay means the store was opened over play, so the state goes back
                // to ingame, or to workshop if the workshop is still showing, before
                // CloseStoreOverlayClick runs.
                if (storeDeactivateOverlay.activeInHierarchy)
                {
                    //store opened from pause menu
                    currentWindow = "ingame";

                    if (workshopHolder.activeInHierarchy)
                    {
                        currentWindow = "workshop";
                    }

                    CloseStoreOverlayClick();

                }
                else
                {
                 

                    // Opened from the menu: go back to the choose-item window with its trend
                    // streak if that is visible, otherwise to the menu with the menu extras
                    // restored.
                    if (chooseItemWindow.activeInHierarchy)
                    {
                        currentWindow = "showchooseitem";
                        currentTrendStreakHolder.SetActive(true);
                    }
                    else
                    {
                        //store opened from menu
                        currentWindow = "menu";
                        EnterMainmenuStuff();
                    }

                                          
                }
               // Both paths end with the store and its overlay hidden.
               store.SetActive(false);
               storeDeactivateOverlay.SetActive(false);
            }
            //not able to manouver because something opened, like unboxing
            if (!ableToManouverGlobal)
            {
                // While ableToManouverGlobal is false, for example during an unboxing, every later
                // check is blocked whether or not something was already handled.
                otherOpenWindows = true;
            }
            //multiple upgrade info windows closing
            if (Collection.collectionInstance.confirmationHolder.activeInHierarchy && !otherOpenWindows)
            {
                // Upgrade confirmations in the collection are closed before the collection itself.
                otherOpenWindows = true;
                Collection.collectionInstance.CloseUpgradeConfirmation();
            }
            //store confirm purchase
            if (currentWindow == "storepurchaseconfirm" && !otherOpenWindows)
            {
                // These purchase confirmation states only swallow the press; nothing is closed
                // here.
                otherOpenWindows = true;
            }

            //workshop confirm purchase
            if (currentWindow == "workshoppurchaseconfirm" && !otherOpenWindows)
            {
                // A second check of the same state, with the same effect as the one above.
                otherOpenWindows = true;
            }

            //workshop confirm purchase
            if (currentWindow == "workshoppurchaseconfirm" && !otherOpenWindows)
            {
                // Repeats the same check once more; it changes nothing once the flag is set.
                otherOpenWindows = true;
            }
            //workshop open, no other confirm things open
            if (currentWindow == "workshop" && !otherOpenWindows)
            {
                otherOpenWindows = true;
                // The workshop closes only when none of its confirmation states claimed the press
                // first.
                CloseWorkshop();
            }



            //things from menu
            //collection
            if (currentWindow == "collection" && !otherOpenWindows)
            {
                currentWindow = "menu";
                // Closing the collection returns to the choose-item window if it is still visible,
                // with its trend streak, otherwise to the menu.
                if (chooseItemWindow.activeInHierarchy)
                {
                    currentWindow = "showchooseitem";
                    currentTrendStreakHolder.SetActive(true);
                }

                // EnterMainmenuStuff does nothing while the choose-item window is visible, so the
                // menu extras come back only when returning to the plain menu.
                EnterMainmenuStuff();
                otherOpenWindows = true;
                collectionView.SetActive(false);

            }
            //item info menu
            if (currentWindow == "iteminfo" && !otherOpenWindows)
            {
                // Item info sits on top of the collection, so Escape steps back to the collection
                // view and replays the side pipe animation.
                otherOpenWindows = true;
                
                itemInfoHolder.SetActive(false);
                collectionSidePipe.SetInteger("State", 1);
                // This state is only acted on by the next press, since the collection check above
                // has already been passed and the flag is now set.
                currentWindow = "collection";

            }
            //statistics
            if (currentWindow == "statistics" && !otherOpenWindows)
            {
                // Statistics closes like the collection, returning to the choose-item window or to
                // the menu, and also hides its extra buttons and brings back the menu buttons.
                currentWindow = "menu";
                if (chooseItemWindow.activeInHierarchy)
                {
                    currentWindow = "showchooseitem";
                    currentTrendStreakHolder.SetActive(true);
                }
                otherOpenWindows = true;
                EnterMainmenuStuff();
                statistics.SetActive(false);
                statisticsExtraButtons.SetActive(false);
                menuButtonsHolder.SetActive(true);

            }
            //settings
            if (currentWindow == "settings" && !otherOpenWindows)
            {
                otherOpenWindows = true;
                // Settings and credits close through their own methods, which are expected to
                // restore currentWindow.
                CloseSettings();
            }
            //credits
            if (currentWindow == "credits" && !otherOpenWindows)
            {
                otherOpenWindows = true;
                CloseCredits();
            }
            //show choose item window
            if (currentWindow == "showchooseitem" && !otherOpenWindows)
            {
                // Backing out of the choose-item window hides the curtain, resets the wall and
                // camera animators to state 0, and swaps the reroll button back for the play
                // button.
                currentWindow = "menu";
                    otherOpenWindows = true;
                    SoundManager.soundInstance.CurtainHideSoundFunction();
                    wallDarkener.SetInteger("State", 0);
                    cameraHolderAnim.SetInteger("State", 0);
                    chooseItemWindow.SetActive(false);
                    chooseItemsUIcurtainAnim.SetInteger("State", 1);
                    playButton.SetActive(true);
                    rerollButton.SetActive(false);
                    EnterMainmenuStuff();
                

            }
            //get items free window
            if (currentWindow == "getmoreitemslots" && !otherOpenWindows)
            {
                // The free item slots window sits above choose-item, so Escape returns there
                // rather than to the menu.
                otherOpenWindows = true;
                CloseGetMoreItemSlots();
                currentWindow = "showchooseitem";

            }
            //quit to menu confirmation
            if (currentWindow == "quitmenu" && !otherOpenWindows)
            {
                otherOpenWindows = true;
                // An open quit confirmation is closed here.
                CloseQuitMenu();
            }

            
            //just main menu with nothing open or being closed now, ask if you want to return to menu
            if (currentWindow == "menu" && !otherOpenWindows && completedTutorial)
            {
                // Reached only when nothing else claimed the press on the bare menu after the
                // tutorial: Escape then asks whether to quit instead of quitting outright.
                otherOpenWindows = true;
                OpenQuitMenu();
                
                


            }


            // Button animators are refreshed after every Escape press, whichever branch ran.
            UpdateAllButtonAnimators();
        }
        //enable/disable slowmotion button left over
        if (currentCamInt >= 8 || usedSlowMotionBonusThisGame)
        {
            //show slow motion button
            slowMotionOnObject.SetActive(true);
            // The slow motion button shows with camera level 8 or above, or once the slow motion
            // bonus was used this game; ShakeCamera uses the same test to decide whether slow
            // motion may start.
            slowMotionLeftSideAnimator.SetInteger("State", 1);
        }
        else
        {
            //dont show
            slowMotionOnObject.SetActive(false);
        }

        //endcurtains editing animation countdown
        if (endCurtainsPhase)
        {
            //editing uploading animation going down
            if (editPhase)
            {
                // Each tap during editing cuts reduceEditTimePerClick off the remaining time on
                // top of the normal drain of one unit per second. For example, 10 seconds left and
                // 0.5 per tap: four taps plus one second of waiting leave 7.
                if (Input.GetMouseButtonDown(0))
                {
                    //pressed for the fastness
                    StopCoroutine("EnableEditUploadHand");
                    editingUploadingGuideHand.SetActive(false);
                    SoundManager.soundInstance.TouchCurtainSoundFunction();
                    editingTime -= reduceEditTimePerClick;
                    editingCurtainImageBumbAnim.SetTrigger("Bumb");
                    editingCurtainBumbAnim.SetTrigger("Bumb");

                }
                // Taps can push editingTime below zero; the drain only runs while it is positive.
                if(editingTime > 0)
                {
                    editingTime -= 1 * Time.deltaTime;
                }
                // Once time is used up, UploadingPhase is called on every frame that editPhase is
                // still set.
                if (editingTime <= 0)
                {
                    //start uploading
                    UploadingPhase();
                }



                // The meter fills with the share of time already spent. For example, with
                // timeItTookToMakeTheVideo at 20 and editingTime at 5, the x scale is (20 - 5) /
                // 20 = 0.75.
                editUploadTimeMeterFill.rectTransform.localScale = new Vector3((timeItTookToMakeTheVideo - editingTime) / timeItTookToMakeTheVideo, 1f, 1f);
            }
            //uploading in endcurtains
            if (uploadPhase)
            {
                // Uploading works like editing: taps subtract reduceUploadTimePerClick and the
                // bump animations play.
                if (Input.GetMouseButtonDown(0))
                {
                    //pressed for the fastness
                    StopCoroutine("EnableEditUploadHand");
                    editingUploadingGuideHand.SetActive(false);
                    SoundManager.soundInstance.TouchCurtainSoundFunction();
                    uploadTime -= reduceUploadTimePerClick;
                    uploadingCurtainImageBumbAnim.SetTrigger("Bumb");
                    uploadingCurtainBumbAnim.SetTrigger("Bumb");
                    

                }
                if (uploadTime > 0)
                {
                    uploadTime -= 1 * Time.deltaTime;
                }
                // FinishedUploading is called while uploadPhase holds and uploadTime is at or
                // below zero.
                if (uploadTime <= 0)
                {
                    //done uploading
                    FinishedUploading();
                }
                // This uses the same fill formula and the same image as editing, measured against
                // the same video time, so the meter restarts from the share implied by uploadTime.
                editUploadTimeMeterFill.rectTransform.localScale = new Vector3((timeItTookToMakeTheVideo - uploadTime) / timeItTookToMakeTheVideo, 1f, 1f);
            }
           
        }

        
        

        // Only during play: frozen timer, video time, break check and pressing. The else branch
        // handles the workshop button.
        if (gameOn)
        {
            //within game
            //frozenmeter down
            if(frozenMeterTime > 0)
            {
                // frozenMeterTime drains in scaled time. When it runs out, the frozen state is
                // cleared once: the flag, the top bar bounce, the unfreeze sound and all effect
                // objects. While frozen, pressure neither rises nor decays and damage is zero.
                frozenMeterTime -= 1 * Time.deltaTime;
            
            }
            else
            {
                if (frozenMeterIsOn)
                {
                    //lose frozen meter
                    frozenMeterIsOn = false;
                    Collection.collectionInstance.BounceTopBarFills("All");
                    SoundManager.soundInstance.UnFreezeSoundFunction();

                    foreach (GameObject effect in frozenMeterItems)
                    {
                        effect.SetActive(false);
                    }
                }
            }

           
            //game is on time running
            timeItTookToMakeTheVideo += 1 * Time.deltaTime;


            // With any part broken and the tutorial done, PauseCrush is called on each frame where
            // cosmeticCrush is still false and damage can be taken.
            if (Collection.AnyPartIsBroken() && !cosmeticCrush && ableToTakeDamage && completedTutorial)
            {
                //something is broken, so ads for cosmetic crush on cost everything first event pause, then cost everything at the end
                PauseCrush();
            }

            // overUi is sampled only on the frame the button goes down, so a hold that started on
            // UI stays ignored until the next press even if the pointer leaves the UI.
            if (Input.GetMouseButtonDown(0))
            {
                //check if pressed over ui object
                overUi = IsPointerOverUIObject();
                
                
            }

            // Holding the button outside UI, with the in-game store closed, drives the press;
            // otherwise the else branch only re-evaluates the power section.
            if (Input.GetMouseButton(0) && !overUi && !ingameStoreIsOpen)
            {
                PressSoundsScript.pressSoundsInstance.PlayDownSound();
                SetPressingSpeed();
                down = true;
                up = false;
                hasGoneUp = false;
                //player pressing mouse down
                if (!touchingTable)
                {
                    // The object's y scale shrinks as it is crushed. The midgame bonus is offered
                    // at most once per game, and the flag is set even during the tutorial, so it
                    // is not offered later in that game.
                    float currentObjScale = currentObject.transform.localScale.y;
                    if(currentObjScale < offerSpecialMeterAtY && !midgameBonusOfferedThisGame)
                    {
                        //offer special
                        midgameBonusOfferedThisGame = true;
                        if (completedTutorial)
                        {
                            ShowScreenSideBonus("MidgameBonus");
                        }
                        
                    }
                    // The remaining life is normalized to 0..1. For example, with lifespan 0.6:
                    // scale 1 gives (1 - 0.4) / 0.6 = 1, scale 0.7 gives 0.5, and scale 0.4 or
                    // less gives 0 or below, which is raised to 0.2 further down.
                    float slowDownModifier = currentObjScale - (1 - currentItemLifespan);
                    slowDownModifier = slowDownModifier / currentItemLifespan;

                    if (!frozenMeterIsOn)
                    {
                        if (crushing)
                        {
                            // While crushing, pressure rises at the full pressureIncreaser rate.
                            // Otherwise it rises at a tenth of that rate, so holding in the air
                            // charges slowly.
                            pressure += pressureIncreaser * Time.deltaTime;
                             
                        }
                        else
                        {
                            pressure += (pressureIncreaser / 10) * Time.deltaTime;
                        }
                       

                    }
                    


                    // Pressure is clamped to maxPressure. The jam sound is requested on every held
                    // frame that overshoots.
                    if (pressure > maxPressure)
                    {
                        //jammed
                        PressSoundsScript.pressSoundsInstance.JamSoundFunction();
                        pressure = maxPressure;

                    }

                    if (slowDownModifier < 0.2f)
                    {
                        //minimum slow is 20%
                        slowDownModifier = 0.2f;
                    }
                    // CalculatePressingSpeed gets the same effective speed that moves the press on
                    // the next line.
                    CalculatePressingSpeed((pressingSpeed * slowDownModifier)*powerSectionModifier);

                    // Movement is speed times life modifier times power boost times frame time.
                    // For example, speed 3, modifier 0.5 and boost 2 move the press 3 units per
                    // second.
                    pressObject.transform.Translate(Vector2.down * pressingSpeed * slowDownModifier * powerSectionModifier * Time.deltaTime);

                    if (crushing && ableToTakeDamage)
                    {
                        // Tougher items wear parts faster. For example, toughness 7 gives a factor
                        // of 2, and toughness 0 gives 1.
                        float currentItemToughnessModifier = 1 + currentItemToughness / 7;
                        
                        //1 = super slow
                        //3 = normal default
                        //10 = really fast
                        float damage = 1;

                        // The pressure fraction 0..1 picks a meter section of width gap. The first
                        // bound it falls under sets the damage, tripled by the boost, and marks
                        // the power section if that section equals currentPowerSection. For
                        // example, with gap 0.125 a fraction of 0.3 is in section 3. A fraction
                        // above 8 * gap matches no branch, so damage stays 1 and isOnPowerSection
                        // keeps its previous value.
                        float currentOnMeterPlace = (pressure / maxPressure);
                        
                        float powerSectionDamageBoost = 3f;

                        if (currentOnMeterPlace < 1f * gap)
                        {
                            damage = meterSection1damage * powerSectionDamageBoost;
                            if (currentPowerSection == 1)
                            {
                                isOnPowerSection = true;
                                //start powering
                            }
                            else
                            {
                                isOnPowerSection = false;
                                //reset
                            }

                        }
                        else
                        if (currentOnMeterPlace < 2f * gap)
                        {
                            damage = meterSection2damage * powerSectionDamageBoost;
                            if (currentPowerSection == 2)
                            {
                                isOnPowerSection = true;
                                //start powering
                            }
                            else
                            {
                                isOnPowerSection = false;
                                //reset
                            }
                        }
                        else
                        if (currentOnMeterPlace < 3f * gap)
                        {
                            damage = meterSection3damage * powerSectionDamageBoost;
                            if (currentPowerSection == 3)
                            {
                                isOnPowerSection = true;
                                //start powering
                            }
                            else
                            {
                                isOnPowerSection = false;
                                //reset
                            }
                        }
                        else
                        if (currentOnMeterPlace < 4f * gap)
                        {
                            damage = meterSection4damage * powerSectionDamageBoost;
                            if (currentPowerSection == 4)
                            {
                                isOnPowerSection = true;
                                //start powering
                            }
                            else
                            {
                                isOnPowerSection = false;
                                //reset
                            }
                        }
                        else
                        if (currentOnMeterPlace < 5f * gap)
                        {
                            damage = meterSection5damage * powerSectionDamageBoost;
                            if (currentPowerSection == 5)
                            {
                                isOnPowerSection = true;
                                //start powering
                            }
                            else
                            {
                                isOnPowerSection = false;
                                //reset
                            }
                        }
                        else
                        if (currentOnMeterPlace < 6f * gap)
                        {
                            damage = meterSection6damage * powerSectionDamageBoost;
                            if (currentPowerSection == 6)
                            {
                                isOnPowerSection = true;
                                //start powering
                            }
                            else
                            {
                                isOnPowerSection = false;
                                //reset
                            }
                        }
                        else
                        if (currentOnMeterPlace < 7f * gap)
                        {
                            damage = meterSection7damage * powerSectionDamageBoost;
                            if (currentPowerSection == 7)
                            {
                                isOnPowerSection = true;
                                //start powering
                            }
                            else
                            {
                                isOnPowerSection = false;
                                //reset
                            }
                        }
                        else
                        if (currentOnMeterPlace <= 8f * gap)
                        {
                            damage = meterSection8damage * powerSectionDamageBoost;
                            if (currentPowerSection == 8)
                            {
                                isOnPowerSection = true;
                                //start powering
                            }
                            else
                            {
                                isOnPowerSection = false;
                                //reset
                            }
                        }

                        float finalAmountMaxPressure = 1;

                        // Pressure is clamped to maxPressure above, so exactly full is reachable;
                        // there pump wear is multiplied by 2.5.
                        if (currentOnMeterPlace == 1)
                        {
                            finalAmountMaxPressure = 2.5f;
                            //set
                            
                        }


                        // Frozen zeroes the damage, so every durability below loses nothing this
                        // frame.
                        if (frozenMeterIsOn)
                        {
                            //no damage on items because frozen
                            damage = 0;
                        }

                        if (Collection.crusherDurability > 0)
                        {
                            // Wear per second is weakener times damage over part level times the
                            // toughness factor. For example, weakener 2, damage 3, level 3 and
                            // factor 2 give 4 per second. A frame can take durability below zero;
                            // it is reset to 0 on a later frame through the else branch.
                            Collection.crusherDurability -= Collection.crusherWeakener * (damage / Collection.currentCrusherLevel) * currentItemToughnessModifier * Time.deltaTime;
                        }
                        else
                        {
                            Collection.crusherDurability = 0;
                        }

                        // The table wears by the same formula with its own weakener and level.
                        if (Collection.tableDurability > 0)
                        {
                            Collection.tableDurability -= Collection.tableWeakener * (damage / Collection.currentTableLevel) * currentItemToughnessModifier * Time.deltaTime;
                        }
                        else
                        {
                            Collection.tableDurability = 0;
                        }

                        if (Collection.pumpDurability > 0)
                        {
                            if (isOnPowerSection)
                            {
                                // On the power section the pump also takes powerSectionModifier *
                                // 1.5. For example, a boost of 2 triples pump wear, on top of the
                                // 2.5 factor at full pressure.
                                Collection.pumpDurability -= Collection.pumpWeakener * (damage / Collection.currentPumpLevel) * currentItemToughnessModifier * finalAmountMaxPressure * (powerSectionModifier * 1.5f) * Time.deltaTime;
                            }
                            else
                            {
                                Collection.pumpDurability -= Collection.pumpWeakener * (damage / Collection.currentPumpLevel) * currentItemToughnessModifier * finalAmountMaxPressure * Time.deltaTime;
                            }

                        }
                        else
                        {
                            Collection.pumpDurability = 0;
                        }

                        if (Collection.frameDurability > 0)
                        {
                            // Frame wear leaves out the toughness factor.
                            Collection.frameDurability -= Collection.frameWeakener * (damage / Collection.currentFrameLevel) * Time.deltaTime;
                        }
                        else
                        {
                            Collection.frameDurability = 0;
                        }

                        if (Collection.gearDurability > 0)
                        {
                            // Gear wear uses the same formula as the crusher and table.
                            Collection.gearDurability -= Collection.gearWeakener * (damage / Collection.currentGearLevel) * currentItemToughnessModifier * Time.deltaTime;
                        }
                        else
                        {
                            Collection.gearDurability = 0;
                        }

                        if (Collection.constantFillUpdateOn)
                        {
                            // The damage fill display is updated live only when
                            // constantFillUpdateOn is set.
                            DamageItemsRunTime(true);
                        }


                    }
                }

                
            }
            else
            {
                // After release the press stops, but the section is still recomputed from the
                // decaying pressure. The boost can therefore keep charging while pressure passes
                // through the power section, and damage is not applied here.
                down = false;
                float currentOnMeterPlace = (pressure / maxPressure);

                if (currentOnMeterPlace < 1f * gap)
                {
                    if (currentPowerSection == 1)
                    {
                        isOnPowerSection = true;
                        //start powering
                    }
                    else
                    {
                        isOnPowerSection = false;
                        //reset
                    }
                }
                else
                if (currentOnMeterPlace < 2f * gap)
                {
                    if (currentPowerSection == 2)
                    {
                        isOnPowerSection = true;
                        //start powering
                    }
                    else
                    {
                        isOnPowerSection = false;
                        //reset
                    }
                }
                else
                if (currentOnMeterPlace < 3f * gap)
                {
                    if (currentPowerSection == 3)
                    {
                        isOnPowerSection = true;
                        //start powering
                    }
                    else
                    {
                        isOnPowerSection = false;
                        //reset
                    }
                }
                else
                if (currentOnMeterPlace < 4f * gap)
                {
                    if (currentPowerSection == 4)
                    {
                        isOnPowerSection = true;
                        //start powering
                    }
                    else
                    {
                        isOnPowerSection = false;
                        //reset
                    }
                }
                else
                if (currentOnMeterPlace < 5f * gap)
                {
                    if (currentPowerSection == 5)
                    {
                        isOnPowerSection = true;
                        //start powering
                    }
                    else
                    {
                        isOnPowerSection = false;
                        //reset
                    }
                }
                else
                if (currentOnMeterPlace < 6f * gap)
                {
                    if (currentPowerSection == 6)
                    {
                        isOnPowerSection = true;
                        //start powering
                    }
                    else
                    {
                        isOnPowerSection = false;
                        //reset
                    }
                }
                else
                if (currentOnMeterPlace < 7f * gap)
                {
                    if (currentPowerSection == 7)
                    {
                        isOnPowerSection = true;
                        //start powering
                    }
                    else
                    {
                        isOnPowerSection = false;
                        //reset
                    }
                }
                else
                if (currentOnMeterPlace <= 8f * gap)
                {
                    if (currentPowerSection == 8)
                    {
                        isOnPowerSection = true;
                        //start powering
                    }
                    else
                    {
                        isOnPowerSection = false;
                        //reset
                    }
                }
            }



            // The charge animator shows state 1 only while the boost is above its minimum of 1.
            if(powerSectionModifier <= 1f)
            {
                powerChargeOnAnimator.SetInteger("State", 0);
            }

            if (powerSectionModifier > 1f)
            {
                powerChargeOnAnimator.SetInteger("State", 1);
            }

            // The boost climbs 1 per second up to 5 while in the power section and falls 1 per
            // second back to 1 outside it. For example, four seconds in the section take it from 1
            // to 5. It multiplies press speed and pump wear above.
            if (isOnPowerSection)
            {
                powerSectionAnimator.SetInteger("State", 1);
                haloAnimator.SetInteger("State", 1);
                //give power boost
                powerSectionModifier += 1f * Time.deltaTime;
                
                if (powerSectionModifier > 5f)
                {
                    //set maximum cap
                    powerSectionModifier = 5f;
                }
            }
            else
            {
                powerSectionAnimator.SetInteger("State", 0);
                haloAnimator.SetInteger("State", 0);
                powerSectionModifier -= 1f * Time.deltaTime;
                if (powerSectionModifier < 1f)
                {
                    //set minimum cap
                    powerSectionModifier = 1f;
                }
            }

            

            

            

            

        }
        else
        {
            // Outside play, a visible workshop button takes state 1 while any part is broken and
            // state 0 otherwise.
            if (workshopButton.activeInHierarchy)
            {
               

                if (Collection.AnyPartIsBroken())
                {
                    workshopButtonAnimator.SetInteger("State", 1);
                }
                else
                {
                    workshopButtonAnimator.SetInteger("State", 0);
                }
            }
        }


        //still outside, because it can be in over the powerplace wait stage
        //actually not because mouse up comes first
        if(!down)
        {
            // Pressure decays whenever the button is not counted as held, in or out of play,
            // except while frozen. down is only written in the play branch, so outside play it
            // keeps its last value. The clamp to 0 covers a frame that overshoots.
            if (pressure > 0 && !frozenMeterIsOn)
            {
                pressure -= pressureDecreaser * Time.deltaTime;
            }

            if (pressure < 0)
            {
                pressure = 0;
            }
        }


        if (meterPointer.activeInHierarchy)
        {
            // The pointer shakes only while pressure equals maxPressure exactly, which the clamp
            // above produces when held past full.
            if (pressure == maxPressure)
            {
                pointerAnim.SetBool("PointerShake", true);
            }
            else
            {
                pointerAnim.SetBool("PointerShake", false);
            }
        }


        // The pointer turns a full circle over the meter, clockwise for a positive fraction. For
        // example, half pressure gives -180 degrees.
        meterPointer.transform.localEulerAngles = new Vector3(0, 0, -((pressure / maxPressure) * 360));

        //slow motion happens
        if (slowMotionInProgress)
        {
            
            // Unscaled time is used throughout because deltaTime itself shrinks with the time
            // scale. The scale drops 1.75 per real second to a floor of 0.05, reached in about
            // 0.54 s. slowMoTime drains at 0.5 per real second, so 0.5 lasts one second. The scale
            // then recovers at 0.3 per second, about 3.2 s back to 1, where slow motion ends.
            if (slowMoTime > 0)
            {
                //slow down phase
                if (Time.timeScale > 0.05f)
                {
                    Time.timeScale -= 1.75f * Time.unscaledDeltaTime;
                }

                if (Time.timeScale < 0.05f)
                {
                    Time.timeScale = 0.05f;
                }
                slowMoTime -= 0.5f * Time.unscaledDeltaTime;
                if(slowMoTime <= 0)
                {
                    SoundManager.soundInstance.EndSlowMotionFunction();
                    slowMoTime = 0;
                }
            }
            else
            {
                //get time back
                Time.timeScale += .3f * Time.unscaledDeltaTime;
                

                if (Time.timeScale > 1)
                {
                    Time.timeScale = 1;
                    slowMotionInProgress = false;
                }
            }
        }
    }
    /// <summary>
    /// Values above 4 are clamped to 4. Both -1 and 0 set -1, and other values below -1 set
    /// nothing. In every case the coroutine resets the parameter afterwards.
    /// </summary>
    public void ShakeLamp(int animation)
    {
        if(animation > 4)
        {
            animation = 4;
        }

        if (animation == -1)
        {
            lampShakeAnimator.SetInteger("ShakeInt", -1);
        }

        if (animation == 0)
        {
            lampShakeAnimator.SetInteger("ShakeInt", -1);
        }

        if (animation == 1)
        {
            lampShakeAnimator.SetInteger("ShakeInt", 1);
        }

        if (animation == 2)
        {
            lampShakeAnimator.SetInteger("ShakeInt", 2);
        }

        if (animation == 3)
        {
            lampShakeAnimator.SetInteger("ShakeInt", 3);
        }

        if (animation == 4)
        {
            lampShakeAnimator.SetInteger("ShakeInt", 4);
        }

        StartCoroutine(ChangeLampShakeToDefault());
    }

    /// <summary>
    /// The parameter is held for one frame, then set to -10 so the same shake can trigger again on
    /// the next call.
    /// </summary>
    IEnumerator ChangeLampShakeToDefault()
    {
        //one frame delay so it will have an actual val and doesnt stay on the robloxian version
        yield return new WaitForEndOfFrame();
        lampShakeAnimator.SetInteger("ShakeInt", -10);
    }


    /// <summary>
    /// The lamp gets its own clamped copy of the value while the camera trigger below uses the
    /// value as passed. For example, 7 gives lamp shake 4 and camera Shake7. Values outside -2..10
    /// fire no camera trigger.
    /// </summary>
    public void ShakeCamera(int animation, bool allowSlowMo)
    {
        //lamp!
        ShakeLamp(animation);

        //slowmotion during shakes like a boss
        if (allowSlowMo && !slowMotionInProgress)
        {

            if (currentCamInt >= 8 || usedSlowMotionBonusThisGame)
            {
                if (animation > -1)
                {

                    SoundManager.soundInstance.StartSlowMotionFunction();

                    // Each slow motion start is counted as a slow motion crush in the collected
                    // data.
                    DataCollection.dataInstance.AddData(DataCollection.extrasSlowmotionCrushes, 1);

                    // The default 0.5 also covers camera levels above 10 and the case where only
                    // the bonus unlocked slow motion; levels 9 and 10 lengthen it to 0.8 and 1.1.
                    slowMoTime = 0.5f;
                    slowMotionInProgress = true;
                    if (currentCamInt == 8)
                    {
                        slowMoTime = 0.5f;
                    }
                    if (currentCamInt == 9)
                    {
                        slowMoTime = 0.8f;
                    }
                    if (currentCamInt == 10)
                    {
                        slowMoTime = 1.1f;
                    }
                }
            }

        }


        if (animation == -2)
        {
            cameraAnim.SetTrigger("Shake-2");
        }

        if (animation == -1)
        {
            cameraAnim.SetTrigger("Shake-1");
        }

        if (animation == 0)
        {
            cameraAnim.SetTrigger("Shake0");
        }

        if (animation == 1)
        {
            cameraAnim.SetTrigger("Shake1");
        }

        if (animation == 2)
        {
            cameraAnim.SetTrigger("Shake2");
        }

        if (animation == 3)
        {
            cameraAnim.SetTrigger("Shake3");
        }

        if (animation == 4)
        {
            cameraAnim.SetTrigger("Shake4");
        }
        if (animation == 5)
        {
            cameraAnim.SetTrigger("Shake5");
        }

        if (animation == 6)
        {
            cameraAnim.SetTrigger("Shake6");
        }

        if (animation == 7)
        {
            cameraAnim.SetTrigger("Shake7");
        }
        if (animation == 8)
        {
            cameraAnim.SetTrigger("Shake8");
        }

        if (animation == 9)
        {
            cameraAnim.SetTrigger("Shake9");
        }

        if (animation == 10)
        {
            cameraAnim.SetTrigger("Shake10");
        }





    }


    //modifier!
    public float GetModifier()
    {
        // Uses the same normalized remaining life as pressing, then compresses it to a fifth of
        // its drop: 1 - (1 - m) / 5. For example, m = 0.5 gives 0.9 and m = 0 gives 0.8. There is
        // no 0.2 floor here, so m = -0.5 gives 0.7.
        float currentObjScale = currentObject.transform.localScale.y;
        float slowDownModifier = currentObjScale - (1 - currentItemLifespan);
        slowDownModifier = slowDownModifier / currentItemLifespan;

        float slow = 1 - slowDownModifier;
        slow = slow / 5;
        slowDownModifier = 1 - slow;

        return slowDownModifier;
    }
    //PRESSING SPEED
    public void SetPressingSpeed()
    {
        // This is called on every held frame, but only swaps in pressingSpeedNew while crushing;
        // otherwise the current speed stays.
        if (crushing)
        {
            pressingSpeed = pressingSpeedNew;
        }
    }

    public void SetPressingSpeedToDefault()
    {
        // This restores the base speed that SetPressingSpeed replaces while crushing.
        pressingSpeed = defaultPressingSpeed;
    }

    //main menu extras in and out
    public void EnterMainmenuStuff()
    {
        // The menu extras come back only when the choose-item window is hidden. The arguments here
        // are the reverse of ExitMainmenuStuff's.
        if (!chooseItemWindow.activeInHierarchy)
        {
            Collection.collectionInstance.FullRepairWholeAnimFunction(1);
            Mail.mailInstance.HideShowIncomingMail(0);
        }
    }

    public void ExitMainmenuStuff()
    {
        // This hides the repair animation and shows incoming mail, the reverse of
        // EnterMainmenuStuff.
        Collection.collectionInstance.FullRepairWholeAnimFunction(0);
        Mail.mailInstance.HideShowIncomingMail(1);
    }


   
    //collection
    public void CollectionOnOff()
    {
        // Toggles on whether the view is shown. Opening hides the menu extras, statistics, store
        // and business window, then rebuilds whichever tab was last active, checked in the order
        // 1, 2, 3, 4, X. If no tab is active, none is rebuilt.
        if(!collectionView.activeInHierarchy)
        {
            currentWindow = "collection";
            
            if (chooseItemWindow.activeInHierarchy)
            {
                currentTrendStreakHolder.SetActive(false);           
            }
            //open collection
            itemInfoHolder.SetActive(false);
            collectionNewObject.SetActive(false);
            // Price texts are refreshed before the view becomes visible.
            UpdateIapPriceTexts();
            ExitMainmenuStuff();
            collectionView.SetActive(true);
            //close stats when its turned on
            statistics.SetActive(false);
            //close store
            store.SetActive(false);
            //busines collection button
            businessWindow.SetActive(false);

            //update collection when opened
            
            
            if (collectionTab1.activeInHierarchy)
            {
                IterateCollectionTabAnimators("1");
                CollectionTab1();
            }
            else
           if (collectionTab2.activeInHierarchy)
            {
                IterateCollectionTabAnimators("2");
                CollectionTab2();
            }
            else
           if (collectionTab3.activeInHierarchy)
            {
                IterateCollectionTabAnimators("3");
                CollectionTab3();
            }
            else
            if (collectionTab4.activeInHierarchy)
            {
                IterateCollectionTabAnimators("4");
                CollectionTab4();

            }
            else
            if (collectionTabX.activeInHierarchy)
            {
                CollectionTabX();
                IterateCollectionTabAnimators("X");
            }







            // Both opening and closing call this with the same arguments.
            SwitchCurrencyFunction(0, false);

        }
        else
        {
            // Closing returns to the choose-item window, with its trend streak shown again, if it
            // is visible, otherwise to the menu.
            currentWindow = "menu";
            if (chooseItemWindow.activeInHierarchy)
            {
                currentWindow = "showchooseitem";
            }
            //close collection
            SoundManager.soundInstance.ClickSoundFunction();
            EnterMainmenuStuff();
            collectionView.SetActive(false);
            SwitchCurrencyFunction(0, false);

            if (chooseItemWindow.activeInHierarchy)
            {
                currentTrendStreakHolder.SetActive(true);
            }

        }
        UpdateAllButtonAnimators();
    }
    /// <summary>
    /// This resets all five tab animators to 0 and then raises only the named one. An unknown name
    /// leaves all at 0. Tabs 2 to 4 also write a locked text, which CollectionTab2 and
    /// CollectionTab3 overwrite when the tab is locked.
    /// </summary>
    public void IterateCollectionTabAnimators(string activatedTab)
    {
        collectionTab1buttonAnim.SetInteger("State", 0);
        collectionTab2buttonAnim.SetInteger("State", 0);
        collectionTab3buttonAnim.SetInteger("State", 0);
        collectionTab4buttonAnim.SetInteger("State", 0);
        collectionTabXbuttonAnim.SetInteger("State", 0);

        if (activatedTab == "1")
        {
            collectionTab1buttonAnim.SetInteger("State", 1);
        }
        else
       if (activatedTab == "2")
        {
            collectionTab2buttonAnim.SetInteger("State", 1);
            collection2lockedText.text = "CRUSH " + amountOfCrushedItemsTotalIndependent + "/" + limitForCollection2 + " UNIQUE ITEMS";
        }
        else
       if (activatedTab == "3")
        {
            collectionTab3buttonAnim.SetInteger("State", 1);
            collection3lockedText.text = "CRUSH " + amountOfCrushedItemsTotalIndependent + "/" + limitForCollection3 + " UNIQUE ITEMS";
        }
        else
       if (activatedTab == "4")
        {
            collectionTab4buttonAnim.SetInteger("State", 1);
            collection4lockedText.text = "CRUSH " + amountOfCrushedItemsTotalIndependent + "/" + limitForCollection4 + " UNIQUE ITEMS";

        }
        else
       if (activatedTab == "X")
        {
            collectionTabXbuttonAnim.SetInteger("State", 1);
        }
    }


    //first collection
    public void CollectionTab1()
    {

        // Tab 1 has no lock check, so its items, count text and open slider are always shown.
        currentWindow = "collection";
        collectionTitleText.text = "COLLECTION 1";

        // The collection is rebuilt before the tab is shown, so the display reflects current data.
        RefreshAndBuildCollection(1);

        itemInfoHolder.SetActive(false);

        collection1newObject.SetActive(false);

        SoundManager.soundInstance.ClickSoundFunction();

        //deactivate other ones
        collectionTab2.SetActive(false);
        collectionTab3.SetActive(false);

        collectionTab4.SetActive(false);

        collectionTabX.SetActive(false);

        //activate this one
        collectionTab1.SetActive(true);

        //scrollbars
        collection1slider.gameObject.SetActive(true);
        // Only the slider of the chosen tab stays active.
        collection2slider.gameObject.SetActive(false);
        collection3slider.gameObject.SetActive(false);
        collection4slider.gameObject.SetActive(false);
        collectionXslider.gameObject.SetActive(false);

        //set images
        collectionTab1buttonImage.sprite = selectedTab;
        collectionTab2buttonImage.sprite = unSelectedTab;
        collectionTab3buttonImage.sprite = unSelectedTab;
        collectionTab4buttonImage.sprite = unSelectedTab;
        collectionTabXbuttonImage.sprite = unSelectedTab;

        //border stuff
        IterateCollectionTabAnimators("1");

        collectionTab1buttonCrushAmountTextObject.SetActive(true);
        collectionTab1buttonLockImage.SetActive(false);

        //animation
        collectionSidePipe.SetInteger("State", 1);
    }

    //second collection button
    public void CollectionTab2()
    {
        
        // Tab 2 can be locked. CheckCollectionAccess runs before hasAccessToCollection2 is read
        // below.
        collectionTitleText.text = "COLLECTION 2";
        
        currentWindow = "collection";

        RefreshAndBuildCollection(2);
        collection2newObject.SetActive(false);

        itemInfoHolder.SetActive(false);

        CheckCollectionAccess();

        SoundManager.soundInstance.ClickSoundFunction();

        //deactivate other ones

        collectionTab1.SetActive(false);
        collectionTab3.SetActive(false);
        collectionTab4.SetActive(false);

        collectionTabX.SetActive(false);



        //activate this one
        collectionTab2.SetActive(true);
        // Both panels are hidden first and one is shown again below, so exactly one of items or
        // locked ends active.
        collectionTab2items.SetActive(false);
        collectionTab2locked.SetActive(false);

        collection1slider.gameObject.SetActive(false);
        collection2slider.gameObject.SetActive(true);
        collection3slider.gameObject.SetActive(false);

        collection4slider.gameObject.SetActive(false);

        collectionXslider.gameObject.SetActive(false);

        //set images
        collectionTab1buttonImage.sprite = unSelectedTab;
        collectionTab2buttonImage.sprite = selectedTab;
        collectionTab3buttonImage.sprite = unSelectedTab;
        collectionTab4buttonImage.sprite = unSelectedTab;
        collectionTabXbuttonImage.sprite = unSelectedTab;

        IterateCollectionTabAnimators("2");

        if (hasAccessToCollection2)
        {
            //show other
            collectionTab2items.SetActive(true);
            collectionTab2buttonCrushAmountTextObject.SetActive(true);
            collectionTab2buttonLockImage.SetActive(false);
            // When unlocked, the slider gets the normal knob and is enabled; a locked tab shows
            // the locked knob on a disabled slider.
            collection2sliderKnob.sprite = sliderHandle;
            collection2slider.enabled = true;
        }
        else
        {
            //show locked!
            collectionTab2locked.SetActive(true);
            // This replaces the CRUSH text just written by IterateCollectionTabAnimators("2"). For
            // example, with 12 crushed and a limit of 30 it reads COLLECT 12/30 ITEMS TO UNLOCK.
            collection2lockedText.text = "COLLECT " + amountOfCrushedItemsTotalIndependent + "/" + limitForCollection2 +" ITEMS TO UNLOCK";
            collectionTab2buttonCrushAmountTextObject.SetActive(false);
            collectionTab2buttonLockImage.SetActive(true);
            collection2sliderKnob.sprite = lockedHandle;
            collection2slider.enabled = false;
        }

        //animation
        collectionSidePipe.SetInteger("State", 1);
    }

    //3rd collection button
    public void CollectionTab3()
    {
        // Tab 3 follows the same steps as tab 2 with its own access flag, limit, panels and
        // slider.
        collectionTitleText.text = "COLLECTION 3";
        currentWindow = "collection";
        RefreshAndBuildCollection(3);

        itemInfoHolder.SetActive(false);

        collection3newObject.SetActive(false);
        CheckCollectionAccess();

        SoundManager.soundInstance.ClickSoundFunction();

        //deactivate other ones

        collectionTab1.SetActive(false);
        collectionTab2.SetActive(false);

        collectionTab4.SetActive(false);

        collectionTabX.SetActive(false);


        //activate this one
        collectionTab3.SetActive(true);
        // As in tab 2, both panels are hidden first so that only the branch below decides which
        // one shows.
        collectionTab3items.SetActive(false);
        collectionTab3locked.SetActive(false);

        collection1slider.gameObject.SetActive(false);
        collection2slider.gameObject.SetActive(false);
        collection3slider.gameObject.SetActive(true);
        collection4slider.gameObject.SetActive(false);
        collectionXslider.gameObject.SetActive(false);

        //set images
        collectionTab1buttonImage.sprite = unSelectedTab;
        collectionTab2buttonImage.sprite = unSelectedTab;
        collectionTab3buttonImage.sprite = selectedTab;
        collectionTab4buttonImage.sprite = unSelectedTab;
        collectionTabXbuttonImage.sprite = unSelectedTab;

        IterateCollectionTabAnimators("3");

        if (hasAccessToCollection3)
        {
            //show other
            collectionTab3items.SetActive(true);
            collectionTab3buttonCrushAmountTextObject.SetActive(true);
            collectionTab3buttonLockImage.SetActive(false);
            collection3sliderKnob.sprite = sliderHandle;
            collection3slider.enabled = true;
        }
        else
        {
            //show locked!
            collectionTab3locked.SetActive(true);
            // This overwrites the text IterateCollectionTabAnimators("3") wrote just above,
            // showing the crushed count against limitForCollection3.
            collection3lockedText.text = "COLLECT " + amountOfCrushedItemsTotalIndependent + "/" + limitForCollection3 + " ITEMS TO UNLOCK";
            collectionTab3buttonCrushAmountTextObject.SetActive(false);
            collectionTab3buttonLockImage.SetActive(true);
            collection3sliderKnob.sprite = lockedHandle;
            collection3slider.enabled = false;
        }

        //animation
        collectionSidePipe.SetInteger("State", 1);
    }
}
