// The host's lobby scene.
public static partial class Scenes
{
    public static void Lobby() { }
}
