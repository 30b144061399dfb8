/*
 * Request body for a device save, grouping customer, distribution, encounter, patient and
 * twelve-lead parts into one data contract. TwelveLeadSubmissionClient.SubmitTwelveLead fills the
 * distribution, patient and lead parts, serializes the message with DataContractJsonSerializer and
 * gzips the bytes before posting them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RALBEREN.CodeData.TwelveLeadClient.BusinessEntities
{
    [DataContract, Serializable]
    public class DeviceTwelveLeadSaveMessage
    {
        public DeviceTwelveLeadSaveMessage()
        {
            // DataContractJsonSerializer does not run constructors, so only locally built messages
            // get this false default.
            GetDistributionLists = false;
        }

        #region Data members
        [DataMember]
        public bool? GetDistributionLists { get; set; }

        [DataMember]
        public CustomerInfo Customer { get; set; }

        [DataMember]
        public DistributionInfo DistributionList { get; set; }

        [DataMember]
        public EncounterInfo Encounter { get; set; }

        [DataMember]
        public PatientInfo Patient { get; set; }

        private List<TwelveLeadInfo> _twelveLeads;

        [DataMember]
        public List<TwelveLeadInfo> TwelveLeads
        {
            // A null list, unset or assigned null, becomes an empty list on the next read, so
            // serializing sends [] rather than null.
            get
            {
                if (_twelveLeads == null)
                {
                    _twelveLeads = new List<TwelveLeadInfo>();
                }
                return _twelveLeads;
            }
            set
            {
                _twelveLeads = value;
            }
        }
        #endregion
    }
}
