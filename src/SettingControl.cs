// A control of the settings panel (a music or sound level, shadows on or off, a language): a click
// sets the setting to this control's value and saves it; its check shows while the value holds.
using UnityEngine;
using UnityEngine.UI;

public class SettingControl : MonoBehaviour
{
    public enum Setting
    {
        Music,
        Sound,
        Shadows,
        Chinese
    }

    public Setting setting;
    public float value;
    public Image check;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Apply);
    }

    void Update()
    {
        check.enabled = Current() == value;
    }

    float Current()
    {
        switch (setting)
        {
            case Setting.Music:
                return AudioManager.Instance.bgVolume;
            case Setting.Sound:
                return AudioManager.Instance.clipVolume;
            case Setting.Shadows:
                return QuatlityManager.Instance.shadowOn ? 1f : 0f;
            default:
                return LanguageManager.Instance.cnLanguage ? 1f : 0f;
        }
    }

    void Apply()
    {
        if (setting == Setting.Music || setting == Setting.Sound)
        {
            if (setting == Setting.Music)
            {
                AudioManager.Instance.bgVolume = value;
            }
            else
            {
                AudioManager.Instance.clipVolume = value;
            }
            AudioManager.Instance.Save();
        }
        else if (setting == Setting.Shadows)
        {
            QuatlityManager.Instance.shadowOn = value == 1f;
            QuatlityManager.Instance.Save();
        }
        else
        {
            // The Chinese and English toggles form one group.
            LanguageManager.Instance.cnLanguage = value == 1f;
            LanguageManager.Instance.engLanguage = value == 0f;
            LanguageManager.Instance.Save();
        }
    }
}
