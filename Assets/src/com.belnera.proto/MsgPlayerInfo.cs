/*
 * Holds the summary that travels with a cloud save as a protobuf-net contract. Each of the seven
 * fields is kept in a nullable backing field so it can be left unset. The getters return 0, "" or
 * false for an unset field. protobuf-net reads the matching xxxSpecified property to decide
 * whether to write each field, so reading through a getter cannot tell unset from default.
 */
using ProtoBuf;

namespace com.belnera.proto
{
    /// <summary>
    /// The readable summary sent with a cloud save: stage, aniform, the three currencies as unit
    /// strings, the save time, and whether the upload is forced. Every field is optional: setting
    /// it marks it specified; setting its xxxSpecified to false clears it.
    /// </summary>
    [ProtoContract(Name = @"MsgPlayerInfo")]
    public class MsgPlayerInfo : IExtensible
    {
        public MsgPlayerInfo()
        {
        }

        private int? m_stage;
        [ProtoMember(1, Name = @"stage")]
        public int stage
        {
            get { return m_stage ?? 0; }
            set { m_stage = value; }
        }
        public bool stageSpecified
        {
            get { return m_stage != null; }
            // Only acts when the flag differs from the field's state. True on an unset stage
            // stores 0 and makes it written, true on a set stage keeps its value, and false clears
            // it.
            set { if (value == (m_stage == null)) m_stage = value ? stage : (int?)null; }
        }

        private string m_aniformId;
        [ProtoMember(2, Name = @"aniformId")]
        public string aniformId
        {
            get { return m_aniformId ?? ""; }
            set { m_aniformId = value; }
        }
        public bool aniformIdSpecified
        {
            get { return m_aniformId != null; }
            set { if (value == (m_aniformId == null)) m_aniformId = value ? aniformId : null; }
        }

        /// <summary>
        /// Stored as text; nothing in this class parses or checks it.
        /// </summary>
        private string m_softCurrency;
        [ProtoMember(3, Name = @"softCurrency")]
        public string softCurrency
        {
            get { return m_softCurrency ?? ""; }
            set { m_softCurrency = value; }
        }
        public bool softCurrencySpecified
        {
            get { return m_softCurrency != null; }
            set { if (value == (m_softCurrency == null)) m_softCurrency = value ? softCurrency : null; }
        }

        private string m_hardCurrency;
        [ProtoMember(4, Name = @"hardCurrency")]
        public string hardCurrency
        {
            get { return m_hardCurrency ?? ""; }
            set { m_hardCurrency = value; }
        }
        public bool hardCurrencySpecified
        {
            get { return m_hardCurrency != null; }
            set { if (value == (m_hardCurrency == null)) m_hardCurrency = value ? hardCurrency : null; }
        }

        private string m_chip;
        [ProtoMember(5, Name = @"chip")]
        public string chip
        {
            get { return m_chip ?? ""; }
            set { m_chip = value; }
        }
        public bool chipSpecified
        {
            get { return m_chip != null; }
            set { if (value == (m_chip == null)) m_chip = value ? chip : null; }
        }

        // Local time, "yyyy-MM-dd HH:mm:ss".
        private string m_saveTime;
        [ProtoMember(6, Name = @"saveTime")]
        public string saveTime
        {
            get { return m_saveTime ?? ""; }
            set { m_saveTime = value; }
        }
        public bool saveTimeSpecified
        {
            get { return m_saveTime != null; }
            // Setting true on an unset time stores "", which is written as an empty time rather
            // than left out.
            set { if (value == (m_saveTime == null)) m_saveTime = value ? saveTime : null; }
        }

        private bool? m_forceUpload;
        [ProtoMember(7, Name = @"forceUpload")]
        public bool forceUpload
        {
            // An unset flag reads false, the same as an explicit false; only forceUploadSpecified
            // shows whether it will be written.
            get { return m_forceUpload ?? false; }
            set { m_forceUpload = value; }
        }
        public bool forceUploadSpecified
        {
            get { return m_forceUpload != null; }
            // Setting true on an unset flag stores false, so an explicit false is then written.
            set { if (value == (m_forceUpload == null)) m_forceUpload = value ? forceUpload : (bool?)null; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            // Keeps fields from the wire that no member here maps, created only when
            // createIfMissing is true.
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
