/*
 * Carries a message's kind, user, result and encryption flag as a protobuf-net contract. messageId
 * is plain and required. The other three use nullable backing fields so each can be left out of
 * the written message. protobuf-net decides this from the matching xxxSpecified property.
 */
using ProtoBuf;

namespace com.belnera.proto
{
    /// <summary>
    /// Message kind (1, always sent), user id (2), error code (3) and encryption flag (4). Setting
    /// an optional field marks it specified; setting its xxxSpecified to false clears it.
    /// </summary>
    [ProtoContract(Name = @"MessageHead")]
    public class MessageHead : IExtensible
    {
        public MessageHead()
        {
        }

        private MessageId m_messageId;
        [ProtoMember(1, IsRequired = true, Name = @"messageId")]
        public MessageId messageId
        {
            get { return m_messageId; }
            set { m_messageId = value; }
        }

        private string m_userId;
        [ProtoMember(2, Name = @"userId")]
        public string userId
        {
            get { return m_userId ?? ""; }
            set { m_userId = value; }
        }
        public bool userIdSpecified
        {
            get { return m_userId != null; }
            set { if (value == (m_userId == null)) m_userId = value ? userId : null; }
        }

        private ErrorCode? m_errorCode;
        [ProtoMember(3, Name = @"errorCode")]
        public ErrorCode errorCode
        {
            // When no error code was set, this reads as default(ErrorCode), the member whose value
            // is 0, not NoError. errorCodeSpecified tells whether a code was actually received.
            get { return m_errorCode ?? default(ErrorCode); }
            set { m_errorCode = value; }
        }
        public bool errorCodeSpecified
        {
            get { return m_errorCode != null; }
            set { if (value == (m_errorCode == null)) m_errorCode = value ? errorCode : (ErrorCode?)null; }
        }

        private int? m_encryption;
        [ProtoMember(4, Name = @"encryption")]
        public int encryption
        {
            get { return m_encryption ?? 0; }
            set { m_encryption = value; }
        }
        public bool encryptionSpecified
        {
            get { return m_encryption != null; }
            // Changes only when the flag differs from the field's state: true on an unset flag
            // stores 0, false clears it.
            set { if (value == (m_encryption == null)) m_encryption = value ? encryption : (int?)null; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            // Unmapped wire fields are kept here; none exists until createIfMissing asks for one.
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
