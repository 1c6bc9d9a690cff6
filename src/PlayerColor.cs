/*
 * Colors the Body and Aim sprites in ColorMatcher's color for the given player index. It then
 * removes this component, so the coloring happens once.
 */
using UnityEngine;

public class PlayerColor : MonoBehaviour
{
    void Joined(int playerIdx)
    {
        Color playerColor = ColorMatcher.Instance.GetColor(playerIdx);
        transform.Find("Body").GetComponent<SpriteRenderer>().color = playerColor;
        transform.Find("Aim").GetComponent<SpriteRenderer>().color = playerColor;
        // delete myself!
		Destroy(this);
    }
}
