/*
 * A modal settings dialog that loads stored application settings into its controls and writes the
 * user's edits back. On Load it creates a fresh AppSettings and fills the combo boxes from the
 * form's resources. It then turns stored baud rates and port numbers into list indexes, and
 * ApplyButton_Click reverses those mappings with IndexToBaudRate and SelectedIndex + 1. The
 * checkbox and radio handlers enable or disable the dependent panels, so only the inputs that
 * matter can be edited. Nothing is written unless ValidateFields passes; on success DialogResult
 * becomes OK and the form closes, and any exception is logged and shown instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using log4net;
using RALBEREN.CodeData.Parser;
using RALBEREN.CodeData.Resource;

public sealed class DefibSettingsForm : Form
{
	/// <summary>
	/// Used only by the catch block in ApplyButton_Click, which records the full exception text.
	/// </summary>
	private readonly ILog log;
	/// <summary>
	/// Stays null until DefibSettingsForm_Load runs, so ApplyButton_Click and IsCurrentDefibType
	/// depend on the form having been loaded first.
	/// </summary>
	private AppSettings settings;
	/// <summary>
	/// Owns the ErrorProvider and is released in Dispose.
	/// </summary>
	private IContainer components;
	private Button helpButton;
	private Button cancelButton;
	private Button applyButton;
	private ErrorProvider errorProvider;
	private ComboBox infraredSpeedComboBox;
	private ComboBox serialPortComboBox;
	private ComboBox serialSpeedComboBox;
	private Label serialSpeedLabel;
	private RadioButton serialRadioButton;
	private TableLayoutPanel mainLayoutPanel;
	private ComboBox defibTypeComboBox;
	private Label confirmPasswordLabel;
	private Label defibTypeLabel;
	private CheckBox passwordCheckBox;
	private CheckBox encryptInfraredCheckBox;
	private Label passwordLabel;
	private TextBox passwordTextBox;
	private TextBox confirmPasswordTextBox;
	private TableLayoutPanel groupsLayoutPanel;
	private GroupBox connectionGroupBox;
	private Label infraredSpeedLabel;
	private RadioButton infraredRadioButton;
	private TableLayoutPanel buttonsLayoutPanel;
	private TableLayoutPanel connectionLayoutPanel;
	private Label serialPortLabel;
	private GroupBox ethernetGroupBox;
	private CheckBox encryptEthernetCheckBox;
	private TableLayoutPanel ethernetLayoutPanel;
	private TableLayoutPanel ipAddressLayoutPanel;
	private Label ipAddressLabel;
	private TextBox ipAddressTextBox;
	private TableLayoutPanel infraredLayoutPanel;
	private TableLayoutPanel serialLayoutPanel;
	public DefibSettingsForm()
	{
		this.InitializeComponent();
		this.log = LogManager.GetLogger(typeof(SettingsForm));
	}
	/// <summary>
	/// ShowDialog does not dispose the form it shows, so the help form is disposed explicitly once
	/// it closes.
	/// </summary>
	private void HelpButton_Click(object sender, EventArgs e)
	{
		HelpForm helpForm = new HelpForm();
		helpForm.ShowDialog();
		helpForm.Dispose();
	}
	/// <summary>
	/// Validation runs before any setter, so invalid input leaves every stored value untouched and
	/// the dialog stays open.
	/// </summary>
	private void ApplyButton_Click(object sender, EventArgs e)
	{
		try
		{
			if (!this.ValidateFields())
			{
				MessageBox.Show(Resources.SomeFieldsRequireMissingOrValidData, Application.ProductName);
			}
			else
			{
				this.settings.SetPasswordEnabled(this.passwordCheckBox.Checked);
				// With the password disabled, the text box is not written, so any previously
				// stored password is left as it was.
				if (this.passwordCheckBox.Checked)
				{
					this.settings.SetPassword(this.passwordTextBox.Text);
				}
				// The as-cast yields null when nothing is selected, and in that case the stored
				// type is kept.
				DefibTypeItem item = this.defibTypeComboBox.SelectedItem as DefibTypeItem;
				if (item != null)
				{
					this.settings.SetDefibType(item.GetDefibType());
				}
				// If neither radio button is checked, for example when the stored action was
				// neither Infrared nor Serial, the connect action, port and speeds are all left
				// unchanged.
				if (this.infraredRadioButton.Checked)
				{
					this.settings.SetConnectAction(ConnectAction.Infrared);
					this.settings.SetInfraredBaudRate(this.IndexToBaudRate(this.infraredSpeedComboBox.SelectedIndex));
				}
				else
				{
					if (this.serialRadioButton.Checked)
					{
						this.settings.SetConnectAction(ConnectAction.Serial);
						// The combo index is zero-based but ports are stored from 1, so index 0
						// saves port 1 and index 2 saves port 3.
						this.settings.SetSerialPort(this.serialPortComboBox.SelectedIndex + 1);
						this.settings.SetSerialBaudRate(this.IndexToBaudRate(this.serialSpeedComboBox.SelectedIndex));
					}
				}
				// Both encryption flags are saved whichever connection is chosen.
				this.settings.SetEncryptInfrared(this.encryptInfraredCheckBox.Checked);
				this.settings.SetEncryptEthernet(this.encryptEthernetCheckBox.Checked);
				// The address is saved only when Ethernet encryption is on, which is also the only
				// case in which ValidateFields checks it as IPv4.
				if (this.encryptEthernetCheckBox.Checked)
				{
					this.settings.SetIpAddress(this.ipAddressTextBox.Text);
				}
				this.DialogResult = DialogResult.OK;
				base.Close();
			}
		}
		catch (Exception ex)
		{
			this.log.Error(ex.ToString());
			MessageBox.Show(ex.Message, Application.ProductName);
		}
	}
	/// <summary>
	/// Setting Checked raises ConnectionRadioButton_CheckedChanged, which enables the matching
	/// panel; any other connect action leaves both buttons unchanged.
	/// </summary>
	private void SelectConnectionRadioButton()
	{
		switch (this.settings.GetConnectAction())
		{
		case ConnectAction.Infrared:
			this.infraredRadioButton.Checked = true;
			break;
		case ConnectAction.Serial:
			this.serialRadioButton.Checked = true;
			break;
		}
	}
	/// <summary>
	/// Order matters here. Each DataSource is assigned before its SelectedIndex because assigning a
	/// data source replaces the designer items and resets the selection.
	/// </summary>
	private void DefibSettingsForm_Load(object sender, EventArgs e)
	{
		this.settings = new AppSettings();
		string[] infraredSpeeds = DefibSettingsForm.GetInfraredSpeedItems();
		string[] serialPorts = DefibSettingsForm.GetSerialPortItems();
		string[] serialSpeeds = DefibSettingsForm.GetSerialSpeedItems();
		this.passwordCheckBox.Checked = this.settings.GetPasswordEnabled();
		// Both boxes get the stored password so that pressing Apply without edits passes the match
		// check.
		this.passwordTextBox.Text = (this.confirmPasswordTextBox.Text = this.settings.GetPassword());
		// Called directly because CheckedChanged does not fire when Checked is set to the value it
		// already has.
		this.UpdatePasswordControls();
		this.infraredSpeedComboBox.DataSource = infraredSpeeds;
		this.infraredSpeedComboBox.SelectedIndex = this.BaudRateToIndex(this.settings.GetInfraredBaudRate());
		this.serialPortComboBox.DataSource = serialPorts;
		// Turns a 1-based port into an index: port 1 gives 0 and port 0 gives -1 (no selection). A
		// port above 40 exceeds the list and makes SelectedIndex throw.
		this.serialPortComboBox.SelectedIndex = this.settings.GetSerialPort() - 1;
		this.serialSpeedComboBox.DataSource = serialSpeeds;
		this.serialSpeedComboBox.SelectedIndex = this.BaudRateToIndex(this.settings.GetSerialBaudRate());
		this.SelectConnectionRadioButton();
		List<DefibTypeItem> defibTypes = new List<DefibTypeItem>();
		DefibTypeItem mSeriesItem = new DefibTypeItem();
		mSeriesItem.SetName(Resources.DefibTypeShortESeriesOrMSeries);
		mSeriesItem.SetDefibType(DefibType.M);
		defibTypes.Add(mSeriesItem);
		DefibTypeItem xSeriesItem = new DefibTypeItem();
		xSeriesItem.SetName(Resources.DefibTypeShortXSeries);
		xSeriesItem.SetDefibType(DefibType.X);
		defibTypes.Add(xSeriesItem);
		this.defibTypeComboBox.DataSource = defibTypes;
		// First throws InvalidOperationException if the stored type matches neither of the two
		// items.
		this.defibTypeComboBox.SelectedItem = defibTypes.First(new Func<DefibTypeItem, bool>(this.IsCurrentDefibType));
		this.encryptInfraredCheckBox.Checked = this.settings.GetEncryptInfrared();
		// Enables the panel directly for the same reason as UpdatePasswordControls: the handler
		// may not fire.
		this.ipAddressLayoutPanel.Enabled = (this.encryptEthernetCheckBox.Checked = this.settings.GetEncryptEthernet());
		this.ipAddressTextBox.Text = this.settings.GetIpAddress();
	}
	/// <summary>
	/// Inverse of IndexToBaudRate for the five listed rates, for example 38400 → 2. Any unlisted
	/// rate falls back to index 0, the first entry.
	/// </summary>
	private int BaudRateToIndex(int baudRate)
	{
		int result = 0;
		switch (baudRate)
		{
		case 9600:
			result = 0;
			break;
		case 19200:
			result = 1;
			break;
		case 38400:
			result = 2;
			break;
		case 57600:
			result = 3;
			break;
		case 115200:
			result = 4;
			break;
		}
		return result;
	}
	/// <summary>
	/// Unlisted indexes, including -1 for no selection, fall back to 115200. The case order must
	/// match the five-entry speed lists.
	/// </summary>
	private int IndexToBaudRate(int index)
	{
		int result = 115200;
		switch (index)
		{
		case 0:
			result = 9600;
			break;
		case 1:
			result = 19200;
			break;
		case 2:
			result = 38400;
			break;
		case 3:
			result = 57600;
			break;
		case 4:
			result = 115200;
			break;
		}
		return result;
	}
	private void UpdatePasswordControls()
	{
		// The chained assignment gives the checkbox state to all four controls at once.
		this.passwordLabel.Enabled = (this.passwordTextBox.Enabled = (this.confirmPasswordLabel.Enabled = (this.confirmPasswordTextBox.Enabled = this.passwordCheckBox.Checked)));
	}
	private void PasswordCheckBox_CheckedChanged(object sender, EventArgs e)
	{
		this.UpdatePasswordControls();
	}
	/// <summary>
	/// Both checks always run, so every invalid field gets its error icon at once, and an empty
	/// message clears an icon left from an earlier attempt.
	/// </summary>
	private bool ValidateFields()
	{
		bool result = true;
		// The password fails if either box is empty or the two differ, for example "abc" and
		// "abd".
		if (this.passwordCheckBox.Checked && (this.passwordTextBox.Text.Length < 1 || this.confirmPasswordTextBox.Text.Length < 1 || this.passwordTextBox.Text != this.confirmPasswordTextBox.Text))
		{
			result = false;
			this.errorProvider.SetError(this.passwordTextBox, Resources.PasswordRequiredAndMustMatch);
		}
		else
		{
			this.errorProvider.SetError(this.passwordTextBox, "");
		}
		IPAddress address;
		// TryParse accepts IPv6 forms such as "::1", which the family check then rejects. It also
		// accepts short forms such as "1", read as 0.0.0.1.
		if (this.encryptEthernetCheckBox.Checked && (!IPAddress.TryParse(this.ipAddressTextBox.Text, out address) || address.AddressFamily != AddressFamily.InterNetwork))
		{
			result = false;
			this.errorProvider.SetError(this.ipAddressTextBox, Resources.InvalidIPAddress);
		}
		else
		{
			this.errorProvider.SetError(this.ipAddressTextBox, "");
		}
		return result;
	}
	/// <summary>
	/// Both radio buttons share this handler, and it runs for the button being unchecked as well as
	/// the one being checked; both panels are recomputed each time.
	/// </summary>
	private void ConnectionRadioButton_CheckedChanged(object sender, EventArgs e)
	{
		this.infraredLayoutPanel.Enabled = this.infraredRadioButton.Checked;
		this.serialLayoutPanel.Enabled = this.serialRadioButton.Checked;
	}
	/// <summary>
	/// Returns 40 entries, so the port numbers that map back without error run from 1 to 40.
	/// </summary>
	private static string[] GetSerialPortItems()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DefibSettingsForm));
		return new string[]
		{
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items1"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items2"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items3"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items4"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items5"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items6"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items7"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items8"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items9"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items10"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items11"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items12"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items13"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items14"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items15"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items16"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items17"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items18"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items19"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items20"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items21"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items22"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items23"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items24"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items25"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items26"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items27"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items28"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items29"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items30"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items31"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items32"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items33"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items34"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items35"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items36"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items37"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items38"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items39")
		};
	}
	/// <summary>
	/// Five entries, whose order must line up with the cases in BaudRateToIndex and
	/// IndexToBaudRate.
	/// </summary>
	private static string[] GetSerialSpeedItems()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DefibSettingsForm));
		return new string[]
		{
			componentResourceManager.GetString("DataBitsComboBox.Items"),
			componentResourceManager.GetString("DataBitsComboBox.Items1"),
			componentResourceManager.GetString("DataBitsComboBox.Items2"),
			componentResourceManager.GetString("DataBitsComboBox.Items3"),
			componentResourceManager.GetString("DataBitsComboBox.Items4")
		};
	}
	/// <summary>
	/// Five entries, in the same index order as the serial speeds, because both lists share one
	/// baud-rate mapping.
	/// </summary>
	private static string[] GetInfraredSpeedItems()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DefibSettingsForm));
		return new string[]
		{
			componentResourceManager.GetString("PortNameComboBox.Items"),
			componentResourceManager.GetString("PortNameComboBox.Items1"),
			componentResourceManager.GetString("PortNameComboBox.Items2"),
			componentResourceManager.GetString("PortNameComboBox.Items3"),
			componentResourceManager.GetString("PortNameComboBox.Items4")
		};
	}
	private void EncryptEthernetCheckBox_CheckedChanged(object sender, EventArgs e)
	{
		this.ipAddressLayoutPanel.Enabled = this.encryptEthernetCheckBox.Checked;
	}
	/// <summary>
	/// Disposes the container, and with it the ErrorProvider, before the base form releases its
	/// controls.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}
	/// <summary>
	/// Builds the control tree, applies localized resources by key and wires the Click,
	/// CheckedChanged and Load handlers. Layout stays suspended until everything is added.
	/// AcceptButton makes Enter run Apply, and the cancel button's DialogResult closes the dialog
	/// without saving.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DefibSettingsForm));
		this.helpButton = new Button();
		this.cancelButton = new Button();
		this.applyButton = new Button();
		this.errorProvider = new ErrorProvider(this.components);
		this.serialPortComboBox = new ComboBox();
		this.serialSpeedComboBox = new ComboBox();
		this.serialSpeedLabel = new Label();
		this.serialRadioButton = new RadioButton();
		this.infraredSpeedComboBox = new ComboBox();
		this.confirmPasswordTextBox = new TextBox();
		this.passwordTextBox = new TextBox();
		this.passwordLabel = new Label();
		this.encryptInfraredCheckBox = new CheckBox();
		this.passwordCheckBox = new CheckBox();
		this.defibTypeLabel = new Label();
		this.confirmPasswordLabel = new Label();
		this.defibTypeComboBox = new ComboBox();
		this.mainLayoutPanel = new TableLayoutPanel();
		this.groupsLayoutPanel = new TableLayoutPanel();
		this.connectionGroupBox = new GroupBox();
		this.connectionLayoutPanel = new TableLayoutPanel();
		this.infraredRadioButton = new RadioButton();
		this.infraredLayoutPanel = new TableLayoutPanel();
		this.infraredSpeedLabel = new Label();
		this.serialLayoutPanel = new TableLayoutPanel();
		this.serialPortLabel = new Label();
		this.ethernetGroupBox = new GroupBox();
		this.ethernetLayoutPanel = new TableLayoutPanel();
		this.encryptEthernetCheckBox = new CheckBox();
		this.ipAddressLayoutPanel = new TableLayoutPanel();
		this.ipAddressLabel = new Label();
		this.ipAddressTextBox = new TextBox();
		this.buttonsLayoutPanel = new TableLayoutPanel();
		((ISupportInitialize)this.errorProvider).BeginInit();
		this.mainLayoutPanel.SuspendLayout();
		this.groupsLayoutPanel.SuspendLayout();
		this.connectionGroupBox.SuspendLayout();
		this.connectionLayoutPanel.SuspendLayout();
		this.infraredLayoutPanel.SuspendLayout();
		this.serialLayoutPanel.SuspendLayout();
		this.ethernetGroupBox.SuspendLayout();
		this.ethernetLayoutPanel.SuspendLayout();
		this.ipAddressLayoutPanel.SuspendLayout();
		this.buttonsLayoutPanel.SuspendLayout();
		base.SuspendLayout();
		componentResourceManager.ApplyResources(this.helpButton, "OkButton");
		this.errorProvider.SetError(this.helpButton, componentResourceManager.GetString("OkButton.Error"));
		this.errorProvider.SetIconAlignment(this.helpButton, (ErrorIconAlignment)componentResourceManager.GetObject("OkButton.IconAlignment"));
		this.errorProvider.SetIconPadding(this.helpButton, (int)componentResourceManager.GetObject("OkButton.IconPadding"));
		this.helpButton.Name = "OkButton";
		this.helpButton.UseVisualStyleBackColor = true;
		this.helpButton.Click += new EventHandler(this.HelpButton_Click);
		componentResourceManager.ApplyResources(this.cancelButton, "CancelButton");
		this.cancelButton.DialogResult = DialogResult.Cancel;
		this.errorProvider.SetError(this.cancelButton, componentResourceManager.GetString("CancelButton.Error"));
		this.errorProvider.SetIconAlignment(this.cancelButton, (ErrorIconAlignment)componentResourceManager.GetObject("CancelButton.IconAlignment"));
		this.errorProvider.SetIconPadding(this.cancelButton, (int)componentResourceManager.GetObject("CancelButton.IconPadding"));
		this.cancelButton.Name = "CancelButton";
		this.cancelButton.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources(this.applyButton, "ApplyButton");
		this.errorProvider.SetError(this.applyButton, componentResourceManager.GetString("ApplyButton.Error"));
		this.errorProvider.SetIconAlignment(this.applyButton, (ErrorIconAlignment)componentResourceManager.GetObject("ApplyButton.IconAlignment"));
		this.errorProvider.SetIconPadding(this.applyButton, (int)componentResourceManager.GetObject("ApplyButton.IconPadding"));
		this.applyButton.Name = "ApplyButton";
		this.applyButton.UseVisualStyleBackColor = true;
		this.applyButton.Click += new EventHandler(this.ApplyButton_Click);
		this.errorProvider.ContainerControl = this;
		componentResourceManager.ApplyResources(this.errorProvider, "errorProvider1");
		componentResourceManager.ApplyResources(this.serialPortComboBox, "ConnectionSpeedComboBox");
		this.errorProvider.SetError(this.serialPortComboBox, componentResourceManager.GetString("ConnectionSpeedComboBox.Error"));
		this.serialPortComboBox.FormattingEnabled = true;
		this.errorProvider.SetIconAlignment(this.serialPortComboBox, (ErrorIconAlignment)componentResourceManager.GetObject("ConnectionSpeedComboBox.IconAlignment"));
		this.errorProvider.SetIconPadding(this.serialPortComboBox, (int)componentResourceManager.GetObject("ConnectionSpeedComboBox.IconPadding"));
		this.serialPortComboBox.Items.AddRange(new object[]
		{
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items1"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items2"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items3"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items4"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items5"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items6"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items7"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items8"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items9"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items10"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items11"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items12"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items13"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items14"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items15"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items16"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items17"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items18"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items19"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items20"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items21"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items22"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items23"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items24"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items25"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items26"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items27"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items28"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items29"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items30"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items31"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items32"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items33"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items34"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items35"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items36"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items37"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items38"),
			componentResourceManager.GetString("ConnectionSpeedComboBox.Items39")
		});
		this.serialPortComboBox.Name = "ConnectionSpeedComboBox";
		componentResourceManager.ApplyResources(this.serialSpeedComboBox, "DataBitsComboBox");
		this.errorProvider.SetError(this.serialSpeedComboBox, componentResourceManager.GetString("DataBitsComboBox.Error"));
		this.serialSpeedComboBox.FormattingEnabled = true;
		this.errorProvider.SetIconAlignment(this.serialSpeedComboBox, (ErrorIconAlignment)componentResourceManager.GetObject("DataBitsComboBox.IconAlignment"));
		this.errorProvider.SetIconPadding(this.serialSpeedComboBox, (int)componentResourceManager.GetObject("DataBitsComboBox.IconPadding"));
		this.serialSpeedComboBox.Items.AddRange(new object[]
		{
			componentResourceManager.GetString("DataBitsComboBox.Items"),
			componentResourceManager.GetString("DataBitsComboBox.Items1"),
			componentResourceManager.GetString("DataBitsComboBox.Items2"),
			componentResourceManager.GetString("DataBitsComboBox.Items3"),
			componentResourceManager.GetString("DataBitsComboBox.Items4")
		});
		this.serialSpeedComboBox.Name = "DataBitsComboBox";
		componentResourceManager.ApplyResources(this.serialSpeedLabel, "ConnectionSpeedLabel");
		this.errorProvider.SetError(this.serialSpeedLabel, componentResourceManager.GetString("ConnectionSpeedLabel.Error"));
		this.errorProvider.SetIconAlignment(this.serialSpeedLabel, (ErrorIconAlignment)componentResourceManager.GetObject("ConnectionSpeedLabel.IconAlignment"));
		this.errorProvider.SetIconPadding(this.serialSpeedLabel, (int)componentResourceManager.GetObject("ConnectionSpeedLabel.IconPadding"));
		this.serialSpeedLabel.Name = "ConnectionSpeedLabel";
		componentResourceManager.ApplyResources(this.serialRadioButton, "SmRadioButton");
		this.errorProvider.SetError(this.serialRadioButton, componentResourceManager.GetString("SmRadioButton.Error"));
		this.errorProvider.SetIconAlignment(this.serialRadioButton, (ErrorIconAlignment)componentResourceManager.GetObject("SmRadioButton.IconAlignment"));
		this.errorProvider.SetIconPadding(this.serialRadioButton, (int)componentResourceManager.GetObject("SmRadioButton.IconPadding"));
		this.serialRadioButton.Name = "SmRadioButton";
		this.serialRadioButton.TabStop = true;
		this.serialRadioButton.UseVisualStyleBackColor = true;
		this.serialRadioButton.CheckedChanged += new EventHandler(this.ConnectionRadioButton_CheckedChanged);
		componentResourceManager.ApplyResources(this.infraredSpeedComboBox, "PortNameComboBox");
		this.errorProvider.SetError(this.infraredSpeedComboBox, componentResourceManager.GetString("PortNameComboBox.Error"));
		this.infraredSpeedComboBox.FormattingEnabled = true;
		this.errorProvider.SetIconAlignment(this.infraredSpeedComboBox, (ErrorIconAlignment)componentResourceManager.GetObject("PortNameComboBox.IconAlignment"));
		this.errorProvider.SetIconPadding(this.infraredSpeedComboBox, (int)componentResourceManager.GetObject("PortNameComboBox.IconPadding"));
		this.infraredSpeedComboBox.Items.AddRange(new object[]
		{
			componentResourceManager.GetString("PortNameComboBox.Items"),
			componentResourceManager.GetString("PortNameComboBox.Items1"),
			componentResourceManager.GetString("PortNameComboBox.Items2"),
			componentResourceManager.GetString("PortNameComboBox.Items3"),
			componentResourceManager.GetString("PortNameComboBox.Items4")
		});
		this.infraredSpeedComboBox.Name = "PortNameComboBox";
		componentResourceManager.ApplyResources(this.confirmPasswordTextBox, "ConfirmPasswordTextBox");
		this.errorProvider.SetError(this.confirmPasswordTextBox, componentResourceManager.GetString("ConfirmPasswordTextBox.Error"));
		this.errorProvider.SetIconAlignment(this.confirmPasswordTextBox, (ErrorIconAlignment)componentResourceManager.GetObject("ConfirmPasswordTextBox.IconAlignment"));
		this.errorProvider.SetIconPadding(this.confirmPasswordTextBox, (int)componentResourceManager.GetObject("ConfirmPasswordTextBox.IconPadding"));
		this.confirmPasswordTextBox.Name = "ConfirmPasswordTextBox";
		componentResourceManager.ApplyResources(this.passwordTextBox, "PasswordTextBox");
		this.errorProvider.SetError(this.passwordTextBox, componentResourceManager.GetString("PasswordTextBox.Error"));
		this.passwordTextBox.HideSelection = false;
		this.errorProvider.SetIconAlignment(this.passwordTextBox, (ErrorIconAlignment)componentResourceManager.GetObject("PasswordTextBox.IconAlignment"));
		this.errorProvider.SetIconPadding(this.passwordTextBox, (int)componentResourceManager.GetObject("PasswordTextBox.IconPadding"));
		this.passwordTextBox.Name = "PasswordTextBox";
		componentResourceManager.ApplyResources(this.passwordLabel, "PasswordLabel");
		this.errorProvider.SetError(this.passwordLabel, componentResourceManager.GetString("PasswordLabel.Error"));
		this.errorProvider.SetIconAlignment(this.passwordLabel, (ErrorIconAlignment)componentResourceManager.GetObject("PasswordLabel.IconAlignment"));
		this.errorProvider.SetIconPadding(this.passwordLabel, (int)componentResourceManager.GetObject("PasswordLabel.IconPadding"));
		this.passwordLabel.Name = "PasswordLabel";
		componentResourceManager.ApplyResources(this.encryptInfraredCheckBox, "EncryptIrRadioButton");
		this.mainLayoutPanel.SetColumnSpan(this.encryptInfraredCheckBox, 2);
		this.errorProvider.SetError(this.encryptInfraredCheckBox, componentResourceManager.GetString("EncryptIrRadioButton.Error"));
		this.errorProvider.SetIconAlignment(this.encryptInfraredCheckBox, (ErrorIconAlignment)componentResourceManager.GetObject("EncryptIrRadioButton.IconAlignment"));
		this.errorProvider.SetIconPadding(this.encryptInfraredCheckBox, (int)componentResourceManager.GetObject("EncryptIrRadioButton.IconPadding"));
		this.encryptInfraredCheckBox.Name = "EncryptIrRadioButton";
		this.encryptInfraredCheckBox.UseVisualStyleBackColor = true;
		componentResourceManager.ApplyResources(this.passwordCheckBox, "PasswordCheckBox");
		this.mainLayoutPanel.SetColumnSpan(this.passwordCheckBox, 2);
		this.errorProvider.SetError(this.passwordCheckBox, componentResourceManager.GetString("PasswordCheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.passwordCheckBox, (ErrorIconAlignment)componentResourceManager.GetObject("PasswordCheckBox.IconAlignment"));
		this.errorProvider.SetIconPadding(this.passwordCheckBox, (int)componentResourceManager.GetObject("PasswordCheckBox.IconPadding"));
		this.passwordCheckBox.Name = "PasswordCheckBox";
		this.passwordCheckBox.UseVisualStyleBackColor = true;
		this.passwordCheckBox.CheckedChanged += new EventHandler(this.PasswordCheckBox_CheckedChanged);
		componentResourceManager.ApplyResources(this.defibTypeLabel, "HandshakeLabel");
		this.errorProvider.SetError(this.defibTypeLabel, componentResourceManager.GetString("HandshakeLabel.Error"));
		this.errorProvider.SetIconAlignment(this.defibTypeLabel, (ErrorIconAlignment)componentResourceManager.GetObject("HandshakeLabel.IconAlignment"));
		this.errorProvider.SetIconPadding(this.defibTypeLabel, (int)componentResourceManager.GetObject("HandshakeLabel.IconPadding"));
		this.defibTypeLabel.Name = "HandshakeLabel";
		componentResourceManager.ApplyResources(this.confirmPasswordLabel, "DataBitsLabel");
		this.errorProvider.SetError(this.confirmPasswordLabel, componentResourceManager.GetString("DataBitsLabel.Error"));
		this.errorProvider.SetIconAlignment(this.confirmPasswordLabel, (ErrorIconAlignment)componentResourceManager.GetObject("DataBitsLabel.IconAlignment"));
		this.errorProvider.SetIconPadding(this.confirmPasswordLabel, (int)componentResourceManager.GetObject("DataBitsLabel.IconPadding"));
		this.confirmPasswordLabel.Name = "DataBitsLabel";
		componentResourceManager.ApplyResources(this.defibTypeComboBox, "HandshakeComboBox");
		this.errorProvider.SetError(this.defibTypeComboBox, componentResourceManager.GetString("HandshakeComboBox.Error"));
		this.defibTypeComboBox.FormattingEnabled = true;
		this.errorProvider.SetIconAlignment(this.defibTypeComboBox, (ErrorIconAlignment)componentResourceManager.GetObject("HandshakeComboBox.IconAlignment"));
		this.errorProvider.SetIconPadding(this.defibTypeComboBox, (int)componentResourceManager.GetObject("HandshakeComboBox.IconPadding"));
		this.defibTypeComboBox.Name = "HandshakeComboBox";
		componentResourceManager.ApplyResources(this.mainLayoutPanel, "TableLayoutPanel4");
		this.mainLayoutPanel.Controls.Add(this.defibTypeComboBox, 1, 4);
		this.mainLayoutPanel.Controls.Add(this.confirmPasswordLabel, 0, 2);
		this.mainLayoutPanel.Controls.Add(this.defibTypeLabel, 0, 4);
		this.mainLayoutPanel.Controls.Add(this.passwordCheckBox, 0, 0);
		this.mainLayoutPanel.Controls.Add(this.passwordLabel, 0, 1);
		this.mainLayoutPanel.Controls.Add(this.passwordTextBox, 1, 1);
		this.mainLayoutPanel.Controls.Add(this.confirmPasswordTextBox, 1, 2);
		this.mainLayoutPanel.Controls.Add(this.encryptInfraredCheckBox, 0, 3);
		this.mainLayoutPanel.Controls.Add(this.groupsLayoutPanel, 0, 5);
		this.mainLayoutPanel.Controls.Add(this.buttonsLayoutPanel, 2, 0);
		this.errorProvider.SetError(this.mainLayoutPanel, componentResourceManager.GetString("TableLayoutPanel4.Error"));
		this.errorProvider.SetIconAlignment(this.mainLayoutPanel, (ErrorIconAlignment)componentResourceManager.GetObject("TableLayoutPanel4.IconAlignment"));
		this.errorProvider.SetIconPadding(this.mainLayoutPanel, (int)componentResourceManager.GetObject("TableLayoutPanel4.IconPadding"));
		this.mainLayoutPanel.Name = "TableLayoutPanel4";
		componentResourceManager.ApplyResources(this.groupsLayoutPanel, "TableLayoutPanel1");
		this.mainLayoutPanel.SetColumnSpan(this.groupsLayoutPanel, 2);
		this.groupsLayoutPanel.Controls.Add(this.connectionGroupBox, 0, 0);
		this.groupsLayoutPanel.Controls.Add(this.ethernetGroupBox, 1, 0);
		this.errorProvider.SetError(this.groupsLayoutPanel, componentResourceManager.GetString("TableLayoutPanel1.Error"));
		this.errorProvider.SetIconAlignment(this.groupsLayoutPanel, (ErrorIconAlignment)componentResourceManager.GetObject("TableLayoutPanel1.IconAlignment"));
		this.errorProvider.SetIconPadding(this.groupsLayoutPanel, (int)componentResourceManager.GetObject("TableLayoutPanel1.IconPadding"));
		this.groupsLayoutPanel.Name = "TableLayoutPanel1";
		componentResourceManager.ApplyResources(this.connectionGroupBox, "ConnectionGroupBox");
		this.connectionGroupBox.Controls.Add(this.connectionLayoutPanel);
		this.errorProvider.SetError(this.connectionGroupBox, componentResourceManager.GetString("ConnectionGroupBox.Error"));
		this.errorProvider.SetIconAlignment(this.connectionGroupBox, (ErrorIconAlignment)componentResourceManager.GetObject("ConnectionGroupBox.IconAlignment"));
		this.errorProvider.SetIconPadding(this.connectionGroupBox, (int)componentResourceManager.GetObject("ConnectionGroupBox.IconPadding"));
		this.connectionGroupBox.Name = "ConnectionGroupBox";
		this.connectionGroupBox.TabStop = false;
		componentResourceManager.ApplyResources(this.connectionLayoutPanel, "TableLayoutPanel2");
		this.connectionLayoutPanel.Controls.Add(this.infraredRadioButton, 0, 0);
		this.connectionLayoutPanel.Controls.Add(this.serialRadioButton, 0, 2);
		this.connectionLayoutPanel.Controls.Add(this.infraredLayoutPanel, 0, 1);
		this.connectionLayoutPanel.Controls.Add(this.serialLayoutPanel, 0, 3);
		this.errorProvider.SetError(this.connectionLayoutPanel, componentResourceManager.GetString("TableLayoutPanel2.Error"));
		this.errorProvider.SetIconAlignment(this.connectionLayoutPanel, (ErrorIconAlignment)componentResourceManager.GetObject("TableLayoutPanel2.IconAlignment"));
		this.errorProvider.SetIconPadding(this.connectionLayoutPanel, (int)componentResourceManager.GetObject("TableLayoutPanel2.IconPadding"));
		this.connectionLayoutPanel.Name = "TableLayoutPanel2";
		componentResourceManager.ApplyResources(this.infraredRadioButton, "RRadioButton");
		this.errorProvider.SetError(this.infraredRadioButton, componentResourceManager.GetString("RRadioButton.Error"));
		this.errorProvider.SetIconAlignment(this.infraredRadioButton, (ErrorIconAlignment)componentResourceManager.GetObject("RRadioButton.IconAlignment"));
		this.errorProvider.SetIconPadding(this.infraredRadioButton, (int)componentResourceManager.GetObject("RRadioButton.IconPadding"));
		this.infraredRadioButton.Name = "RRadioButton";
		this.infraredRadioButton.TabStop = true;
		this.infraredRadioButton.UseVisualStyleBackColor = true;
		this.infraredRadioButton.CheckedChanged += new EventHandler(this.ConnectionRadioButton_CheckedChanged);
		componentResourceManager.ApplyResources(this.infraredLayoutPanel, "TableLayoutPanel3");
		this.infraredLayoutPanel.Controls.Add(this.infraredSpeedComboBox, 1, 0);
		this.infraredLayoutPanel.Controls.Add(this.infraredSpeedLabel, 0, 0);
		this.errorProvider.SetError(this.infraredLayoutPanel, componentResourceManager.GetString("TableLayoutPanel3.Error"));
		this.errorProvider.SetIconAlignment(this.infraredLayoutPanel, (ErrorIconAlignment)componentResourceManager.GetObject("TableLayoutPanel3.IconAlignment"));
		this.errorProvider.SetIconPadding(this.infraredLayoutPanel, (int)componentResourceManager.GetObject("TableLayoutPanel3.IconPadding"));
		this.infraredLayoutPanel.Name = "TableLayoutPanel3";
		componentResourceManager.ApplyResources(this.infraredSpeedLabel, "PortNameLabel");
		this.errorProvider.SetError(this.infraredSpeedLabel, componentResourceManager.GetString("PortNameLabel.Error"));
		this.errorProvider.SetIconAlignment(this.infraredSpeedLabel, (ErrorIconAlignment)componentResourceManager.GetObject("PortNameLabel.IconAlignment"));
		this.errorProvider.SetIconPadding(this.infraredSpeedLabel, (int)componentResourceManager.GetObject("PortNameLabel.IconPadding"));
		this.infraredSpeedLabel.Name = "PortNameLabel";
		componentResourceManager.ApplyResources(this.serialLayoutPanel, "TableLayoutPanel5");
		this.serialLayoutPanel.Controls.Add(this.serialPortComboBox, 1, 1);
		this.serialLayoutPanel.Controls.Add(this.serialSpeedComboBox, 1, 0);
		this.serialLayoutPanel.Controls.Add(this.serialSpeedLabel, 0, 0);
		this.serialLayoutPanel.Controls.Add(this.serialPortLabel, 0, 1);
		this.errorProvider.SetError(this.serialLayoutPanel, componentResourceManager.GetString("TableLayoutPanel5.Error"));
		this.errorProvider.SetIconAlignment(this.serialLayoutPanel, (ErrorIconAlignment)componentResourceManager.GetObject("TableLayoutPanel5.IconAlignment"));
		this.errorProvider.SetIconPadding(this.serialLayoutPanel, (int)componentResourceManager.GetObject("TableLayoutPanel5.IconPadding"));
		this.serialLayoutPanel.Name = "TableLayoutPanel5";
		componentResourceManager.ApplyResources(this.serialPortLabel, "ParityLabel");
		this.errorProvider.SetError(this.serialPortLabel, componentResourceManager.GetString("ParityLabel.Error"));
		this.errorProvider.SetIconAlignment(this.serialPortLabel, (ErrorIconAlignment)componentResourceManager.GetObject("ParityLabel.IconAlignment"));
		this.errorProvider.SetIconPadding(this.serialPortLabel, (int)componentResourceManager.GetObject("ParityLabel.IconPadding"));
		this.serialPortLabel.Name = "ParityLabel";
		componentResourceManager.ApplyResources(this.ethernetGroupBox, "EthernetGroupBox");
		this.ethernetGroupBox.Controls.Add(this.ethernetLayoutPanel);
		this.errorProvider.SetError(this.ethernetGroupBox, componentResourceManager.GetString("EthernetGroupBox.Error"));
		this.errorProvider.SetIconAlignment(this.ethernetGroupBox, (ErrorIconAlignment)componentResourceManager.GetObject("EthernetGroupBox.IconAlignment"));
		this.errorProvider.SetIconPadding(this.ethernetGroupBox, (int)componentResourceManager.GetObject("EthernetGroupBox.IconPadding"));
		this.ethernetGroupBox.Name = "EthernetGroupBox";
		this.ethernetGroupBox.TabStop = false;
		componentResourceManager.ApplyResources(this.ethernetLayoutPanel, "TableLayoutPanel6");
		this.ethernetLayoutPanel.Controls.Add(this.encryptEthernetCheckBox, 0, 0);
		this.ethernetLayoutPanel.Controls.Add(this.ipAddressLayoutPanel, 0, 1);
		this.errorProvider.SetError(this.ethernetLayoutPanel, componentResourceManager.GetString("TableLayoutPanel6.Error"));
		this.errorProvider.SetIconAlignment(this.ethernetLayoutPanel, (ErrorIconAlignment)componentResourceManager.GetObject("TableLayoutPanel6.IconAlignment"));
		this.errorProvider.SetIconPadding(this.ethernetLayoutPanel, (int)componentResourceManager.GetObject("TableLayoutPanel6.IconPadding"));
		this.ethernetLayoutPanel.Name = "TableLayoutPanel6";
		componentResourceManager.ApplyResources(this.encryptEthernetCheckBox, "EncryptEthernetCheckBox");
		this.errorProvider.SetError(this.encryptEthernetCheckBox, componentResourceManager.GetString("EncryptEthernetCheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.encryptEthernetCheckBox, (ErrorIconAlignment)componentResourceManager.GetObject("EncryptEthernetCheckBox.IconAlignment"));
		this.errorProvider.SetIconPadding(this.encryptEthernetCheckBox, (int)componentResourceManager.GetObject("EncryptEthernetCheckBox.IconPadding"));
		this.encryptEthernetCheckBox.Name = "EncryptEthernetCheckBox";
		this.encryptEthernetCheckBox.UseVisualStyleBackColor = true;
		this.encryptEthernetCheckBox.CheckedChanged += new EventHandler(this.EncryptEthernetCheckBox_CheckedChanged);
		componentResourceManager.ApplyResources(this.ipAddressLayoutPanel, "TableLayoutPanel7");
		this.ipAddressLayoutPanel.Controls.Add(this.ipAddressLabel, 0, 0);
		this.ipAddressLayoutPanel.Controls.Add(this.ipAddressTextBox, 1, 0);
		this.errorProvider.SetError(this.ipAddressLayoutPanel, componentResourceManager.GetString("TableLayoutPanel7.Error"));
		this.errorProvider.SetIconAlignment(this.ipAddressLayoutPanel, (ErrorIconAlignment)componentResourceManager.GetObject("TableLayoutPanel7.IconAlignment"));
		this.errorProvider.SetIconPadding(this.ipAddressLayoutPanel, (int)componentResourceManager.GetObject("TableLayoutPanel7.IconPadding"));
		this.ipAddressLayoutPanel.Name = "TableLayoutPanel7";
		componentResourceManager.ApplyResources(this.ipAddressLabel, "lblIPAddress");
		this.errorProvider.SetError(this.ipAddressLabel, componentResourceManager.GetString("lblIPAddress.Error"));
		this.errorProvider.SetIconAlignment(this.ipAddressLabel, (ErrorIconAlignment)componentResourceManager.GetObject("lblIPAddress.IconAlignment"));
		this.errorProvider.SetIconPadding(this.ipAddressLabel, (int)componentResourceManager.GetObject("lblIPAddress.IconPadding"));
		this.ipAddressLabel.Name = "lblIPAddress";
		componentResourceManager.ApplyResources(this.ipAddressTextBox, "ipLastSelectedIPAddress");
		this.errorProvider.SetError(this.ipAddressTextBox, componentResourceManager.GetString("ipLastSelectedIPAddress.Error"));
		this.errorProvider.SetIconAlignment(this.ipAddressTextBox, (ErrorIconAlignment)componentResourceManager.GetObject("ipLastSelectedIPAddress.IconAlignment"));
		this.errorProvider.SetIconPadding(this.ipAddressTextBox, (int)componentResourceManager.GetObject("ipLastSelectedIPAddress.IconPadding"));
		this.ipAddressTextBox.Name = "ipLastSelectedIPAddress";
		componentResourceManager.ApplyResources(this.buttonsLayoutPanel, "TableLayoutPanel8");
		this.buttonsLayoutPanel.Controls.Add(this.applyButton, 0, 0);
		this.buttonsLayoutPanel.Controls.Add(this.helpButton, 0, 2);
		this.buttonsLayoutPanel.Controls.Add(this.cancelButton, 0, 1);
		this.errorProvider.SetError(this.buttonsLayoutPanel, componentResourceManager.GetString("TableLayoutPanel8.Error"));
		this.errorProvider.SetIconAlignment(this.buttonsLayoutPanel, (ErrorIconAlignment)componentResourceManager.GetObject("TableLayoutPanel8.IconAlignment"));
		this.errorProvider.SetIconPadding(this.buttonsLayoutPanel, (int)componentResourceManager.GetObject("TableLayoutPanel8.IconPadding"));
		this.buttonsLayoutPanel.Name = "TableLayoutPanel8";
		this.mainLayoutPanel.SetRowSpan(this.buttonsLayoutPanel, 4);
		this.AcceptButton = this.applyButton;
		componentResourceManager.ApplyResources(this, "$this");
		base.AutoScaleMode = AutoScaleMode.Font;
		this.CancelButton = this.cancelButton;
		base.Controls.Add(this.mainLayoutPanel);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.Name = "ConfigSettingsDialog";
		base.Load += new EventHandler(this.DefibSettingsForm_Load);
		((ISupportInitialize)this.errorProvider).EndInit();
		this.mainLayoutPanel.ResumeLayout(false);
		this.mainLayoutPanel.PerformLayout();
		this.groupsLayoutPanel.ResumeLayout(false);
		this.connectionGroupBox.ResumeLayout(false);
		this.connectionLayoutPanel.ResumeLayout(false);
		this.connectionLayoutPanel.PerformLayout();
		this.infraredLayoutPanel.ResumeLayout(false);
		this.infraredLayoutPanel.PerformLayout();
		this.serialLayoutPanel.ResumeLayout(false);
		this.serialLayoutPanel.PerformLayout();
		this.ethernetGroupBox.ResumeLayout(false);
		this.ethernetLayoutPanel.ResumeLayout(false);
		this.ethernetLayoutPanel.PerformLayout();
		this.ipAddressLayoutPanel.ResumeLayout(false);
		this.ipAddressLayoutPanel.PerformLayout();
		this.buttonsLayoutPanel.ResumeLayout(false);
		base.ResumeLayout(false);
		base.PerformLayout();
	}
	/// <summary>
	/// The predicate First uses in Load to preselect the item matching the stored type; it needs
	/// settings to be loaded already.
	/// </summary>
	private bool IsCurrentDefibType(DefibTypeItem item)
	{
		return item.GetDefibType() == this.settings.GetDefibType();
	}
}
