/*
 * Shows the Retriever's forms and controls, drives them through private fields and button clicks,
 * and checks what they save or display. Values entered in one form are read back through a new
 * form, a new AppSettings or the Bluetooth SDK, so each test covers the save path as well as the
 * screen. Bluetooth tests put name=address pairs in BLUETOOTH_DEVICES and answer the device dialog
 * through Ui.Answering. Like the other settings tests, the class is in the "Machine settings"
 * collection, so xUnit does not run it alongside them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RALBEREN.CodeData.Parser;
using RALBEREN.CodeData.SolveRelRetriever;
using RALBEREN.CodeData.Transfer;
using Xunit;

namespace SolveRel.Tests
{
    /// <summary>The Retriever's screens, shown for real under Xvfb.</summary>
    [Collection("Machine settings")]
    public class RetrieverScreenTests
    {
        [Fact]
        public void SettingsFormKeepsWhatOkSaved()
        {
            using (var form = new SettingsForm())
            {
                form.Show();
                Ui.Field<TextBox>(form, "destinationTextBox").Text = "/data/cases";
                // A new form must show the same index, which proves the choice was saved and not
                // just held by the first instance.
                Ui.Field<ComboBox>(form, "languageComboBox").SelectedIndex = 4;
                Ui.Click(form, "okButton");
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            using (var again = new SettingsForm())
            {
                again.Show();
                Assert.Equal("/data/cases", Ui.Field<TextBox>(again, "destinationTextBox").Text);
                Assert.Equal(4, Ui.Field<ComboBox>(again, "languageComboBox").SelectedIndex);
            }
        }

        [Fact]
        public void SettingsFormStaysOpenOnMismatchedPasswords()
        {
            using (var form = new SettingsForm())
            {
                form.Show();
                Ui.Field<CheckBox>(form, "requireCryptoPasswordCheckBox").Checked = true;
                Ui.Field<TextBox>(form, "cryptoPasswordTextBox").Text = "one";
                Ui.Field<TextBox>(form, "confirmCryptoPasswordTextBox").Text = "two";
                // Differing passwords raise exactly one message box, keep the form shown without
                // an OK result and set an error on the first password box.
                Assert.Equal(1, Ui.ClosingMessageBoxes(() => Ui.Click(form, "okButton")));
                Assert.True(form.Visible);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.NotEmpty(Ui.Field<ErrorProvider>(form, "errorProvider").GetError(Ui.Field<TextBox>(form, "cryptoPasswordTextBox")));
            }
        }

        [Fact]
        public void DefibSettingsFormSavesTheConnection()
        {
            using (var form = new DefibSettingsForm())
            {
                form.Show();
                Ui.Field<RadioButton>(form, "serialRadioButton").Checked = true;
                Ui.Field<ComboBox>(form, "serialPortComboBox").SelectedIndex = 6;
                // Combo indexes are not the stored values: port index 6 reads back as port 7, and
                // speed index 2 reads back as 38400 baud.
                Ui.Field<ComboBox>(form, "serialSpeedComboBox").SelectedIndex = 2;
                Ui.Click(form, "applyButton");
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            var settings = new AppSettings();
            Assert.Equal(ConnectAction.Serial, settings.GetConnectAction());
            Assert.Equal(7, settings.GetSerialPort());
            Assert.Equal(38400, settings.GetSerialBaudRate());
            // Choosing serial for the defibrillator leaves the patient monitor source on
            // Bluetooth.
            Assert.Equal(ConnectAction.Bluetooth, settings.PatientMonitorSourceType);
        }

        [Fact]
        public void ConnectDefibTakesReportsOverBluetoothByDefault()
        {
            Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", "RALBEREN A=00:12:34:56:78:01;RALBEREN B=00:12:34:56:78:02");
            using (var form = new Form())
            {
                var control = new Control12LeadSubmission();
                form.Controls.Add(control);
                form.Show();
                // The list's first entry is the E Series / PCR Series 5 monitor.
                Ui.Field<ComboBox>(control, "m_cmbDefibList").SelectedIndex = 0;
                // Submitting over Bluetooth must open exactly one BluetoothDeviceForm, which the
                // test closes as soon as it appears.
                Assert.Equal(1, Ui.Answering<BluetoothDeviceForm>(() => Ui.Click(control, "m_btnSubmitBluetooth"), f => f.Close()));
            }
        }

        [Fact]
        public void BluetoothSessionRemovesThePortItMadeWhenItDisconnects()
        {
            Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", "RALBEREN A=00:12:34:56:78:01;RALBEREN B=00:12:34:56:78:02");
            var session = new BluetoothTransferSession(log4net.LogManager.GetLogger("test"));
            // Connect must return BTE_OK after exactly one device dialog has been answered.
            Assert.Equal(1, Ui.Answering<BluetoothDeviceForm>(() => Assert.Equal(BluetoothSDK.BTRESULT.BTE_OK, session.Connect()), f =>
            {
                var list = Ui.Field<ListBox>(f, "lstDevices");
                // A WinForms Timer ticks on the UI thread, so it can poll while the dialog runs;
                // it waits until the list's SelectionMode is no longer None, then selects the
                // first device and clicks open.
                var ready = new Timer { Interval = 50 };
                ready.Tick += (sender, e) =>
                {
                    if (list.SelectionMode == SelectionMode.None)
                        return;
                    ready.Stop();
                    list.SelectedIndex = 0;
                    Ui.Click(f, "openButton");
                };
                ready.Start();
            }));
            // These bytes are the address given for the first BLUETOOTH_DEVICES entry, the device
            // selected above.
            byte[] address = { 0x00, 0x12, 0x34, 0x56, 0x78, 0x01 };
            var device = new BluetoothSDK.Bluetooth.BTDEVICE();
            Assert.Equal(BluetoothSDK.BTRESULT.BTE_OK, BluetoothSDK.Bluetooth.GetDevice(address, device));
            Assert.True(device.Connected);
            // After Disconnect, the same device must be reported as not connected.
            session.Disconnect();
            BluetoothSDK.Bluetooth.GetDevice(address, device);
            Assert.False(device.Connected);
        }

        [Fact]
        public void NetworkSettingsAreKeptThroughTheMenu()
        {
            using (var main = new ApplicationForm())
            {
                main.Show();
                // Items[1] is the Settings menu, as ApplicationFormShowsThe12LeadScreen checks,
                // and its third entry opens NetworkSettingsForm.
                var item = ((ToolStripMenuItem)main.MainMenuStrip.Items[1]).DropDownItems[2];
                Ui.Answering<NetworkSettingsForm>(item.PerformClick, f =>
                {
                    f.SetProfileName("clinic");
                    f.SetNetworkName("ward-3");
                    f.SetPassword("s3cret");
                    f.SetSecurityType(NetworkSecurityType.WPA2);
                    f.SetKeySelected(true);
                    f.SetPassphrase("phrase");
                    Ui.Click(f, "m_OK");
                });
                var seen = new List<object>();
                Ui.Answering<NetworkSettingsForm>(item.PerformClick, f =>
                {
                    // The second opening reads every field and then cancels, so the values can
                    // only come from what OK saved.
                    seen.AddRange(new object[] { f.GetProfileName(), f.GetNetworkName(), f.GetPassword(), f.GetSecurityType(), f.IsOpenSelected(), f.IsKeySelected(), f.GetPassphrase() });
                    Ui.Click(f, "m_cancel");
                });
                // Choosing a key turns the open option off, so IsOpenSelected is expected to be
                // false.
                Assert.Equal(new object[] { "clinic", "ward-3", "s3cret", NetworkSecurityType.WPA2, false, true, "phrase" }, seen);
            }
        }

        /// <summary>Every visible control of each screen the menus open lies inside its parent's client area.</summary>
        [Fact]
        public void EveryControlLiesInsideItsWindow()
        {
            string folder = StandIns.NewFolder(), file = Path.Combine(folder, "one.case");
            // The case file gives CaseEntryForm something to load and holds only the three lines
            // used here.
            File.WriteAllLines(file, new[] { "Date=2026-05-01", "Time=09:30:00", "RunNumber=R-1" });
            Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", "RALBEREN A=00:12:34:56:78:01;RALBEREN B=00:12:34:56:78:02");
            var outside = new List<string>();
            foreach (Func<Form> screen in new Func<Form>[] { () => new ApplicationForm(), () => new SettingsForm(), () => new DefibSettingsForm(), () => new NetworkSettingsForm(),
                () => new CaseEntryForm(new List<string> { file }), () => new WebServiceSelectionForm(), () => new BluetoothDeviceForm(), () => new DeviceSelectionDialog(), () => new FileSelectionDialog(),
                () => new DistributionListForm(new RALBEREN.CodeData.TwelveLeadClient.TwelveLeadSubmissionClient()) })
            {
                using (Form form = screen())
                {
                    // Message boxes raised while a form is shown are closed, so every screen can
                    // be checked in turn.
                    Ui.ClosingMessageBoxes(form.Show);
                    Outside(form, form.GetType().Name, outside);
                }
            }
            // Offenders are collected first, so one failure names every misplaced control at once.
            Assert.Empty(outside);
        }

        /// <summary>
        /// Walks the visible control tree depth first, checking that each child's Bounds fit inside
        /// its parent's ClientRectangle; Bounds are in the parent's client coordinates. Hidden
        /// controls and everything below them are skipped, and a child found outside its parent is
        /// still searched.
        /// </summary>
        private static void Outside(Control parent, string path, List<string> outside)
        {
            foreach (Control child in parent.Controls.Cast<Control>().Where(c => c.Visible))
            {
                if (!parent.ClientRectangle.Contains(child.Bounds))
                    outside.Add(path + "/" + child.Name + " " + child.Bounds);
                Outside(child, path + "/" + child.Name, outside);
            }
        }

        [Fact]
        public void NetworkSettingsOkOnlyWhenComplete()
        {
            using (var form = new NetworkSettingsForm())
            {
                form.Show();
                var ok = Ui.Field<Button>(form, "m_OK");
                // While the open option is in effect, the profile and network names alone enable
                // OK; once a key is chosen, OK also needs a passphrase.
                Assert.False(ok.Enabled);
                form.SetProfileName("clinic");
                form.SetNetworkName("ward-3");
                Assert.True(ok.Enabled);
                form.SetOpenSelected(false);
                form.SetKeySelected(true);
                Assert.False(ok.Enabled);
                form.SetPassphrase("passphrase");
                Assert.True(ok.Enabled);
            }
        }

        [Fact]
        public void ApplicationFormShowsThe12LeadScreen()
        {
            using (var form = new ApplicationForm())
            {
                form.Show();
                var control = form.Controls.OfType<Control12LeadSubmission>().Single();
                // The device list holds two entries, and the menu strip shows exactly Cases and
                // Settings, in that order.
                Assert.Equal(2, Ui.Field<ComboBox>(control, "m_cmbDefibList").Items.Count);
                Assert.Equal(new[] { "Cases", "Settings" }, form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
            }
        }
    }
}
