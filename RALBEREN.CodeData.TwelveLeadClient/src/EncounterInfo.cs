/*
 * Optional encounter details sent with a twelve-lead: key, start time, destination facility,
 * transporting unit and company, and arrival estimate.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace RALBEREN.CodeData.TwelveLeadClient.BusinessEntities
{
    [DataContract, Serializable]
    public class EncounterInfo
    {
        [DataMember]
        public Guid? EncounterKey { get; set; }

        /// <summary>
        /// Serialized as StartTime. The Json.NET converter applies only when Json.NET handles the
        /// type; DataContractJsonSerializer ignores it.
        /// </summary>
        [DataMember(Name="StartTime")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.IsoDateTimeConverter))]
        public DateTime? EmsStartTime { get; set; }

        [DataMember]
        public String DestinationFacility { get; set; }

        [DataMember]
        public String TransportingUnitName { get; set; }

        [DataMember]
        public String TransportingCompany { get; set; }

        [DataMember]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.IsoDateTimeConverter))]
        public DateTime? Eta { get; set; }
    }
}
