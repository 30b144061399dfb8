/*
 * Lists the two statuses a catalog case can carry: current or past.
 */
namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Enums
{
    public enum CaseStatus
    {
        current,
        past
    }
}
