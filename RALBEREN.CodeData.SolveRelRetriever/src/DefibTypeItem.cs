/*
 * Holds a DefibType together with a display name; ToString returns the name, so formatting the
 * item as text shows that name.
 */
using RALBEREN.CodeData.Parser;

internal sealed class DefibTypeItem
{
	private DefibType defibType;
	private string name;
	public DefibTypeItem()
	{
	}
	public DefibType GetDefibType()
	{
		return this.defibType;
	}
	public void SetDefibType(DefibType value)
	{
		this.defibType = value;
	}
	public string GetName()
	{
		return this.name;
	}
	public void SetName(string value)
	{
		this.name = value;
	}
	public override string ToString()
	{
		return this.GetName();
	}
}
