using System.Linq;
using System.Windows.Forms;
using RALBEREN.CodeData.Parser;
using RALBEREN.CodeData.SolveRelRetriever;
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
                Assert.Equal(1, Ui.ClosingMessageBoxes(() => Ui.Click(form, "okButton")));
                Assert.True(form.Visible);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.NotEmpty(Ui.Field<ErrorProvider>(form, "errorProvider").GetError(Ui.Field<TextBox>(form, "cryptoPasswordTextBox")));
            }
        }

        [Fact]
        public void SettingsForm2SavesTheConnection()
        {
            using (var form = new SettingsForm2())
            {
                form.Show();
                Ui.Field<RadioButton>(form, "serialRadioButton").Checked = true;
                Ui.Field<ComboBox>(form, "serialPortComboBox").SelectedIndex = 6;
                Ui.Field<ComboBox>(form, "serialSpeedComboBox").SelectedIndex = 2;
                Ui.Click(form, "applyButton");
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            var settings = new AppSettings();
            Assert.Equal(ConnectAction.Serial, settings.GetConnectAction());
            Assert.Equal(7, settings.GetSerialPort());
            Assert.Equal(38400, settings.GetSerialBaudRate());
        }

        [Fact]
        public void NetworkSettingsOkOnlyWhenComplete()
        {
            using (var form = new NetworkSettingsForm())
            {
                form.Show();
                var ok = Ui.Field<Button>(form, "m_OK");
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
                Assert.Equal(2, Ui.Field<ComboBox>(control, "m_cmbDefibList").Items.Count);
                Assert.Equal(new[] { "Cases", "Settings" }, form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
            }
        }
    }
}
