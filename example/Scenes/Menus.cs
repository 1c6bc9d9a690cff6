// The host's scenes splash and menuMain, built as Unity's scene files would load them.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Splash()
    {
        Build.MainCamera();
        Build.Obj("MenuSplashScreen", typeof(MenuSceneChanger), typeof(MenuSplashScreen));
    }

    /// <summary>The menu music prefab that MainMenu and Lobby instantiate when none plays.</summary>
    public static MenuSounds MenuMusic()
    {
        // The menu music loops, and the MenuSounds component also holds the select and confirm
        // clips.
        GameObject music = Build.Obj("MenuMusic", typeof(AudioSource));
        music.With<AudioSource>(a => { a.clip = Build.Clip("menuMusic"); a.loop = true; });
        MenuSounds sounds = music.With<MenuSounds>(s => { s.selectSound = Build.Clip("select"); s.confirmSound = Build.Clip("confirm"); });
        return Build.Prefab(sounds);
    }

    /// <summary>
    /// The label text equals the button's name. The host's click command looks the button up by
    /// that name, e.g. click Play.
    /// </summary>
    public static GameObject Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        GameObject button = Build.Obj(name, parent, typeof(RectTransform), typeof(Image), typeof(Button));
        button.GetComponent<Button>().onClick.AddListener(onClick);
        Build.Obj("Text", button.transform, typeof(RectTransform), typeof(Text)).With<Text>(t => t.text = name);
        return button;
    }

    /// <summary>
    /// The child Text becomes the field's textComponent, and the highScore scene hands it to
    /// StoreNewName.
    /// </summary>
    public static InputField InputField(string name, Transform parent)
    {
        GameObject input = Build.Obj(name, parent, typeof(RectTransform), typeof(Image), typeof(InputField));
        Text text = Build.Obj("Text", input.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        return input.With<InputField>(f => f.textComponent = text);
    }

    public static void MenuMain()
    {
        Build.MainCamera();
        MenuSounds music = MenuMusic();
        Build.Obj("MainMenu", typeof(MainMenu)).With<MainMenu>(m => m.menuMusicPrefab = music);
        GameObject canvas = Build.Obj("Canvas", typeof(RectTransform));
        // All three buttons share one MenuSceneChanger, and Quit goes back to splash.
        GameObject buttons = Build.Obj("Buttons", canvas.transform, typeof(RectTransform), typeof(SelectDefaultButton), typeof(MenuSceneChanger));
        MenuSceneChanger changer = buttons.GetComponent<MenuSceneChanger>();
        Button("Play", buttons.transform, () => changer.ChangeScene("lobby"));
        Button("Highscore", buttons.transform, () => changer.ChangeScene("highScore"));
        Button("Quit", buttons.transform, () => changer.ChangeScene("splash"));
        GameObject settings = Build.Obj("MenuSettings", canvas.transform, typeof(RectTransform));
        InputField name = InputField("NameInput", settings.transform);
        Slider quality = Build.Obj("QualitySlider", settings.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        settings.With<MenuSettings>(s => { s.InputName = name; s.QualitySlider = quality; });
        // SendMessage calls SaveSettings on each component of the settings object that has it,
        // here MenuSettings.
        Button("Save", settings.transform, () => settings.SendMessage("SaveSettings"));
    }
}
