using ProtoBuf;

namespace com.belnera.proto
{
    /// <summary>
    /// Social platform. Facebook is wire value 1; FACEBOOK and SOCIAL_FACEBOOK are the game's other
    /// spellings of it.
    /// </summary>
    [ProtoContract(Name = @"SocialType")]
    public enum SocialType
    {
        Facebook = 1,
        FACEBOOK = Facebook,
        SOCIAL_FACEBOOK = Facebook,
    }
}
