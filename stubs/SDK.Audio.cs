// Stand-in for the case-file SDK's X Series audio injection (RALBEREN.CodeData.SDK), which cannot be
// had here: the full-disclosure report is JSON, and the audio is added to it as an "Audio" object
// holding the audio file's name and its bytes in Base64.
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RALBEREN.CodeData.SDK
{
    public static class XSeriesAudioInjector
    {
        public static void InjectAudioIntoJsonFullDisclosureReport(string reportPath, string audioPath, Stream output)
        {
            JObject report = JObject.Parse(File.ReadAllText(reportPath));
            report["Audio"] = new JObject
            {
                ["FileName"] = Path.GetFileName(audioPath),
                ["Data"] = Convert.ToBase64String(File.ReadAllBytes(audioPath)),
            };
            var writer = new StreamWriter(output, new UTF8Encoding(false));
            writer.Write(report.ToString(Formatting.Indented));
            writer.Flush();
        }
    }
}
