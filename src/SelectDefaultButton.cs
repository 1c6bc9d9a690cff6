/*
 * Gives focus at start to the first Button on this object or its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectDefaultButton : MonoBehaviour
{
    void Start ()
    {
        this.GetComponentInChildren<Button>().Select();
    }
}
