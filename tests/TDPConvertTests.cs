/*
 * Runs TDPConvert.exe under mono as a separate process on files written to a fresh folder, then
 * checks its exit code and what it wrote for each kind of input. Convert quotes the executable,
 * input and output paths, waits for the process and returns its exit code. In these tests the exit
 * code is 0 after a conversion and 1 for an extension the program does not handle. Inputs are
 * named with the extension constants, and a report and its audio share a base name, which is how
 * the converter pairs them.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SolveRel.Tests
{
    /// <summary>TDPConvert.exe on each kind of input. Its three extensions are hidden strings, so under the stand-in they are these decimal texts.</summary>
    public class TDPConvertTests
    {
        /// <summary>
        /// The converter picks a conversion from these extensions. A report finds its audio through
        /// a file with the same base name and AudioExtension.
        /// </summary>
        private const string CaseExtension = ".1103384219", ReportExtension = ".1103384207", AudioExtension = ".1103384212";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder and never
        /// sees another test's outputs.
        /// </summary>
        private readonly string _folder = StandIns.NewFolder();

        /// <summary>TDPConvert.exe in its own output folder, built in the configuration the tests are.</summary>
        private static readonly string Exe = Path.Combine(StandIns.Root, "TDPConvert", "bin",
            new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name, "net48", "TDPConvert.exe");

        private int Convert(string input, string output)
        {
            // Each path is wrapped in double quotes so that a folder name containing spaces stays
            // a single argument.
            var p = StandIns.Start("mono", string.Format("\"{0}\" \"{1}\" \"{2}\"", Exe, input, output));
            // Finish is called before ExitCode is read because Process.ExitCode throws while the
            // process is still running.
            StandIns.Finish(p);
            return p.ExitCode;
        }

        private string InFolder(string name)
        {
            return Path.Combine(_folder, name);
        }

        [Fact]
        public void CaseBecomesXml()
        {
            // A case file holds key=value lines, and each key becomes a child element of the XML
            // root with the text after '='.
            File.WriteAllLines(InFolder("run" + CaseExtension), new[] { "Date=2026-06-01", "FirstName=Ada", "RunNumber=R-42" });
            Assert.Equal(0, Convert(InFolder("run" + CaseExtension), InFolder("run.xml")));
            XElement xml = XElement.Load(InFolder("run.xml"));
            Assert.Equal("Ada", (string)xml.Element("FirstName"));
            Assert.Equal("R-42", (string)xml.Element("RunNumber"));
        }

        [Fact]
        public void ReportGetsItsAudioOrIsCopied()
        {
            File.WriteAllText(InFolder("full" + ReportExtension), "{\"Patient\":\"P-1\"}");
            byte[] audio = { 1, 2, 3, 250 };
            File.WriteAllBytes(InFolder("full" + AudioExtension), audio);
            // full.json is filled first with 20000 characters, which is longer than the result. If
            // the converter left old bytes past the end of its output, the parse below would fail.
            File.WriteAllText(InFolder("full.json"), new string('x', 20000));
            Assert.Equal(0, Convert(InFolder("full" + ReportExtension), InFolder("full.json")));
            JObject report = JObject.Parse(File.ReadAllText(InFolder("full.json")));
            Assert.Equal("P-1", (string)report["Patient"]);
            // The audio comes back base64-encoded in Audio.Data and must decode to the same four
            // bytes, including 250, which is above 127.
            Assert.Equal(audio, System.Convert.FromBase64String((string)report["Audio"]["Data"]));

            File.WriteAllText(InFolder("alone" + ReportExtension), "{\"Patient\":\"P-2\"}");
            Assert.Equal(0, Convert(InFolder("alone" + ReportExtension), InFolder("alone.json")));
            // When no audio file has the same base name, the report is copied byte for byte rather
            // than parsed and rewritten.
            Assert.Equal("{\"Patient\":\"P-2\"}", File.ReadAllText(InFolder("alone.json")));
        }

        [Fact]
        public void OggBecomesWav()
        {
            string folder = Directory.CreateDirectory(InFolder("Audio")).FullName;
            File.Copy(Path.Combine(StandIns.Root, "tests", "data", "tone.ogg"), Path.Combine(folder, "Tone" + AudioExtension));
            Assert.Equal(0, Convert(Path.Combine(folder, "Tone" + AudioExtension), Path.Combine(folder, "Tone.wav")));
            byte[] wav = File.ReadAllBytes(Path.Combine(folder, "Tone.wav"));
            // These are WAV header fields: "RIFF" at offset 0 and the sample rate, 8000, at offset
            // 24. The data chunk size at offset 40 is 4000 * 2 = 8000 bytes, and the file is
            // exactly the 44-byte header plus that data.
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
            Assert.Equal(8000, BitConverter.ToInt32(wav, 24));
            Assert.Equal(4000 * 2, BitConverter.ToInt32(wav, 40));
            Assert.Equal(44 + 4000 * 2, wav.Length);
        }

        [Fact]
        public void UnknownKindWritesNothing()
        {
            File.WriteAllText(InFolder("notes.txt"), "text");
            // An unhandled extension exits with 1 and must leave no output file behind.
            Assert.Equal(1, Convert(InFolder("notes.txt"), InFolder("notes.out")));
            Assert.False(File.Exists(InFolder("notes.out")));
        }
    }
}
