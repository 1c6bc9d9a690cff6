// The host's highScore and scoreTest scenes, built as Unity's scene files would load them.
using System;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class Scenes
{
    // RemoteScoreAccessor is internal to the game's assembly: added by its type, as the scene file does.
    static readonly Type RemoteScoreAccessor = typeof(Score).Assembly.GetType("sdk.score.RemoteScoreAccessor", true);

    /// <summary>A table row: three Texts (rank, name, points), each with a disabled SuperFlashText.</summary>
    static GameObject ScoreEntry()
    {
        GameObject entry = Build.Obj("Entry", typeof(RectTransform));
        entry.GetComponent<RectTransform>().sizeDelta = new Vector2(330, 30);
        foreach (string part in new[] { "Rank", "Name", "Points" })
            Build.Obj(part, entry.transform, typeof(RectTransform), typeof(Text), typeof(Shadow), typeof(SuperFlashText))
                .GetComponent<SuperFlashText>().enabled = false;
        return Build.Prefab(entry);
    }

    public static void HighScore()
    {
        Build.MainCamera(typeof(Fisheye), typeof(VignetteAndChromaticAberration), typeof(HighscorePostEffects));
        Build.Obj("InControl", typeof(InControlManager));
        Build.Obj("RemoteScoreAccessor", RemoteScoreAccessor);
        Build.Obj("TestVK", typeof(TestVK));
        // Started straight here (the host's --scene, no game before it), the scene stands in for the
        // game that leads here: a Score of 0, disabled (its Awake still makes it Score.Instance).
        if (Engine.FrameCount == 0 && Score.Instance == null)
            Build.Obj("Score", typeof(Score)).GetComponent<Score>().enabled = false;

        GameObject canvas = Build.Obj("Canvas", typeof(RectTransform));
        GameObject table = Build.Obj("Highscore", canvas.transform, typeof(RectTransform));
        GameObject scroll = Build.Obj("ScrollView", table.transform, typeof(RectTransform), typeof(ScrollRect), typeof(UI_Scroller));
        GameObject content = Build.Obj("Content", scroll.transform, typeof(RectTransform));
        GameObject entry = ScoreEntry();
        GetScore getScore = table.With<GetScore>(g => { g.entryPrefab = entry; g.panelPrefab = content; });

        GameObject namePanel = Build.Obj("NamePanel", table.transform, typeof(RectTransform), typeof(Image));
        InputField name = InputField("NameInput", namePanel.transform);
        StoreNewName store = name.gameObject.With<StoreNewName>(s => s.textField = name.textComponent);
        name.onEndEdit.AddListener(text => store.StoreName());
        Build.Obj("CurrentScore", namePanel.transform, typeof(RectTransform), typeof(Text), typeof(ShowCurrentScore));
        // Instead of a name: the online best table of the level StoreNewName submits to.
        Button("Online", namePanel.transform, () => { namePanel.SetActive(false); getScore.ShowOnline(store.newName, "numoi"); });

        Build.Obj("ReadyInstruction", canvas.transform, typeof(RectTransform), typeof(Text))
            .With<Text>(t => t.text = "Press Start to continue");
    }

    /// <summary>The score server tester; its host from SCORE_HOST.</summary>
    public static void ScoreTest()
    {
        Build.MainCamera();
        Build.Obj("ScoreTest", typeof(ScoreTest)).With<ScoreTest>(s =>
            s.host = Environment.GetEnvironmentVariable("SCORE_HOST") ?? "http://127.0.0.1:8080");
    }
}
