/*
 * Data contract holding one serialized string, the customer defibrillator identifier.
 */
using System;
using System.Runtime.Serialization;
namespace RALBEREN.CodeData.TwelveLeadClient.BusinessEntities
{
    [DataContract, Serializable]
    public class CustomerInfo
    {
        [DataMember]
        public string CustomerDefibrillatorId { get; set; }
    }
}
