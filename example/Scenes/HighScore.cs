// The host's highScore and scoreTest scenes.
public static partial class Scenes
{
    public static void HighScore() { }
    public static void ScoreTest() { }
}
