using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SolveRel.MSCS.Shared.Configuration
{
    /// <summary>
    /// This exception is thrown when the configuration manager is unable to retrieve a requested configuration setting.
    /// </summary>
    [CLSCompliant(false)]
    [Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class ConfigurationSettingNotFoundException : ConfigurationFileException
    {
        /// <summary>
        /// Creates an instance of ConfigurationSettingNotFoundException.
        /// </summary>
        /// <param name="configFileType">The type of configuration file where the setting resides.</param>
        /// <param name="sectionPath">The section path where the setting resides.</param>
        /// <param name="entryName">The name of the setting that failed to load.</param>
        public ConfigurationSettingNotFoundException( ConfigurationManager.ConfigurationFileType configFileType, string sectionPath, string entryName )
            :
            base(configFileType, sectionPath, entryName, "Unable to retrieve the specified setting.")
        {
        }

        /// <summary>
        /// Serialization constructor.  Do not use.
        /// </summary>
        protected ConfigurationSettingNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The formatter calls this constructor by its signature when it rebuilds the
            // exception, for example after the exception crosses an application domain boundary.
            // Without it, deserialization fails even though the class is marked Serializable. This
            // class adds no fields, so the base constructor restores everything, including the
            // file type, section path and entry name.
            return;
        }
    }

    /// <summary>
    /// This exception is thrown when a configuration file was unable to be saved to the file system.
    /// </summary>
    [CLSCompliant(false)]
    [Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class ConfigurationSettingNotSavedException : ConfigurationFileException
    {
        /// <summary>
        /// Creates an instance of ConfigurationSettingNotSavedException.
        /// </summary>
        /// <param name="configFileType">The type of configuration file where the setting resides.</param>
        /// <param name="sectionPath">The section path where the setting resides.</param>
        /// <param name="entryName">The name of the setting that failed to save.</param>
        /// <param name="innerException">The internal exception that was thrown when saving the setting.</param>
        public ConfigurationSettingNotSavedException( ConfigurationManager.ConfigurationFileType configFileType, string sectionPath, string entryName, Exception innerException )
            :
            base(configFileType, sectionPath, entryName, "Unable to save setting.", innerException)
        {
        }

        /// <summary>
        /// Serialization constructor.  Do not use.
        /// </summary>
        protected ConfigurationSettingNotSavedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The inner exception and the setting details travel through the base class, so the
            // body stays empty. Keep this constructor protected so that derived exception types
            // can chain to it with the same two arguments.
            return;
        }
    }

    /// <summary>
    /// This exception is thrown when the configuration manager is unable to save a requested configuration setting
    /// to a user-specific configuration file.
    /// </summary>
    [CLSCompliant(false)]
    [Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class UserConfigurationSettingNotSavedException : UserConfigurationException
    {
        /// <summary>
        /// Creates an instance of UserConfigurationSettingNotSavedException.
        /// </summary>
        /// <param name="userID">An identifier the user associated with this configuration instance.</param>
        /// <param name="sectionPath">The section path where the setting resides.</param>
        /// <param name="entryName">The name of the setting that failed to save.</param>
        /// <param name="innerException">The internal exception that was thrown when saving the setting.</param>
        public UserConfigurationSettingNotSavedException(string userID, string sectionPath, string entryName, Exception innerException)
            :
            base(userID, sectionPath, entryName, "Unable to save setting.", innerException)
        {
        }

        /// <summary>
        /// Serialization constructor.  Do not use.
        /// </summary>
        protected UserConfigurationSettingNotSavedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The user ID, section path and entry name are stored by the base type, so nothing is
            // read here. A field added to this class would also have to be written in a
            // GetObjectData override and read back in this constructor.
            return;
        }
    }

    /// <summary>
    /// This exception is thrown when the configuration manager is unable to retrieve a requested configuration setting
    /// from a user-specific configuration file.
    /// </summary>
    [CLSCompliant(false)]
    [Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class UserConfigurationSettingNotFoundException : UserConfigurationException
    {
        /// <summary>
        /// Creates an instance of UserConfigurationSettingNotFoundException.
        /// </summary>
        /// <param name="userID">The ID of the user whose specific configuration was being queried for the specified setting.</param>
        /// <param name="sectionPath">The section path where the setting resides.</param>
        /// <param name="entryName">The name of the setting that failed to load.</param>
        public UserConfigurationSettingNotFoundException( string userID, string sectionPath, string entryName)
            :
            base(userID, sectionPath, entryName, "Unable to retrieve the specified setting.")
        {
        }

        /// <summary>
        /// Serialization constructor.  Do not use.
        /// </summary>
        protected UserConfigurationSettingNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Only the deserializer should reach this path. Normal code uses the three-argument
            // constructor, so the message and setting details are always set. That is why the
            // standard parameterless and message-only constructors are left out and CA1032 is
            // suppressed.
            return;
        }
    }

    /// <summary>
    /// This exception is thrown when the user configuration manager is unable to either load or create a
    /// user's configuration file.
    /// </summary>
    [CLSCompliant(false)]
    [Serializable()]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class UserConfigurationFileException : UserConfigurationException
    {
        /// <summary>
        /// Creates an instance of UserConfigurationFileException.
        /// </summary>
        /// <param name="userID">The ID of the user whose specific configuration file failed to load or be created.</param>
        /// <param name="sectionPath">The section path where the setting resides.</param>
        /// <param name="entryName">The name of the setting that failed to load.</param>
        /// <param name="innerException">The internal exception that was thrown when loading or creating the file.</param>
        public UserConfigurationFileException(string userID, string sectionPath, string entryName, Exception innerException)
            :
            base(userID, sectionPath, entryName, "Failed to load or create the configuration file.  See the inner exception for more details.", innerException)
        {
        }

        /// <summary>
        /// Serialization constructor.  Do not use.
        /// </summary>
        protected UserConfigurationFileException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor restores the message and the inner exception that explains why
            // loading or creating the file failed. This body has no state of its own to read back.
            return;
        }
    }
}
