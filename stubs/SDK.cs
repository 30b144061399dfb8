// Stand-in for RALBEREN.CodeData.SDK, the maker's case-file SDK, which cannot be had here.
// It reads and writes a plain case-file format of our own (stubs/README.md): UTF-8 text, one
// "Name=Value" line per field (Date, Time, RunNumber, FirstName, LastName, Identifier; other
// lines are kept as they are). Each class reads and writes only its own fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace RALBEREN.CodeData.SDK
{
    public interface IDefib
    {
        string Date { get; set; }
        string Time { get; set; }
        void Load(string path);
        void Save(string path);
    }

    public interface IPatient
    {
        string FirstName { get; set; }
        string LastName { get; set; }
        string Identifier { get; set; }
        void Load(string path);
        void Save(string path);
    }

    public interface IIncident
    {
        string RunNumber { get; set; }
        void Load(string path);
        void Save(string path);
    }

    /// <summary>The fields of a case file, in file order.</summary>
    public class CaseFile
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public static CaseFile Read(string path)
        {
            var file = new CaseFile();
            foreach (string line in File.ReadAllLines(path))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                    file.fields.Add(new KeyValuePair<string, string>(line.Substring(0, equals), line.Substring(equals + 1)));
            }
            return file;
        }

        public string this[string name]
        {
            get { return fields.Where(f => f.Key == name).Select(f => f.Value).FirstOrDefault() ?? string.Empty; }
            set
            {
                int index = fields.FindIndex(f => f.Key == name);
                var field = new KeyValuePair<string, string>(name, (value ?? string.Empty).Replace("\r", " ").Replace("\n", " "));
                if (index < 0)
                    fields.Add(field);
                else
                    fields[index] = field;
            }
        }

        /// <summary>Writes the fields back in place, so that a file held open for reading by others can still be saved.</summary>
        public void Write(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
            using (var writer = new StreamWriter(stream))
            {
                stream.SetLength(0);
                foreach (var field in fields)
                    writer.WriteLine(field.Key + "=" + field.Value);
            }
        }

        public XElement ToXElement()
        {
            return new XElement("Case", fields.Select(f => new XElement(f.Key, f.Value)));
        }

        /// <summary>Reads the named fields of a case file into setters and back out of getters.</summary>
        internal static void Load(string path, params Action<CaseFile>[] readers)
        {
            CaseFile file = Read(path);
            foreach (var read in readers)
                read(file);
        }

        internal static void Save(string path, Action<CaseFile> write)
        {
            CaseFile file = Read(path);
            write(file);
            file.Write(path);
        }
    }

    public static class CaseFileExtensions
    {
        /// <summary>The case file at this path as XML.</summary>
        public static XElement ToXElement(this string path)
        {
            return CaseFile.Read(path).ToXElement();
        }
    }

    public class Defib : IDefib
    {
        string IDefib.Date { get; set; }
        string IDefib.Time { get; set; }

        void IDefib.Load(string path)
        {
            IDefib self = this;
            CaseFile.Load(path, f => self.Date = f["Date"], f => self.Time = f["Time"]);
        }

        void IDefib.Save(string path)
        {
            IDefib self = this;
            CaseFile.Save(path, f => { f["Date"] = self.Date; f["Time"] = self.Time; });
        }
    }

    public class Patient : IPatient
    {
        string IPatient.FirstName { get; set; }
        string IPatient.LastName { get; set; }
        string IPatient.Identifier { get; set; }

        void IPatient.Load(string path)
        {
            IPatient self = this;
            CaseFile.Load(path, f => self.FirstName = f["FirstName"], f => self.LastName = f["LastName"], f => self.Identifier = f["Identifier"]);
        }

        void IPatient.Save(string path)
        {
            IPatient self = this;
            CaseFile.Save(path, f => { f["FirstName"] = self.FirstName; f["LastName"] = self.LastName; f["Identifier"] = self.Identifier; });
        }
    }

    public class Incident : IIncident
    {
        string IIncident.RunNumber { get; set; }

        void IIncident.Load(string path)
        {
            IIncident self = this;
            CaseFile.Load(path, f => self.RunNumber = f["RunNumber"]);
        }

        void IIncident.Save(string path)
        {
            IIncident self = this;
            CaseFile.Save(path, f => f["RunNumber"] = self.RunNumber);
        }
    }
}
