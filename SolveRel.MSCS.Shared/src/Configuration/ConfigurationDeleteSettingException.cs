#define CODE_ANALYSIS

namespace SolveRel.MSCS.Shared.Configuration
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// The exception thrown in situations where one of the
    /// ConfigurationManager methods outside of
    /// GetConfigSetting/GetVolatileSetting is used to delete an existing 
    /// configuration setting.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    [SuppressMessage( "Microsoft.Design",
                      "CA1032:ImplementStandardExceptionConstructors" )]
    public class ConfigurationDeleteSettingException
        : ConfigurationFileException
    {
        /// <overloads>
        /// Initializes a new instance of the
        /// ConfigurationDeleteSettingException class.
        /// </overloads>
        /// <summary>
        /// Initializes a new instance of the
        /// ConfigurationDeleteSettingException class.
        /// </summary>
        /// <param name="configFileType">
        /// <see cref="ConfigurationManager.ConfigurationFileType"/> 
        /// for  the targeted configuration file.
        /// </param>
        /// <param name="sectionPath">
        /// For files wth a sectionEntry structure, the xpath path to get to the
        /// section at the specified depth of the file to get/set an
        /// entry for.  For files with a flat structure, the xpath search
        /// criteria to find the name attribute of the node to get/set an 
        /// entry for.
        /// </param>
        /// <param name="entryName">
        /// For files with a sectionEntry structure, the name of the entry
        /// node within the above defined section to get/set the setting of.
        /// For files with a flat structure, the name of the setting to get/set
        /// the value of.
        /// </param>
        /// <param name="message">
        /// The message describing why the the requested action could not
        /// be performed.  <see cref="Exception.Message"/>
        /// </param>
        /// <param name="innerException">
        /// The exception that caused the current exception.
        /// </param>
        public ConfigurationDeleteSettingException(
        ConfigurationManager.ConfigurationFileType configFileType,
        string sectionPath,
        string entryName,
        string message,
        Exception innerException )
            : base( configFileType,
                    sectionPath,
                    entryName,
                    message,
                    innerException )
        {
        }

        #region Protected methods

        /// <summary>
        /// Initializes a new instance of the ConfigurationDeleteSettingException
        /// class.
        /// </summary>
        /// <param name="info">
        /// <see cref="SerializationInfo"/> that holds the serialized
        /// object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        /// <see cref="StreamingContext"/>
        /// that contains contextual information about the source
        /// or destination.
        /// </param>
        protected ConfigurationDeleteSettingException(
        SerializationInfo info,
        StreamingContext context )
            : base( info, context )
        {
        }

        #endregion Protected methods
    }
}
