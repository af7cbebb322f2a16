using System.Collections.Generic;
using ProtoBuf;

namespace com.belnera.proto
{
    /// <summary>
    /// The friends the client sends to the server (field 1).
    /// </summary>
    [ProtoContract(Name = @"FriendReq")]
    public class FriendReq : IExtensible
    {
        public FriendReq()
        {
        }

        // Created here: EldaNor's reader adds to this list and never assigns one.
        private readonly List<FriendInfo> m_friends = new List<FriendInfo>();
        [ProtoMember(1, Name = @"friends")]
        public List<FriendInfo> friends
        {
            get { return m_friends; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
