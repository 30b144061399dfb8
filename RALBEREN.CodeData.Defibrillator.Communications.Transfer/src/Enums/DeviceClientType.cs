/*
 * Lists the kinds of device client; XSeries is the only one.
 */
namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Enums
{
    public enum DeviceClientType
    {
        XSeries
    }
}
