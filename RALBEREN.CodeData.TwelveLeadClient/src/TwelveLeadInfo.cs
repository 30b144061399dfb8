/*
 * Holds one twelve-lead record: key, file and source type Guids, device id, raw bytes or text,
 * parsed JSON, vitals, header bytes, file name and key bytes. SubmitTwelveLead puts one record in
 * a save message and assigns a new key when TwelveLeadKey is null.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json.Linq;

namespace RALBEREN.CodeData.TwelveLeadClient.BusinessEntities
{
    [DataContract, Serializable]
    public class TwelveLeadInfo
    {
        [DataMember]
        public Guid? TwelveLeadKey { get; set; }

        [DataMember]
        public Guid FileType { get; set; }

        [DataMember]
        public Guid SourceType { get; set; }

        [DataMember]
        public string DeviceId { get; set; }

        [DataMember]
        public byte[] TwelveLeadBytes { get; set; }

        [DataMember]
        public string TwelveLeadAsString { get; set; }

        /// <summary>
        /// DataContractJsonSerializer rejects a JObject as a recursive collection, so it travels as
        /// JSON text in the TwelveLead member below.
        /// </summary>
        [IgnoreDataMember]
        public JObject TwelveLead { get; set; }

        /// <summary>
        /// This private member carries TwelveLead on the wire. The getter writes compact JSON text,
        /// or null when there is none. The setter parses received text, so malformed text makes
        /// deserialization throw.
        /// </summary>
        [DataMember(Name = "TwelveLead")]
        private string TwelveLeadJson
        {
            get { return TwelveLead?.ToString(Newtonsoft.Json.Formatting.None); }
            set { TwelveLead = value == null ? null : JObject.Parse(value); }
        }

        [DataMember]
        public VitalSignsInfo VitalSigns { get; set; }

        [DataMember]
        public byte[] HeaderData { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public byte[] EncryptionKey { get; set; }
    }
}
