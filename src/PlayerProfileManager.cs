/*
 * Holds a static IPlayerProfileManager set by the latest constructor call, and suggests the OS
 * user name as player name, with prompt text when that is null or empty.
 */
using UnityEngine;

public class PlayerProfileManager : IPlayerProfileManager
{
    private static IPlayerProfileManager instance;

    public PlayerProfileManager()
    {
        instance = this;
    }

    public static IPlayerProfileManager Instance
    {
        get
        {
            return instance;
        }
    }

    public string GetPlayerName()
    {
        string playerName = System.Environment.UserName;
        if (string.IsNullOrEmpty(playerName))
        {
            playerName = "Enter player name";
        }

        return playerName;
    }
}
