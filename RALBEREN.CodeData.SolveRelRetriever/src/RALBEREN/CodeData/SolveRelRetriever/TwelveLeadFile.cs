using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RALBEREN.CodeData.Parser;

namespace RALBEREN.CodeData.SolveRelRetriever
{
    public enum FileStatus
    {
        New,
        Submitted,
        Failed,
    }

    /// <summary>A 12-lead report the Retriever holds, and where it stands.</summary>
    public sealed class TwelveLeadFile
    {
        public FileStatus Status { get; set; }
        public DefibType Device { get; set; }
        public DateTime ReceivedTime { get; set; }
        public string FilePath { get; set; }
        public Guid? ID { get; set; }
    }

    /// <summary>The folder of 12-lead reports, and how their files are named.</summary>
    public static class TwelveLeadFileManager
    {
        public static string FolderPath
        {
            get { return Directory.CreateDirectory(Path.Combine(new AppSettings().GetRecordsDirectory(), "TwelveLeads")).FullName; }
        }

        /// <summary>A new file path for a report of this device: "&lt;device&gt;_&lt;time&gt;_&lt;unique&gt;.dat".</summary>
        public static string CreateFilePath(DefibType device)
        {
            return Path.Combine(FolderPath, string.Format("{0}{1}{2:yyyyMMdd_HHmmss}_{3:N}.dat", device, ParserExtensions.DeviceTypeSeparator, DateTime.Now, Guid.NewGuid()));
        }

        /// <summary>Every report in the folder, oldest first.</summary>
        public static List<TwelveLeadFile> ReadAll()
        {
            return new DirectoryInfo(FolderPath).GetFiles().OrderBy(f => f.LastWriteTime).Select(f => new TwelveLeadFile
            {
                Status = FileStatus.New,
                Device = ParserExtensions.FileNameToDeviceType(f.FullName),
                ReceivedTime = f.LastWriteTime,
                FilePath = f.FullName,
            }).ToList();
        }

        public static void Delete(IEnumerable<TwelveLeadFile> files)
        {
            foreach (var file in files.Where(f => f.FilePath != null && File.Exists(f.FilePath)))
                File.Delete(file.FilePath);
        }

        /// <summary>Removes empty files that an interrupted transfer left behind.</summary>
        public static void CleanUp()
        {
            foreach (var file in new DirectoryInfo(FolderPath).GetFiles().Where(f => f.Length == 0))
                file.Delete();
        }
    }
}
