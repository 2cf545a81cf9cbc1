// What the shared stage adds for the settings, the screenshot and the scene helpers: the settings
// panel's controls, ScreenCapture on the minimap camera and a thumb on each menu star.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class StageTools
{
    public static void Build(GameController gc, GameObject minimap)
    {
        minimap.AddComponent<ScreenCapture>();

        // Volume steps of a quarter, shadows on/off, Chinese/English.
        Transform panel = gc.settingAnimator.transform;
        for (int i = 1; i <= 4; i++)
        {
            Control("Music" + i, panel, SettingControl.Setting.Music, i * 0.25f, 700f + i * 100f, 750f);
            Control("Sound" + i, panel, SettingControl.Setting.Sound, i * 0.25f, 700f + i * 100f, 650f);
        }
        Control("ShadowOn", panel, SettingControl.Setting.Shadows, 1f, 800f, 550f);
        Control("ShadowOff", panel, SettingControl.Setting.Shadows, 0f, 900f, 550f);
        Control("Chinese", panel, SettingControl.Setting.Chinese, 1f, 800f, 450f);
        Control("English", panel, SettingControl.Setting.Chinese, 0f, 900f, 450f);

        foreach (Image star in gc.levelStars)
        {
            Ui("Thumb", star.transform, typeof(Image), typeof(ThumbUtility));
        }
    }

    static void Control(string name, Transform panel, SettingControl.Setting setting, float value, float x, float y)
    {
        var control = Button(name, panel, x, y).gameObject.AddComponent<SettingControl>();
        control.setting = setting;
        control.value = value;
        control.check = Image("Check", control.transform);
    }
}
