/*
 * Non-invasive blood pressure readings, each nullable so an unmeasured value is sent as null.
 */
using System;
using System.Runtime.Serialization;

namespace RALBEREN.CodeData.TwelveLeadClient.BusinessEntities
{
    [DataContract, Serializable]
    public class NIBPDetails
    {
        [DataMember]
        public double? Diastolic { get; set; }

        [DataMember]
        public double? Systolic { get; set; }

        [DataMember]
        public double? Mean { get; set; }
    }
}
