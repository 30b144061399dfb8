using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;

namespace SolveRel.MSCS.Shared.Configuration
{
	/// <summary>
	/// <see cref="ConfigurationException"/> extends the <see cref="Exception"/> class, and is the base exception for exceptions within the Configuration Manager context.
	/// </summary>
	/// <example>This base class is a convenient source of common members inherited by all configuration exceptions, for example see <see cref="ConfigurationFileException"/>.</example>
	[Serializable]
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	[CLSCompliant(false)]
	public class ConfigurationException : Exception
	{
		#region Fields

		private readonly string _sectionPath;
		private readonly string _entryName;

		#endregion

		#region Construction

        /// <summary>
        /// <see cref="ConfigurationException"/> constructor.
        /// </summary>
        /// <param name="sectionPath"><see cref="String"/> path of section containing setting - ex: "S1/S2" 
        /// will get setting from XML structure "&lt;S1&gt;&lt;S2&gt; "</param>
        /// <param name="entryName"><see cref="String"/> name of setting for error - ex: "Setting1" 
        /// will get setting from XML structure "&lt;S1&gt;&lt;S2&gt;&lt;Value Name="Setting1" Value="100"/&gt; "</param>
        public ConfigurationException(string sectionPath, string entryName, string message) : this(sectionPath, entryName, message, null)
		{		
		}

        /// <summary>
        /// <see cref="ConfigurationException"/> constructor.
        /// </summary>
        /// <param name="sectionPath"><see cref="String"/> path of section containing setting - ex: "S1/S2" 
        /// will get setting from XML structure "&lt;S1&gt;&lt;S2&gt; "</param>
        /// <param name="entryName"><see cref="String"/> name of setting for error - ex: "Setting1" 
        /// will get setting from XML structure "&lt;S1&gt;&lt;S2&gt;&lt;Value Name="Setting1" Value="100"/&gt; "</param>
        /// <param name="innerException">The <see cref="Exception"/> that is the cause of the current exception
        /// </param>
        public ConfigurationException(string sectionPath, string entryName, string message, Exception innerException) : base(message, innerException)
		{
			_sectionPath = sectionPath;
			_entryName = entryName; 
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationException"/> class with serialized data. 
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected ConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// These keys must match the ones written in GetObjectData, otherwise deserialization
			// loses the path and entry.
			_sectionPath = info.GetString("SectionPath");
			_entryName = info.GetString("EntryName");
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets <see cref="SectionPath"/> of configuration section.
		/// </summary>
		/// <value>The <see cref="String"/> value of the Section Key of the configuration section.</value>
		public string SectionPath
		{
			get { return _sectionPath; }
		}

		/// <summary>
		/// Gets the name of the configuration section entry name attribute. 
		/// </summary>
		/// <value>The <see cref="String"/> value of the Entry Name of the configuration section.</value>
		public string EntryName
		{
			get { return _entryName; }
		}

		/// <summary>
		/// Gets a message that describes the current exception.
		/// </summary>
		/// <value>The <see cref="Exception.Message"/> value of the current exception.</value>
		public override string Message
		{
			get
			{
				var sb = new StringBuilder();
				// Path and entry are appended only when they are non-empty. Example: "Failed."
				// with path "a/b" and entry "x" gives "Failed. [Section:a/b] [Entry:x]".
				if (_sectionPath != null && _sectionPath.Length > 0)
				{
					sb.Append(" [Section:");
					sb.Append(_sectionPath);
					sb.Append("]");
				}
				if (_entryName != null && _entryName.Length > 0)
				{
					sb.Append(" [Entry:");
					sb.Append(_entryName);
					sb.Append("]");
				}

				return base.Message + sb.ToString();
			}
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
			// The base fields are written first and the two extra values are added under the same
			// names the serialization constructor reads back.
			base.GetObjectData(info, context);

			info.AddValue("SectionPath", _sectionPath);
			info.AddValue("EntryName", _entryName);
		}

		#endregion
	}
}
