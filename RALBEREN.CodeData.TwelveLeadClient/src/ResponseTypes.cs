/*
 * Response contracts for the twelve-lead service. Both classes derive from an empty Response base,
 * and each exposes its lists through getters that create an empty list when none is set.
 * GetDistributionLists deserializes the downloaded JSON into DistributionListsResponse and returns
 * its list. DeviceTwelveLeadSaveResponse carries the encounter, patient and lead keys plus
 * distribution list names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RALBEREN.CodeData.TwelveLeadClient.BusinessEntities
{
    #region Response Types
    /// <summary>
    /// Has no members; it only gives the response contracts a shared base type.
    /// </summary>
    [DataContract]
    public class Response
    {

    }

    /// <summary>
    /// Returns the results of saving a lead
    /// </summary>
    [DataContract]
    public class DeviceTwelveLeadSaveResponse : Response
    {
        /// <summary>
        /// These keys are not nullable, so a missing member reads as Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid EncounterKey { get; set; }

        [DataMember]
        public Guid PatientKey { get; set; }

        private List<Guid> _twelveLeadKeys;

        [DataMember]
        public List<Guid> TwelveLeadKeys
        {
            get
            {
                // Deserialization skips constructors and initializers, so this lazy creation makes
                // a missing or null member read as an empty list.
                if (_twelveLeadKeys == null)
                {
                    _twelveLeadKeys = new List<Guid>();
                }
                return _twelveLeadKeys;
            }
            set
            {
                _twelveLeadKeys = value;
            }
        }

        private List<string> _distributionLists;

        [DataMember]
        public List<string> DistributionLists
        {
            get
            {
                if (_distributionLists == null)
                {
                    _distributionLists = new List<string>();
                }
                return _distributionLists;
            }
            set
            {
                _distributionLists = value;
            }
        }
    }

    [DataContract]
    public class DistributionListsResponse : Response
    {
        private List<string> _distributionLists;

        [DataMember]
        public List<string> DistributionLists
        {
            get
            {
                // As a result, GetDistributionLists returns an empty list, not null, when the JSON
                // has no lists.
                if (_distributionLists == null)
                {
                    _distributionLists = new List<string>();
                }
                return _distributionLists;
            }
            set
            {
                _distributionLists = value;
            }
        }
    }

    #endregion
}
