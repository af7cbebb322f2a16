/*
 * Groups every possible payload of a message as protobuf-net members, all null until set. A
 * message fills only the ones its kind needs, and null members are not written. This lets one body
 * class serve every message kind.
 */
using ProtoBuf;

namespace com.belnera.proto
{
    /// <summary>
    /// The payload of a message; each kind of message fills the parts it carries. Field numbers
    /// are sparse: 1, 3, 5, 101, 103, 104.
    /// </summary>
    [ProtoContract(Name = @"MessageBody")]
    public class MessageBody : IExtensible
    {
        public MessageBody()
        {
        }

        // The encrypted save. Setting it marks it specified.
        private byte[] m_encryptedData;
        [ProtoMember(1, Name = @"encryptedData")]
        public byte[] encryptedData
        {
            get { return m_encryptedData; }
            set { m_encryptedData = value; }
        }
        /// <summary>
        /// Unlike the other optional fields, encryptedData has no default in its getter and reads
        /// null when unset. Setting this true on null stores an empty array, so an empty field is
        /// written. False on a set array clears it, and any other call changes nothing.
        /// </summary>
        public bool encryptedDataSpecified
        {
            get { return m_encryptedData != null; }
            set { if (value == (m_encryptedData == null)) m_encryptedData = value ? new byte[0] : null; }
        }

        private MsgPlayerInfo m_playerInfo = null;
        [ProtoMember(3, Name = @"playerInfo")]
        public MsgPlayerInfo playerInfo
        {
            get { return m_playerInfo; }
            set { m_playerInfo = value; }
        }

        private GpFeedbackReq m_gpFeedbackReq = null;
        [ProtoMember(5, Name = @"gpFeedbackReq")]
        public GpFeedbackReq gpFeedbackReq
        {
            get { return m_gpFeedbackReq; }
            set { m_gpFeedbackReq = value; }
        }

        private SocialBindReq m_socialBindReq = null;
        [ProtoMember(101, Name = @"socialBindReq")]
        public SocialBindReq socialBindReq
        {
            get { return m_socialBindReq; }
            set { m_socialBindReq = value; }
        }

        private FriendReq m_friendReq = null;
        [ProtoMember(103, Name = @"friendReq")]
        public FriendReq friendReq
        {
            get { return m_friendReq; }
            set { m_friendReq = value; }
        }

        private FriendRsp m_friendRsp = null;
        [ProtoMember(104, Name = @"friendRsp")]
        public FriendRsp friendRsp
        {
            get { return m_friendRsp; }
            set { m_friendRsp = value; }
        }

        private IExtension extensionObject;
        /// <summary>
        /// Keeps wire fields that no member here maps, such as a body field number this class does
        /// not list; made only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
