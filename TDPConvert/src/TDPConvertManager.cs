#region Usings

using System;
using System.IO;
using log4net;
using RALBEREN.CodeData.SDK;
using RALBEREN.CodeData.Utils;

#endregion

namespace TDPConvert
{
	/// <summary>
	/// Main class with all the important bits.
	/// </summary>
	internal sealed class TDPConvertManager
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TDPConvertManager"/> class.
		/// </summary>
		public TDPConvertManager()
		{
			//Register Logging

			if (Log.IsDebugEnabled)
			{
				// Verbose Ogg output is enabled only when debug logging is on.
				OggUtils.Information += msg => Log.Debug(msg);
				OggUtils.Verbose = true;
			}
			else
			{
				OggUtils.Information += msg => Log.Info(msg);
			}
		}

		private static readonly ILog Log = LogManager.GetLogger(typeof (Program));


		#region Methods

		/// <summary>
		/// Converts the input file of the specified command to its output file.
		/// </summary>
		/// <param name="command">The command holding the input and output files.</param>
		public void ConvertFile(ConversionCommand command)
		{
			// A null command is ignored rather than reported.
			if (command == null)
			{
				return;
			}

			// Extension check uses the lower-cased input path, so the comparisons below match
			// regardless of the input's letter case.
			var fileType = VerifyPath.Extension(command.InputFile().ToLower(), new[] { j.ap(1103384207), j.ap(1103384219), j.ap(1103384212) }, j.ap(1103383925));
			if (fileType == j.ap(1103384219))
			{
				XmlHelper.WriteToFile(command.InputFile().ToXElement(), command.OutputFile());
				return;
			}

			if (fileType == j.ap(1103384207))
			{
				var audioFileName = Path.ChangeExtension(command.InputFile(), j.ap(1103384212));
				// Without a matching audio file beside the report, the report is copied unchanged,
				// overwriting any existing output.
				if (File.Exists(audioFileName))
				{
					using (var outputFileHandle = File.Create(command.OutputFile()))
					{
						XSeriesAudioInjector.InjectAudioIntoJsonFullDisclosureReport(command.InputFile(), audioFileName, outputFileHandle);
						outputFileHandle.Close();
					}
				}
				else
				{
					File.Copy(command.InputFile(), command.OutputFile(), true);
				}
				return;
			}

			if (fileType == j.ap(1103384212))
			{
				var tempFolder = Path.GetDirectoryName(Path.GetFullPath(SafeFileOperations.DefaultTempFolder));
				var wavFileName = Path.GetFullPath(OggUtils.OggToWav(command.InputFile(), tempFolder));
				var targetFileName = Path.GetFullPath(command.OutputFile());
				// Both paths are full and compared without regard to case, so a WAV already written at
				// the target is not deleted and moved onto itself.
				if (!string.Equals(wavFileName, targetFileName, StringComparison.OrdinalIgnoreCase))
				{
					// File.Move fails when the destination exists, so any earlier output is
					// removed first.
					if (File.Exists(targetFileName))
					{
						File.Delete(targetFileName);
					}

					File.Move(wavFileName, targetFileName);
				}
			}
		}

		#endregion
	}
}
