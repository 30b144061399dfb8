/*
 * Declares an enum offering two choices, Manual and Protocol.
 */
namespace RALBEREN.CodeData.Utilities.PostProcessing
{
    public enum CprMode
    {
        /// <summary>
        /// Value zero, so an unassigned CprMode defaults to Manual.
        /// </summary>
        Manual,
        Protocol
    }
}
