using System;
using System.Runtime.Serialization;

namespace RALBEREN.CodeData.TwelveLeadClient.BusinessEntities
{
    /// <summary>
    /// Says where a recording should be delivered. DestinationType decides how the Destination
    /// string is read.
    /// </summary>
    [DataContract, Serializable]
    public class DistributionInfo
    {
        /// <summary>
        /// Gets or sets the destination type of a 12-Lead.
        /// </summary>
        [DataMember]
        public DestinationType DestinationType { get; set; }

        /// <summary>
        /// Gets or sets the destination of the 12-Lead.This field is used in conjunction with the DestinationType to know what to do with the Destination string.
        /// <remarks>
        /// If the DestinationType is an email, the string in Destination should contain the email address of the recipient. If the DestinationType is Fax, the string in Destination should contain the Fax number. 
        /// If it is distribution list type, then the string in Destination should contain the name of the assigned distribution list
        /// </remarks>
        /// </summary>
        [DataMember]
        public string Destination { get; set; }
    }
}
