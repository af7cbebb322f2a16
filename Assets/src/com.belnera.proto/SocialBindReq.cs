/*
 * A protobuf-net contract: the serializer reads the ProtoMember tags, writes the required fields 1
 * to 4 on every message, and writes field 5 only while aniformIdSpecified is true; unknown fields
 * read in go to the extension object.
 */
using ProtoBuf;

namespace com.belnera.proto
{
    /// <summary>
    /// Binds the player to a social account: social id (1), type (2, always sent, only Facebook),
    /// name (3), stage (4, always sent) and the optional aniform (5): setting it marks it specified.
    /// </summary>
    [ProtoContract(Name = @"SocialBindReq")]
    public class SocialBindReq : IExtensible
    {
        public SocialBindReq()
        {
        }

        private string m_socialId;
        [ProtoMember(1, IsRequired = true, Name = @"socialId")]
        public string socialId
        {
            get { return m_socialId; }
            set { m_socialId = value; }
        }

        private SocialType m_socialType;
        [ProtoMember(2, IsRequired = true, Name = @"socialType")]
        public SocialType socialType
        {
            get { return m_socialType; }
            set { m_socialType = value; }
        }

        private string m_socialName;
        [ProtoMember(3, IsRequired = true, Name = @"socialName")]
        public string socialName
        {
            get { return m_socialName; }
            set { m_socialName = value; }
        }

        private int m_stage;
        [ProtoMember(4, IsRequired = true, Name = @"stage")]
        public int stage
        {
            get { return m_stage; }
            set { m_stage = value; }
        }

        private string m_aniformId;
        [ProtoMember(5, Name = @"aniformId")]
        public string aniformId
        {
            // Null reads as the empty string, so only aniformIdSpecified tells an unset id from an
            // empty one.
            get { return m_aniformId ?? ""; }
            set { m_aniformId = value; }
        }
        public bool aniformIdSpecified
        {
            get { return m_aniformId != null; }
            // Acts only when the request flips the state: true while null stores aniformId, which
            // is "", making the field specified and empty; false while set clears it to null; any
            // other call leaves it as is.
            set { if (value == (m_aniformId == null)) m_aniformId = value ? aniformId : null; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
