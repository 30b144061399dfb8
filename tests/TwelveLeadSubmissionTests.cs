/*
 * Starts a 12-lead service process for each test, with its own store folder, and kills it in
 * Dispose, which xUnit calls after each test. The tests reach that service through
 * TwelveLeadSubmissionClient, either directly or through DistributionListForm. Client builds each
 * client with a fixed user name and the password the test chooses. The service writes every
 * submission into the store, and the tests read the store back to check what arrived.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using RALBEREN.CodeData.TwelveLeadClient;
using RALBEREN.CodeData.TwelveLeadClient.BusinessEntities;
using Xunit;

namespace SolveRel.Tests
{
    /// <summary>007's client and the distribution list picker against the 12-lead service stand-in (HTTPS).</summary>
    [Collection("Machine settings")]
    public class TwelveLeadSubmissionTests : IDisposable
    {
        private readonly string _store = StandIns.NewFolder();
        private readonly Process _service;
        private readonly int _port;

        public TwelveLeadSubmissionTests()
        {
            // TwelveLeadService returns the port the service listens on through _port.
            _service = StandIns.TwelveLeadService(_store, out _port);
        }

        public void Dispose()
        {
            _service.Kill();
        }

        private TwelveLeadSubmissionClient Client(string password = "medic")
        {
            // Server is given as host:port, with no scheme.
            return new TwelveLeadSubmissionClient { Server = "localhost:" + _port, UserName = "medic", Password = password };
        }

        [Fact]
        public void DistributionListsNeedTheRightPassword()
        {
            Assert.Equal(new[] { "Cardiology", "Emergency" }, Client().GetDistributionLists());
            // The client wraps a rejected request in a plain Exception whose inner exception is
            // the WebException.
            var e = Assert.Throws<Exception>(() => Client("wrong").GetDistributionLists());
            Assert.IsType<System.Net.WebException>(e.InnerException);
        }

        [Fact]
        public void SubmittedReportArrivesDecoded()
        {
            // The bytes include 0x00 and 0xFF, and they must survive base64 encoding and the
            // service's decoding unchanged.
            byte[] file = { 0x52, 0x00, 0xFF, 0x12, 0x7F };
            var client = Client();
            client.DistributionList = "Emergency";
            client.PatientFirstName = "Ada";
            client.PatientLastName = "Lovelace";
            client.PatientID = "P-1815";
            Assert.True(client.SubmitTwelveLead(new TwelveLeadInfo { FileName = "ecg.dat", TwelveLeadAsString = Convert.ToBase64String(file), TwelveLead = JObject.Parse("{\"Leads\":12}") }));

            // The service numbers submissions from 1. It keeps the metadata in 1.json and the
            // decoded file as 1.<FileName>.
            var kept = JObject.Parse(File.ReadAllText(Path.Combine(_store, "1.json")));
            Assert.Equal("Emergency", (string)kept["DistributionList"]);
            Assert.Equal("Lovelace", (string)kept["Patient"]["LastName"]);
            Assert.Equal("P-1815", (string)kept["Patient"]["PatientId"]);
            Assert.Equal(file, File.ReadAllBytes(Path.Combine(_store, "1.ecg.dat")));

            client.DistributionList = "Not mine";
            // For this distribution list, SubmitTwelveLead returns false instead of throwing.
            Assert.False(client.SubmitTwelveLead(new TwelveLeadInfo { FileName = "other.dat", TwelveLeadAsString = "" }));
        }

        [Fact]
        public void PickerListsTheServiceListsAndReturnsTheChosenOne()
        {
            using (var form = new DistributionListForm(Client()))
            {
                form.Show();
                var lists = Ui.Field<ListBox>(form, "lstDistributions");
                // The list fills in asynchronously. The loop pumps messages for up to 4 seconds
                // (200 × 20 ms), closing and counting any message box that appears, and none are
                // expected.
                Assert.Equal(0, Ui.ClosingMessageBoxes(() =>
                {
                    for (int i = 0; i < 200 && lists.Items.Count == 0; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(20);
                    }
                }));
                Assert.Equal(new[] { "Cardiology", "Emergency" }, lists.Items.Cast<string>());
                // Index 1 selects the second list. Select must close the form with OK and return
                // that list.
                lists.SelectedIndex = 1;
                Ui.Click(form, "btnSelect");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("Emergency", form.GetSelectedDistributionList());
            }
        }
    }
}
