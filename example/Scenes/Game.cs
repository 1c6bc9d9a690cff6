// The host's game scene and the project's layers.
public static partial class Scenes
{
    public static void Layers() { }
    public static void Game() { }
}
