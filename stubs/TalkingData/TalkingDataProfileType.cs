// Stand-in for the TalkingData analytics SDK: the account types of a profile
public enum TalkingDataProfileType
{
    ANONYMOUS,
    WEIXIN,
    TYPE1,
    TYPE2,
    TYPE3,
    TYPE10
}
