/*
 * Shows an HP display that follows each player. Start schedules Init 0.7 seconds of scaled time
 * later. Init creates one HPArray per player in PlayerManager's list, and Update copies each
 * living player's position and rotation onto its display.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowHP : MonoBehaviour {

    public GameObject hpArray;

    List<Health> playerHealth;
    List<HPArray> hpArrays;

    void Start()
    {
        Invoke("Init", 0.7f);
        // Both lists are empty until Init runs, so Update does nothing meanwhile.
        hpArrays = new List<HPArray>();
        playerHealth = new List<Health>();
    }
    void Init()
    {
        // Shares PlayerManager's list rather than copying it. hpArrays[i] belongs to
        // playerHealth[i] by creation order.
        playerHealth = PlayerManager.Instance.players;

        for (int i = 0; i < playerHealth.Count; i++)
        {
            HPArray hpArrayComponent = Instantiate(hpArray).GetComponent<HPArray>();
            hpArrayComponent.health = playerHealth[i];
            hpArrayComponent.Init();
            hpArrays.Add(hpArrayComponent);
            hpArrayComponent.transform.SetParent(transform);
        }
    }
    void Update()
    {
        for (int i = 0; i < playerHealth.Count; i++)
        {
            // A destroyed player compares equal to null in Unity, so its display stops following.
            if (playerHealth[i] != null)
            {
                hpArrays[i].transform.position = playerHealth[i].transform.position;
                hpArrays[i].transform.rotation = playerHealth[i].transform.rotation;
            }
        }
    }
}
