/// <summary>
/// Gives the local player's name.
/// </summary>
public interface IPlayerProfileManager
{
    string GetPlayerName();
}
