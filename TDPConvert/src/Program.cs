/*
 * Command-line entry point that wraps its two arguments in a ConversionCommand, passes it to
 * TDPConvertManager.ConvertFile and maps the outcome to an exit code.
 */
using System;
using System.IO;
using log4net;
using log4net.Config;

namespace TDPConvert
{
    /// <summary>TDPConvert INPUT OUTPUT: converts one file by its type.</summary>
    internal static class Program
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Program));

        private static int Main(string[] args)
        {
            // Sets up log4net's default console logging before anything can log.
            BasicConfigurator.Configure();
            // Exit code 2 marks a usage error, kept apart from 1 for a failed conversion.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: TDPConvert.exe <input file> <output file>");
                return 2;
            }
            try
            {
                new TDPConvertManager().ConvertFile(new ConversionCommand(args[0], args[1]));
                // Success means the output file exists afterwards, so a file already at that path
                // also yields 0.
                return File.Exists(args[1]) ? 0 : 1;
            }
            catch (Exception ex)
            {
                // Any exception is logged with its details and turned into exit code 1 instead of
                // escaping Main.
                Log.Error(ex.Message, ex);
                return 1;
            }
        }
    }

    /// <summary>One conversion: its input file and its output file.</summary>
    internal sealed class ConversionCommand
    {
        private readonly string input;
        private readonly string output;

        public ConversionCommand(string input, string output)
        {
            this.input = input;
            this.output = output;
        }

        public string InputFile()
        {
            return input;
        }

        public string OutputFile()
        {
            return output;
        }
    }
}
