/*
 * Settings screen that, once injected, fills its sliders and dropdowns from the shared Settings
 * object and then adds listeners that write changes back. Volume changes also go to
 * AudioSettingsSetuper under the keys music, master and sound. Resolution changes are applied at
 * once, and SaveSettings calls Settings.Save.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VContainer;
using FMOD.Studio;
using FMODUnity;

public class SettingsPanel : MonoBehaviour
{
    private Settings _settings;
    private AudioSettingsSetuper _audioSetuper;

    [SerializeField] private Slider _masterSlider;
    [SerializeField] private Slider _effectsSlider;
    [SerializeField] private Slider _musicSlider;
    [SerializeField] private Slider _textSpeedSlider;
    [SerializeField] private TMP_Dropdown _resolutionDropdown;
    [SerializeField] private TMP_Dropdown _textSizeDropdown;

    private Resolution[] resolutions;

    [Inject]
    private void Init(Settings settings, AudioSettingsSetuper audioSetuper)
    {
        Debug.Log("init settings punel");
        _settings = settings;
        _audioSetuper = audioSetuper;

        // Resolution setup runs first because it fills the resolutions array that
        // OnResolutionChanged reads.
        SetupResolution();
        SetVolumes();
        SetTextSettings();
    }

    private void SetTextSettings()
    {
        // Values are assigned before the listeners are added, so loading them does not write back
        // to Settings or change the audio.
        _textSpeedSlider.value = _settings.TextSpeed;
        _textSizeDropdown.value = _settings.TextSizeIndex;

        _textSpeedSlider.onValueChanged.AddListener(delegate (float value)
        {
            _settings.TextSpeed = value;
        });

        _textSizeDropdown.onValueChanged.AddListener(delegate (int value)
        {
            _settings.SetTextSize(value);
        });
    }

    private void SetVolumes()
    {
        _masterSlider.value = _settings.MasterVolume;
        _effectsSlider.value = _settings.EffectsVolume;
        _musicSlider.value = _settings.MusicVolume;

        _musicSlider.onValueChanged.AddListener(delegate (float value)
        {
            _audioSetuper.ChangeVolume("music", value);
            _settings.MusicVolume = value;
        });

        _masterSlider.onValueChanged.AddListener(delegate (float value)
        {
            _audioSetuper.ChangeVolume("master", value);
            _settings.MasterVolume = value;
        });

        _effectsSlider.onValueChanged.AddListener(delegate (float value)
        {
            _audioSetuper.ChangeVolume("sound", value);
            _settings.EffectsVolume = value;
        });
    }

    private void SetupResolution()
    {
        if (_resolutionDropdown != null)
        {
            // Screen.resolutions can list the same size more than once, for example at several
            // refresh rates, and each entry becomes its own option.
            resolutions = Screen.resolutions;

            _resolutionDropdown.ClearOptions();
            List<string> options = new List<string>();
            int currentResolutionIndex = 0;

            for (int i = 0; i < resolutions.Length; i++)
            {
                string option = resolutions[i].width + " x " + resolutions[i].height;
                options.Add(option);

                // When a size appears more than once, the last matching entry wins; when nothing
                // matches, the first option stays selected.
                if (resolutions[i].width == _settings.ScreenWidth &&
                    resolutions[i].height == _settings.ScreenHeight)
                {
                    currentResolutionIndex = i;
                }
            }

            _resolutionDropdown.AddOptions(options);
            // The value is set before the listener is attached, so this does not apply the
            // resolution a second time.
            _resolutionDropdown.value = currentResolutionIndex;
            _resolutionDropdown.RefreshShownValue();

            _resolutionDropdown.onValueChanged.AddListener(OnResolutionChanged);
        }
    }

    public void OnResolutionChanged(int index)
    {
        // Options were built in the same order as the resolutions array, so a dropdown index
        // points directly to the matching entry.
        if (resolutions != null && index < resolutions.Length)
        {
            _settings.ScreenWidth = resolutions[index].width;
            _settings.ScreenHeight = resolutions[index].height;
            _settings.ApplyScreenSettings();
        }
    }

    public void SaveSettings()
    {
        _settings.Save();
    }
}
