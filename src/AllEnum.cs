public static class AllEnum
{
    /// <summary>
    /// Ids in the sound table (Data/SoundData) of the menu sounds.
    /// </summary>
    public enum Sounds
    {
        Main = 13
    }
}
