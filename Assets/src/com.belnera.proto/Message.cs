/*
 * Wraps one request or reply as a protobuf-net contract; head and body start null and are filled
 * by the sender or by the reader.
 */
using ProtoBuf;

namespace com.belnera.proto
{
    /// <summary>
    /// One request or reply: head (field 1) and body (field 2).
    /// </summary>
    [ProtoContract(Name = @"Message")]
    public class Message : IExtensible
    {
        public Message()
        {
        }

        private MessageHead m_head = null;
        [ProtoMember(1, Name = @"head")]
        public MessageHead head
        {
            get { return m_head; }
            set { m_head = value; }
        }

        /// <summary>
        /// As with head, a null body is not written and reads back as null, so code reading a reply
        /// checks it before use.
        /// </summary>
        private MessageBody m_body = null;
        [ProtoMember(2, Name = @"body")]
        public MessageBody body
        {
            get { return m_body; }
            set { m_body = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
