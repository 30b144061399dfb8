/*
 * Tests the Retriever's X Series web client, its case selection form and the catalog download run
 * by Control12LeadSubmission, each against X Series device processes. Client starts a new device
 * process on every call, optionally with extra arguments, adds it to _devices for Dispose to kill,
 * and points a WebServiceClient at it. The constructor writes a catalog with one case that has
 * 12-leads and one that has none, plus a 150000-byte file for the first case. The catalog download
 * runs by reflection on the control's nested state object, and that object's fields are read
 * afterwards to see how it ended.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RALBEREN.CodeData.SolveRelRetriever;
using RALBEREN.CodeData.Transfer;
using Xunit;

namespace SolveRel.Tests
{
    /// <summary>The Retriever's X Series client, its case picker and the 12-lead catalog download, against the device stand-in.</summary>
    [Collection("Machine settings")]
    public class XSeriesRetrievalTests : IDisposable
    {
        /// <summary>
        /// The IDs are fixed so that the catalog text and the assertions refer to the same cases.
        /// </summary>
        private static readonly Guid TwelveLeadCase = new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301");
        private static readonly Guid PlainCase = new Guid("5a0e8c4b-1c2d-4e5f-8a9b-0c1d2e3f4a5b");
        private readonly string _folder = StandIns.NewFolder();
        /// <summary>
        /// Holds every device process Client starts, since one test may start more than one.
        /// </summary>
        private readonly List<Process> _devices = new List<Process>();

        public XSeriesRetrievalTests()
        {
            // Braces are doubled because string.Format treats single braces as placeholders, and
            // {0} and {1} receive the two case IDs.
            File.WriteAllText(Path.Combine(_folder, "catalog.json"), string.Format(@"[
 {{""CaseId"":""{0}"",""Filename"":""twelve.xml"",""NumOf12Leads"":3,""StartTime"":""2026-05-01T09:30:00.000Z"",""Status"":""past""}},
 {{""CaseId"":""{1}"",""Filename"":""plain.xml"",""NumOf12Leads"":0,""StartTime"":""2026-05-02T11:00:00.000Z"",""Status"":""current""}}]", TwelveLeadCase, PlainCase));
            StandIns.NewFile(_folder, "twelve.xml", 150000);
        }

        public void Dispose()
        {
            _devices.ForEach(d => d.Kill());
        }

        private IWebServiceClient Client(string deviceArgs = "")
        {
            int port;
            _devices.Add(StandIns.XSeries(_folder, out port, deviceArgs));
            IWebServiceClient client = WebServiceClient.Create(WebServiceType.XSeries);
            client.BaseURL = "http://127.0.0.1:" + port;
            return client;
        }

        [Fact]
        public void ClientListsCasesAndReadsOneIntact()
        {
            var client = Client();
            int progress = 0;
            client.Progress += p => progress = Math.Max(progress, p);
            var catalog = client.ReadCatalog();

            // A case with 12-leads comes back as the derived WebServiceCatalogTwelveLeadItem, and
            // a case with none comes back as a plain WebServiceCatalogItem.
            var twelveLead = Assert.IsType<WebServiceCatalogTwelveLeadItem>(catalog[0]);
            Assert.Equal(TwelveLeadCase, twelveLead.CaseID);
            Assert.Equal(new DateTime(2026, 5, 1, 9, 30, 0, DateTimeKind.Utc), twelveLead.RTCTime.Value.ToUniversalTime());
            Assert.IsType<WebServiceCatalogItem>(catalog[1]);
            Assert.Equal("plain.xml", catalog[1].FileName);

            // progress is reset so that the 100 checked below must come from Read, not from
            // ReadCatalog.
            progress = 0;
            string path = Path.Combine(_folder, "read.xml");
            client.Read(path, TwelveLeadCase, true);
            Assert.Equal(File.ReadAllBytes(Path.Combine(_folder, "twelve.xml")), File.ReadAllBytes(path));
            Assert.Equal(100, progress);
        }

        [Fact]
        public void SelectionFormReturnsTheChosenCases()
        {
            var items = new List<WebServiceCatalogItem> { new WebServiceCatalogItem { Id = "a" }, new WebServiceCatalogItem { Id = "b" }, new WebServiceCatalogItem { Id = "c" } };
            using (var form = new WebServiceSelectionForm())
            {
                form.SetCatalogItems(items);
                form.Show();
                // Selects the first and third items, and GetSelectedItems must return them in that
                // order.
                form.SelectItems(new List<WebServiceCatalogItem> { items[0], items[2] });
                Ui.Click(form, "btnSelect");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(new[] { "a", "c" }, form.GetSelectedItems().Select(i => i.Id));
            }
        }

        [Fact]
        public void CatalogDownloadEndsWithTheTwelveLeadCasesOrTheRefusal()
        {
            using (var form = new Form())
            {
                var control = new Control12LeadSubmission();
                form.Controls.Add(control);
                form.Show();
                // The first download runs against a device with default settings and must finish
                // with exactly the 12-lead case.
                var state = RunDownload(control, Client());
                Assert.True((bool)Read(state, "downloadDone"));
                var files = (List<TwelveLeadFile>)Read(state, "downloadedFiles");
                Assert.Equal(TwelveLeadCase, files.Single().ID);

                // The second device is started with --password other, so it refuses the client.
                // The loop pumps messages for about 400 ms so the single message box the control
                // shows can appear and be closed.
                int shown = Ui.ClosingMessageBoxes(() =>
                {
                    state = RunDownload(control, Client("--password other"));
                    for (int i = 0; i < 20; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                });
                Assert.True((bool)Read(state, "downloadDone"));
                // A refused download still sets downloadDone but leaves downloadedFiles null.
                Assert.Null(Read(state, "downloadedFiles"));
                Assert.Equal(1, shown);
            }
        }

        /// <summary>Runs the control's catalog download on a worker, as the control does, and waits for it.</summary>
        private static object RunDownload(Control12LeadSubmission control, IWebServiceClient client)
        {
            var flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            // The control's client field is replaced so the download talks to the given device.
            typeof(Control12LeadSubmission).GetField("m_oWebServerClient", flags).SetValue(control, client);
            Type stateType = typeof(Control12LeadSubmission).GetNestedType("CatalogDownloadState", BindingFlags.NonPublic);
            // Passing true allows the nested type's non-public constructor.
            object state = Activator.CreateInstance(stateType, true);
            stateType.GetField("owner").SetValue(state, control);
            // DownloadCatalog runs on its own thread while the test thread keeps pumping messages.
            // This lets any work the download sends back to the UI thread run, so the worker can
            // finish.
            var worker = new Thread(() => stateType.GetMethod("DownloadCatalog").Invoke(state, null));
            worker.Start();
            while (worker.IsAlive)
                Application.DoEvents();
            return state;
        }

        private static object Read(object state, string field)
        {
            // Reads a public instance field of the state object by its name.
            return state.GetType().GetField(field).GetValue(state);
        }
    }
}
