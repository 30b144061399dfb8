/*
 * Runs CaseEntryForm against temporary case files written in the Name=Value format. Most tests go
 * through Update, which opens the form on the files, sets grid row properties by reflection and
 * clicks Update. Update then reports how many message boxes appeared and whether the form stayed
 * shown, and the tests check the files or the settings afterwards. The class is in the "Machine
 * settings" collection, so xUnit does not run it alongside other classes in that collection, and
 * Dispose resets the shared lock and case settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RALBEREN.CodeData.SDK;
using SolveRel.MSCS.Shared.Configuration;
using Xunit;

namespace SolveRel.Tests
{
    /// <summary>CaseEntryForm on case files read and written through the SDK stand-in.</summary>
    [Collection("Machine settings")]
    public class CaseEntryTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty temporary
        /// folder.
        /// </summary>
        private readonly string _folder = StandIns.NewFolder();

        /// <summary>
        /// Runs after every test, whether it passed or failed, so a lock or setting turned on by
        /// one test cannot change the outcome of the next.
        /// </summary>
        public void Dispose()
        {
            var settings = new AppSettings();
            settings.SetIsLocked(false);
            Set("CaseIdChecksumRequired", false);
            Set("DiscardCaseValue", false);
        }

        private static void Set(string name, bool value)
        {
            ConfigurationManager.SaveApplicationSetting("RALBEREN.CodeData", name, value.ToString());
        }

        private string CaseFile(string name, string run = "")
        {
            string path = Path.Combine(_folder, name);
            // RunNumber is empty unless given, and no SDK class reads the Device line, so a test
            // can check that a save keeps lines it does not own.
            File.WriteAllLines(path, new[] { "Date=2026-05-01", "Time=09:30:00", "RunNumber=" + run, "FirstName=", "LastName=", "Identifier=", "Device=X" });
            return path;
        }

        /// <summary>Shows the form on the files, enters each (row, column, value), clicks Update; gives the message boxes shown.</summary>
        private static int Update(List<string> files, out bool stillOpen, params Tuple<int, string, object>[] edits)
        {
            using (var form = new CaseEntryForm(files))
            {
                form.Show();
                // m_cases is read as an Array so its rows can be changed by property name; row i
                // is saved into the i-th file of the list, as the edits on rows 0 and 1 below
                // show.
                var cases = Ui.Field<Array>(form, "m_cases");
                foreach (var edit in edits)
                {
                    object row = cases.GetValue(edit.Item1);
                    row.GetType().GetProperty(edit.Item2).SetValue(row, edit.Item3);
                }
                // Every message box raised by the Update click is closed and counted, so a refused
                // save cannot block the test.
                int shown = Ui.ClosingMessageBoxes(() => Ui.Click(form, "m_cmdUpdate"));
                stillOpen = form.Visible;
                // A form that Update left shown is dismissed through Cancel before it is disposed.
                if (stillOpen)
                    Ui.Click(form, "m_cmdCancel");
                return shown;
            }
        }

        [Fact]
        public void ClosingTheWindowReleasesTheCaseFiles()
        {
            string file = CaseFile("closed.case");
            using (var form = new CaseEntryForm(new List<string> { file }))
            {
                form.Show();
                form.Close();
            }
            // Opening with FileShare.None throws if any handle to the file is still open, and that
            // throw fails the test.
            File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void GridShowsTheCaseEditStyle()
        {
            new AppSettings().SetIsLocked(true);
            using (var form = new CaseEntryForm(new List<string> { CaseFile("styled.case") }))
            {
                form.Show();
                var grid = Ui.Field<DataGrid>(form, "m_dataGrid");
                // CurrentTableStyle is not public; finding it among TableStyles shows the grid
                // uses a style the form added, not the grid's default one.
                var style = (DataGridTableStyle)typeof(DataGrid).GetProperty("CurrentTableStyle", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(grid);
                Assert.Contains(style, grid.TableStyles.Cast<DataGridTableStyle>());
                // With the settings locked, the Run header is expected to start with the mandatory
                // marker.
                Assert.StartsWith(ApplicationForm.Mandatory, style.GridColumnStyles["Run"].HeaderText);
                Assert.True(style.GridColumnStyles["Date"].ReadOnly);
            }
        }

        [Fact]
        public void UpdateSavesTheEditsIntoEachFile()
        {
            var files = new List<string> { CaseFile("one.case"), CaseFile("two.case") };
            bool open;
            Update(files, out open, Tuple.Create(0, "Run", (object)"R-100"), Tuple.Create(0, "FirstName", (object)"Ada"), Tuple.Create(1, "LastName", (object)"Hopper"));

            Assert.False(open);
            IPatient first = new Patient(), second = new Patient();
            IIncident incident = new Incident();
            first.Load(files[0]);
            second.Load(files[1]);
            incident.Load(files[0]);
            Assert.Equal("R-100", incident.RunNumber);
            Assert.Equal("Ada", first.FirstName);
            Assert.Equal("Hopper", second.LastName);
            Assert.Contains("Device=X", File.ReadAllLines(files[0]));
        }

        [Fact]
        public void MissingRequiredRunNumberKeepsTheFormOpen()
        {
            new AppSettings().SetIsLocked(true);
            string file = CaseFile("three.case");
            bool open;
            // Locked settings make the empty run number required: exactly one message box, the
            // form stays shown, and FirstName is still empty in the file, so nothing was saved.
            Assert.Equal(1, Update(new List<string> { file }, out open, Tuple.Create(0, "FirstName", (object)"Ada")));
            Assert.True(open);
            Assert.Contains("FirstName=", File.ReadAllLines(file));
        }

        [Fact]
        public void CaseIdWithABadCheckDigitIsRefused()
        {
            Set("CaseIdChecksumRequired", true);
            string file = CaseFile("four.case");
            bool open;
            // The two ids differ only in their last character; the first must be refused, which
            // keeps the form open, and the second accepted.
            Update(new List<string> { file }, out open, Tuple.Create(0, "CaseId", (object)"AB123459"));
            Assert.True(open);
            Update(new List<string> { file }, out open, Tuple.Create(0, "CaseId", (object)"AB123453"));
            Assert.False(open);
        }

        [Fact]
        public void DiscardMovesTheFileToDiscarded()
        {
            Set("DiscardCaseValue", true);
            // The Discarded folder lies under the retriever directory, not this test's folder, so
            // a unique name keeps files left by earlier runs from matching.
            string name = "discard-" + Guid.NewGuid().ToString("N") + ".case";
            string file = CaseFile(name);
            bool open;
            Update(new List<string> { file }, out open, Tuple.Create(0, "Discard", (object)true));

            Assert.False(File.Exists(file));
            Assert.True(File.Exists(Path.Combine(new AppSettings().DirectoryRetriever(), "Discarded", name)));
        }
    }
}
