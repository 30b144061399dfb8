/*
 * Checks ConfigurationManager's storage: application and per-user values, defaults and exceptions
 * for missing keys, and how deleting values removes sections and their files. The class is not in
 * the "Machine settings" collection. Its sections and folders carry new Guids, which keeps their
 * values apart from other tests and from earlier runs.
 */
using System;
using System.IO;
using SolveRel.MSCS.Shared.Configuration;
using Xunit;

namespace SolveRel.Tests
{
    public class ConfigurationManagerTests
    {
        /// <summary>
        /// Built once per test run from a new Guid, so no value saved by an earlier run can answer
        /// a read.
        /// </summary>
        private static readonly string Section = "Tests" + Guid.NewGuid().ToString("N") + "/settings";

        [Fact]
        public void ApplicationAndUserSettingsAreSavedAndReadBack()
        {
            ConfigurationManager.SaveApplicationSetting(Section, "Port", "8080");
            ConfigurationManager.SaveUserSetting("alice", Section, "Port", "9090");

            Assert.Equal("8080", ConfigurationManager.GetApplicationSetting(Section, "Port"));
            Assert.Equal("9090", ConfigurationManager.GetUserSetting("alice", Section, "Port"));
            // A user without a value of their own falls back to the application value.
            Assert.Equal("8080", ConfigurationManager.GetUserSetting("bob", Section, "Port"));
        }

        [Fact]
        public void MissingSettingGivesDefaultOrThrows()
        {
            Assert.Equal("fallback", ConfigurationManager.GetApplicationSetting(Section, "Missing", "fallback"));
            // Without a default, a missing key throws; ThrowsAny also accepts any type derived
            // from ConfigurationException.
            Assert.ThrowsAny<ConfigurationException>(() => ConfigurationManager.GetApplicationSetting(Section, "Missing"));
            string noFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // A Local read from a folder that does not exist gives the default instead of failing.
            Assert.Equal("fallback", ConfigurationManager.GetSetting(ConfigurationManager.ConfigurationFileType.Local, Section, "Missing", "fallback", noFolder));
        }

        [Fact]
        public void DeletingTheLastValuesRemovesThemAndTheirFile()
        {
            var local = ConfigurationManager.ConfigurationFileType.Local;
            var sub = ConfigurationManager.ConfigurationFileType.SubFolder;
            string folder = "Tests" + Guid.NewGuid().ToString("N");
            string configuration = Path.Combine(ConfigurationManager.RootDirectory, "Configuration");

            // Deleting a value that was never saved must not throw, and reads still give the
            // default.
            ConfigurationManager.DeleteSetting(local, folder + "/a", "x");
            Assert.Equal("none", ConfigurationManager.GetSetting(local, folder + "/a", "x", "none"));

            ConfigurationManager.SaveSetting(local, folder, "x", "1");
            ConfigurationManager.DeleteSection(local, folder);
            // A Local section is kept in Configuration/Local.<section>.Config.xml, and deleting
            // the section removes that file.
            Assert.False(File.Exists(Path.Combine(configuration, "Local." + folder + ".Config.xml")));

            ConfigurationManager.SaveSetting(sub, folder, "y", "2");
            ConfigurationManager.SaveSetting(sub, folder + "/File/sec", "x", "1");
            Assert.Equal("1", ConfigurationManager.GetSetting(sub, folder + "/File/sec", "x", "none"));
            ConfigurationManager.DeleteSetting(sub, folder + "/File/sec", "x");
            Assert.Equal("none", ConfigurationManager.GetSetting(sub, folder + "/File/sec", "x", "none"));
            // For a SubFolder path folder/File/sec the values sit in
            // Configuration/folder/File.Config.xml; removing its last value removes that file,
            // while the value saved under the folder itself stays readable.
            Assert.False(File.Exists(Path.Combine(configuration, folder, "File.Config.xml")));
            Assert.Equal("2", ConfigurationManager.GetSetting(sub, folder, "y", "none"));
        }
    }
}
