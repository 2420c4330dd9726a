/// <summary>
/// Holds dialog settings; text speed defaults to 0.1 when no value is given.
/// </summary>
public class DialogSettings
{
    public float TextSpeed;

    public DialogSettings(float textSpeed = 0.1f)
    {
        TextSpeed = textSpeed;
    }
}

public class SettingsData
{
    public DialogSettings DialogSettings;

    public SettingsData(DialogSettings dialogSettings)
    {
        DialogSettings = dialogSettings;
    }
}
