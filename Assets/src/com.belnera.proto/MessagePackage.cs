using System.Collections.Generic;
using ProtoBuf;

namespace com.belnera.proto
{
    /// <summary>
    /// What goes over the connection: one or more messages (field 1).
    /// </summary>
    [ProtoContract(Name = @"MessagePackage")]
    public class MessagePackage : IExtensible
    {
        public MessagePackage()
        {
        }

        // Created here: EldaNor's reader adds to this list and never assigns one.
        private readonly List<Message> m_message = new List<Message>();
        [ProtoMember(1, Name = @"message")]
        public List<Message> message
        {
            get { return m_message; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
