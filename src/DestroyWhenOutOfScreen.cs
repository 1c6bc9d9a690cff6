using System;
using UnityEngine;

/// <summary>
/// Used to destroy Objects when they go out of the visible screen
/// </summary>
public class DestroyWhenOutOfScreen : MonoBehaviour
{
    public float CHECK_INTERVAL = 2;
    public float MIN_LIVE_TIME = 5;

    private float elapsed;

    public enum Action
    {
        Disable,
        Destroy
    }

    public Action action = Action.Destroy;
    
    private Renderer rend;

    private bool destructionImminent;
    
    void Awake()
    {
        rend = GetComponent<Renderer>();
    }
    
    void Update()
    {
        if (destructionImminent)
        {
            return;
        }

        elapsed += Time.deltaTime;
        // Objects are never removed before MIN_LIVE_TIME, so newly spawned off-screen objects
        // survive long enough to enter the view.
        if (elapsed < MIN_LIVE_TIME)
        {
            return;
        }
        
        // Each check takes CHECK_INTERVAL off the timer, so after the first check visibility is
        // tested every CHECK_INTERVAL seconds.
        if (elapsed >= CHECK_INTERVAL)
        {
            elapsed -= CHECK_INTERVAL;
            if (!rend.isVisible)
            {
                // The flag stops further checks while the delayed destroy is pending or the object
                // is disabled.
                destructionImminent = true;
                if (action == Action.Destroy)
                {
                    Destroy(gameObject, 1f);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
