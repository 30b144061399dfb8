using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SolveRel.MSCS.Shared.Configuration
{
	/// <summary>
	/// Carries which file level failed in addition to the section and entry held by the base class.
	/// </summary>
	[Serializable]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	[CLSCompliant(false)]
	public class ConfigurationFileException : ConfigurationException
	{
		#region Fields
		
		private readonly ConfigurationManager.ConfigurationFileType _configFileType;

		#endregion

		#region Constructors

        /// <summary>
        /// <see cref="ConfigurationFileException"/> constructor.
        /// </summary>
        /// <param name="configFileType"><see cref="ConfigurationManager.ConfigurationFileType"/> configuration file 
        /// type - Global or Local.</param>
        /// <param name="sectionPath">Setting section path - ex: "S1/S2" will get setting from XML structure 
        /// "&lt;S1&gt;&lt;S2&gt; "</param>
        /// <param name="entryName">Setting name for error - ex: "Setting1" will get setting from XML structure 
        /// "&lt;S1&gt;&lt;S2&gt;&lt;Value Name="Setting1" Value="100"/&gt; "</param>
        public ConfigurationFileException(ConfigurationManager.ConfigurationFileType configFileType, string sectionPath, string entryName, string message) : this(configFileType, sectionPath, entryName, message, null)
		{		
		}
        public ConfigurationFileException(ConfigurationManager.ConfigurationFileType configFileType, string sectionPath, string entryName, string message, Exception innerException)
            : base(sectionPath, entryName, message, innerException)
		{
			_configFileType = configFileType;
			
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationFileException"/> class with serialized data. 
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected ConfigurationFileException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Read under the same "ConfigFileType" key that GetObjectData writes.
			_configFileType = (ConfigurationManager.ConfigurationFileType)info.GetValue("ConfigFileType", typeof(ConfigurationManager.ConfigurationFileType));
		}

		#endregion
		#region Properties

		/// <summary>
		/// Gets the <see cref="ConfigFileType"/> (<see cref="ConfigurationManager.ConfigurationFileType"/>.Local, or <see cref="ConfigurationManager.ConfigurationFileType"/>.Global) of configuration file.
		/// </summary>
		/// <value>The <see cref="ConfigurationManager.ConfigurationFileType"/> value of the configuration file (Local or Global).</value>
		public ConfigurationManager.ConfigurationFileType ConfigFileType
		{
			get { return _configFileType; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets the <see cref="SerializationInfo"/> with information about the exception.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)] 
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue("ConfigFileType", _configFileType);
		}

		public override string ToString()
		{
			// Empty or null path and entry print as blank lines, not as "null". The base ToString
			// already includes Message with its Section and Entry suffixes.
			return string.Format("{0}\r\n\tFileType: {1}\r\n\tSection: {2}\r\n\tEntry: {3}", base.ToString(), _configFileType, (string.IsNullOrEmpty(SectionPath))?"":SectionPath, (string.IsNullOrEmpty(EntryName))?"":EntryName);
		}
		#endregion
	}
}
