/*
 * Vital sign readings for a twelve-lead, with blood pressure nested in NIBPDetails.
 */
using System;
using System.Runtime.Serialization;

namespace RALBEREN.CodeData.TwelveLeadClient.BusinessEntities
{
    [DataContract, Serializable]
    public class VitalSignsInfo
    {
        [DataMember]
        public double? EndTidalCO2 { get; set; }
        
        [DataMember]
        public double? HeartRate { get; set; }
        
        [DataMember]
        public double? RespiratoryRate { get; set; }

        [DataMember]
        public double? O2Saturation { get; set; }

        [DataMember]
        public NIBPDetails NIBP { get; set; }

        /// <summary>
        /// Unlike the readings, this is not nullable, so it holds DateTime.MinValue when never set.
        /// </summary>
        [DataMember]
        public DateTime VitalsAcquiredAt { get; set; }
    }
}
