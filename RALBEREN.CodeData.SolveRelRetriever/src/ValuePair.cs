/// <summary>
/// Pairs a description with a value.
/// </summary>
public sealed class ValuePair
{
    private string _description;
    private OperatingMode _value;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="description"></param>
    /// <param name="value"></param>
    public ValuePair(string description, OperatingMode value)
    {
        // Neither field is changed after construction.
        _description = description;
        _value = value;
    }

    /// <summary>
    /// To string override.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Only the description is rendered as text, and a null description yields null; the mode
        // is read through GetItemValue.
        return _description;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns></returns>
    public OperatingMode GetItemValue()
    {
        return _value;
    }
}
