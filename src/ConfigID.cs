/// <summary>
/// Ids in the config table (Data/ConfigureData); the value of each row is kept as text.
/// </summary>
public enum ConfigID
{
    baseCardMaxNum = 1
}
