/*
 * Shows a Health's current points as a row of child Images, one per point, tinted with the colour
 * of the owner's Body sprite. Init must be called after health is assigned. Hits and heals enable
 * the first cur images and disable the rest, and death hides them all.
 */
using UnityEngine;
using UnityEngine.UI;
//HP Raw

public class HPArray : MonoBehaviour
{
    Image[] hpGraphics;
    public Health health;
    void Start()
    {
      
    }
    public void Init()
    {
        hpGraphics = GetComponentsInChildren<Image>();
        health.OnHit += OnHit;
        health.OnDeath += OnDeath;
        health.OnHeal += OnHit;
        for (int i = 0; i < hpGraphics.Length; i++)
        {
            hpGraphics[i].color = health.transform.FindChild("Body").GetComponent<SpriteRenderer>().color;
        }
    }
    void OnHit(Health sender, float dmg)
    {
        for (int i = 0; i < hpGraphics.Length; i++)
        {
            // Fractional points round up: cur 2.5 lights three images.
            if (i < sender.cur){
                hpGraphics[i].enabled = true;
            }
            else{
                hpGraphics[i].enabled = false;
            }
        }
    }
    void OnDeath(Health sender)
    {
        for (int i = 0; i < hpGraphics.Length; i++)
        {
            hpGraphics[i].enabled = false;
        }
    }
    void OnDisable()
    {
        
    }
}
