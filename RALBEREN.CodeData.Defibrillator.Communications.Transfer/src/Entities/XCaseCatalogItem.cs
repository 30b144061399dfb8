/*
 * Describes one case in a device's case catalog: its identifier, file name, start, end and upload
 * times, status, audio flag, and counts of shocks and 12-leads.
 */
using System;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Enums;

namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Entities
{
    public class XCaseCatalogItem
    {
        public bool AudioAvailable { get; set; }

        public string CaseId { get; set; }

        public DateTime? EndTime { get; set; }

        public string Filename { get; set; }

        public int NumOf12Leads { get; set; }

        public int NumOfShocks { get; set; }

        public DateTime? StartTime { get; set; }

        public CaseStatus? Status { get; set; }

        public DateTime? UploadTime { get; set; } 
        
        /// <summary>
        /// Two items are equal only when all nine properties match. Nullable times count as equal
        /// when both are null or both hold the same value. A null argument, or one that is not a
        /// catalog item, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is XCaseCatalogItem otherItem)
            {
                if (this.AudioAvailable == otherItem.AudioAvailable
                    && String.Equals(this.CaseId, otherItem.CaseId)
                    && this.EndTime.Equals(otherItem.EndTime)
                    && String.Equals(this.Filename, otherItem.Filename)
                    && this.NumOf12Leads == otherItem.NumOf12Leads
                    && this.NumOfShocks == otherItem.NumOfShocks
                    && this.StartTime.Equals(otherItem.StartTime)
                    && this.Status == otherItem.Status
                    && this.UploadTime.Equals(otherItem.UploadTime))
                    return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
