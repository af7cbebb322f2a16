/*
 * Encodes and decodes a fixed set of message and enum types to and from the protobuf wire format
 * by hand, as a TypeModel subclass. A caller's type is mapped by GetKeyImpl to its index in
 * knownTypes, and Serialize and Deserialize switch on that index to the matching private Write or
 * Read overload. Writers emit a field header and then the value, nesting messages through
 * StartSubItem and EndSubItem, so a MessagePackage descends into Message, then into MessageHead
 * and MessageBody, then into the payload types. Readers loop over field headers until the current
 * message ends, create their target lazily and keep unmatched fields as extension data. Enums are
 * translated by explicit tables in both directions.
 */
using System;
using System.Collections.Generic;
using ProtoBuf.Meta;
using ProtoBuf;

/// <summary>
/// A fixed TypeModel for the com.belnera.proto message types. Each Write and Read pair encodes one
/// type by hand with protobuf field numbers. Those numbers and the enum wire values must match the
/// peer's schema exactly, or both sides misread each other.
/// </summary>
public sealed class EldaNor : TypeModel
{
  /// <summary>
  /// Writes a standalone ErrorCode as field 1. Wire values are fixed per member and are not the CLR
  /// underlying values: UnknownError is 20, not 5. A member missing from this chain throws instead
  /// of being sent.
  /// </summary>
  private static void Write(com.belnera.proto.ErrorCode value, ProtoWriter writer)
  {
    // The header goes out before the value is mapped, so an unmapped member throws after field 1's
    // header is already in the stream. The enum is framed as field 1 of a one-field message.
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    com.belnera.proto.ErrorCode valueLocal = value;
    // Members are compared one by one rather than cast to int, because each member has its own
    // chosen wire number. The order of the checks does not change the output, since each named
    // member matches exactly one branch.
    if (valueLocal == com.belnera.proto.ErrorCode.SocialPeeding)
    {
      ProtoWriter.WriteInt32(0, writer);
    }
    else if (valueLocal == com.belnera.proto.ErrorCode.NoError)
    {
      ProtoWriter.WriteInt32(1, writer);
    }
    else if (valueLocal == com.belnera.proto.ErrorCode.Invalidrequest)
    {
      ProtoWriter.WriteInt32(2, writer);
    }
    else if (valueLocal == com.belnera.proto.ErrorCode.PermissionDenied)
    {
      ProtoWriter.WriteInt32(3, writer);
    }
    else if (valueLocal == com.belnera.proto.ErrorCode.UserNotExist)
    {
      ProtoWriter.WriteInt32(4, writer);
    }
    else if (valueLocal == com.belnera.proto.ErrorCode.UnknownError)
    {
      ProtoWriter.WriteInt32(20, writer);
    }
    else if (valueLocal == com.belnera.proto.ErrorCode.Failure_PlayerInfo_Upload_Cheat)
    {
      ProtoWriter.WriteInt32(5, writer);
    }
    else {
      // Reached for any value outside the seven named members, such as an integer cast into the
      // enum. No value bytes follow the header already written.
      ProtoWriter.ThrowEnumException(writer, value);
    }
  }
  /// <summary>
  /// The incoming value is ignored. Any wire number outside 0–5 and 20 throws, so a peer that adds
  /// a new code breaks this reader until a case is added here.
  /// </summary>
  private static com.belnera.proto.ErrorCode Read(com.belnera.proto.ErrorCode value, ProtoReader reader)
  {
    // The default start value is needed only for definite assignment. Each matched case replaces
    // it, and the default case throws through ThrowEnumException, so the default is never returned
    // for an unmapped number.
    com.belnera.proto.ErrorCode newValue = default(com.belnera.proto.ErrorCode);
    // No field header is read here, so the reader must already be positioned on the varint body of
    // the field.
    int enumValue = reader.ReadInt32();
    // Inverse of the writer's table. Example: wire 5 gives Failure_PlayerInfo_Upload_Cheat and
    // wire 20 gives UnknownError, so a value written by the writer reads back as the same member.
    switch(enumValue)
    {
      case 0: newValue = com.belnera.proto.ErrorCode.SocialPeeding;
        break;
      case 1: newValue = com.belnera.proto.ErrorCode.NoError;
        break;
      case 2: newValue = com.belnera.proto.ErrorCode.Invalidrequest;
        break;
      case 3: newValue = com.belnera.proto.ErrorCode.PermissionDenied;
        break;
      case 4: newValue = com.belnera.proto.ErrorCode.UserNotExist;
        break;
      case 5: newValue = com.belnera.proto.ErrorCode.Failure_PlayerInfo_Upload_Cheat;
        break;
      case 20: newValue = com.belnera.proto.ErrorCode.UnknownError;
        break;
      default: reader.ThrowEnumException(typeof(com.belnera.proto.ErrorCode), enumValue); break;
    }
    return newValue;
  }
  /// <summary>
  /// An exact type match is required. A subclass throws, because its extra members would be
  /// silently dropped.
  /// </summary>
  private static void Write(com.belnera.proto.FriendInfo value, ProtoWriter writer)
  {
    // GetType on a null value throws NullReferenceException before any byte is written, so callers
    // and the list writers must pass a non-null FriendInfo.
    if(value.GetType() != typeof(com.belnera.proto.FriendInfo)) TypeModel.ThrowUnexpectedSubtype(typeof(com.belnera.proto.FriendInfo), value.GetType());
    // Fields 1 and 2 have no Specified flags, and null alone decides presence: an empty string is
    // still written as a zero-length field, while null leaves the field out.
    string valueLocal = value.name;
    if(valueLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      ProtoWriter.WriteString(valueLocal, writer);
    }
    valueLocal = value.socialId;
    if(valueLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
      ProtoWriter.WriteString(valueLocal, writer);
    }
    // socialType has no Specified flag, so field 3 is always written. Any member but Facebook
    // (wire 1) throws. That includes the enum's default value if it is not Facebook.
    com.belnera.proto.SocialType socialTypeLocal = value.socialType;
    ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
    if (socialTypeLocal == com.belnera.proto.SocialType.Facebook)
    {
      ProtoWriter.WriteInt32(1, writer);
    }
    else { ProtoWriter.ThrowEnumException(writer, socialTypeLocal); }
    // The Specified flags decide presence. A zero stage is still sent when stageSpecified is true,
    // and a nonzero one is skipped when it is false.
    if(value.stageSpecified) 
    {
      int intTypeLocal4 = value.stage;
      ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
      ProtoWriter.WriteInt32(intTypeLocal4, writer);
    }
    // leftActiveTime follows the same flag rule as stage. A negative int is written by WriteInt32
    // as a ten-byte varint, the standard protobuf encoding for negative int32 values.
    if(value.leftActiveTimeSpecified) 
    {
      int intTypeLocal5 = value.leftActiveTime;
      ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
      ProtoWriter.WriteInt32(intTypeLocal5, writer);
    }
    // Field 6 needs both the flag and a non-null string. A specified but null aniformId is
    // omitted, so after a round trip aniformIdSpecified comes back false.
    if(value.aniformIdSpecified) 
    {
      valueLocal = value.aniformId;
      if(valueLocal != null) 
      {
        ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
        ProtoWriter.WriteString(valueLocal, writer);
      }
    }
    // Replays unknown fields captured at read time, so fields from a newer schema survive a
    // read-then-write round trip.
    ProtoWriter.AppendExtensionData(value, writer);
  }
  /// <summary>
  /// The object is created lazily on the first field, or at the end if the message was empty, so a
  /// zero-length submessage still yields a non-null instance. NoteObject registers it with the
  /// reader for reference tracking.
  /// </summary>
  private static com.belnera.proto.FriendInfo Read(com.belnera.proto.FriendInfo value, ProtoReader reader)
  {
    // The loop ends on a header of 0, which ReadFieldHeader returns at the end of the stream or of
    // the enclosing sub-item. The cases dispatch on the field number alone, so fields may arrive
    // in any order.
    int num;
    while((num = reader.ReadFieldHeader()) > 0)
    {
      // strTemp is shared by the string cases 1, 2 and 6 and only carries a value within one case.
      string strTemp;
      switch (num)
      {
        // A repeated field number overwrites the earlier value: last one wins, as in protobuf.
        case 1:
          // This lazy-create block repeats in every case so that whichever field arrives first
          // builds the object. When the caller passes an existing instance, no new one is made and
          // the fields merge into it.
          if(value == null) 
          {
            com.belnera.proto.FriendInfo instanceLocal = new com.belnera.proto.FriendInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          // Only a non-null result is assigned, so merging into a passed-in instance never clears
          // a name that was already set.
          if (strTemp != null)
          {
            value.name = strTemp;
          }
          break;
        case 2:
          if(value == null) 
          {
            com.belnera.proto.FriendInfo instanceLocal = new com.belnera.proto.FriendInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.socialId = strTemp;
          }
          break;
        // Any wire value but 1 throws. There is no fallback to the default for unknown social
        // types.
        case 3:
          if(value == null) 
          {
            com.belnera.proto.FriendInfo instanceLocal = new com.belnera.proto.FriendInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          // The converted value is kept in a local and stored only after the switch, so a rejected
          // wire value throws before socialType on the object is changed.
          int enumValueLocal3 = reader.ReadInt32();
          com.belnera.proto.SocialType socialTypeTemp3 = default(com.belnera.proto.SocialType);
          switch(enumValueLocal3)
          {
            case 1: socialTypeTemp3 = com.belnera.proto.SocialType.Facebook;
              break;
            default: reader.ThrowEnumException(typeof(com.belnera.proto.SocialType), enumValueLocal3); break;
          }
          value.socialType = socialTypeTemp3;
          break;
        case 4:
          if(value == null) 
          {
            com.belnera.proto.FriendInfo instanceLocal = new com.belnera.proto.FriendInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          // Unlike socialType, stage and leftActiveTime record their presence with a Specified
          // flag. Write reads those flags to decide whether to emit fields 4 and 5 again.
          int intTemp15 = reader.ReadInt32();
          value.stage = intTemp15;
          value.stageSpecified = true;
          break;
        case 5:
          if(value == null) 
          {
            com.belnera.proto.FriendInfo instanceLocal = new com.belnera.proto.FriendInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          int intTemp16 = reader.ReadInt32();
          value.leftActiveTime = intTemp16;
          value.leftActiveTimeSpecified = true;
          break;
        case 6:
          if(value == null) 
          {
            com.belnera.proto.FriendInfo instanceLocal = new com.belnera.proto.FriendInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.aniformId = strTemp;
          }
          // The flag is set even when ReadString returns null, unlike fields 1 and 2, which have
          // no flag at all.
          value.aniformIdSpecified = true;
          break;
        // Unknown field numbers are kept as extension data rather than skipped, so
        // AppendExtensionData in Write can emit them again.
        default:
          if(value == null) 
          {
            com.belnera.proto.FriendInfo instanceLocal = new com.belnera.proto.FriendInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          reader.AppendExtensionData(value);
          break;
      }
    }
    if(value == null) 
    {
      com.belnera.proto.FriendInfo instanceLocal = new com.belnera.proto.FriendInfo();
      ProtoReader.NoteObject(instanceLocal, reader);
      value = instanceLocal;
    }
    return value;
  }
  /// <summary>
  /// Each friend is a length-delimited submessage under repeated field 1. A null list writes no
  /// field, so it cannot be told apart from an empty list on the wire. A null element inside the
  /// list is not guarded here.
  /// </summary>
  private static void Write(com.belnera.proto.FriendReq value, ProtoWriter writer)
  {
    if(value.GetType() != typeof(com.belnera.proto.FriendReq)) TypeModel.ThrowUnexpectedSubtype(typeof(com.belnera.proto.FriendReq), value.GetType());
    // friends is read once into a local and walked with Count and the indexer, so list order
    // becomes wire order and each element becomes its own field-1 entry.
    var listValueLocal2 = value.friends;
    if(listValueLocal2 != null)
    {
      for(int iterLocal = 0; iterLocal < listValueLocal2.Count; iterLocal++) 
      {
        com.belnera.proto.FriendInfo elemTemp = listValueLocal2[iterLocal];
        // StartSubItem reserves a length prefix and EndSubItem fills it in once the nested
        // FriendInfo bytes are known. The token pairs the two calls, and the pairs must close in
        // the order they opened.
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token = ProtoWriter.StartSubItem(elemTemp, writer);
        Write(elemTemp, writer);
        ProtoWriter.EndSubItem(token, writer);
      }
    }
    ProtoWriter.AppendExtensionData(value, writer);
  }
  /// <summary>
  /// Consecutive field-1 entries are read in one do/while via TryReadFieldHeader. Entries split by
  /// other fields re-enter case 1 and append to the same list.
  /// </summary>
  private static com.belnera.proto.FriendReq Read(com.belnera.proto.FriendReq value, ProtoReader reader)
  {
    int num;
    while((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
          if(value == null) 
          {
            com.belnera.proto.FriendReq instanceLocal = new com.belnera.proto.FriendReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          // A list created here is filled but never stored back to value.friends. Only an already
          // present list receives the items.
          var colTemp12 = value.friends;
          if(colTemp12 == null)
          {
            colTemp12 = new System.Collections.Generic.List<com.belnera.proto.FriendInfo>();
          }
          // This is captured before the loop because TryReadFieldHeader only moves on when the
          // next header has this same number.
          int fieldNumberLocal = reader.FieldNumber;
          do
          {
            var colValueLocal12 = colTemp12;
            SubItemToken tokenLocal5 = ProtoReader.StartSubItem(reader);
            // Each entry is read with a null target, so a fresh FriendInfo is built per entry
            // instead of merging into the previous one. The sub-item token limits the nested read
            // to that entry's length.
            com.belnera.proto.FriendInfo elemTemp = Read((com.belnera.proto.FriendInfo)null, reader);
            ProtoReader.EndSubItem(tokenLocal5, reader);
            colValueLocal12.Add(elemTemp);
          }
          while (reader.TryReadFieldHeader(fieldNumberLocal));
          break;
        default:
          if(value == null) 
          {
            com.belnera.proto.FriendReq instanceLocal = new com.belnera.proto.FriendReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          reader.AppendExtensionData(value);
          break;
      }
    }
    if(value == null) 
    {
      com.belnera.proto.FriendReq instanceLocal = new com.belnera.proto.FriendReq();
      ProtoReader.NoteObject(instanceLocal, reader);
      value = instanceLocal;
    }
    return value;
  }
  /// <summary>
  /// Same layout as FriendReq: repeated FriendInfo under field 1.
  /// </summary>
  private static void Write(com.belnera.proto.FriendRsp value, ProtoWriter writer)
  {
    // Byte for byte the same encoding as FriendReq. On the wire, a payload of either type is told
    // apart only by the enclosing MessageBody field, 103 or 104.
    if(value.GetType() != typeof(com.belnera.proto.FriendRsp)) TypeModel.ThrowUnexpectedSubtype(typeof(com.belnera.proto.FriendRsp), value.GetType());
    var listValueLocal2 = value.friends;
    if(listValueLocal2 != null)
    {
      for(int iterLocal = 0; iterLocal < listValueLocal2.Count; iterLocal++) 
      {
        com.belnera.proto.FriendInfo elemTemp = listValueLocal2[iterLocal];
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token = ProtoWriter.StartSubItem(elemTemp, writer);
        Write(elemTemp, writer);
        ProtoWriter.EndSubItem(token, writer);
      }
    }
    ProtoWriter.AppendExtensionData(value, writer);
  }
  /// <summary>
  /// Mirrors FriendReq's reader, including the list that is created but not assigned when friends
  /// was null.
  /// </summary>
  private static com.belnera.proto.FriendRsp Read(com.belnera.proto.FriendRsp value, ProtoReader reader)
  {
    int num;
    while((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
          if(value == null) 
          {
            com.belnera.proto.FriendRsp instanceLocal = new com.belnera.proto.FriendRsp();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          var colTemp12 = value.friends;
          if(colTemp12 == null)
          {
            colTemp12 = new System.Collections.Generic.List<com.belnera.proto.FriendInfo>();
          }
          // Only case 1 reaches this point, so fieldNumberLocal is 1 and the loop gathers the run
          // of consecutive friend entries.
          int fieldNumberLocal = reader.FieldNumber;
          do
          {
            var colValueLocal12 = colTemp12;
            SubItemToken tokenLocal5 = ProtoReader.StartSubItem(reader);
            com.belnera.proto.FriendInfo elemTemp = Read((com.belnera.proto.FriendInfo)null, reader);
            ProtoReader.EndSubItem(tokenLocal5, reader);
            colValueLocal12.Add(elemTemp);
          }
          while (reader.TryReadFieldHeader(fieldNumberLocal));
          break;
        default:
          if(value == null) 
          {
            com.belnera.proto.FriendRsp instanceLocal = new com.belnera.proto.FriendRsp();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          reader.AppendExtensionData(value);
          break;
      }
    }
    if(value == null) 
    {
      com.belnera.proto.FriendRsp instanceLocal = new com.belnera.proto.FriendRsp();
      ProtoReader.NoteObject(instanceLocal, reader);
      value = instanceLocal;
    }
    return value;
  }
  /// <summary>
  /// Fields 1–5 have no Specified flags and are written whenever non-null. Only email (6) is gated
  /// by emailSpecified.
  /// </summary>
  private static void Write(com.belnera.proto.GpFeedbackReq value, ProtoWriter writer)
  {
    if(value.GetType() != typeof(com.belnera.proto.GpFeedbackReq)) TypeModel.ThrowUnexpectedSubtype(typeof(com.belnera.proto.GpFeedbackReq), value.GetType());
    // The five plain strings are written in field order 1 to 5, each skipped when null. Read
    // dispatches on field number, so the order is not needed for decoding.
    string valueLocal = value.userName;
    if(valueLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      ProtoWriter.WriteString(valueLocal, writer);
    }
    valueLocal = value.deviceModel;
    if(valueLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
      ProtoWriter.WriteString(valueLocal, writer);
    }
    valueLocal = value.subject;
    if(valueLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
      ProtoWriter.WriteString(valueLocal, writer);
    }
    valueLocal = value.content;
    if(valueLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
      ProtoWriter.WriteString(valueLocal, writer);
    }
    valueLocal = value.version;
    if(valueLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
      ProtoWriter.WriteString(valueLocal, writer);
    }
    // email needs both emailSpecified and a non-null value. A set flag with a null email emits
    // nothing, so the receiver decodes the field as absent and its emailSpecified stays false.
    if(value.emailSpecified) 
    {
      valueLocal = value.email;
      if(valueLocal != null) 
      {
        ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
        ProtoWriter.WriteString(valueLocal, writer);
      }
    }
    ProtoWriter.AppendExtensionData(value, writer);
  }
  /// <summary>
  /// Decodes the six feedback fields by number. Only email records presence, through
  /// emailSpecified, and that flag is set whenever field 6 is seen. The other five strings are just
  /// overwritten when present.
  /// </summary>
  private static com.belnera.proto.GpFeedbackReq Read(com.belnera.proto.GpFeedbackReq value, ProtoReader reader)
  {
    int num;
    while((num = reader.ReadFieldHeader()) > 0)
    {
      string strTemp;
      switch (num)
      {
        case 1:
          if(value == null) 
          {
            com.belnera.proto.GpFeedbackReq instanceLocal = new com.belnera.proto.GpFeedbackReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.userName = strTemp;
          }
          break;
        case 2:
          if(value == null) 
          {
            com.belnera.proto.GpFeedbackReq instanceLocal = new com.belnera.proto.GpFeedbackReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.deviceModel = strTemp;
          }
          break;
        case 3:
          if(value == null) 
          {
            com.belnera.proto.GpFeedbackReq instanceLocal = new com.belnera.proto.GpFeedbackReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.subject = strTemp;
          }
          break;
        case 4:
          if(value == null) 
          {
            com.belnera.proto.GpFeedbackReq instanceLocal = new com.belnera.proto.GpFeedbackReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.content = strTemp;
          }
          break;
        case 5:
          if(value == null) 
          {
            com.belnera.proto.GpFeedbackReq instanceLocal = new com.belnera.proto.GpFeedbackReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.version = strTemp;
          }
          break;
        case 6:
          if(value == null) 
          {
            com.belnera.proto.GpFeedbackReq instanceLocal = new com.belnera.proto.GpFeedbackReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.email = strTemp;
          }
          value.emailSpecified = true;
          break;
        default:
          if(value == null) 
          {
            com.belnera.proto.GpFeedbackReq instanceLocal = new com.belnera.proto.GpFeedbackReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          reader.AppendExtensionData(value);
          break;
      }
    }
    if(value == null) 
    {
      com.belnera.proto.GpFeedbackReq instanceLocal = new com.belnera.proto.GpFeedbackReq();
      ProtoReader.NoteObject(instanceLocal, reader);
      value = instanceLocal;
    }
    return value;
  }
  /// <summary>
  /// The head is field 1 and the body field 2, each a nested length-delimited message. A null part
  /// is left out.
  /// </summary>
  private static void Write(com.belnera.proto.Message value, ProtoWriter writer)
  {
    if(value.GetType() != typeof(com.belnera.proto.Message)) TypeModel.ThrowUnexpectedSubtype(typeof(com.belnera.proto.Message), value.GetType());
    // One token variable serves both sub-items, because each StartSubItem and EndSubItem pair
    // closes before the next opens.
    SubItemToken token;
    com.belnera.proto.MessageHead messageHeadLocal = value.head;
    if(messageHeadLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      token = ProtoWriter.StartSubItem(messageHeadLocal, writer);
      Write(messageHeadLocal, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    com.belnera.proto.MessageBody messageBodyLocal = value.body;
    if(messageBodyLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
      token = ProtoWriter.StartSubItem(messageBodyLocal, writer);
      Write(messageBodyLocal, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    ProtoWriter.AppendExtensionData(value, writer);
  }
  /// <summary>
  /// Decodes the envelope: field 1 into head, field 2 into body, and anything else into extension
  /// data. Either part may be missing, which leaves that property at its constructor value.
  /// </summary>
  private static com.belnera.proto.Message Read(com.belnera.proto.Message value, ProtoReader reader)
  {
    int num;
    while((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
          if(value == null) 
          {
            com.belnera.proto.Message instanceLocal = new com.belnera.proto.Message();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          // The existing head is passed in so a repeated field 1 merges into it instead of
          // replacing it. The null check below keeps an existing head when the nested read returns
          // null.
          SubItemToken tokenLocal6 = ProtoReader.StartSubItem(reader);
          com.belnera.proto.MessageHead valueLocal6 = value.head;
          com.belnera.proto.MessageHead messageHeadTemp = Read(valueLocal6, reader);
          ProtoReader.EndSubItem(tokenLocal6, reader);
          if(messageHeadTemp != null) value.head = messageHeadTemp;
          break;
        case 2:
          if(value == null) 
          {
            com.belnera.proto.Message instanceLocal = new com.belnera.proto.Message();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          // Same merge pattern as the head: a repeated field 2 passes the existing body in and
          // updates it field by field.
          SubItemToken tokenLocal7 = ProtoReader.StartSubItem(reader);
          com.belnera.proto.MessageBody valueLocal7 = value.body;
          com.belnera.proto.MessageBody messageBodyTemp = Read(valueLocal7, reader);
          ProtoReader.EndSubItem(tokenLocal7, reader);
          if(messageBodyTemp != null) value.body = messageBodyTemp;
          break;
        default:
          if(value == null) 
          {
            com.belnera.proto.Message instanceLocal = new com.belnera.proto.Message();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          reader.AppendExtensionData(value);
          break;
      }
    }
    if(value == null) 
    {
      com.belnera.proto.Message instanceLocal = new com.belnera.proto.Message();
      ProtoReader.NoteObject(instanceLocal, reader);
      value = instanceLocal;
    }
    return value;
  }
  /// <summary>
  /// Field numbers are sparse (1, 3, 5, 101, 103, 104). Numbers 2 and 102 are not written, and on
  /// read they fall to extension data.
  /// </summary>
  private static void Write(com.belnera.proto.MessageBody value, ProtoWriter writer)
  {
    if(value.GetType() != typeof(com.belnera.proto.MessageBody)) TypeModel.ThrowUnexpectedSubtype(typeof(com.belnera.proto.MessageBody), value.GetType());
    if(value.encryptedDataSpecified) 
    {
      // encryptedData is written raw with WriteBytes, and the model does not transform it. A set
      // flag on a null array writes nothing.
      byte[] buffValueLocal1 = value.encryptedData;
      if(buffValueLocal1 != null) 
      {
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        ProtoWriter.WriteBytes(buffValueLocal1, writer);
      }
    }
    SubItemToken token;
    // Each payload is an independent optional sub-message. Nothing here limits a body to one
    // payload, and those present go out in ascending field order 3, 5, 101, 103, 104.
    com.belnera.proto.MsgPlayerInfo msgPlayerInfoLocal = value.playerInfo;
    if(msgPlayerInfoLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
      token = ProtoWriter.StartSubItem(msgPlayerInfoLocal, writer);
      Write(msgPlayerInfoLocal, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    com.belnera.proto.GpFeedbackReq gpFeedbackReqLocal = value.gpFeedbackReq;
    if(gpFeedbackReqLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
      token = ProtoWriter.StartSubItem(gpFeedbackReqLocal, writer);
      Write(gpFeedbackReqLocal, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    com.belnera.proto.SocialBindReq socialBindReqLocal = value.socialBindReq;
    if(socialBindReqLocal != null) 
    {
      // Field 101 needs a two-byte header, because the tag is 101 × 8 + 2 = 810, and a varint
      // holds only 0 to 127 in one byte.
      ProtoWriter.WriteFieldHeader(101, WireType.String, writer);
      token = ProtoWriter.StartSubItem(socialBindReqLocal, writer);
      Write(socialBindReqLocal, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    com.belnera.proto.FriendReq friendReqLocal = value.friendReq;
    if(friendReqLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(103, WireType.String, writer);
      token = ProtoWriter.StartSubItem(friendReqLocal, writer);
      Write(friendReqLocal, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    com.belnera.proto.FriendRsp friendRspLocal = value.friendRsp;
    if(friendRspLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(104, WireType.String, writer);
      token = ProtoWriter.StartSubItem(friendRspLocal, writer);
      Write(friendRspLocal, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    ProtoWriter.AppendExtensionData(value, writer);
  }
  /// <summary>
  /// Sends each payload field to its type's reader. No link to the head's messageId is made here,
  /// so every payload field present is decoded whatever the id says.
  /// </summary>
  private static com.belnera.proto.MessageBody Read(com.belnera.proto.MessageBody value, ProtoReader reader)
  {
    int num;
    while((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
          if(value == null) 
          {
            com.belnera.proto.MessageBody instanceLocal = new com.belnera.proto.MessageBody();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          // AppendBytes concatenates onto any bytes already there, so a repeated field 1 extends
          // the payload rather than replacing it.
          byte[] buffTemp4 = ProtoReader.AppendBytes(value.encryptedData, reader);
          if (buffTemp4 != null)
          {
            value.encryptedData = buffTemp4;
          }
          // The flag is set even if AppendBytes returns null. In that case Write skips field 1
          // only because of its own null check on the array.
          value.encryptedDataSpecified = true;
          break;
        case 3:
          if(value == null) 
          {
            com.belnera.proto.MessageBody instanceLocal = new com.belnera.proto.MessageBody();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          SubItemToken tokenLocal9 = ProtoReader.StartSubItem(reader);
          com.belnera.proto.MsgPlayerInfo valueLocal9 = value.playerInfo;
          // Passing value.playerInfo lets a second field 3 merge into the first player info. With
          // null, Read builds a new one.
          com.belnera.proto.MsgPlayerInfo msgPlayerInfoTemp = Read(valueLocal9, reader);
          ProtoReader.EndSubItem(tokenLocal9, reader);
          if(msgPlayerInfoTemp != null) value.playerInfo = msgPlayerInfoTemp;
          break;
        case 5:
          if(value == null) 
          {
            com.belnera.proto.MessageBody instanceLocal = new com.belnera.proto.MessageBody();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          SubItemToken tokenLocal10 = ProtoReader.StartSubItem(reader);
          com.belnera.proto.GpFeedbackReq valueLocal10 = value.gpFeedbackReq;
          com.belnera.proto.GpFeedbackReq gpFeedbackReqTemp = Read(valueLocal10, reader);
          ProtoReader.EndSubItem(tokenLocal10, reader);
          if(gpFeedbackReqTemp != null) value.gpFeedbackReq = gpFeedbackReqTemp;
          break;
        case 101:
          if(value == null) 
          {
            com.belnera.proto.MessageBody instanceLocal = new com.belnera.proto.MessageBody();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          SubItemToken tokenLocal11 = ProtoReader.StartSubItem(reader);
          com.belnera.proto.SocialBindReq valueLocal11 = value.socialBindReq;
          com.belnera.proto.SocialBindReq socialBindReqTemp = Read(valueLocal11, reader);
          ProtoReader.EndSubItem(tokenLocal11, reader);
          if(socialBindReqTemp != null) value.socialBindReq = socialBindReqTemp;
          break;
        case 103:
          if(value == null) 
          {
            com.belnera.proto.MessageBody instanceLocal = new com.belnera.proto.MessageBody();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          SubItemToken tokenLocal12 = ProtoReader.StartSubItem(reader);
          com.belnera.proto.FriendReq valueLocal12 = value.friendReq;
          com.belnera.proto.FriendReq friendReqTemp = Read(valueLocal12, reader);
          ProtoReader.EndSubItem(tokenLocal12, reader);
          if(friendReqTemp != null) value.friendReq = friendReqTemp;
          break;
        case 104:
          if(value == null) 
          {
            com.belnera.proto.MessageBody instanceLocal = new com.belnera.proto.MessageBody();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          SubItemToken tokenLocal13 = ProtoReader.StartSubItem(reader);
          com.belnera.proto.FriendRsp valueLocal13 = value.friendRsp;
          com.belnera.proto.FriendRsp friendRspTemp = Read(valueLocal13, reader);
          ProtoReader.EndSubItem(tokenLocal13, reader);
          if(friendRspTemp != null) value.friendRsp = friendRspTemp;
          break;
        default:
          if(value == null) 
          {
            com.belnera.proto.MessageBody instanceLocal = new com.belnera.proto.MessageBody();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          reader.AppendExtensionData(value);
          break;
      }
    }
    if(value == null) 
    {
      com.belnera.proto.MessageBody instanceLocal = new com.belnera.proto.MessageBody();
      ProtoReader.NoteObject(instanceLocal, reader);
      value = instanceLocal;
    }
    return value;
  }
  /// <summary>
  /// messageId (field 1) is always written, and its wire numbers match the payload field numbers in
  /// MessageBody for the social and friend messages (101, 103, 104). Any member not in the chain
  /// throws.
  /// </summary>
  private static void Write(com.belnera.proto.MessageHead value, ProtoWriter writer)
  {
    if(value.GetType() != typeof(com.belnera.proto.MessageHead)) TypeModel.ThrowUnexpectedSubtype(typeof(com.belnera.proto.MessageHead), value.GetType());
    com.belnera.proto.MessageId messageIdLocal = value.messageId;
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    // Wire numbers 0 to 8 and then 101 to 104 are used. Example: LOGOUT_RSP becomes varint 3 in
    // one byte, and SOCIAL_BIND_REQ at 101 also fits in one byte because it is below 128.
    if (messageIdLocal == com.belnera.proto.MessageId.LOGIN_REQ)
    {
      ProtoWriter.WriteInt32(0, writer);
    }
    else if (messageIdLocal == com.belnera.proto.MessageId.LOGIN_RSP)
    {
      ProtoWriter.WriteInt32(1, writer);
    }
    else if (messageIdLocal == com.belnera.proto.MessageId.LOGOUT_REQ)
    {
      ProtoWriter.WriteInt32(2, writer);
    }
    else if (messageIdLocal == com.belnera.proto.MessageId.LOGOUT_RSP)
    {
      ProtoWriter.WriteInt32(3, writer);
    }
    else if (messageIdLocal == com.belnera.proto.MessageId.SAVE_REQ)
    {
      ProtoWriter.WriteInt32(4, writer);
    }
    else if (messageIdLocal == com.belnera.proto.MessageId.SAVE_RSP)
    {
      ProtoWriter.WriteInt32(5, writer);
    }
    else if (messageIdLocal == com.belnera.proto.MessageId.FEEDBACK_RSP)
    {
      ProtoWriter.WriteInt32(6, writer);
    }
    else if (messageIdLocal == com.belnera.proto.MessageId.MSG_FEEDBACK_REQ)
    {
      ProtoWriter.WriteInt32(7, writer);
    }
    else if (messageIdLocal == com.belnera.proto.MessageId.Req_PlayerInfo_Download)
    {
      ProtoWriter.WriteInt32(8, writer);
    }
    else if (messageIdLocal == com.belnera.proto.MessageId.SOCIAL_BIND_REQ)
    {
      ProtoWriter.WriteInt32(101, writer);
    }
    else if (messageIdLocal == com.belnera.proto.MessageId.SOCIAL_BIND_RSP)
    {
      ProtoWriter.WriteInt32(102, writer);
    }
    else if (messageIdLocal == com.belnera.proto.MessageId.FRIEND_MESSAGE_REQ)
    {
      ProtoWriter.WriteInt32(103, writer);
    }
    else if (messageIdLocal == com.belnera.proto.MessageId.FRIEND_MESSAGE_RSP)
    {
      ProtoWriter.WriteInt32(104, writer);
    }
    else {
      ProtoWriter.ThrowEnumException(writer, messageIdLocal);
    }
    // userId needs both the flag and a non-null string, like the other optional strings in this
    // model.
    if(value.userIdSpecified) 
    {
      string valueLocal2 = value.userId;
      if(valueLocal2 != null) 
      {
        ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
        ProtoWriter.WriteString(valueLocal2, writer);
      }
    }
    // This ErrorCode mapping is a copy of the standalone ErrorCode writer. Keep the two in step
    // when codes change.
    if(value.errorCodeSpecified) 
    {
      com.belnera.proto.ErrorCode errorCodeLocal3 = value.errorCode;
      ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
      if (errorCodeLocal3 == com.belnera.proto.ErrorCode.SocialPeeding)
      {
        ProtoWriter.WriteInt32(0, writer);
      }
      else if (errorCodeLocal3 == com.belnera.proto.ErrorCode.NoError)
      {
        ProtoWriter.WriteInt32(1, writer);
      }
      else if (errorCodeLocal3 == com.belnera.proto.ErrorCode.Invalidrequest)
      {
        ProtoWriter.WriteInt32(2, writer);
      }
      else if (errorCodeLocal3 == com.belnera.proto.ErrorCode.PermissionDenied)
      {
        ProtoWriter.WriteInt32(3, writer);
      }
      else if (errorCodeLocal3 == com.belnera.proto.ErrorCode.UserNotExist)
      {
        ProtoWriter.WriteInt32(4, writer);
      }
      else if (errorCodeLocal3 == com.belnera.proto.ErrorCode.UnknownError)
      {
        ProtoWriter.WriteInt32(20, writer);
      }
      else if (errorCodeLocal3 == com.belnera.proto.ErrorCode.Failure_PlayerInfo_Upload_Cheat)
      {
        ProtoWriter.WriteInt32(5, writer);
      }
      else {
        ProtoWriter.ThrowEnumException(writer, errorCodeLocal3);
      }
    }
    // encryption is a plain int sent as field 4 only when flagged. Its value is not interpreted
    // here, and MessageBody's encryptedData bytes are passed through as they are.
    if(value.encryptionSpecified) 
    {
      int intTypeLocal5 = value.encryption;
      ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
      ProtoWriter.WriteInt32(intTypeLocal5, writer);
    }
    ProtoWriter.AppendExtensionData(value, writer);
  }
  /// <summary>
  /// Decodes header fields 1 to 4. userId, errorCode and encryption set their Specified flags when
  /// they arrive, while messageId is stored without one.
  /// </summary>
  private static com.belnera.proto.MessageHead Read(com.belnera.proto.MessageHead value, ProtoReader reader)
  {
    int num;
    while((num = reader.ReadFieldHeader()) > 0)
    {
      string strTemp;
      switch (num)
      {
        case 1:
          if(value == null) 
          {
            com.belnera.proto.MessageHead instanceLocal = new com.belnera.proto.MessageHead();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          // Unknown message ids throw, which ends decoding of the whole enclosing package.
          int enumValueLocal5 = reader.ReadInt32();
          com.belnera.proto.MessageId valueLocal5 = default(com.belnera.proto.MessageId);
          switch(enumValueLocal5)
          {
            case 0: valueLocal5 = com.belnera.proto.MessageId.LOGIN_REQ;
              break;
            case 1: valueLocal5 = com.belnera.proto.MessageId.LOGIN_RSP;
              break;
            case 2: valueLocal5 = com.belnera.proto.MessageId.LOGOUT_REQ;
              break;
            case 3: valueLocal5 = com.belnera.proto.MessageId.LOGOUT_RSP;
              break;
            case 4: valueLocal5 = com.belnera.proto.MessageId.SAVE_REQ;
              break;
            case 5: valueLocal5 = com.belnera.proto.MessageId.SAVE_RSP;
              break;
            case 6: valueLocal5 = com.belnera.proto.MessageId.FEEDBACK_RSP;
              break;
            case 7: valueLocal5 = com.belnera.proto.MessageId.MSG_FEEDBACK_REQ;
              break;
            case 8: valueLocal5 = com.belnera.proto.MessageId.Req_PlayerInfo_Download;
              break;
            case 101: valueLocal5 = com.belnera.proto.MessageId.SOCIAL_BIND_REQ;
              break;
            case 102: valueLocal5 = com.belnera.proto.MessageId.SOCIAL_BIND_RSP;
              break;
            case 103: valueLocal5 = com.belnera.proto.MessageId.FRIEND_MESSAGE_REQ;
              break;
            case 104: valueLocal5 = com.belnera.proto.MessageId.FRIEND_MESSAGE_RSP;
              break;
            default: reader.ThrowEnumException(typeof(com.belnera.proto.MessageId), enumValueLocal5); break;
          }
          // messageId has no Specified flag. If field 1 never arrives, the property keeps its
          // constructor value.
          value.messageId = valueLocal5;
          break;
        case 2:
          if(value == null) 
          {
            com.belnera.proto.MessageHead instanceLocal = new com.belnera.proto.MessageHead();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.userId = strTemp;
          }
          // The flag is set on arrival, so an empty userId string still counts as present and
          // Write sends it again.
          value.userIdSpecified = true;
          break;
        case 3:
          if(value == null) 
          {
            com.belnera.proto.MessageHead instanceLocal = new com.belnera.proto.MessageHead();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          int enumValueLocal8 = reader.ReadInt32();
          // The mapped code is held in a local and stored only after the switch, so a rejected
          // number throws with errorCode and errorCodeSpecified unchanged.
          com.belnera.proto.ErrorCode valueLocal8 = default(com.belnera.proto.ErrorCode);
          switch(enumValueLocal8)
          {
            case 0: valueLocal8 = com.belnera.proto.ErrorCode.SocialPeeding;
              break;
            case 1: valueLocal8 = com.belnera.proto.ErrorCode.NoError;
              break;
            case 2: valueLocal8 = com.belnera.proto.ErrorCode.Invalidrequest;
              break;
            case 3: valueLocal8 = com.belnera.proto.ErrorCode.PermissionDenied;
              break;
            case 4: valueLocal8 = com.belnera.proto.ErrorCode.UserNotExist;
              break;
            case 5: valueLocal8 = com.belnera.proto.ErrorCode.Failure_PlayerInfo_Upload_Cheat;
              break;
            case 20: valueLocal8 = com.belnera.proto.ErrorCode.UnknownError;
              break;
            default: reader.ThrowEnumException(typeof(com.belnera.proto.ErrorCode), enumValueLocal8); break;
          }
          value.errorCode = valueLocal8;
          value.errorCodeSpecified = true;
          break;
        case 4:
          if(value == null) 
          {
            com.belnera.proto.MessageHead instanceLocal = new com.belnera.proto.MessageHead();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          // encryption is taken as a signed int32 and flagged, so a zero value that arrived stays
          // marked as present for Write.
          int intTemp19 = reader.ReadInt32();
          value.encryption = intTemp19;
          value.encryptionSpecified = true;
          break;
        default:
          if(value == null) 
          {
            com.belnera.proto.MessageHead instanceLocal = new com.belnera.proto.MessageHead();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          reader.AppendExtensionData(value);
          break;
      }
    }
    if(value == null) 
    {
      com.belnera.proto.MessageHead instanceLocal = new com.belnera.proto.MessageHead();
      ProtoReader.NoteObject(instanceLocal, reader);
      value = instanceLocal;
    }
    return value;
  }
  /// <summary>
  /// Standalone MessageId writer, used via Serialize key 8. Its mapping must match the inline one
  /// in the MessageHead writer.
  /// </summary>
  private static void Write(com.belnera.proto.MessageId value, ProtoWriter writer)
  {
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    com.belnera.proto.MessageId valueLocal = value;
    // The chain checks the same thirteen members in the same order as the MessageHead writer and
    // ends in a throw for anything else.
    if (valueLocal == com.belnera.proto.MessageId.LOGIN_REQ)
    {
      ProtoWriter.WriteInt32(0, writer);
    }
    else if (valueLocal == com.belnera.proto.MessageId.LOGIN_RSP)
    {
      ProtoWriter.WriteInt32(1, writer);
    }
    else if (valueLocal == com.belnera.proto.MessageId.LOGOUT_REQ)
    {
      ProtoWriter.WriteInt32(2, writer);
    }
    else if (valueLocal == com.belnera.proto.MessageId.LOGOUT_RSP)
    {
      ProtoWriter.WriteInt32(3, writer);
    }
    else if (valueLocal == com.belnera.proto.MessageId.SAVE_REQ)
    {
      ProtoWriter.WriteInt32(4, writer);
    }
    else if (valueLocal == com.belnera.proto.MessageId.SAVE_RSP)
    {
      ProtoWriter.WriteInt32(5, writer);
    }
    else if (valueLocal == com.belnera.proto.MessageId.FEEDBACK_RSP)
    {
      ProtoWriter.WriteInt32(6, writer);
    }
    else if (valueLocal == com.belnera.proto.MessageId.MSG_FEEDBACK_REQ)
    {
      ProtoWriter.WriteInt32(7, writer);
    }
    else if (valueLocal == com.belnera.proto.MessageId.Req_PlayerInfo_Download)
    {
      ProtoWriter.WriteInt32(8, writer);
    }
    else if (valueLocal == com.belnera.proto.MessageId.SOCIAL_BIND_REQ)
    {
      ProtoWriter.WriteInt32(101, writer);
    }
    else if (valueLocal == com.belnera.proto.MessageId.SOCIAL_BIND_RSP)
    {
      ProtoWriter.WriteInt32(102, writer);
    }
    else if (valueLocal == com.belnera.proto.MessageId.FRIEND_MESSAGE_REQ)
    {
      ProtoWriter.WriteInt32(103, writer);
    }
    else if (valueLocal == com.belnera.proto.MessageId.FRIEND_MESSAGE_RSP)
    {
      ProtoWriter.WriteInt32(104, writer);
    }
    else {
      ProtoWriter.ThrowEnumException(writer, valueLocal);
    }
  }
  private static com.belnera.proto.MessageId Read(com.belnera.proto.MessageId value, ProtoReader reader)
  {
    com.belnera.proto.MessageId newValue = default(com.belnera.proto.MessageId);
    // Same table as case 1 of the MessageHead reader. The value argument is not consulted, and any
    // number from 9 to 100, below 0 or above 104 throws.
    int enumValue = reader.ReadInt32();
    switch(enumValue)
    {
      case 0: newValue = com.belnera.proto.MessageId.LOGIN_REQ;
        break;
      case 1: newValue = com.belnera.proto.MessageId.LOGIN_RSP;
        break;
      case 2: newValue = com.belnera.proto.MessageId.LOGOUT_REQ;
        break;
      case 3: newValue = com.belnera.proto.MessageId.LOGOUT_RSP;
        break;
      case 4: newValue = com.belnera.proto.MessageId.SAVE_REQ;
        break;
      case 5: newValue = com.belnera.proto.MessageId.SAVE_RSP;
        break;
      case 6: newValue = com.belnera.proto.MessageId.FEEDBACK_RSP;
        break;
      case 7: newValue = com.belnera.proto.MessageId.MSG_FEEDBACK_REQ;
        break;
      case 8: newValue = com.belnera.proto.MessageId.Req_PlayerInfo_Download;
        break;
      case 101: newValue = com.belnera.proto.MessageId.SOCIAL_BIND_REQ;
        break;
      case 102: newValue = com.belnera.proto.MessageId.SOCIAL_BIND_RSP;
        break;
      case 103: newValue = com.belnera.proto.MessageId.FRIEND_MESSAGE_REQ;
        break;
      case 104: newValue = com.belnera.proto.MessageId.FRIEND_MESSAGE_RSP;
        break;
      default: reader.ThrowEnumException(typeof(com.belnera.proto.MessageId), enumValue); break;
    }
    return newValue;
  }
  /// <summary>
  /// The top-level container. Each Message is repeated field 1, with a null list treated the same
  /// as an empty one.
  /// </summary>
  private static void Write(com.belnera.proto.MessagePackage value, ProtoWriter writer)
  {
    if(value.GetType() != typeof(com.belnera.proto.MessagePackage)) TypeModel.ThrowUnexpectedSubtype(typeof(com.belnera.proto.MessagePackage), value.GetType());
    // Example: a list of two messages gives two field-1 entries, each opening with tag byte 0x0A
    // (field 1 × 8 + wire type 2), then its length, then the Message bytes.
    var listValueLocal3 = value.message;
    if(listValueLocal3 != null)
    {
      for(int iterLocal = 0; iterLocal < listValueLocal3.Count; iterLocal++) 
      {
        com.belnera.proto.Message elemTemp = listValueLocal3[iterLocal];
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token = ProtoWriter.StartSubItem(elemTemp, writer);
        Write(elemTemp, writer);
        ProtoWriter.EndSubItem(token, writer);
      }
    }
    ProtoWriter.AppendExtensionData(value, writer);
  }
  /// <summary>
  /// Reads the top-level stream. Each field-1 entry is decoded into a new Message inside its own
  /// sub-item limit and added to the collection, and other fields go to extension data.
  /// </summary>
  private static com.belnera.proto.MessagePackage Read(com.belnera.proto.MessagePackage value, ProtoReader reader)
  {
    int num;
    while((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
          if(value == null) 
          {
            com.belnera.proto.MessagePackage instanceLocal = new com.belnera.proto.MessagePackage();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          // As with the friend lists, a list created here is not assigned back to value.message,
          // so messages decoded into a fresh package are lost unless the list was already set.
          var colTemp3 = value.message;
          if(colTemp3 == null)
          {
            colTemp3 = new System.Collections.Generic.List<com.belnera.proto.Message>();
          }
          int fieldNumberLocal = reader.FieldNumber;
          do
          {
            var colValueLocal3 = colTemp3;
            SubItemToken tokenLocal15 = ProtoReader.StartSubItem(reader);
            // A null target means each entry is a fresh Message instead of a merge into the
            // previous entry.
            com.belnera.proto.Message elemTemp = Read((com.belnera.proto.Message)null, reader);
            ProtoReader.EndSubItem(tokenLocal15, reader);
            colValueLocal3.Add(elemTemp);
          }
          while (reader.TryReadFieldHeader(fieldNumberLocal));
          break;
        default:
          if(value == null) 
          {
            com.belnera.proto.MessagePackage instanceLocal = new com.belnera.proto.MessagePackage();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          reader.AppendExtensionData(value);
          break;
      }
    }
    if(value == null) 
    {
      com.belnera.proto.MessagePackage instanceLocal = new com.belnera.proto.MessagePackage();
      ProtoReader.NoteObject(instanceLocal, reader);
      value = instanceLocal;
    }
    return value;
  }
  /// <summary>
  /// Every field is optional and gated by its Specified flag. The currency, chip and saveTime
  /// values travel as strings, not numbers.
  /// </summary>
  private static void Write(com.belnera.proto.MsgPlayerInfo value, ProtoWriter writer)
  {
    if(value.GetType() != typeof(com.belnera.proto.MsgPlayerInfo)) TypeModel.ThrowUnexpectedSubtype(typeof(com.belnera.proto.MsgPlayerInfo), value.GetType());
    if(value.stageSpecified) 
    {
      int intTypeLocal1 = value.stage;
      ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
      ProtoWriter.WriteInt32(intTypeLocal1, writer);
    }
    if(value.aniformIdSpecified) 
    {
      string valueLocal2 = value.aniformId;
      if(valueLocal2 != null) 
      {
        ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
        ProtoWriter.WriteString(valueLocal2, writer);
      }
    }
    if(value.softCurrencySpecified) 
    {
      // Currency strings are sent unparsed and unchecked. Example: "100" goes out as a length byte
      // of 3 followed by three UTF-8 bytes.
      string valueLocal3 = value.softCurrency;
      if(valueLocal3 != null) 
      {
        ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
        ProtoWriter.WriteString(valueLocal3, writer);
      }
    }
    if(value.hardCurrencySpecified) 
    {
      string valueLocal4 = value.hardCurrency;
      if(valueLocal4 != null) 
      {
        ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
        ProtoWriter.WriteString(valueLocal4, writer);
      }
    }
    if(value.chipSpecified) 
    {
      string valueLocal5 = value.chip;
      if(valueLocal5 != null) 
      {
        ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
        ProtoWriter.WriteString(valueLocal5, writer);
      }
    }
    if(value.saveTimeSpecified) 
    {
      string valueLocal6 = value.saveTime;
      if(valueLocal6 != null) 
      {
        ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
        ProtoWriter.WriteString(valueLocal6, writer);
      }
    }
    // A false forceUpload is still sent when forceUploadSpecified is true, so presence and value
    // are separate on the wire.
    if(value.forceUploadSpecified) 
    {
      bool boolTypeLocal7 = value.forceUpload;
      ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
      // WriteBoolean emits a one-byte varint: 1 for true, 0 for false.
      ProtoWriter.WriteBoolean(boolTypeLocal7, writer);
    }
    ProtoWriter.AppendExtensionData(value, writer);
  }
  /// <summary>
  /// Each case sets the matching Specified flag. The decoded object's flags therefore record which
  /// of fields 1 to 7 arrived, and Write uses those same flags to choose what to emit.
  /// </summary>
  private static com.belnera.proto.MsgPlayerInfo Read(com.belnera.proto.MsgPlayerInfo value, ProtoReader reader)
  {
    int num;
    while((num = reader.ReadFieldHeader()) > 0)
    {
      string strTemp;
      switch (num)
      {
        case 1:
          if(value == null) 
          {
            com.belnera.proto.MsgPlayerInfo instanceLocal = new com.belnera.proto.MsgPlayerInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          int intTemp16 = reader.ReadInt32();
          value.stage = intTemp16;
          value.stageSpecified = true;
          break;
        case 2:
          if(value == null) 
          {
            com.belnera.proto.MsgPlayerInfo instanceLocal = new com.belnera.proto.MsgPlayerInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.aniformId = strTemp;
          }
          value.aniformIdSpecified = true;
          break;
        case 3:
          if(value == null) 
          {
            com.belnera.proto.MsgPlayerInfo instanceLocal = new com.belnera.proto.MsgPlayerInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.softCurrency = strTemp;
          }
          value.softCurrencySpecified = true;
          break;
        case 4:
          if(value == null) 
          {
            com.belnera.proto.MsgPlayerInfo instanceLocal = new com.belnera.proto.MsgPlayerInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.hardCurrency = strTemp;
          }
          value.hardCurrencySpecified = true;
          break;
        case 5:
          if(value == null) 
          {
            com.belnera.proto.MsgPlayerInfo instanceLocal = new com.belnera.proto.MsgPlayerInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.chip = strTemp;
          }
          value.chipSpecified = true;
          break;
        case 6:
          if(value == null) 
          {
            com.belnera.proto.MsgPlayerInfo instanceLocal = new com.belnera.proto.MsgPlayerInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.saveTime = strTemp;
          }
          value.saveTimeSpecified = true;
          break;
        case 7:
          if(value == null) 
          {
            com.belnera.proto.MsgPlayerInfo instanceLocal = new com.belnera.proto.MsgPlayerInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          // forceUploadSpecified marks that field 7 arrived even when the decoded value is false.
          bool boolTemp17 = reader.ReadBoolean();
          value.forceUpload = boolTemp17;
          value.forceUploadSpecified = true;
          break;
        default:
          if(value == null) 
          {
            com.belnera.proto.MsgPlayerInfo instanceLocal = new com.belnera.proto.MsgPlayerInfo();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          reader.AppendExtensionData(value);
          break;
      }
    }
    if(value == null) 
    {
      com.belnera.proto.MsgPlayerInfo instanceLocal = new com.belnera.proto.MsgPlayerInfo();
      ProtoReader.NoteObject(instanceLocal, reader);
      value = instanceLocal;
    }
    return value;
  }
  /// <summary>
  /// socialType (2) and stage (4) are always written. stage goes out even when zero, and socialType
  /// throws unless it is Facebook.
  /// </summary>
  private static void Write(com.belnera.proto.SocialBindReq value, ProtoWriter writer)
  {
    if(value.GetType() != typeof(com.belnera.proto.SocialBindReq)) TypeModel.ThrowUnexpectedSubtype(typeof(com.belnera.proto.SocialBindReq), value.GetType());
    // Fields go out in order 1 to 5. Null checks gate fields 1 and 3, and field 5 needs both its
    // flag and a non-null value.
    string valueLocal = value.socialId;
    if(valueLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      ProtoWriter.WriteString(valueLocal, writer);
    }
    com.belnera.proto.SocialType socialTypeLocal = value.socialType;
    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
    if (socialTypeLocal == com.belnera.proto.SocialType.Facebook)
    {
      ProtoWriter.WriteInt32(1, writer);
    }
    else { ProtoWriter.ThrowEnumException(writer, socialTypeLocal); }
    valueLocal = value.socialName;
    if(valueLocal != null) 
    {
      ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
      ProtoWriter.WriteString(valueLocal, writer);
    }
    int intTypeLocal3 = value.stage;
    ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
    ProtoWriter.WriteInt32(intTypeLocal3, writer);
    if(value.aniformIdSpecified) 
    {
      valueLocal = value.aniformId;
      if(valueLocal != null) 
      {
        ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
        ProtoWriter.WriteString(valueLocal, writer);
      }
    }
    ProtoWriter.AppendExtensionData(value, writer);
  }
  /// <summary>
  /// Only aniformId records presence. socialId, socialType, socialName and stage are stored without
  /// flags, so a decoded object cannot tell a missing field from one that held its default.
  /// </summary>
  private static com.belnera.proto.SocialBindReq Read(com.belnera.proto.SocialBindReq value, ProtoReader reader)
  {
    int num;
    while((num = reader.ReadFieldHeader()) > 0)
    {
      string strTemp;
      switch (num)
      {
        case 1:
          if(value == null) 
          {
            com.belnera.proto.SocialBindReq instanceLocal = new com.belnera.proto.SocialBindReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.socialId = strTemp;
          }
          break;
        case 2:
          if(value == null) 
          {
            com.belnera.proto.SocialBindReq instanceLocal = new com.belnera.proto.SocialBindReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          int enumValueLocal2 = reader.ReadInt32();
          com.belnera.proto.SocialType socialTypeTemp2 = default(com.belnera.proto.SocialType);
          switch(enumValueLocal2)
          {
            case 1: socialTypeTemp2 = com.belnera.proto.SocialType.Facebook;
              break;
            default: reader.ThrowEnumException(typeof(com.belnera.proto.SocialType), enumValueLocal2); break;
          }
          value.socialType = socialTypeTemp2;
          break;
        case 3:
          if(value == null) 
          {
            com.belnera.proto.SocialBindReq instanceLocal = new com.belnera.proto.SocialBindReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.socialName = strTemp;
          }
          break;
        case 4:
          if(value == null) 
          {
            com.belnera.proto.SocialBindReq instanceLocal = new com.belnera.proto.SocialBindReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          // stage has no Specified flag here. A missing field 4 leaves the constructor value in
          // place.
          int intTemp15 = reader.ReadInt32();
          value.stage = intTemp15;
          break;
        case 5:
          if(value == null) 
          {
            com.belnera.proto.SocialBindReq instanceLocal = new com.belnera.proto.SocialBindReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          strTemp = reader.ReadString();
          if (strTemp != null)
          {
            value.aniformId = strTemp;
          }
          value.aniformIdSpecified = true;
          break;
        default:
          if(value == null) 
          {
            com.belnera.proto.SocialBindReq instanceLocal = new com.belnera.proto.SocialBindReq();
            ProtoReader.NoteObject(instanceLocal, reader);
            value = instanceLocal;
          }
          reader.AppendExtensionData(value);
          break;
      }
    }
    if(value == null) 
    {
      com.belnera.proto.SocialBindReq instanceLocal = new com.belnera.proto.SocialBindReq();
      ProtoReader.NoteObject(instanceLocal, reader);
      value = instanceLocal;
    }
    return value;
  }
  /// <summary>
  /// Standalone SocialType uses wire value 1 for Facebook. Wire 0 is rejected on read.
  /// </summary>
  private static void Write(com.belnera.proto.SocialType value, ProtoWriter writer)
  {
    ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
    com.belnera.proto.SocialType valueLocal = value;
    if (valueLocal == com.belnera.proto.SocialType.Facebook)
    {
      ProtoWriter.WriteInt32(1, writer);
    }
    else {
      ProtoWriter.ThrowEnumException(writer, valueLocal);
    }
  }
  /// <summary>
  /// Returns Facebook for wire 1 and throws otherwise. The value argument does not affect the
  /// result.
  /// </summary>
  private static com.belnera.proto.SocialType Read(com.belnera.proto.SocialType value, ProtoReader reader)
  {
    com.belnera.proto.SocialType newValue = default(com.belnera.proto.SocialType);
    int enumValue = reader.ReadInt32();
    switch(enumValue)
    {
      case 1: newValue = com.belnera.proto.SocialType.Facebook;
        break;
      default: reader.ThrowEnumException(typeof(com.belnera.proto.SocialType), enumValue); break;
    }
    return newValue;
  }
  /// <summary>
  /// The position of each type in this array is its model key: GetKeyImpl returns it, and Serialize
  /// and Deserialize switch on it. Reordering, inserting or removing an entry must be matched in
  /// both switches, or a type is sent to another type's reader and writer. A type not listed gets
  /// -1, which neither switch handles.
  /// </summary>
  private static readonly System.Type[] knownTypes = new System.Type[]{ typeof(com.belnera.proto.ErrorCode), typeof(com.belnera.proto.FriendInfo), typeof(com.belnera.proto.FriendReq), typeof(com.belnera.proto.FriendRsp), typeof(com.belnera.proto.GpFeedbackReq), typeof(com.belnera.proto.Message), typeof(com.belnera.proto.MessageBody), typeof(com.belnera.proto.MessageHead), typeof(com.belnera.proto.MessageId), typeof(com.belnera.proto.MessagePackage), typeof(com.belnera.proto.MsgPlayerInfo), typeof(com.belnera.proto.SocialBindReq), typeof(com.belnera.proto.SocialType) };
  /// <summary>
  /// Array.IndexOf is a linear search using Type equality, so a subclass of a listed type is not
  /// found and yields -1. Example: typeof(com.belnera.proto.Message) gives 5.
  /// </summary>
  protected override int GetKeyImpl(System.Type type)
  {
    return (System.Array.IndexOf(EldaNor.knownTypes, type));
  }
  /// <summary>
  /// Dispatches on the key from GetKeyImpl, so key 5 means Message and 9 means MessagePackage. An
  /// unknown key writes nothing and does not throw.
  /// </summary>
  protected override void Serialize(int key, object value, ProtoWriter writer)
  {
    // Each cast assumes that value matches the key. A mismatched object throws
    // InvalidCastException before anything is written.
    switch(key)
    {
      case 0: Write((com.belnera.proto.ErrorCode)value, writer); break;
      case 1: Write((com.belnera.proto.FriendInfo)value, writer); break;
      case 2: Write((com.belnera.proto.FriendReq)value, writer); break;
      case 3: Write((com.belnera.proto.FriendRsp)value, writer); break;
      case 4: Write((com.belnera.proto.GpFeedbackReq)value, writer); break;
      case 5: Write((com.belnera.proto.Message)value, writer); break;
      case 6: Write((com.belnera.proto.MessageBody)value, writer); break;
      case 7: Write((com.belnera.proto.MessageHead)value, writer); break;
      case 8: Write((com.belnera.proto.MessageId)value, writer); break;
      case 9: Write((com.belnera.proto.MessagePackage)value, writer); break;
      case 10: Write((com.belnera.proto.MsgPlayerInfo)value, writer); break;
      case 11: Write((com.belnera.proto.SocialBindReq)value, writer); break;
      case 12: Write((com.belnera.proto.SocialType)value, writer); break;
      default: break;
    }
  }
  /// <summary>
  /// Same key order as Serialize. An unknown key returns null. Enum keys go through the object
  /// helpers, because a boxed enum cannot be cast when the incoming value is null.
  /// </summary>
  protected override object Deserialize(int key, object value, ProtoReader reader)
  {
    // For message keys the value may be null. The class cast passes null through, so Read builds a
    // new instance, while a non-null value is filled in place.
    switch(key)
    {
      case 0: return ReadErrorCodeObject(value, reader);
      case 1: return Read((com.belnera.proto.FriendInfo)value, reader);
      case 2: return Read((com.belnera.proto.FriendReq)value, reader);
      case 3: return Read((com.belnera.proto.FriendRsp)value, reader);
      case 4: return Read((com.belnera.proto.GpFeedbackReq)value, reader);
      case 5: return Read((com.belnera.proto.Message)value, reader);
      case 6: return Read((com.belnera.proto.MessageBody)value, reader);
      case 7: return Read((com.belnera.proto.MessageHead)value, reader);
      case 8: return ReadMessageIdObject(value, reader);
      case 9: return Read((com.belnera.proto.MessagePackage)value, reader);
      case 10: return Read((com.belnera.proto.MsgPlayerInfo)value, reader);
      case 11: return Read((com.belnera.proto.SocialBindReq)value, reader);
      case 12: return ReadSocialTypeObject(value, reader);
      default: return null;
    }
  }
  /// <summary>
  /// A null boxed value is replaced with the enum default before the read. Read ignores its value
  /// argument anyway, so the result depends only on the wire.
  /// </summary>
  internal static object ReadErrorCodeObject(object value, ProtoReader reader)
  {
    if(value != null)
    {
      return Read((com.belnera.proto.ErrorCode)value, reader);
    }
    return Read(default(com.belnera.proto.ErrorCode), reader);
  }
  /// <summary>
  /// Unboxes value when present and otherwise starts from the default. In both cases the member
  /// comes from the wire and is returned boxed.
  /// </summary>
  internal static object ReadMessageIdObject(object value, ProtoReader reader)
  {
    if(value != null)
    {
      return Read((com.belnera.proto.MessageId)value, reader);
    }
    return Read(default(com.belnera.proto.MessageId), reader);
  }
  /// <summary>
  /// Same pattern for SocialType. Any wire number but 1 throws inside Read, whether value was null
  /// or not.
  /// </summary>
  internal static object ReadSocialTypeObject(object value, ProtoReader reader)
  {
    if(value != null)
    {
      return Read((com.belnera.proto.SocialType)value, reader);
    }
    return Read(default(com.belnera.proto.SocialType), reader);
  }
}
