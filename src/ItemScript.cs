using System;
using UnityEngine;

/// <summary>
/// An item on the table, 1 high with its foot at 0, joined to the press: when the press's lower
/// edge reaches the item's top, crushing starts and the item's height follows the press down to
/// 1 - lifespan. Below its breaking point (where that is above 0) it breaks once; at 1 - lifespan
/// the press touches the table and the crush ends.
/// </summary>
public class ItemScript : MonoBehaviour {

    public float lifespan = 0.5f, toughness = 3, breakingPoint;
    public int breakShake = 6;
    public bool broke;

    private void Update() {
        GameManager game = GameManager.gameInstance;
        float pressY = game.pressObject.transform.position.y;
        if (!game.gameOn || game.currentObject != gameObject || pressY > transform.localScale.y) {
            return;
        }
        game.crushing = true;
        transform.localScale = new Vector3(transform.localScale.x, Math.Max(pressY, 1 - lifespan), transform.localScale.z);
        if (!broke && breakingPoint > 0 && transform.localScale.y < breakingPoint) {
            broke = true;
            game.ShakeCamera(breakShake, true);
        }
        if (pressY <= 1 - lifespan) {
            game.touchingTable = true;
            game.EndCrush(true, true, true);
        }
    }
}
