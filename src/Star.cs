using UnityEngine;

/// <summary>
/// One star of the StarBackground: the transform of its instantiated prefab.
/// </summary>
public class Star
{
    public Transform transform;
}
