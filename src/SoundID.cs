/// <summary>
/// Ids in the sound table (Data/SoundData) of the sounds played during a level.
/// </summary>
public enum SoundID
{
    main_backgrond = 2,
    click = 4,
    pair = 6,
    remove_card = 8,
    refresh = 9,
    backcard = 10
}
