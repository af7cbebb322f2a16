/*
 * Carries one feedback report as a protobuf-net contract. It has five plain string fields and an
 * optional email. The email's presence is tracked by a null backing field, which protobuf-net
 * reads through emailSpecified when writing.
 */
using ProtoBuf;

namespace com.belnera.proto
{
    /// <summary>
    /// A player's feedback. Fields 1-5 are sent when not null; email (6) is optional: setting it
    /// marks it specified.
    /// </summary>
    [ProtoContract(Name = @"GpFeedbackReq")]
    public class GpFeedbackReq : IExtensible
    {
        public GpFeedbackReq()
        {
        }

        private string m_userName;
        [ProtoMember(1, IsRequired = true, Name = @"userName")]
        public string userName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }

        private string m_deviceModel;
        [ProtoMember(2, IsRequired = true, Name = @"deviceModel")]
        public string deviceModel
        {
            get { return m_deviceModel; }
            set { m_deviceModel = value; }
        }

        private string m_subject;
        [ProtoMember(3, IsRequired = true, Name = @"subject")]
        public string subject
        {
            get { return m_subject; }
            set { m_subject = value; }
        }

        private string m_content;
        [ProtoMember(4, IsRequired = true, Name = @"content")]
        public string content
        {
            get { return m_content; }
            set { m_content = value; }
        }

        private string m_version;
        [ProtoMember(5, IsRequired = true, Name = @"version")]
        public string version
        {
            get { return m_version; }
            set { m_version = value; }
        }

        private string m_email;
        [ProtoMember(6, Name = @"email")]
        public string email
        {
            // Reads as "" when unset, so an empty result does not show whether an email was given;
            // emailSpecified does.
            get { return m_email ?? ""; }
            set { m_email = value; }
        }
        public bool emailSpecified
        {
            get { return m_email != null; }
            // Only acts when the flag would change. True on a null email stores "", which is then
            // sent as an empty field. False on a set email drops it back to null, so it is not
            // sent.
            set { if (value == (m_email == null)) m_email = value ? email : null; }
        }

        private IExtension extensionObject;
        /// <summary>
        /// Holds any wire fields this class does not map, created only when asked with
        /// createIfMissing.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
