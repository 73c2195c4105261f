/// <summary>
/// The player's sound choices; both are on until Persistent loads the saved ones.
/// </summary>
public static class AudioSettings
{
    public static bool SfxEnabled = true;
    public static bool MusicEnabled = true;
}
