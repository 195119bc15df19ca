// The host's part: the scene as Unity would load it. One GameObject a manager, a blank
// placeholder for each object its inspector would hold, and the few layouts the code walks.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {

    public static GameManager Build() {
        Engine.Reset();
        foreach (Type type in new[] { typeof(GameManager), typeof(SoundManager), typeof(PressSoundsScript), typeof(Collection),
            typeof(DataCollection), typeof(Mail), typeof(MerchandiseManager), typeof(GooglePlayCrap) }) {
            Component manager = new GameObject(type.Name).AddComponent(type);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                if (field.GetValue(manager) is Array array) {
                    for (int i = 0; i < array.Length; i++) {
                        array.SetValue(array.GetValue(i) ?? Placeholder(array.GetType().GetElementType(), field.Name + i), i);
                    }
                } else if (field.GetValue(manager) == null) {
                    field.SetValue(manager, Placeholder(field.FieldType, field.Name));
                }
            }
        }
        GameManager game = GameManager.gameInstance;

        // Shown at the start: the menu, the press and the first tab of each window.
        foreach (GameObject shown in new[] { game.playButton, game.allButtons, game.menuButtonsHolder, game.workshopButton, game.meterPointer,
            game.pressObject, game.currentObjectHolder, game.collectionTab1, game.statisticsTab1, game.storeTab1 }) {
            shown.SetActive(true);
        }
        game.pressObject.transform.position = new Vector3(0, 8, 0);
        game.mainCanvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
        // The side pop-ups sit in holders that ShowScreenSideBonus shows.
        game.reactHolderLeft.transform.SetParent(((GameObject)Placeholder(typeof(GameObject), "reactLeftHolder")).transform);
        game.reactHolderRight.transform.SetParent(((GameObject)Placeholder(typeof(GameObject), "reactRightHolder")).transform);
        game.reactHolderLeft.SetActive(true);
        game.reactHolderRight.SetActive(true);

        // Each collection tab's items hold their grid as child 0.
        foreach (GameObject items in new[] { game.collectionTab1items, game.collectionTab2items, game.collectionTab3items, game.collectionTab4items, game.collectionTabXitems }) {
            items.SetActive(true);
            Child(items, "grid");
        }

        // The collection slot: a Button whose child 0 holds the picture, the required marker and the new marker.
        game.collectionItemSlot.SetActive(true);
        game.collectionItemSlot.AddComponent<Button>();
        GameObject frame = Child(game.collectionItemSlot, "frame");
        Child(frame, "picture").AddComponent<Image>();
        Child(frame, "required");
        Child(frame, "new");

        // The items: the second-to-last character of a name is its collection.
        string[] names = { "CAN1a", "BOTTLE1b", "PHONE1c", "TOASTER2a", "MELON2b", "ANVIL3a", "PIANO4a", "DUCKXa", "ROBOTXb" };
        for (int i = 0; i < names.Length; i++) {
            GameObject item = new GameObject(names[i]);
            item.SetActive(false);
            ItemScript script = item.AddComponent<ItemScript>();
            script.lifespan = 0.4f + 0.05f * i;
            script.toughness = i % 4;
            script.breakingPoint = i % 2 == 1 ? 0.8f : 0;
            Child(item, "sprite").AddComponent<SpriteRenderer>().sprite = (Sprite)Placeholder(typeof(Sprite), names[i]);
            game.allObjects.Add(item);
        }
        game.allObjects[names.Length - 1].AddComponent<ItemUnlockRequirement>();
        return game;
    }

    static GameObject Child(GameObject parent, string name) {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static object Placeholder(Type type, string name) {
        if (type == typeof(GameObject)) {
            GameObject hidden = new GameObject(name);
            hidden.SetActive(false);
            return hidden;
        }
        if (type == typeof(Sprite)) {
            return new Sprite { name = name, texture = new Texture2D(1, 1) };
        }
        if (type == typeof(AudioSource)) {
            AudioSource sound = new GameObject(name).AddComponent<AudioSource>();
            sound.clip = new AudioClip();
            return sound;
        }
        if (typeof(Component).IsAssignableFrom(type)) {
            return new GameObject(name).AddComponent(type);
        }
        if (type.IsArray) {
            Array array = Array.CreateInstance(type.GetElementType(), 3);
            for (int i = 0; i < array.Length; i++) {
                array.SetValue(Placeholder(type.GetElementType(), name + i), i);
            }
            return array;
        }
        return null;
    }
}
