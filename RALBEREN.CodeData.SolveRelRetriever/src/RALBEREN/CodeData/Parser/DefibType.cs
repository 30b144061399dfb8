namespace RALBEREN.CodeData.Parser
{
    /// <summary>
    /// The defibrillators and monitors whose files the Retriever takes. The settings screen calls
    /// two of them M and X, the 12-lead screen PCRSeries5 and XSeries: the same two devices.
    /// </summary>
    public enum DefibType
    {
        LIFEPAK15,
        ESeries,
        PCRSeries5,
        M = PCRSeries5,
        XSeries,
        X = XSeries,
    }

    /// <summary>
    /// How the Retriever reaches a device.
    /// </summary>
    public enum ConnectAction
    {
        Prompt,
        Infrared,
        Serial,
        Bluetooth,
        FilePath,
    }
}
