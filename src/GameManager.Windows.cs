/*
 * Drives the collection, statistics and store windows of the game manager: it switches tabs,
 * rebuilds the collection grids from saved progress, unlocks collections by crushed-item count,
 * and picks the current camera sprite. BuildObjectLists sorts allObjects into per-collection
 * lists, and RefreshAndBuildCollection must come after it, because it iterates those lists and
 * picks each grid by comparing list references. A rebuild creates one slot per object, colours it
 * from the "ItemSave" string, counts crushed items and calls CheckCollectionAccess. It then starts
 * a coroutine that writes the progress labels after the frame ends. The window toggles share
 * currentWindow, which they set to "collection", "statistics", "store", "menu" or
 * "showchooseitem".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public partial class GameManager : MonoBehaviour
{
    
    /// <summary>
    /// Opens collection tab 4. It rebuilds only that grid, so the per-collection counters and
    /// amountOfCrushedItemsTotalIndependent of other collections are left as they were. Both the
    /// items and locked panels are hidden first, and the access branch below turns one of them back
    /// on, so exactly one is visible.
    /// </summary>
    public void CollectionTab4()
    {
        collectionTitleText.text = "COLLECTION 4";

        currentWindow = "collection";
        RefreshAndBuildCollection(4);

        itemInfoHolder.SetActive(false);
        collection4newObject.SetActive(false);
        // RefreshAndBuildCollection already calls this; the call here only repeats the same checks
        // before hasAccessToCollection4 is read below.
        CheckCollectionAccess();

        SoundManager.soundInstance.ClickSoundFunction();

        collectionTab1.SetActive(false);
        collectionTab2.SetActive(false);
        collectionTab3.SetActive(false);
        collectionTabX.SetActive(false);
        collectionTab4.SetActive(true);

        collectionTab4items.SetActive(false);
        collectionTab4locked.SetActive(false);

        collection1slider.gameObject.SetActive(false);
        collection2slider.gameObject.SetActive(false);
        collection3slider.gameObject.SetActive(false);
        collection4slider.gameObject.SetActive(true);
        collectionXslider.gameObject.SetActive(false);

        collectionTab1buttonImage.sprite = unSelectedTab;
        collectionTab2buttonImage.sprite = unSelectedTab;
        collectionTab3buttonImage.sprite = unSelectedTab;
        collectionTab4buttonImage.sprite = selectedTab;
        collectionTabXbuttonImage.sprite = unSelectedTab;

        IterateCollectionTabAnimators("4");

        // The flag is set only by CheckCollectionAccess, which never sets it back to false, so
        // once a threshold is met the tab stays open.
        if (hasAccessToCollection4)
        {
            collectionTab4items.SetActive(true);
            collectionTab4buttonCrushAmountTextObject.SetActive(true);
            collectionTab4buttonLockImage.SetActive(false);
            collection4sliderKnob.sprite = sliderHandle;
            collection4slider.enabled = true;
        }
        else
        {
            collectionTab4locked.SetActive(true);
            // The count is amountOfCrushedItemsTotalIndependent, which only a full rebuild
            // (argument 0) updates. For example, a total of 7 and a limit of 20 show "COLLECT 7/20
            // ITEMS TO UNLOCK".
            collection4lockedText.text = "COLLECT " + amountOfCrushedItemsTotalIndependent + "/" + limitForCollection4 + " ITEMS TO UNLOCK";
            collectionTab4buttonCrushAmountTextObject.SetActive(false);
            collectionTab4buttonLockImage.SetActive(true);
            collection4sliderKnob.sprite = lockedHandle;
            // Disabling the Slider component leaves it visible with the locked handle but stops it
            // reacting to input.
            collection4slider.enabled = false;
        }

        collectionSidePipe.SetInteger("State", 1);
    }

    /// <summary>
    /// Opens the collab tab. Unlike tabs 2 to 4, it has no access check or locked panel, so its
    /// items are always shown.
    /// </summary>
    public void CollectionTabX()
    {
        collectionTitleText.text = "COLLAB ITEMS";

        currentWindow = "collection";
        // The value -1 selects the collab list in RefreshAndBuildCollection.
        RefreshAndBuildCollection(-1);

        itemInfoHolder.SetActive(false);
        collectionXnewObject.SetActive(false);

        SoundManager.soundInstance.ClickSoundFunction();

        collectionTab1.SetActive(false);
        collectionTab2.SetActive(false);
        collectionTab3.SetActive(false);
        collectionTab4.SetActive(false);
        collectionTabX.SetActive(true);

        collection1slider.gameObject.SetActive(false);
        collection2slider.gameObject.SetActive(false);
        collection3slider.gameObject.SetActive(false);
        collection4slider.gameObject.SetActive(false);
        collectionXslider.gameObject.SetActive(true);

        collectionTab1buttonImage.sprite = unSelectedTab;
        collectionTab2buttonImage.sprite = unSelectedTab;
        collectionTab3buttonImage.sprite = unSelectedTab;
        collectionTab4buttonImage.sprite = unSelectedTab;
        collectionTabXbuttonImage.sprite = selectedTab;

        collectionTabXitems.SetActive(true);

        IterateCollectionTabAnimators("X");

        collectionSidePipe.SetInteger("State", 1);
    }

    /// <summary>
    /// The lists are cleared first so that a repeated call does not add duplicates. Each object's
    /// collection is the second-to-last character of its name, so a name ending in "2a" lands in
    /// col2objects. Only '1' to '4' and an uppercase 'X' match, and any other character leaves the
    /// object out of every list. A name shorter than two characters makes the index negative, and
    /// the string index then throws.
    /// </summary>
    public void BuildObjectLists()
    {
        col1objects.Clear();
        col2objects.Clear();
        col3objects.Clear();
        col4objects.Clear();
        colXobjects.Clear();

        foreach (GameObject eleGameObject in allObjects)
        {
            string toSearch = "COL" + eleGameObject.name[eleGameObject.name.Length - 2];
            if (toSearch == "COL1")
            {
                col1objects.Add(eleGameObject);
            }
            else if (toSearch == "COL2")
            {
                col2objects.Add(eleGameObject);
            }
            else if (toSearch == "COL3")
            {
                col3objects.Add(eleGameObject);
            }
            else if (toSearch == "COL4")
            {
                col4objects.Add(eleGameObject);
            }
            else if (toSearch == "COLX")
            {
                colXobjects.Add(eleGameObject);
            }
        }
    }

    /// <summary>
    /// The argument selects what is rebuilt: 0 rebuilds all five grids, -1 the collab grid, and 1
    /// to 4 that numbered grid. Any other value leaves objectsToBuild as the new empty list, so
    /// nothing is destroyed or built, and only amountOfCrushedItemsTotal is zeroed.
    /// </summary>
    public void RefreshAndBuildCollection(int collectionToBuild)
    {
        // Only the objects being built are counted again, so only their collections' counters
        // are zeroed, with the slots they replace. Every other collection keeps its count.
        amountOfCrushedItemsTotal = 0;

        List<GameObject> objectsToBuild = new List<GameObject>();
        if(collectionToBuild == 0)
        {
            // This assigns the list reference rather than a copy. The identity checks in the build
            // loop depend on that to tell which grid a slot belongs in.
            objectsToBuild = allObjects;

            amountOfCrushedItemsCollection1 = 0;
            amountOfCrushedItemsCollection2 = 0;
            amountOfCrushedItemsCollection3 = 0;
            amountOfCrushedItemsCollection4 = 0;
            amountOfCrushedItemsCollectionX = 0;

            foreach (Transform eleChild in collectionTabXitems.transform.GetChild(0).transform)
            {
                // Destroy is deferred to the end of the current frame. The old slots are still
                // children here and are removed before ShowCollectionProgressAfterFrame reads
                // childCount.
                Destroy(eleChild.gameObject);
            }
            foreach (Transform eleChild in collectionTab1items.transform.GetChild(0).transform)
            {
                Destroy(eleChild.gameObject);
            }
            foreach (Transform eleChild in collectionTab2items.transform.GetChild(0).transform)
            {
                Destroy(eleChild.gameObject);
            }
            foreach (Transform eleChild in collectionTab3items.transform.GetChild(0).transform)
            {
                Destroy(eleChild.gameObject);
            }
            foreach (Transform eleChild in collectionTab4items.transform.GetChild(0).transform)
            {
                Destroy(eleChild.gameObject);
            }
        }
        if(collectionToBuild == -1)
        {
            objectsToBuild = colXobjects;
            amountOfCrushedItemsCollectionX = 0;

            foreach (Transform eleChild in collectionTabXitems.transform.GetChild(0).transform)
            {
                Destroy(eleChild.gameObject);
            }
        }
        if(collectionToBuild == 1)
        {
            objectsToBuild = col1objects;
            amountOfCrushedItemsCollection1 = 0;

            foreach (Transform eleChild in collectionTab1items.transform.GetChild(0).transform)
            {
                Destroy(eleChild.gameObject);
            }
        }
        if(collectionToBuild == 2)
        {
            objectsToBuild = col2objects;
            amountOfCrushedItemsCollection2 = 0;

            foreach (Transform eleChild in collectionTab2items.transform.GetChild(0).transform)
            {
                Destroy(eleChild.gameObject);
            }
        }
        if(collectionToBuild == 3)
        {
            objectsToBuild = col3objects;
            amountOfCrushedItemsCollection3 = 0;

            foreach (Transform eleChild in collectionTab3items.transform.GetChild(0).transform)
            {
                Destroy(eleChild.gameObject);
            }
        }
        if(collectionToBuild == 4)
        {
            objectsToBuild = col4objects;
            amountOfCrushedItemsCollection4 = 0;

            foreach (Transform eleChild in collectionTab4items.transform.GetChild(0).transform)
            {
                Destroy(eleChild.gameObject);
            }
        }


        //Build collection
        foreach (GameObject eleObject in objectsToBuild)
        {
            // One slot prefab is instantiated per object. The fixed child paths below assume its
            // layout: child 0 holds the item image at index 0, the requirement marker at 1 and the
            // "new" marker at 2.
            GameObject thisGameObjectSlot = Instantiate(collectionItemSlot);

            GameObject tabObject = null;

            // Like BuildObjectLists, this takes the collection from the second-to-last name
            // character. It is only used when all objects are built, because they then have to be
            // routed one by one.
            string collectionNumber = "COL" + eleObject.name[eleObject.name.Length - 2];

            if (objectsToBuild == col1objects)
            {
                tabObject = collectionTab1items.transform.GetChild(0).gameObject;
            }
            else if (objectsToBuild == col2objects)
            {
                tabObject = collectionTab2items.transform.GetChild(0).gameObject;
            }
            else if (objectsToBuild == col3objects)
            {
                tabObject = collectionTab3items.transform.GetChild(0).gameObject;
            }
            else if (objectsToBuild == col4objects)
            {
                tabObject = collectionTab4items.transform.GetChild(0).gameObject;
            }

            if(objectsToBuild == colXobjects)
            {
                tabObject = collectionTabXitems.transform.GetChild(0).gameObject;
            }


            // In a full rebuild, an object whose name character matches none of the five cases
            // leaves tabObject null, and the SetParent call below then fails on
            // tabObject.transform.
            if (objectsToBuild == allObjects)
            {
                if (collectionNumber == "COL1")
                {
                    tabObject = collectionTab1items.transform.GetChild(0).gameObject;
                }
                else if (collectionNumber == "COL2")
                {
                    tabObject = collectionTab2items.transform.GetChild(0).gameObject;
                }
                else if (collectionNumber == "COL3")
                {
                    tabObject = collectionTab3items.transform.GetChild(0).gameObject;
                }
                else if (collectionNumber == "COL4")
                {
                    tabObject = collectionTab4items.transform.GetChild(0).gameObject;
                }
                else if (collectionNumber == "COLX")
                {
                    tabObject = collectionTabXitems.transform.GetChild(0).gameObject;
                }
            }


            //IND NEW OBJECT
            if (tabObject == collectionTabXitems.transform.GetChild(0).gameObject)
            {
                GameObject newGameObject = thisGameObjectSlot.transform.GetChild(0).GetChild(2).gameObject;
                // Save strings hold one character per object at its position in allObjects, not
                // within its collection list. An object at position 5 reads character 5 wherever
                // it is shown. A '1' here turns the slot's "new" marker on.
                if (PlayerPrefs.GetString("DiscoverySave")[allObjects.IndexOf(eleObject)] == '1')
                {
                    newGameObject.SetActive(true);
                }
                else
                {
                    newGameObject.SetActive(false);
                }

                GameObject requiredGameObject = thisGameObjectSlot.transform.GetChild(0).GetChild(1).gameObject;
                // The requirement marker is shown only when the object has an
                // ItemUnlockRequirement that reports itself still locked. An object without that
                // component never shows the marker.
                if (eleObject.GetComponent<ItemUnlockRequirement>() != null)
                {
                    if(eleObject.GetComponent<ItemUnlockRequirement>().ThisItemIsUnlocked() == false)
                    {
                        if (requiredGameObject.activeInHierarchy == false)
                        {
                            requiredGameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (requiredGameObject.activeInHierarchy == true)
                        {
                            requiredGameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (requiredGameObject.activeInHierarchy == true)
                    {
                        requiredGameObject.SetActive(false);
                    }
                }
            }

            // Every slot gets the same parameterless handler, so the handler has to work out which
            // slot was clicked by some other means.
            thisGameObjectSlot.GetComponent<Button>().onClick.AddListener(ClickItemInCollection);


            // The scale is reset to 1 after parenting, because SetParent keeps world transforms by
            // default and that could otherwise leave the slot rescaled under the grid.
            thisGameObjectSlot.transform.SetParent(tabObject.transform);
            thisGameObjectSlot.transform.localScale = new Vector3(1, 1, 1);

            Image imageRef = thisGameObjectSlot.transform.GetChild(0).GetChild(0).GetComponent<Image>();
            imageRef.sprite = eleObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
            // The image rect is sized to the sprite's full texture in pixels, so a 128×96 texture
            // gives a 128×96 slot image.
            imageRef.rectTransform.sizeDelta = new Vector2(imageRef.sprite.texture.width, imageRef.sprite.texture.height);

            // If no "ItemSave" key exists, every slot is coloured as not found and nothing is
            // counted.
            if (PlayerPrefs.HasKey("ItemSave"))
            {
                string allStateString = PlayerPrefs.GetString("ItemSave");

                // The state characters are '0' for not found and '1' for found but not crushed.
                // Any other character counts as crushed, raises the total, and raises the counter
                // of whichever grid the slot was parented to.
                if (allStateString[allObjects.IndexOf(eleObject)] == '0')
                {
                    imageRef.color = notFoundItemColor;
                }
                else if (allStateString[allObjects.IndexOf(eleObject)] == '1')
                {
                    imageRef.color = unCrushedItemColor;
                }
                else //crushed item
                {
                    imageRef.color = crushedItemColor;

                    amountOfCrushedItemsTotal++;
                    if (tabObject == collectionTab1items.transform.GetChild(0).gameObject)
                    {
                        amountOfCrushedItemsCollection1++;
                    }
                    else if (tabObject == collectionTab2items.transform.GetChild(0).gameObject)
                    {
                        amountOfCrushedItemsCollection2++;
                    }
                    else if (tabObject == collectionTab3items.transform.GetChild(0).gameObject)
                    {
                        amountOfCrushedItemsCollection3++;
                    }
                    else if (tabObject == collectionTab4items.transform.GetChild(0).gameObject)
                    {
                        amountOfCrushedItemsCollection4++;
                    }
                    else if (tabObject == collectionTabXitems.transform.GetChild(0).gameObject)
                    {
                        amountOfCrushedItemsCollectionX++;
                    }
                }
            }
            else
            {
                imageRef.color = notFoundItemColor;
            }
        }


        // Only a full rebuild counts every object, so only then is the running total copied into
        // the value the unlock thresholds and the locked-tab text use. A partial rebuild's total
        // covers just one collection.
        if (collectionToBuild == 0)
        {
            amountOfCrushedItemsTotalIndependent = amountOfCrushedItemsTotal;
        }

        CheckCollectionAccess();

        // The labels are written from a coroutine rather than here. Until the frame ends, the
        // destroyed slots still count toward childCount.
        StartCoroutine(ShowCollectionProgressAfterFrame());
    }

    /// <summary>
    /// Each collection unlocks when the independent crushed total reaches its limit, or when it has
    /// been purchased. For example, with limitForCollection2 set to 10, a total of 12 grants access
    /// even without a purchase. Flags are only ever set to true here, never cleared.
    /// </summary>
    public void CheckCollectionAccess()
    {
        if ((amountOfCrushedItemsTotalIndependent >= limitForCollection2) || hasPurchasedCollection2 == true)
        {
            hasAccessToCollection2 = true;
        }
        if ((amountOfCrushedItemsTotalIndependent >= limitForCollection3) || hasPurchasedCollection3 == true)
        {
            hasAccessToCollection3 = true;
        }
        if ((amountOfCrushedItemsTotalIndependent >= limitForCollection4) || hasPurchasedCollection4 == true)
        {
            hasAccessToCollection4 = true;
        }
    }


    /// <summary>
    /// Writes each tab's label as its crushed counter over its grid's current slot count, once the
    /// end of the frame has been reached.
    /// </summary>
    private IEnumerator ShowCollectionProgressAfterFrame()
    {
        yield return new WaitForEndOfFrame();

        // This shows crushed over slots in the tab, e.g. "3/12". A tab not rebuilt in the last
        // call keeps the count of its last build.
        collection1progressText.text =
            amountOfCrushedItemsCollection1 + "/" +
            collectionTab1items.transform.GetChild(0).childCount;


        collection2progressText.text =
            amountOfCrushedItemsCollection2 + "/" +
            collectionTab2items.transform.GetChild(0).childCount;


        collection3progressText.text =
            amountOfCrushedItemsCollection3 + "/" +
            collectionTab3items.transform.GetChild(0).childCount;


        collection4progressText.text =
            amountOfCrushedItemsCollection4 + "/" +
            collectionTab4items.transform.GetChild(0).childCount;


        collectionXprogressText.text =
            amountOfCrushedItemsCollectionX + "/" +
            collectionTabXitems.transform.GetChild(0).childCount;
    }


    /// <summary>
    /// Toggles the statistics window according to whether it is currently shown in the hierarchy.
    /// Both paths reset the currency display with SwitchCurrencyFunction(0, false) and refresh the
    /// button animators at the end.
    /// </summary>
    public void StatisticsOnOff()
    {
        SoundManager.soundInstance.ClickSoundFunction();
        if (statistics.activeInHierarchy == false)
        {
            // All five sliders are hidden first, and only the one matching the already-selected
            // tab is shown again below, so reopening keeps the tab that was chosen last.
            statistics1slider.gameObject.SetActive(false);
            statistics2slider.gameObject.SetActive(false);
            statistics3slider.gameObject.SetActive(false);
            statistics4slider.gameObject.SetActive(false);
            statistics5slider.gameObject.SetActive(false);

            currentWindow = "statistics";


            statisticsExtraButtons.SetActive(true);
            menuButtonsHolder.SetActive(false);


            // The statistics data is loaded before the window is activated.
            DataCollection.dataInstance.OpenStatisticsLoadAllData();


            statistics.SetActive(true);
            store.SetActive(false);
            collectionView.SetActive(false);
            businessWindow.SetActive(false);


            ExitMainmenuStuff();


            SwitchCurrencyFunction(0, false);


            if (chooseItemWindow.activeInHierarchy == true)
            {
                currentTrendStreakHolder.SetActive(false);
            }


            // These checks run after statistics is activated. activeInHierarchy is false for any
            // object with an inactive parent, so moving them above the SetActive call would change
            // the result for tabs placed under statistics. The side pipe State is 0 only for the
            // first tab, matching StatisticsTab1 to 5. If several tabs were active, the last match
            // would win.
            if (statisticsTab1.activeInHierarchy == true)
            {
                statisticsSidePipe.SetInteger("State", 0);

                statistics1slider.gameObject.SetActive(true);
            }
            if (statisticsTab2.activeInHierarchy == true)
            {
                statistics2slider.gameObject.SetActive(true);

                statisticsSidePipe.SetInteger("State", 1);
            }
            if (statisticsTab3.activeInHierarchy == true)
            {
                statistics3slider.gameObject.SetActive(true);

                statisticsSidePipe.SetInteger("State", 1);
            }
            if (statisticsTab4.activeInHierarchy == true)
            {
                statistics4slider.gameObject.SetActive(true);

                statisticsSidePipe.SetInteger("State", 1);
            }
            if (statisticsTab5.activeInHierarchy == true)
            {
                statistics5slider.gameObject.SetActive(true);

                statisticsSidePipe.SetInteger("State", 1);
            }
        }
        else
        {
            // When closing, the window falls back to "showchooseitem" if the item chooser is open,
            // and otherwise to "menu". The trend streak holder hidden on opening is shown again in
            // the same case.
            currentWindow = "menu";
            if (chooseItemWindow.activeInHierarchy == true)
            {
                currentWindow = "showchooseitem";
            }


            statisticsExtraButtons.SetActive(false);
            menuButtonsHolder.SetActive(true);


            statistics.SetActive(false);


            EnterMainmenuStuff();


            SwitchCurrencyFunction(0, false);

            if (chooseItemWindow.activeInHierarchy == true)
            {
                currentTrendStreakHolder.SetActive(true);
            }
        }

        UpdateAllButtonAnimators();
    }

    /// <summary>
    /// Statistics tab methods 1 to 5 share one pattern: show only their own slider and tab, mark
    /// only their own button as selected, and set the side pipe State. Tab 1 alone uses State 0,
    /// and StatisticsOnOff relies on the same mapping when reopening.
    /// </summary>
    public void StatisticsTab1()
    {
        statistics1slider.gameObject.SetActive(true);
        statistics2slider.gameObject.SetActive(false);
        statistics3slider.gameObject.SetActive(false);
        statistics4slider.gameObject.SetActive(false);
        statistics5slider.gameObject.SetActive(false);

        statisticsTitleText.text = "OVERVIEW";

        SoundManager.soundInstance.ClickSoundFunction();

        statisticsTab1.SetActive(true);
        statisticsTab1buttonImage.sprite = selectedTab;

        statisticsTab2.SetActive(false);
        statisticsTab2buttonImage.sprite = unSelectedTab;

        statisticsTab3.SetActive(false);
        statisticsTab3buttonImage.sprite = unSelectedTab;

        statisticsTab4.SetActive(false);
        statisticsTab4buttonImage.sprite = unSelectedTab;

        statisticsTab5.SetActive(false);
        statisticsTab5buttonImage.sprite = unSelectedTab;

        statisticsSidePipe.SetInteger("State", 0);
    }

    /// <summary>
    /// The finance tab; the side pipe State is 1, as for every tab but the first.
    /// </summary>
    public void StatisticsTab2()
    {
        statistics1slider.gameObject.SetActive(false);
        statistics2slider.gameObject.SetActive(true);
        statistics3slider.gameObject.SetActive(false);
        statistics4slider.gameObject.SetActive(false);
        statistics5slider.gameObject.SetActive(false);

        statisticsTitleText.text = "FINANCE";

        SoundManager.soundInstance.ClickSoundFunction();

        statisticsTab1.SetActive(false);
        statisticsTab1buttonImage.sprite = unSelectedTab;

        statisticsTab2.SetActive(true);
        statisticsTab2buttonImage.sprite = selectedTab;

        statisticsTab3.SetActive(false);
        statisticsTab3buttonImage.sprite = unSelectedTab;

        statisticsTab4.SetActive(false);
        statisticsTab4buttonImage.sprite = unSelectedTab;

        statisticsTab5.SetActive(false);
        statisticsTab5buttonImage.sprite = unSelectedTab;

        statisticsSidePipe.SetInteger("State", 1);
    }

    /// <summary>
    /// The comments tab; the pattern is the same as tab 2.
    /// </summary>
    public void StatisticsTab3()
    {
        statistics1slider.gameObject.SetActive(false);
        statistics2slider.gameObject.SetActive(false);
        statistics3slider.gameObject.SetActive(true);
        statistics4slider.gameObject.SetActive(false);
        statistics5slider.gameObject.SetActive(false);

        statisticsTitleText.text = "COMMENTS";

        SoundManager.soundInstance.ClickSoundFunction();

        statisticsTab1.SetActive(false);
        statisticsTab1buttonImage.sprite = unSelectedTab;

        statisticsTab2.SetActive(false);
        statisticsTab2buttonImage.sprite = unSelectedTab;

        statisticsTab3.SetActive(true);
        statisticsTab3buttonImage.sprite = selectedTab;

        statisticsTab4.SetActive(false);
        statisticsTab4buttonImage.sprite = unSelectedTab;

        statisticsTab5.SetActive(false);
        statisticsTab5buttonImage.sprite = unSelectedTab;

        statisticsSidePipe.SetInteger("State", 1);
    }

    /// <summary>
    /// The items tab; the pattern is the same as tab 2.
    /// </summary>
    public void StatisticsTab4()
    {
        statistics1slider.gameObject.SetActive(false);
        statistics2slider.gameObject.SetActive(false);
        statistics3slider.gameObject.SetActive(false);
        statistics4slider.gameObject.SetActive(true);
        statistics5slider.gameObject.SetActive(false);

        statisticsTitleText.text = "ITEMS";

        SoundManager.soundInstance.ClickSoundFunction();

        statisticsTab1.SetActive(false);
        statisticsTab1buttonImage.sprite = unSelectedTab;

        statisticsTab2.SetActive(false);
        statisticsTab2buttonImage.sprite = unSelectedTab;

        statisticsTab3.SetActive(false);
        statisticsTab3buttonImage.sprite = unSelectedTab;

        statisticsTab4.SetActive(true);
        statisticsTab4buttonImage.sprite = selectedTab;

        statisticsTab5.SetActive(false);
        statisticsTab5buttonImage.sprite = unSelectedTab;

        statisticsSidePipe.SetInteger("State", 1);
    }

    /// <summary>
    /// The extras tab; the pattern is the same as tab 2.
    /// </summary>
    public void StatisticsTab5()
    {
        statistics1slider.gameObject.SetActive(false);
        statistics2slider.gameObject.SetActive(false);
        statistics3slider.gameObject.SetActive(false);
        statistics4slider.gameObject.SetActive(false);
        statistics5slider.gameObject.SetActive(true);

        statisticsTitleText.text = "EXTRAS";

        SoundManager.soundInstance.ClickSoundFunction();

        statisticsTab1.SetActive(false);
        statisticsTab1buttonImage.sprite = unSelectedTab;

        statisticsTab2.SetActive(false);
        statisticsTab2buttonImage.sprite = unSelectedTab;

        statisticsTab3.SetActive(false);
        statisticsTab3buttonImage.sprite = unSelectedTab;

        statisticsTab4.SetActive(false);
        statisticsTab4buttonImage.sprite = unSelectedTab;

        statisticsTab5.SetActive(true);
        statisticsTab5buttonImage.sprite = selectedTab;

        statisticsSidePipe.SetInteger("State", 1);
    }


    /// <summary>
    /// Closes the store from its overlay. It hides the overlay and the store, puts the top bar back
    /// in state 1 (StoreOnOff uses 0 when opening) and clears ingameStoreIsOpen. It does not change
    /// currentWindow or call EnterMainmenuStuff.
    /// </summary>
    public void CloseStoreOverlayClick()
    {
        SoundManager.soundInstance.ClickSoundFunction();

        ChangeTopBarItemsToSelectedState(1);

        store.SetActive(false);

        storeDeactivateOverlay.SetActive(false);

        Collection.collectionInstance.FullRepairWholeAnimFunction(1);

        ingameStoreIsOpen = false;
    }

    public void StoreOnOff(bool clickSound)
    {
        // The merch slot check runs and the store's "new" marker is cleared on every call, whether
        // the store is opening or closing.
        MerchandiseManager.merchandiseInstance.CheckMerchSlotAvailables();

        storeNewObject.SetActive(false);

        if (clickSound == true)
        {
            SoundManager.soundInstance.ClickSoundFunction();
        }

        if (store.activeInHierarchy == false)
        {
            currentWindow = "store";
            if (chooseItemWindow.activeInHierarchy == true)
            {
                currentTrendStreakHolder.SetActive(false);
            }

            // The blocking overlay is shown during a running game or while the workshop is open.
            // ingameStoreIsOpen is set only in the game case.
            if (gameOn == true)
            {
                storeDeactivateOverlay.SetActive(true);

                ingameStoreIsOpen = true;
            }
            if (workshopHolder.activeInHierarchy == true)
            {
                storeDeactivateOverlay.SetActive(true);
            }


            ChangeTopBarItemsToSelectedState(0);


            storeTutorialHand1.SetActive(false);
            storeTutorialHand2.SetActive(false);


            store.SetActive(true);
            collectionView.SetActive(false);
            statistics.SetActive(false);
            businessWindow.SetActive(false);

            ExitMainmenuStuff();
            // State is reset to 0 first and only raised to 1 for tabs 1, 4 and 5, so tabs 2 and 3
            // open with State 0. Those two tabs also leave the three store sliders as they were.
            storeSidePipe.SetInteger("State", 0);


            // As with statistics, these tab checks come after store.SetActive(true), so they read
            // activeInHierarchy with the store already shown.
            if (storeTab1.activeInHierarchy)
            {
                storeSidePipe.SetInteger("State", 1);

                storeCameraSlider.gameObject.SetActive(true);
                storeIapSlider.gameObject.SetActive(false);
                storeMerchandiseSlider.gameObject.SetActive(false);
            }

            // Tab 4 shows the merchandise slider and tab 5 the IAP slider, and both run the IAP
            // page handling.
            if (storeTab4.activeInHierarchy)
            {
                HandleStoreIapPageStuff();
                storeSidePipe.SetInteger("State", 1);

                storeCameraSlider.gameObject.SetActive(false);
                storeIapSlider.gameObject.SetActive(false);
                storeMerchandiseSlider.gameObject.SetActive(true);
            }

            if (storeTab5.activeInHierarchy)
            {
                HandleStoreIapPageStuff();
                storeSidePipe.SetInteger("State", 1);

                storeCameraSlider.gameObject.SetActive(false);
                storeIapSlider.gameObject.SetActive(true);
                storeMerchandiseSlider.gameObject.SetActive(false);
            }


            // Tabs 1 and 2 switch the currency display to 0 and tab 3 to 1. Tab 4 refreshes the
            // order visuals instead.
            if (storeTab1.activeInHierarchy)
            {
                SwitchCurrencyFunction(0, false);
            }

            if (storeTab2.activeInHierarchy)
            {
                SwitchCurrencyFunction(0, false);
            }

            if (storeTab3.activeInHierarchy)
            {
                SwitchCurrencyFunction(1, false);
            }

            if(storeTab4.activeInHierarchy)
            {
                MerchandiseManager.merchandiseInstance.UpdateOrderVisuals();
            }
        }
        else
        {
            // The closing path hides only the store. It leaves storeDeactivateOverlay and
            // ingameStoreIsOpen unchanged.
            currentWindow = "menu";
            if (chooseItemWindow.activeInHierarchy == true)
            {
                currentWindow = "showchooseitem";
            }

            store.SetActive(false);

            EnterMainmenuStuff();
            SwitchCurrencyFunction(0, false);

            if (chooseItemWindow.activeInHierarchy == true)
            {
                currentTrendStreakHolder.SetActive(true);
            }
        }
        // These three refreshes run after both the opening and the closing path.
        UpdateStore();

        UpdateAllButtonAnimators();

        MerchandiseManager.merchandiseInstance.HandleMerchandiseNotificationStuff();
    }


    /// <summary>
    /// Maps currentCamInt values 1 to 10 to their sprites. Any other value, such as 0 or 11, falls
    /// through and returns cam1sprite, the initial value.
    /// </summary>
    public Sprite GetCurrentCameraSprite()
    {
        Sprite toReturn = cam1sprite;

        if (currentCamInt == 1)
        {
            toReturn = cam1sprite;
        }
        else if (currentCamInt == 2)
        {
            toReturn = cam2sprite;
        }
        else if (currentCamInt == 3)
        {
            toReturn = cam3sprite;
        }
        else if (currentCamInt == 4)
        {
            toReturn = cam4sprite;
        }
        else if (currentCamInt == 5)
        {
            toReturn = cam5sprite;
        }
        else if (currentCamInt == 6)
        {
            toReturn = cam6sprite;
        }
        else if (currentCamInt == 7)
        {
            toReturn = cam7sprite;
        }
        else if (currentCamInt == 8)
        {
            toReturn = cam8sprite;
        }
        else if (currentCamInt == 9)
        {
            toReturn = cam9sprite;
        }
        else if (currentCamInt == 10)
        {
            toReturn = cam10sprite;
        }


        return toReturn;
    }
}
