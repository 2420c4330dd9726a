/*
 * Holds the player's volume, text speed, text size and screen options. Load and Save read and
 * write them as PlayerPrefs keys, and missing keys fall back to the defaults. LoadAndApply builds,
 * loads and applies the screen part at startup. The text size is stored as an index and turned
 * into an actual size through a fixed table. SetTextSize reports that size to TextSizeChanged
 * listeners.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Класс настроек
/// </summary>
public class Settings
{
    #region Значения по умолчанию
    /// <summary>
    /// These defaults are used by the constructor, as fallbacks in Load and in ResetToDefaults.
    /// </summary>
    private const float defaultVolume = 0.6f;
    private const float defaultTextSpeed = 0.03f;
    private const int defaultTextSize = 1;
    #endregion

    public float MasterVolume;
    public float MusicVolume;
    public float EffectsVolume;
    public float TextSpeed;
    public int ScreenWidth;
    public int ScreenHeight;
    public bool Fullscreen;
    public int TextSizeIndex;

    /// <summary>
    /// Listeners receive the mapped size from the table, not the index.
    /// </summary>
    public System.Action<int> TextSizeChanged;
    /// <summary>
    /// Valid indices are 0 to 4. The default index 1 maps to 38.
    /// </summary>
    private Dictionary<int, int> textSizeByIndex = new Dictionary<int, int>()
    {
        {0, 28},
        {1, 38},
        {2, 54},
        {3, 78},
        {4, 200},
    };


    public Settings()
    {
        MasterVolume = defaultVolume;
        MusicVolume = defaultVolume;
        EffectsVolume = defaultVolume;
        TextSpeed = defaultTextSpeed;
        TextSizeIndex = defaultTextSize;

        // Without saved values, the resolution and fullscreen state start from the current monitor
        // and window.
        ScreenWidth = Screen.currentResolution.width;
        ScreenHeight = Screen.currentResolution.height;
        Fullscreen  = Screen.fullScreen;
    }


    /// <summary>
    /// Загружает настройки
    /// </summary>
    public void Load()
    {
        MasterVolume = PlayerPrefs.GetFloat("MasterVolume", defaultVolume );
        EffectsVolume = PlayerPrefs.GetFloat("EffectsVolume", defaultVolume);
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", defaultVolume);
        TextSpeed = PlayerPrefs.GetFloat("TextSpeed", defaultTextSpeed);
        ScreenWidth = PlayerPrefs.GetInt("ScreenWidth", Screen.currentResolution.width);
        ScreenHeight = PlayerPrefs.GetInt("ScreenHeight", Screen.currentResolution.height);
        TextSizeIndex = PlayerPrefs.GetInt("TextSizeIndex", defaultTextSize);
        // Fullscreen is stored as 1 or 0. A missing key counts as fullscreen, unlike the
        // constructor, which copies Screen.fullScreen.
        Fullscreen = PlayerPrefs.GetInt("Fullscreen", 1) == 1;
        
        Debug.Log("Настройки загружены: " + ToString());
    }

    public void SetTextSize(int value)
    {
        // The index is stored without a range check. Only GetTextSize handles values outside the
        // table.
        TextSizeIndex = value;
        TextSizeChanged?.Invoke(GetTextSize());
    }

    public int GetTextSize()
    { 
        // An unknown index falls back to the default entry. For example, index 7 is not in the
        // table, so textSizeByIndex[1] gives 38.
        return textSizeByIndex.GetValueOrDefault(TextSizeIndex, textSizeByIndex[defaultTextSize]);
    }

    /// <summary>
    /// Сохраняет настройки
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetFloat("MasterVolume", MasterVolume );
        PlayerPrefs.SetFloat("MusicVolume", MusicVolume);
        PlayerPrefs.SetFloat("EffectsVolume", EffectsVolume);
        PlayerPrefs.SetFloat("TextSpeed", TextSpeed);
        PlayerPrefs.SetInt("ScreenWidth", ScreenWidth);
        PlayerPrefs.SetInt("ScreenHeight", ScreenHeight);
        PlayerPrefs.SetInt("TextSizeIndex", TextSizeIndex);
        PlayerPrefs.SetInt("Fullscreen", Fullscreen ? 1 : 0);
        
        // The keys must match those read in Load. PlayerPrefs.Save writes the pending values to
        // storage straight away.
        PlayerPrefs.Save();
        Debug.Log("Настройки сохранены: " + ToString());
    }


    /// <summary>
    /// Применяет настройки экрана
    /// </summary>
    public void ApplyScreenSettings()
    {
        // If either dimension is zero or negative, nothing is applied, including the fullscreen
        // flag.
        if (ScreenWidth > 0 && ScreenHeight > 0)
        {
            Screen.SetResolution(ScreenWidth, ScreenHeight, Fullscreen);
        }

        Debug.Log("Настройки применены: " + ToString());
    }

    /// <summary>
    /// Получает текущее разрешение как Vector2Int
    /// </summary>
    public Vector2Int GetResolution()
    {
        return new Vector2Int(ScreenWidth, ScreenHeight);
    }


    /// <summary>
    /// Устанавливает разрешение из Vector2Int
    /// </summary>
    public void SetResolution(Vector2Int resolution, bool fullscreen)
    {
        ScreenWidth = resolution.x;
        ScreenHeight = resolution.y;
        Fullscreen = fullscreen;
    }

    public override string ToString()
    {
        // Text speed and text size index are not included in this text.
        return $"MasterVolume: {MasterVolume:F2}, MusicVolume: {MusicVolume:F2}, EffectsVolume: {EffectsVolume:F2}, " +
                $"Resolution: {ScreenWidth}x{ScreenHeight}, Fullscreen: {Fullscreen}";
    }

    /// <summary>
    /// Загружает и применяет настройки при старте приложения
    /// </summary>
    public static Settings LoadAndApply()
    {
        Settings settings = new Settings();
        // Load replaces every value the constructor set. Only the screen settings are applied
        // here, while volumes and text size are left to their consumers.
        settings.Load();
        settings.ApplyScreenSettings();

        return settings;
    }

    

    /// <summary>
    /// Сбрасывает настройки к значениям по умолчанию
    /// </summary>
    public void ResetToDefaults()
    {
        // Only the in-memory values change. Nothing is saved or applied, TextSizeChanged is not
        // raised, and Fullscreen becomes true whatever the current window state is.
        MasterVolume = defaultVolume;
        MusicVolume = defaultVolume;
        EffectsVolume = defaultVolume;
        ScreenWidth = Screen.currentResolution.width;
        ScreenHeight = Screen.currentResolution.height;
        TextSpeed = defaultTextSpeed;
        TextSizeIndex = defaultTextSize;
        Fullscreen = true;

        
        Debug.Log("Настройки сброшены к значениям по умолчанию");
    }
}
