using System.Collections.Generic;
using System.IO;
using RALBEREN.CodeData.Parser;
using RALBEREN.CodeData.SolveRelRetriever;
using RALBEREN.CodeData.Utils;
using SolveRel.MSCS.Shared.Configuration;
using Xunit;

namespace SolveRel.Tests
{
    /// <summary>The Retriever's settings, file naming and file moves.</summary>
    [Collection("Machine settings")]
    public class RetrieverBasicsTests
    {
        [Fact]
        public void SettingsSurviveANewAppSettings()
        {
            var settings = new AppSettings();
            settings.UpdateDestination("/data/out");
            settings.SetLayoutName("Compact");
            settings.SubmittedFiles = new List<string> { "/a.dat", "/b.dat" };
            // A password holding ';', '=' and '&' must come back unchanged through both getters,
            // and the raw stored value must not contain it as plain text.
            settings.Password = "s3cret;=&";
            settings.PatientMonitorType = DefibType.XSeries;

            var again = new AppSettings();
            Assert.Equal("/data/out", again.Destination());
            Assert.Equal("Compact", again.GetLayoutName());
            Assert.Equal(new[] { "/a.dat", "/b.dat" }, again.SubmittedFiles);
            Assert.Equal("s3cret;=&", again.Password);
            Assert.Equal("s3cret;=&", again.GetPassword());
            Assert.DoesNotContain("s3cret", ConfigurationManager.GetApplicationSetting("RALBEREN.CodeData", "Password"));
            // The settings screen's X and the 12-lead screen's XSeries are the same stored device.
            Assert.Equal(DefibType.X, again.GetDefibType());

            again.SubmittedFiles = null;
            // Setting the list to null reads back as an empty list, not as null.
            Assert.Empty(new AppSettings().SubmittedFiles);
        }

        [Fact]
        public void ObfuscatedSettingRoundTrips()
        {
            // Non-ASCII letters and a space check that the round trip keeps every character.
            string hidden = SettingObfuscator.Obfuscate("päss wörd");
            Assert.NotEqual("päss wörd", hidden);
            Assert.Equal("päss wörd", SettingObfuscator.Deobfuscate(hidden));
        }

        [Fact]
        public void SafeMoveKeepsNamesUnique()
        {
            string source = StandIns.NewFolder(), target = StandIns.NewFolder();
            string first = StandIns.NewFile(source, "case.dat", 10), second = StandIns.NewFile(source, "other.dat", 20);

            // With an empty name the file keeps its own name; given a name already taken in the
            // target, SafeMove adds " (2)" before the extension, giving case (2).dat.
            Assert.Equal(Path.Combine(target, "case.dat"), SafeFileOperations.SafeMove(first, "", target));
            Assert.Equal(Path.Combine(target, "case (2).dat"), SafeFileOperations.SafeMove(second, "case.dat", target));
            Assert.False(File.Exists(first) || File.Exists(second));
            // A length of 20 shows the renamed file holds the second source's bytes.
            Assert.Equal(20, new FileInfo(Path.Combine(target, "case (2).dat")).Length);
        }

        [Fact]
        public void FileNameGivesBackTheDeviceItWasNamedFor()
        {
            // Each name CreateFilePath makes for a device must map back to that same device.
            foreach (DefibType device in new[] { DefibType.LIFEPAK15, DefibType.ESeries, DefibType.PCRSeries5, DefibType.XSeries })
                Assert.Equal(device, ParserExtensions.FileNameToDeviceType(TwelveLeadFileManager.CreateFilePath(device)));
            // A monitor's own file name says nothing: it came from the serial or folder source.
            Assert.Equal(DefibType.PCRSeries5, ParserExtensions.FileNameToDeviceType("/tmp/ECG_0001.xml"));
        }
    }
}
