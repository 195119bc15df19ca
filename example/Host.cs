// The host's part: what Unity does with the player's touches. It plays typed commands against the
// scene, 60 frames a second.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host {

    /// <summary>
    /// One frame in seconds, about 0.0167; Run divides a time span by it to get a frame count.
    /// </summary>
    public const float frame = 1f / 60;
    public readonly GameManager game;
    readonly TextWriter output;

    // Which texts "show" prints, by the window that is open.
    static readonly Dictionary<string, string> windowTexts = new Dictionary<string, string> {
        ["menu"] = "dailyReport", ["ingame"] = "pause", ["showchooseitem"] = "chooseItem", ["collection"] = "collection",
        ["iteminfo"] = "itemInfo", ["statistics"] = "statistics", ["store"] = "store" };

    /// <summary>
    /// Builds the scene, opens the save (a null path keeps it in memory) and runs the first frame,
    /// where the managers start.
    /// </summary>
    public Host(string savePath, TextWriter output) {
        game = Scene.Build();
        PlayerPrefs.Open(savePath);
        this.output = output;
        Engine.RunFrame(frame);
    }

    public void Run(float seconds) {
        // Frames = seconds / frame, rounded, and at least one: 0.5 s gives 30 frames, and 0.001 s
        // rounds to 0 and is raised to 1.
        for (int i = 0; i < Math.Max(1, Math.Round(seconds / frame)); i++) {
            Engine.RunFrame(frame);
        }
    }

    public void Execute(string line) {
        // Extra spaces are dropped; a blank line gives no words, which selects the empty case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing argument is null, so hold, wait and slot then throw in Parse before any frame
        // runs.
        string argument = words.Length > 1 ? words[1] : null;
        switch (words.Length == 0 ? "" : words[0]) {
            case "press":
                Press(argument, words.Length > 2 ? words[2] : null);
                Run(frame);
                break;
            case "hold":
                // RunFrame clears fingerPressed after the first frame, so only that frame sees the
                // finger go down; later frames see it held.
                Input.fingerPressed = Input.fingerHeld = true;
                Run(float.Parse(argument, CultureInfo.InvariantCulture));
                Input.fingerHeld = false;
                break;
            case "tap":
                Input.fingerPressed = true;
                Run(frame);
                break;
            case "back":
                Input.backPressed = true;
                Run(frame);
                break;
            case "wait":
                Run(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "ui":
                // Any argument but "on" turns it off; no frame runs here.
                EventSystem.current.pointerOverUI = argument == "on";
                break;
            case "slot":
                Slot(int.Parse(argument));
                Run(frame);
                break;
            case "show":
                Show();
                break;
            case "":
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
        // Saved after every command, blank lines and show included; a command that throws skips
        // the save.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Press searches these in this order and uses the first match; Show prints their texts in the
    /// same order.
    /// </summary>
    static MonoBehaviour[] Managers() {
        return new MonoBehaviour[] { GameManager.gameInstance, Collection.collectionInstance, DataCollection.dataInstance, Mail.mailInstance,
            MerchandiseManager.merchandiseInstance, GooglePlayCrap.googlePlayInstance };
    }

    /// <summary>
    /// A button calls a public method of a manager, with at most one argument.
    /// </summary>
    void Press(string name, string argument) {
        foreach (MonoBehaviour manager in Managers()) {
            // GetMethod(string) sees public methods only and throws AmbiguousMatchException on an
            // overloaded name.
            MethodInfo method = manager.GetType().GetMethod(name);
            if (method != null) {
                // The argument is converted to the first parameter's type, so "press
                // DamageStuffFromExplosion 30" passes the int 30; without one, null is passed.
                object[] arguments = argument == null ? null :
                    new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                try {
                    method.Invoke(manager, arguments);
                } catch (TargetInvocationException e) {
                    // Rethrows the game's own exception with its stack trace kept, not the
                    // reflection wrapper.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
        throw new ArgumentException("no button " + name);
    }

    /// <summary>
    /// Clicks slot n of the open collection tab.
    /// </summary>
    void Slot(int n) {
        GameObject[] tabs = { game.collectionTab1, game.collectionTab2, game.collectionTab3, game.collectionTab4, game.collectionTabX };
        GameObject[] items = { game.collectionTab1items, game.collectionTab2items, game.collectionTab3items, game.collectionTab4items, game.collectionTabXitems };
        // The first active tab picks its items by index; child 0 of those is the grid and child n
        // the slot. With no tab active, FindIndex gives -1 and indexing throws.
        GameObject slot = items[Array.FindIndex(tabs, tab => tab.activeSelf)].transform.GetChild(0).GetChild(n).gameObject;
        // Set before the click so it is in place while the onClick listeners run.
        EventSystem.current.currentSelectedGameObject = slot;
        slot.GetComponent<Button>().onClick.Invoke();
    }

    void Show() {
        GameManager g = game;
        output.WriteLine("money " + g.money + "  diamonds " + g.diamonds + "  freezes " + g.freezes + "  repairs " + g.repairs + "  chests " + g.treasureChests + "  day " + g.day);
        // 0.# keeps at most one decimal: 42.26 prints as 42.3, 37 as 37.
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "parts: crusher {0:0.#}  table {1:0.#}  pump {2:0.#}  frame {3:0.#}  gear {4:0.#}",
            Collection.crusherDurability, Collection.tableDurability, Collection.pumpDurability, Collection.frameDurability, Collection.gearDurability));
        output.WriteLine("window " + g.currentWindow + "  gameOn " + g.gameOn + "  paused " + g.gamePaused + "  tutorial " + (g.completedTutorial ? "done" : "phase " + g.tutorialPhaseInt));
        // Only during a game, since this line reads the current object and its ItemScript.
        if (g.gameOn || g.gamePaused) {
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "press {0:0.00}  item {1:0.00}  broke {2}  pressure {3:0.0}/{4}  power x{5:0.0}  frozen {6}  video {7:0.0}s",
                g.pressObject.transform.position.y, g.currentObject.transform.localScale.y, g.currentObject.GetComponent<ItemScript>().broke,
                g.pressure, g.maxPressure, g.powerSectionModifier, g.frozenMeterIsOn, g.timeItTookToMakeTheVideo));
        }
        if (g.endCurtainsPhase) {
            // Both times are passed; the chosen format uses {0}, the editing time, or {1}, the
            // upload time.
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, g.editPhase ? "editing, {0:0.0}s left" : "uploading, {1:0.0}s left", g.editingTime, g.uploadTime));
        }
        if (g.reactLeftAnimator.GetInteger("State") == 1 || g.reactRightAnimator.GetInteger("State") == 1) {
            output.WriteLine("side pop-up: " + g.reactImageLeft.sprite.name);
        }
        if (g.popUpMessageHolder.activeSelf) {
            output.WriteLine("message: " + g.popUpMessageText.text);
        }
        List<string> open = new List<string>();
        foreach (FieldInfo field in typeof(GameManager).GetFields()) {
            // Lists GameManager's GameObject fields that are active along with all their parents
            // and are named like a window: Holder, Window, Screen, View, a name ending in mark, or
            // exactly store or statistics. The lookbehind drops menuButtonsHolder,
            // currentObjectHolder and the react holders, while popUpMessageHolder stays.
            if (field.GetValue(g) is GameObject shown && shown.activeInHierarchy && Regex.IsMatch(field.Name, "(?<!menuButtons|currentObject|react)Holder|Window|Screen|View|^store$|^statistics$|mark$")) {
                open.Add(field.Name);
            }
        }
        output.WriteLine("showing: " + string.Join(", ", open));
        // An unlisted window gets "-", which no field name can start with, so no texts print.
        string prefix = windowTexts.TryGetValue(g.currentWindow, out string p) ? p : "-";
        foreach (MonoBehaviour manager in Managers()) {
            foreach (FieldInfo field in manager.GetType().GetFields()) {
                object value = field.GetValue(manager);
                // A Text[] is walked item by item and a single Text is wrapped; any other field
                // gives a null entry that the check below skips.
                foreach (Text text in value as Text[] ?? new[] { value as Text }) {
                    if (text != null && text.text != "" && field.Name.StartsWith(prefix)) {
                        output.WriteLine("  " + field.Name + ": " + text.text.Replace("\n", "; "));
                    }
                }
            }
        }
    }
}
