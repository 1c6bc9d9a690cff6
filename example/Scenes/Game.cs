// The host's game scene and the project's layers.
public static partial class Scenes
{
    public static void Layers()
    {
        string[] names = { "Player", "Enemies", "PlayerBullet", "Pickup" };
        for (int i = 0; i < names.Length; i++) UnityEngine.LayerMask.SetLayerName(8 + i, names[i]);
    }
    public static void Game() { }
}
