/*
 * Represents a configuration error tied to one user, carrying the user ID alongside the section
 * path and entry name that the base class keeps. The ID survives serialization: GetObjectData
 * writes it under the "UserID" key after the base data, and the protected constructor reads it
 * back from that same key.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace SolveRel.MSCS.Shared.Configuration {
	[Serializable]
	[CLSCompliant(false)]
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class UserConfigurationException : ConfigurationException {
		private readonly string _userID;

		public UserConfigurationException(string userID, string sectionPath, string entryName, string message) : this(userID, sectionPath, entryName, message, null) { }
		public UserConfigurationException(string userID, string sectionPath, string entryName, string message, Exception innerException) : base(sectionPath, entryName, message, innerException) {
			// A null ID is stored as an empty string, so exceptions built through these
			// constructors report a non-null UserID.
			_userID = userID ?? "";
		}
		protected UserConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context) {
			_userID = info.GetString("UserID");
		}


		public string UserID { get { return _userID; } }

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("UserID", _userID);
		}
	}

}
