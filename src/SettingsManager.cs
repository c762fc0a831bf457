/// <summary>
/// The player's settings, shared by every scene. All start on.
/// </summary>
public class SettingsManager
{
    public static SettingsManager settings = new SettingsManager();

    public bool sound = true;
    public bool chat = true;
    public bool notification = true;
    public bool vibrate = true;
}
