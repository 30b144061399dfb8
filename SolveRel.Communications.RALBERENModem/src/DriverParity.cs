namespace SolveRel.Communications.RALBERENModem
{
    /// <summary>
    /// Parity of a <see cref="SerialPortDriver"/>, mapped onto System.IO.Ports.Parity.
    /// </summary>
    public enum DriverParity
    {
        None,
        Even,
        Odd,
        Mark,
        Space,
    }
}
