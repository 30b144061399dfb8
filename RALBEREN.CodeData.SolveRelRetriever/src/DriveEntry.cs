using RALBEREN.CodeData.Resource;

/// <summary>
/// Class instance to hold information about an IO drive to be found on the system.
/// </summary>
public sealed class DriveEntry
{
	private string path;
	private int driveType;
	private string driveName;
	public DriveEntry(string path, int driveType, string driveName)
	{
		this.path = path;
		this.driveName = driveName;
		this.driveType = driveType;
	}
	public int GetDriveType()
	{
		return this.driveType;
	}
	/// <summary>
	/// Removable drives (type 2) give media code 1; every other type gives 6.
	/// </summary>
	public int GetMediaCode()
	{
		if (this.driveType == 2)
		{
			return 1;
		}
		return 6;
	}
	public string GetDriveLetter()
	{
		return this.path;
	}
	public string GetDescription()
	{
		// An explicit drive name wins; otherwise only removable drives get a generic description.
		if (this.driveName != string.Empty)
		{
			return this.driveName;
		}
		if (this.GetDriveType() != 2)
		{
			return string.Empty;
		}
		if (this.path == StringLookup.Get(-2115044054))
		{
			return Resources.Floppy;
		}
		return Resources.RemovableDisk;
	}
}
