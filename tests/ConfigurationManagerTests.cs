using System;
using SolveRel.MSCS.Shared.Configuration;
using Xunit;

namespace SolveRel.Tests
{
    public class ConfigurationManagerTests
    {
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
            Assert.ThrowsAny<ConfigurationException>(() => ConfigurationManager.GetApplicationSetting(Section, "Missing"));
        }
    }
}
