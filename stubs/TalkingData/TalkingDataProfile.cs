// Stand-in for the TalkingData analytics SDK: the player profile handed to OnRegister/OnLogin/OnProfileUpdate
using System;

public class TalkingDataProfile
{
    public string Name { get; private set; }
    public TalkingDataProfileType Type { get; private set; }
    public string Gender { get; private set; }

    public static TalkingDataProfile CreateProfile()
    {
        return new TalkingDataProfile();
    }

    public void SetName(string name)
    {
        Name = name;
    }

    public void SetType(TalkingDataProfileType type)
    {
        Type = type;
    }

    // The gender enum lives in the game assembly, so any enum value is taken.
    public void SetGender(Enum gender)
    {
        Gender = gender?.ToString();
    }

    public override string ToString()
    {
        return "Profile(" + Name + "|" + Type + "|" + Gender + ")";
    }
}
