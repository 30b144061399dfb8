using System;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace RALBEREN.CodeData.TwelveLeadClient.BusinessEntities
{
    /// <summary>
    /// Both PatientKey and PatientId are present: PatientKey is a Guid, while PatientId is a
    /// free-text identifier set by the caller.
    /// </summary>
    [DataContract, Serializable]
    public class PatientInfo
    {
        #region Data members
        [DataMember]
        public Guid? PatientKey { get; set; }

        [DataMember]
        public string PatientId { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string MiddleName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Sex { get; set; }

        /// <summary>
        /// The converter is used by Json.NET only.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.IsoDateTimeConverter))]
        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// This is a plain bool, so it is always serialized as false when not set.
        /// </summary>
        [DataMember]
        public bool DobIsApproximate { get; set; }
        #endregion

        /// <summary>
        /// The name to show: first, middle and last name, leaving out the empty ones. It is not
        /// sent to the service.
        /// </summary>
        public string FullName
        {
            get { return string.Join(" ", new[] { FirstName, MiddleName, LastName }.Where(n => !string.IsNullOrWhiteSpace(n))); }
        }
    }
}
