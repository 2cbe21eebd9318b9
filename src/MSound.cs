/// <summary>
/// The game's sound settings.
/// </summary>
public static class MSound
{
    public static float volume = 1;
}
