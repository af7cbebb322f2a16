/*
 * Holds one friend entry as a protobuf-net contract. Fields 1 to 3 are plain properties. Fields 4
 * to 6 use nullable backing fields, so an unset field can be told from one set to its default.
 * When writing, protobuf-net reads each xxxSpecified property to decide whether that field goes
 * out. The getters hide the difference, returning 0 or "" when a field is unset.
 */
using ProtoBuf;

namespace com.belnera.proto
{
    /// <summary>
    /// One friend: name (1), social id (2), social type (3, always sent, only Facebook), and the
    /// optional stage (4), seconds left active (5) and aniform (6): setting an optional field marks
    /// it specified; setting its xxxSpecified to false clears it.
    /// </summary>
    [ProtoContract(Name = @"FriendInfo")]
    public class FriendInfo : IExtensible
    {
        public FriendInfo()
        {
        }

        private string m_name;
        [ProtoMember(1, IsRequired = true, Name = @"name")]
        public string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        private string m_socialId;
        [ProtoMember(2, IsRequired = true, Name = @"socialId")]
        public string socialId
        {
            get { return m_socialId; }
            set { m_socialId = value; }
        }

        private SocialType m_socialType;
        [ProtoMember(3, IsRequired = true, Name = @"socialType")]
        public SocialType socialType
        {
            get { return m_socialType; }
            set { m_socialType = value; }
        }

        private int? m_stage;
        [ProtoMember(4, Name = @"stage")]
        public int stage
        {
            get { return m_stage ?? 0; }
            set { m_stage = value; }
        }
        /// <summary>
        /// The setter only acts when the flag would change. True on an unset stage stores the
        /// getter's default, so stage becomes 0 and is then written. False clears it, and repeating
        /// the current state does nothing.
        /// </summary>
        public bool stageSpecified
        {
            get { return m_stage != null; }
            set { if (value == (m_stage == null)) m_stage = value ? stage : (int?)null; }
        }

        private int? m_leftActiveTime;
        [ProtoMember(5, Name = @"leftActiveTime")]
        public int leftActiveTime
        {
            get { return m_leftActiveTime ?? 0; }
            set { m_leftActiveTime = value; }
        }
        public bool leftActiveTimeSpecified
        {
            get { return m_leftActiveTime != null; }
            set { if (value == (m_leftActiveTime == null)) m_leftActiveTime = value ? leftActiveTime : (int?)null; }
        }

        private string m_aniformId;
        [ProtoMember(6, Name = @"aniformId")]
        public string aniformId
        {
            // An unset aniformId reads as "", so test aniformIdSpecified to tell it from an empty
            // id.
            get { return m_aniformId ?? ""; }
            set { m_aniformId = value; }
        }
        public bool aniformIdSpecified
        {
            get { return m_aniformId != null; }
            set { if (value == (m_aniformId == null)) m_aniformId = value ? aniformId : null; }
        }

        private IExtension extensionObject;
        /// <summary>
        /// Keeps fields read from the wire that no member here maps; the store is made only when
        /// createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
