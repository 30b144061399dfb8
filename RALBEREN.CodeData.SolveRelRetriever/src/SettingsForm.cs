/*
 * Shows a modal dialog for editing the application settings held in an AppSettings object. On
 * Load, Form_Load creates that object, copies each stored value into its control, and calls the
 * Enable helpers so that dependent controls follow their checkboxes; the CheckedChanged handlers
 * call the same helpers later. OK runs AreFormControlsValid, which marks each bad field through
 * the ErrorProvider, and only when every check passes writes the control values back through the
 * AppSettings update methods and closes with DialogResult.OK. The recipient list is kept in a
 * field between the list editor and OK. Helper methods convert bit rates and the flash memory
 * window between stored numbers and control values, and the flash memory text box undoes any
 * non-hex edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Text;
using System.Windows.Forms;
using log4net;
using RALBEREN.CodeData.Resource;
using RALBEREN.CodeData.Transfer;

/// <summary>
/// This form allows the user to configure the application settings
/// </summary>
public sealed class SettingsForm : Form
{
	#region controls

	/// <summary>
	/// Container created first in InitializeComponent; it owns the ErrorProvider and is disposed in
	/// Dispose.
	/// </summary>
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.CheckBox requireCryptoPasswordCheckBox;
	private System.Windows.Forms.Label cryptoPasswordLabel;
	private System.Windows.Forms.Label confirmCryptoPasswordLabel;
	private System.Windows.Forms.TextBox cryptoPasswordTextBox;
	private System.Windows.Forms.TextBox confirmCryptoPasswordTextBox;
	private System.Windows.Forms.GroupBox destinationGroupBox;
	private System.Windows.Forms.Button browseDestinationButton;
	private System.Windows.Forms.CheckBox yearCheckBox;
	private System.Windows.Forms.ComboBox yearComboBox;
	private System.Windows.Forms.CheckBox saveColumnOrderCheckBox;
	private System.Windows.Forms.GroupBox customFieldsGroupBox;
	private System.Windows.Forms.CheckBox customFieldsCheckBox;
	private System.Windows.Forms.CheckBox customFieldsOptionCheckBox;
	private System.Windows.Forms.Label captionHeaderLabel;
	private System.Windows.Forms.Label optionHeaderLabel;
	private System.Windows.Forms.Label customField1Label;
	private System.Windows.Forms.Label customField2Label;
	private System.Windows.Forms.Label customField3Label;
	private System.Windows.Forms.Label customField4Label;
	private System.Windows.Forms.TextBox customField1TextBox;
	private System.Windows.Forms.TextBox customField2TextBox;
	private System.Windows.Forms.TextBox customField3TextBox;
	private System.Windows.Forms.TextBox customField4TextBox;
	private System.Windows.Forms.CheckBox customField1CheckBox;
	private System.Windows.Forms.CheckBox customField2CheckBox;
	private System.Windows.Forms.CheckBox customField3CheckBox;
	private System.Windows.Forms.CheckBox customField4CheckBox;
	/// <summary>
	/// Bound to the form through ContainerControl. AreFormControlsValid sets a message on each
	/// failing field and clears it with an empty string on each passing one.
	/// </summary>
	private System.Windows.Forms.ErrorProvider errorProvider;
	private System.Windows.Forms.CheckBox saveShowData;
	private System.Windows.Forms.GroupBox portGroupBox;
	private System.Windows.Forms.ComboBox bitRateComboBox;
	private System.Windows.Forms.Label bitRateLabel;
	private System.Windows.Forms.ComboBox languageComboBox;
	private System.Windows.Forms.Label languageLabel;
	private System.Windows.Forms.Label deviceBitRateLabel;
	private System.Windows.Forms.GroupBox deviceGroupBox;
	private System.Windows.Forms.GroupBox flashCardGroupBox;
	private System.Windows.Forms.Label flashCardSizeLabel;
	private System.Windows.Forms.ComboBox flashCardSizeComboBox;
	private System.Windows.Forms.Label memoryWindowLabel;
	/// <summary>
	/// Holds the flash memory window as hex digits without a prefix;
	/// flashCardSizeTextBox_TextChanged undoes any edit that is not hex.
	/// </summary>
	private System.Windows.Forms.TextBox flashCardSizeTextBox;
	private System.Windows.Forms.CheckBox oneECGPerFolderCheckBox;
	private System.Windows.Forms.GroupBox optionsGroupBox;
	private System.Windows.Forms.TextBox destinationTextBox;
	private System.Windows.Forms.Button testSuggestionButton;
	private System.Windows.Forms.Label yearLabel;
	private System.Windows.Forms.ComboBox deviceBitRateComboBox;
	private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
	/// <summary>
	/// Hidden in Form_Load, but its controls are still filled on load and written back on OK, so
	/// their stored values are kept unchanged.
	/// </summary>
	private System.Windows.Forms.GroupBox notificationGroupBox;
	private System.Windows.Forms.TableLayoutPanel notificationTableLayoutPanel;
	private System.Windows.Forms.FlowLayoutPanel formatFlowLayoutPanel;
	private System.Windows.Forms.CheckBox formatCheckBox;
	private System.Windows.Forms.ComboBox formatComboBox;
	private System.Windows.Forms.Label formatLabel;
	private System.Windows.Forms.CheckBox emailCheckBox;
	private System.Windows.Forms.TextBox emailTextBox;
	private System.Windows.Forms.Button recipientsButton;
	private System.Windows.Forms.CheckBox recipientsCheckBox;
	private System.Windows.Forms.TableLayoutPanel optionsTableLayoutPanel;
	private System.Windows.Forms.TableLayoutPanel flashCardTableLayoutPanel;
	private System.Windows.Forms.TableLayoutPanel customFieldsTableLayoutPanel;
	private System.Windows.Forms.TableLayoutPanel destinationTableLayoutPanel;
	private System.Windows.Forms.FlowLayoutPanel yearFlowLayoutPanel;
	private System.Windows.Forms.TableLayoutPanel buttonsTableLayoutPanel;
	private System.Windows.Forms.Button okButton;
	private System.Windows.Forms.Button cancelButton;
	private System.Windows.Forms.FlowLayoutPanel emailFlowLayoutPanel;
	private System.Windows.Forms.FlowLayoutPanel recipientsFlowLayoutPanel;
	private System.Windows.Forms.TableLayoutPanel deviceTableLayoutPanel;
	private System.Windows.Forms.TableLayoutPanel portTableLayoutPanel;
	private System.Windows.Forms.CheckBox saveBluetoothConnection;
	private System.Windows.Forms.GroupBox monitorGroupBox;
	private System.Windows.Forms.TableLayoutPanel monitorTableLayoutPanel;
	private System.Windows.Forms.Label logIPLabel;
	private System.Windows.Forms.CheckBox enableLoggingWithMonitorCheckBox;
	private System.Windows.Forms.TableLayoutPanel logIPTableLayoutPanel;
	private System.Windows.Forms.TextBox logIPTextBox;

	#endregion

	#region variables

	/// <summary>
	/// User settings
	/// </summary>
	AppSettings user;

	/// <summary>
	/// List edited through the list editor dialog
	/// </summary>
	string recipientList;

	/// <summary>
	/// Logger
	/// </summary>
	ILog mLog;
	/// <summary>
	/// Logger fetched by name rather than by type, so it goes to whatever the log4net configuration
	/// defines for that name.
	/// </summary>
	ILog eventLog;

	/// <summary>
	/// Last valid flash card memory window text
	/// </summary>
	string previousFlashCardSize;

	// variables
	//==========
	#endregion

	/// <summary>
	/// Ctor
	/// </summary>
	public SettingsForm()
	{
		// Builds every control field. Form_Load and all handlers read these fields, which stay
		// null until this call.
		InitializeComponent();

		// Logger keyed by this class. Form_Load and okButton_Click write full exception text to it
		// before showing the user only the message.
		this.mLog = LogManager.GetLogger(typeof(SettingsForm));
		this.eventLog = LogManager.GetLogger("EventLog");
	}


	/// <summary>
	/// Cleanup
	/// </summary>
	/// <param name="disposing"></param>
	protected override void Dispose(bool disposing)
	{
		// Components are released only on an explicit Dispose, not from a finalizer.
		if (disposing)
		{
			if (components != null)
				components.Dispose();
		}
		// The base Form then disposes itself and its child controls.
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the controls of the form
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
		this.requireCryptoPasswordCheckBox = new System.Windows.Forms.CheckBox();
		this.cryptoPasswordLabel = new System.Windows.Forms.Label();
		this.confirmCryptoPasswordLabel = new System.Windows.Forms.Label();
		this.cryptoPasswordTextBox = new System.Windows.Forms.TextBox();
		this.confirmCryptoPasswordTextBox = new System.Windows.Forms.TextBox();
		this.destinationGroupBox = new System.Windows.Forms.GroupBox();
		this.destinationTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this.browseDestinationButton = new System.Windows.Forms.Button();
		this.destinationTextBox = new System.Windows.Forms.TextBox();
		this.yearFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
		this.yearCheckBox = new System.Windows.Forms.CheckBox();
		this.yearComboBox = new System.Windows.Forms.ComboBox();
		this.yearLabel = new System.Windows.Forms.Label();
		this.saveShowData = new System.Windows.Forms.CheckBox();
		this.saveColumnOrderCheckBox = new System.Windows.Forms.CheckBox();
		this.customFieldsGroupBox = new System.Windows.Forms.GroupBox();
		this.customFieldsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this.customField4CheckBox = new System.Windows.Forms.CheckBox();
		this.customFieldsCheckBox = new System.Windows.Forms.CheckBox();
		this.customField3CheckBox = new System.Windows.Forms.CheckBox();
		this.captionHeaderLabel = new System.Windows.Forms.Label();
		this.customField2CheckBox = new System.Windows.Forms.CheckBox();
		this.optionHeaderLabel = new System.Windows.Forms.Label();
		this.customField1CheckBox = new System.Windows.Forms.CheckBox();
		this.customField1Label = new System.Windows.Forms.Label();
		this.customField4TextBox = new System.Windows.Forms.TextBox();
		this.customField2Label = new System.Windows.Forms.Label();
		this.customField3TextBox = new System.Windows.Forms.TextBox();
		this.customField3Label = new System.Windows.Forms.Label();
		this.customField2TextBox = new System.Windows.Forms.TextBox();
		this.customField4Label = new System.Windows.Forms.Label();
		this.customField1TextBox = new System.Windows.Forms.TextBox();
		this.customFieldsOptionCheckBox = new System.Windows.Forms.CheckBox();
		this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
		this.portGroupBox = new System.Windows.Forms.GroupBox();
		this.portTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this.bitRateComboBox = new System.Windows.Forms.ComboBox();
		this.bitRateLabel = new System.Windows.Forms.Label();
		this.languageComboBox = new System.Windows.Forms.ComboBox();
		this.languageLabel = new System.Windows.Forms.Label();
		this.deviceBitRateLabel = new System.Windows.Forms.Label();
		this.deviceGroupBox = new System.Windows.Forms.GroupBox();
		this.deviceTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this.deviceBitRateComboBox = new System.Windows.Forms.ComboBox();
		this.flashCardGroupBox = new System.Windows.Forms.GroupBox();
		this.flashCardTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this.oneECGPerFolderCheckBox = new System.Windows.Forms.CheckBox();
		this.testSuggestionButton = new System.Windows.Forms.Button();
		this.flashCardSizeLabel = new System.Windows.Forms.Label();
		this.flashCardSizeComboBox = new System.Windows.Forms.ComboBox();
		this.flashCardSizeTextBox = new System.Windows.Forms.TextBox();
		this.memoryWindowLabel = new System.Windows.Forms.Label();
		this.optionsGroupBox = new System.Windows.Forms.GroupBox();
		this.optionsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this.saveBluetoothConnection = new System.Windows.Forms.CheckBox();
		this.monitorGroupBox = new System.Windows.Forms.GroupBox();
		this.monitorTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this.enableLoggingWithMonitorCheckBox = new System.Windows.Forms.CheckBox();
		this.logIPTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this.logIPTextBox = new System.Windows.Forms.TextBox();
		this.logIPLabel = new System.Windows.Forms.Label();
		this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this.notificationGroupBox = new System.Windows.Forms.GroupBox();
		this.notificationTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this.formatFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
		this.formatCheckBox = new System.Windows.Forms.CheckBox();
		this.formatComboBox = new System.Windows.Forms.ComboBox();
		this.formatLabel = new System.Windows.Forms.Label();
		this.emailFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
		this.emailCheckBox = new System.Windows.Forms.CheckBox();
		this.emailTextBox = new System.Windows.Forms.TextBox();
		this.recipientsFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
		this.recipientsCheckBox = new System.Windows.Forms.CheckBox();
		this.recipientsButton = new System.Windows.Forms.Button();
		this.buttonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this.okButton = new System.Windows.Forms.Button();
		this.cancelButton = new System.Windows.Forms.Button();
		this.destinationGroupBox.SuspendLayout();
		this.destinationTableLayoutPanel.SuspendLayout();
		this.yearFlowLayoutPanel.SuspendLayout();
		this.customFieldsGroupBox.SuspendLayout();
		this.customFieldsTableLayoutPanel.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
		this.portGroupBox.SuspendLayout();
		this.portTableLayoutPanel.SuspendLayout();
		this.deviceGroupBox.SuspendLayout();
		this.deviceTableLayoutPanel.SuspendLayout();
		this.flashCardGroupBox.SuspendLayout();
		this.flashCardTableLayoutPanel.SuspendLayout();
		this.optionsGroupBox.SuspendLayout();
		this.optionsTableLayoutPanel.SuspendLayout();
		this.monitorGroupBox.SuspendLayout();
		this.monitorTableLayoutPanel.SuspendLayout();
		this.logIPTableLayoutPanel.SuspendLayout();
		this.mainTableLayoutPanel.SuspendLayout();
		this.notificationGroupBox.SuspendLayout();
		this.notificationTableLayoutPanel.SuspendLayout();
		this.formatFlowLayoutPanel.SuspendLayout();
		this.emailFlowLayoutPanel.SuspendLayout();
		this.recipientsFlowLayoutPanel.SuspendLayout();
		this.buttonsTableLayoutPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// requireCryptoPasswordCheckBox
		// 
		resources.ApplyResources(this.requireCryptoPasswordCheckBox, "requireCryptoPasswordCheckBox");
		this.mainTableLayoutPanel.SetColumnSpan(this.requireCryptoPasswordCheckBox, 2);
		this.errorProvider.SetError(this.requireCryptoPasswordCheckBox, resources.GetString("requireCryptoPasswordCheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.requireCryptoPasswordCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("requireCryptoPasswordCheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.requireCryptoPasswordCheckBox, ((int)(resources.GetObject("requireCryptoPasswordCheckBox.IconPadding"))));
		this.requireCryptoPasswordCheckBox.Name = "requireCryptoPasswordCheckBox";
		this.requireCryptoPasswordCheckBox.CheckedChanged += new System.EventHandler(this.requireCryptPasswordCheckBox_CheckedChanged);
		// 
		// cryptoPasswordLabel
		// 
		resources.ApplyResources(this.cryptoPasswordLabel, "cryptoPasswordLabel");
		this.errorProvider.SetError(this.cryptoPasswordLabel, resources.GetString("cryptoPasswordLabel.Error"));
		this.errorProvider.SetIconAlignment(this.cryptoPasswordLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cryptoPasswordLabel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.cryptoPasswordLabel, ((int)(resources.GetObject("cryptoPasswordLabel.IconPadding"))));
		this.cryptoPasswordLabel.Name = "cryptoPasswordLabel";
		// 
		// confirmCryptoPasswordLabel
		// 
		resources.ApplyResources(this.confirmCryptoPasswordLabel, "confirmCryptoPasswordLabel");
		this.errorProvider.SetError(this.confirmCryptoPasswordLabel, resources.GetString("confirmCryptoPasswordLabel.Error"));
		this.errorProvider.SetIconAlignment(this.confirmCryptoPasswordLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("confirmCryptoPasswordLabel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.confirmCryptoPasswordLabel, ((int)(resources.GetObject("confirmCryptoPasswordLabel.IconPadding"))));
		this.confirmCryptoPasswordLabel.Name = "confirmCryptoPasswordLabel";
		// 
		// cryptoPasswordTextBox
		// 
		resources.ApplyResources(this.cryptoPasswordTextBox, "cryptoPasswordTextBox");
		this.errorProvider.SetError(this.cryptoPasswordTextBox, resources.GetString("cryptoPasswordTextBox.Error"));
		this.errorProvider.SetIconAlignment(this.cryptoPasswordTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cryptoPasswordTextBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.cryptoPasswordTextBox, ((int)(resources.GetObject("cryptoPasswordTextBox.IconPadding"))));
		this.cryptoPasswordTextBox.Name = "cryptoPasswordTextBox";
		// 
		// confirmCryptoPasswordTextBox
		// 
		resources.ApplyResources(this.confirmCryptoPasswordTextBox, "confirmCryptoPasswordTextBox");
		this.errorProvider.SetError(this.confirmCryptoPasswordTextBox, resources.GetString("confirmCryptoPasswordTextBox.Error"));
		this.errorProvider.SetIconAlignment(this.confirmCryptoPasswordTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("confirmCryptoPasswordTextBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.confirmCryptoPasswordTextBox, ((int)(resources.GetObject("confirmCryptoPasswordTextBox.IconPadding"))));
		this.confirmCryptoPasswordTextBox.Name = "confirmCryptoPasswordTextBox";
		// 
		// destinationGroupBox
		// 
		resources.ApplyResources(this.destinationGroupBox, "destinationGroupBox");
		this.mainTableLayoutPanel.SetColumnSpan(this.destinationGroupBox, 3);
		this.destinationGroupBox.Controls.Add(this.destinationTableLayoutPanel);
		this.errorProvider.SetError(this.destinationGroupBox, resources.GetString("destinationGroupBox.Error"));
		this.errorProvider.SetIconAlignment(this.destinationGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("destinationGroupBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.destinationGroupBox, ((int)(resources.GetObject("destinationGroupBox.IconPadding"))));
		this.destinationGroupBox.Name = "destinationGroupBox";
		this.destinationGroupBox.TabStop = false;
		// 
		// destinationTableLayoutPanel
		// 
		resources.ApplyResources(this.destinationTableLayoutPanel, "destinationTableLayoutPanel");
		this.destinationTableLayoutPanel.Controls.Add(this.browseDestinationButton, 1, 0);
		this.destinationTableLayoutPanel.Controls.Add(this.destinationTextBox, 0, 0);
		this.destinationTableLayoutPanel.Controls.Add(this.yearFlowLayoutPanel, 0, 1);
		this.errorProvider.SetError(this.destinationTableLayoutPanel, resources.GetString("destinationTableLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.destinationTableLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("destinationTableLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.destinationTableLayoutPanel, ((int)(resources.GetObject("destinationTableLayoutPanel.IconPadding"))));
		this.destinationTableLayoutPanel.Name = "destinationTableLayoutPanel";
		// 
		// browseDestinationButton
		// 
		resources.ApplyResources(this.browseDestinationButton, "browseDestinationButton");
		this.errorProvider.SetError(this.browseDestinationButton, resources.GetString("browseDestinationButton.Error"));
		this.errorProvider.SetIconAlignment(this.browseDestinationButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("browseDestinationButton.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.browseDestinationButton, ((int)(resources.GetObject("browseDestinationButton.IconPadding"))));
		this.browseDestinationButton.Name = "browseDestinationButton";
		this.browseDestinationButton.Click += new System.EventHandler(this.browseDestinationButton_Click);
		// 
		// destinationTextBox
		// 
		resources.ApplyResources(this.destinationTextBox, "destinationTextBox");
		this.errorProvider.SetError(this.destinationTextBox, resources.GetString("destinationTextBox.Error"));
		this.errorProvider.SetIconAlignment(this.destinationTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("destinationTextBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.destinationTextBox, ((int)(resources.GetObject("destinationTextBox.IconPadding"))));
		this.destinationTextBox.Name = "destinationTextBox";
		// 
		// yearFlowLayoutPanel
		// 
		resources.ApplyResources(this.yearFlowLayoutPanel, "yearFlowLayoutPanel");
		this.destinationTableLayoutPanel.SetColumnSpan(this.yearFlowLayoutPanel, 2);
		this.yearFlowLayoutPanel.Controls.Add(this.yearCheckBox);
		this.yearFlowLayoutPanel.Controls.Add(this.yearComboBox);
		this.yearFlowLayoutPanel.Controls.Add(this.yearLabel);
		this.errorProvider.SetError(this.yearFlowLayoutPanel, resources.GetString("yearFlowLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.yearFlowLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("yearFlowLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.yearFlowLayoutPanel, ((int)(resources.GetObject("yearFlowLayoutPanel.IconPadding"))));
		this.yearFlowLayoutPanel.Name = "yearFlowLayoutPanel";
		// 
		// yearCheckBox
		// 
		resources.ApplyResources(this.yearCheckBox, "yearCheckBox");
		this.errorProvider.SetError(this.yearCheckBox, resources.GetString("yearCheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.yearCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("yearCheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.yearCheckBox, ((int)(resources.GetObject("yearCheckBox.IconPadding"))));
		this.yearCheckBox.Name = "yearCheckBox";
		this.yearCheckBox.CheckedChanged += new System.EventHandler(this.yearCheckBox_CheckedChanged);
		// 
		// yearComboBox
		// 
		resources.ApplyResources(this.yearComboBox, "yearComboBox");
		this.yearComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.errorProvider.SetError(this.yearComboBox, resources.GetString("yearComboBox.Error"));
		this.errorProvider.SetIconAlignment(this.yearComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("yearComboBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.yearComboBox, ((int)(resources.GetObject("yearComboBox.IconPadding"))));
		this.yearComboBox.Items.AddRange(new object[] {
			resources.GetString("yearComboBox.Items"),
			resources.GetString("yearComboBox.Items1"),
			resources.GetString("yearComboBox.Items2"),
			resources.GetString("yearComboBox.Items3")});
		this.yearComboBox.Name = "yearComboBox";
		// 
		// yearLabel
		// 
		resources.ApplyResources(this.yearLabel, "yearLabel");
		this.errorProvider.SetError(this.yearLabel, resources.GetString("yearLabel.Error"));
		this.errorProvider.SetIconAlignment(this.yearLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("yearLabel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.yearLabel, ((int)(resources.GetObject("yearLabel.IconPadding"))));
		this.yearLabel.Name = "yearLabel";
		// 
		// saveShowData
		// 
		resources.ApplyResources(this.saveShowData, "saveShowData");
		this.errorProvider.SetError(this.saveShowData, resources.GetString("saveShowData.Error"));
		this.errorProvider.SetIconAlignment(this.saveShowData, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("saveShowData.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.saveShowData, ((int)(resources.GetObject("saveShowData.IconPadding"))));
		this.saveShowData.Name = "saveShowData";
		// 
		// saveColumnOrderCheckBox
		// 
		resources.ApplyResources(this.saveColumnOrderCheckBox, "saveColumnOrderCheckBox");
		this.errorProvider.SetError(this.saveColumnOrderCheckBox, resources.GetString("saveColumnOrderCheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.saveColumnOrderCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("saveColumnOrderCheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.saveColumnOrderCheckBox, ((int)(resources.GetObject("saveColumnOrderCheckBox.IconPadding"))));
		this.saveColumnOrderCheckBox.Name = "saveColumnOrderCheckBox";
		// 
		// customFieldsGroupBox
		// 
		resources.ApplyResources(this.customFieldsGroupBox, "customFieldsGroupBox");
		this.mainTableLayoutPanel.SetColumnSpan(this.customFieldsGroupBox, 3);
		this.customFieldsGroupBox.Controls.Add(this.customFieldsTableLayoutPanel);
		this.errorProvider.SetError(this.customFieldsGroupBox, resources.GetString("customFieldsGroupBox.Error"));
		this.errorProvider.SetIconAlignment(this.customFieldsGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customFieldsGroupBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customFieldsGroupBox, ((int)(resources.GetObject("customFieldsGroupBox.IconPadding"))));
		this.customFieldsGroupBox.Name = "customFieldsGroupBox";
		this.customFieldsGroupBox.TabStop = false;
		// 
		// customFieldsTableLayoutPanel
		// 
		resources.ApplyResources(this.customFieldsTableLayoutPanel, "customFieldsTableLayoutPanel");
		this.customFieldsTableLayoutPanel.Controls.Add(this.customField4CheckBox, 2, 5);
		this.customFieldsTableLayoutPanel.Controls.Add(this.customFieldsCheckBox, 0, 0);
		this.customFieldsTableLayoutPanel.Controls.Add(this.customField3CheckBox, 2, 4);
		this.customFieldsTableLayoutPanel.Controls.Add(this.captionHeaderLabel, 1, 1);
		this.customFieldsTableLayoutPanel.Controls.Add(this.customField2CheckBox, 2, 3);
		this.customFieldsTableLayoutPanel.Controls.Add(this.optionHeaderLabel, 2, 1);
		this.customFieldsTableLayoutPanel.Controls.Add(this.customField1CheckBox, 2, 2);
		this.customFieldsTableLayoutPanel.Controls.Add(this.customField1Label, 0, 2);
		this.customFieldsTableLayoutPanel.Controls.Add(this.customField4TextBox, 1, 5);
		this.customFieldsTableLayoutPanel.Controls.Add(this.customField2Label, 0, 3);
		this.customFieldsTableLayoutPanel.Controls.Add(this.customField3TextBox, 1, 4);
		this.customFieldsTableLayoutPanel.Controls.Add(this.customField3Label, 0, 4);
		this.customFieldsTableLayoutPanel.Controls.Add(this.customField2TextBox, 1, 3);
		this.customFieldsTableLayoutPanel.Controls.Add(this.customField4Label, 0, 5);
		this.customFieldsTableLayoutPanel.Controls.Add(this.customField1TextBox, 1, 2);
		this.customFieldsTableLayoutPanel.Controls.Add(this.customFieldsOptionCheckBox, 0, 6);
		this.errorProvider.SetError(this.customFieldsTableLayoutPanel, resources.GetString("customFieldsTableLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.customFieldsTableLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customFieldsTableLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customFieldsTableLayoutPanel, ((int)(resources.GetObject("customFieldsTableLayoutPanel.IconPadding"))));
		this.customFieldsTableLayoutPanel.Name = "customFieldsTableLayoutPanel";
		// 
		// customField4CheckBox
		// 
		resources.ApplyResources(this.customField4CheckBox, "customField4CheckBox");
		this.errorProvider.SetError(this.customField4CheckBox, resources.GetString("customField4CheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.customField4CheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customField4CheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customField4CheckBox, ((int)(resources.GetObject("customField4CheckBox.IconPadding"))));
		this.customField4CheckBox.Name = "customField4CheckBox";
		// 
		// customFieldsCheckBox
		// 
		resources.ApplyResources(this.customFieldsCheckBox, "customFieldsCheckBox");
		this.customFieldsTableLayoutPanel.SetColumnSpan(this.customFieldsCheckBox, 3);
		this.errorProvider.SetError(this.customFieldsCheckBox, resources.GetString("customFieldsCheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.customFieldsCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customFieldsCheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customFieldsCheckBox, ((int)(resources.GetObject("customFieldsCheckBox.IconPadding"))));
		this.customFieldsCheckBox.Name = "customFieldsCheckBox";
		this.customFieldsCheckBox.CheckedChanged += new System.EventHandler(this.customFieldsCheckBox_CheckedChanged);
		// 
		// customField3CheckBox
		// 
		resources.ApplyResources(this.customField3CheckBox, "customField3CheckBox");
		this.errorProvider.SetError(this.customField3CheckBox, resources.GetString("customField3CheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.customField3CheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customField3CheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customField3CheckBox, ((int)(resources.GetObject("customField3CheckBox.IconPadding"))));
		this.customField3CheckBox.Name = "customField3CheckBox";
		// 
		// captionHeaderLabel
		// 
		resources.ApplyResources(this.captionHeaderLabel, "captionHeaderLabel");
		this.errorProvider.SetError(this.captionHeaderLabel, resources.GetString("captionHeaderLabel.Error"));
		this.errorProvider.SetIconAlignment(this.captionHeaderLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("captionHeaderLabel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.captionHeaderLabel, ((int)(resources.GetObject("captionHeaderLabel.IconPadding"))));
		this.captionHeaderLabel.Name = "captionHeaderLabel";
		// 
		// customField2CheckBox
		// 
		resources.ApplyResources(this.customField2CheckBox, "customField2CheckBox");
		this.errorProvider.SetError(this.customField2CheckBox, resources.GetString("customField2CheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.customField2CheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customField2CheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customField2CheckBox, ((int)(resources.GetObject("customField2CheckBox.IconPadding"))));
		this.customField2CheckBox.Name = "customField2CheckBox";
		// 
		// optionHeaderLabel
		// 
		resources.ApplyResources(this.optionHeaderLabel, "optionHeaderLabel");
		this.errorProvider.SetError(this.optionHeaderLabel, resources.GetString("optionHeaderLabel.Error"));
		this.errorProvider.SetIconAlignment(this.optionHeaderLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("optionHeaderLabel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.optionHeaderLabel, ((int)(resources.GetObject("optionHeaderLabel.IconPadding"))));
		this.optionHeaderLabel.Name = "optionHeaderLabel";
		// 
		// customField1CheckBox
		// 
		resources.ApplyResources(this.customField1CheckBox, "customField1CheckBox");
		this.errorProvider.SetError(this.customField1CheckBox, resources.GetString("customField1CheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.customField1CheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customField1CheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customField1CheckBox, ((int)(resources.GetObject("customField1CheckBox.IconPadding"))));
		this.customField1CheckBox.Name = "customField1CheckBox";
		// 
		// customField1Label
		// 
		resources.ApplyResources(this.customField1Label, "customField1Label");
		this.errorProvider.SetError(this.customField1Label, resources.GetString("customField1Label.Error"));
		this.errorProvider.SetIconAlignment(this.customField1Label, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customField1Label.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customField1Label, ((int)(resources.GetObject("customField1Label.IconPadding"))));
		this.customField1Label.Name = "customField1Label";
		// 
		// customField4TextBox
		// 
		resources.ApplyResources(this.customField4TextBox, "customField4TextBox");
		this.errorProvider.SetError(this.customField4TextBox, resources.GetString("customField4TextBox.Error"));
		this.errorProvider.SetIconAlignment(this.customField4TextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customField4TextBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customField4TextBox, ((int)(resources.GetObject("customField4TextBox.IconPadding"))));
		this.customField4TextBox.Name = "customField4TextBox";
		// 
		// customField2Label
		// 
		resources.ApplyResources(this.customField2Label, "customField2Label");
		this.errorProvider.SetError(this.customField2Label, resources.GetString("customField2Label.Error"));
		this.errorProvider.SetIconAlignment(this.customField2Label, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customField2Label.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customField2Label, ((int)(resources.GetObject("customField2Label.IconPadding"))));
		this.customField2Label.Name = "customField2Label";
		// 
		// customField3TextBox
		// 
		resources.ApplyResources(this.customField3TextBox, "customField3TextBox");
		this.errorProvider.SetError(this.customField3TextBox, resources.GetString("customField3TextBox.Error"));
		this.errorProvider.SetIconAlignment(this.customField3TextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customField3TextBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customField3TextBox, ((int)(resources.GetObject("customField3TextBox.IconPadding"))));
		this.customField3TextBox.Name = "customField3TextBox";
		// 
		// customField3Label
		// 
		resources.ApplyResources(this.customField3Label, "customField3Label");
		this.errorProvider.SetError(this.customField3Label, resources.GetString("customField3Label.Error"));
		this.errorProvider.SetIconAlignment(this.customField3Label, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customField3Label.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customField3Label, ((int)(resources.GetObject("customField3Label.IconPadding"))));
		this.customField3Label.Name = "customField3Label";
		// 
		// customField2TextBox
		// 
		resources.ApplyResources(this.customField2TextBox, "customField2TextBox");
		this.errorProvider.SetError(this.customField2TextBox, resources.GetString("customField2TextBox.Error"));
		this.errorProvider.SetIconAlignment(this.customField2TextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customField2TextBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customField2TextBox, ((int)(resources.GetObject("customField2TextBox.IconPadding"))));
		this.customField2TextBox.Name = "customField2TextBox";
		// 
		// customField4Label
		// 
		resources.ApplyResources(this.customField4Label, "customField4Label");
		this.errorProvider.SetError(this.customField4Label, resources.GetString("customField4Label.Error"));
		this.errorProvider.SetIconAlignment(this.customField4Label, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customField4Label.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customField4Label, ((int)(resources.GetObject("customField4Label.IconPadding"))));
		this.customField4Label.Name = "customField4Label";
		// 
		// customField1TextBox
		// 
		resources.ApplyResources(this.customField1TextBox, "customField1TextBox");
		this.errorProvider.SetError(this.customField1TextBox, resources.GetString("customField1TextBox.Error"));
		this.errorProvider.SetIconAlignment(this.customField1TextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customField1TextBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customField1TextBox, ((int)(resources.GetObject("customField1TextBox.IconPadding"))));
		this.customField1TextBox.Name = "customField1TextBox";
		// 
		// customFieldsOptionCheckBox
		// 
		resources.ApplyResources(this.customFieldsOptionCheckBox, "customFieldsOptionCheckBox");
		this.customFieldsTableLayoutPanel.SetColumnSpan(this.customFieldsOptionCheckBox, 3);
		this.errorProvider.SetError(this.customFieldsOptionCheckBox, resources.GetString("customFieldsOptionCheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.customFieldsOptionCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("customFieldsOptionCheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.customFieldsOptionCheckBox, ((int)(resources.GetObject("customFieldsOptionCheckBox.IconPadding"))));
		this.customFieldsOptionCheckBox.Name = "customFieldsOptionCheckBox";
		// 
		// errorProvider
		// 
		this.errorProvider.ContainerControl = this;
		resources.ApplyResources(this.errorProvider, "errorProvider");
		// 
		// portGroupBox
		// 
		resources.ApplyResources(this.portGroupBox, "portGroupBox");
		this.portGroupBox.Controls.Add(this.portTableLayoutPanel);
		this.errorProvider.SetError(this.portGroupBox, resources.GetString("portGroupBox.Error"));
		this.errorProvider.SetIconAlignment(this.portGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("portGroupBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.portGroupBox, ((int)(resources.GetObject("portGroupBox.IconPadding"))));
		this.portGroupBox.Name = "portGroupBox";
		this.portGroupBox.TabStop = false;
		// 
		// portTableLayoutPanel
		// 
		resources.ApplyResources(this.portTableLayoutPanel, "portTableLayoutPanel");
		this.portTableLayoutPanel.Controls.Add(this.bitRateComboBox, 1, 0);
		this.portTableLayoutPanel.Controls.Add(this.bitRateLabel, 0, 0);
		this.errorProvider.SetError(this.portTableLayoutPanel, resources.GetString("portTableLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.portTableLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("portTableLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.portTableLayoutPanel, ((int)(resources.GetObject("portTableLayoutPanel.IconPadding"))));
		this.portTableLayoutPanel.Name = "portTableLayoutPanel";
		// 
		// bitRateComboBox
		// 
		resources.ApplyResources(this.bitRateComboBox, "bitRateComboBox");
		this.errorProvider.SetError(this.bitRateComboBox, resources.GetString("bitRateComboBox.Error"));
		this.errorProvider.SetIconAlignment(this.bitRateComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("bitRateComboBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.bitRateComboBox, ((int)(resources.GetObject("bitRateComboBox.IconPadding"))));
		this.bitRateComboBox.Items.AddRange(new object[] {
			resources.GetString("bitRateComboBox.Items"),
			resources.GetString("bitRateComboBox.Items1"),
			resources.GetString("bitRateComboBox.Items2"),
			resources.GetString("bitRateComboBox.Items3"),
			resources.GetString("bitRateComboBox.Items4")});
		this.bitRateComboBox.Name = "bitRateComboBox";
		// 
		// bitRateLabel
		// 
		resources.ApplyResources(this.bitRateLabel, "bitRateLabel");
		this.errorProvider.SetError(this.bitRateLabel, resources.GetString("bitRateLabel.Error"));
		this.errorProvider.SetIconAlignment(this.bitRateLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("bitRateLabel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.bitRateLabel, ((int)(resources.GetObject("bitRateLabel.IconPadding"))));
		this.bitRateLabel.Name = "bitRateLabel";
		// 
		// languageComboBox
		// 
		resources.ApplyResources(this.languageComboBox, "languageComboBox");
		this.errorProvider.SetError(this.languageComboBox, resources.GetString("languageComboBox.Error"));
		this.errorProvider.SetIconAlignment(this.languageComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("languageComboBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.languageComboBox, ((int)(resources.GetObject("languageComboBox.IconPadding"))));
		this.languageComboBox.Items.AddRange(new object[] {
			resources.GetString("languageComboBox.Items"),
			resources.GetString("languageComboBox.Items1"),
			resources.GetString("languageComboBox.Items2"),
			resources.GetString("languageComboBox.Items3"),
			resources.GetString("languageComboBox.Items4"),
			resources.GetString("languageComboBox.Items5"),
			resources.GetString("languageComboBox.Items6"),
			resources.GetString("languageComboBox.Items7"),
			resources.GetString("languageComboBox.Items8"),
			resources.GetString("languageComboBox.Items9"),
			resources.GetString("languageComboBox.Items10"),
			resources.GetString("languageComboBox.Items11"),
			resources.GetString("languageComboBox.Items12"),
			resources.GetString("languageComboBox.Items13"),
			resources.GetString("languageComboBox.Items14"),
			resources.GetString("languageComboBox.Items15"),
			resources.GetString("languageComboBox.Items16"),
			resources.GetString("languageComboBox.Items17"),
			resources.GetString("languageComboBox.Items18"),
			resources.GetString("languageComboBox.Items19"),
			resources.GetString("languageComboBox.Items20"),
			resources.GetString("languageComboBox.Items21"),
			resources.GetString("languageComboBox.Items22"),
			resources.GetString("languageComboBox.Items23"),
			resources.GetString("languageComboBox.Items24"),
			resources.GetString("languageComboBox.Items25"),
			resources.GetString("languageComboBox.Items26"),
			resources.GetString("languageComboBox.Items27"),
			resources.GetString("languageComboBox.Items28"),
			resources.GetString("languageComboBox.Items29"),
			resources.GetString("languageComboBox.Items30"),
			resources.GetString("languageComboBox.Items31"),
			resources.GetString("languageComboBox.Items32"),
			resources.GetString("languageComboBox.Items33"),
			resources.GetString("languageComboBox.Items34"),
			resources.GetString("languageComboBox.Items35"),
			resources.GetString("languageComboBox.Items36"),
			resources.GetString("languageComboBox.Items37"),
			resources.GetString("languageComboBox.Items38"),
			resources.GetString("languageComboBox.Items39")});
		this.languageComboBox.Name = "languageComboBox";
		// 
		// languageLabel
		// 
		resources.ApplyResources(this.languageLabel, "languageLabel");
		this.errorProvider.SetError(this.languageLabel, resources.GetString("languageLabel.Error"));
		this.errorProvider.SetIconAlignment(this.languageLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("languageLabel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.languageLabel, ((int)(resources.GetObject("languageLabel.IconPadding"))));
		this.languageLabel.Name = "languageLabel";
		// 
		// deviceBitRateLabel
		// 
		resources.ApplyResources(this.deviceBitRateLabel, "deviceBitRateLabel");
		this.errorProvider.SetError(this.deviceBitRateLabel, resources.GetString("deviceBitRateLabel.Error"));
		this.errorProvider.SetIconAlignment(this.deviceBitRateLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("deviceBitRateLabel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.deviceBitRateLabel, ((int)(resources.GetObject("deviceBitRateLabel.IconPadding"))));
		this.deviceBitRateLabel.Name = "deviceBitRateLabel";
		// 
		// deviceGroupBox
		// 
		resources.ApplyResources(this.deviceGroupBox, "deviceGroupBox");
		this.deviceGroupBox.Controls.Add(this.deviceTableLayoutPanel);
		this.errorProvider.SetError(this.deviceGroupBox, resources.GetString("deviceGroupBox.Error"));
		this.errorProvider.SetIconAlignment(this.deviceGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("deviceGroupBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.deviceGroupBox, ((int)(resources.GetObject("deviceGroupBox.IconPadding"))));
		this.deviceGroupBox.Name = "deviceGroupBox";
		this.deviceGroupBox.TabStop = false;
		// 
		// deviceTableLayoutPanel
		// 
		resources.ApplyResources(this.deviceTableLayoutPanel, "deviceTableLayoutPanel");
		this.deviceTableLayoutPanel.Controls.Add(this.languageComboBox, 1, 1);
		this.deviceTableLayoutPanel.Controls.Add(this.languageLabel, 0, 1);
		this.deviceTableLayoutPanel.Controls.Add(this.deviceBitRateComboBox, 1, 0);
		this.deviceTableLayoutPanel.Controls.Add(this.deviceBitRateLabel, 0, 0);
		this.errorProvider.SetError(this.deviceTableLayoutPanel, resources.GetString("deviceTableLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.deviceTableLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("deviceTableLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.deviceTableLayoutPanel, ((int)(resources.GetObject("deviceTableLayoutPanel.IconPadding"))));
		this.deviceTableLayoutPanel.Name = "deviceTableLayoutPanel";
		// 
		// deviceBitRateComboBox
		// 
		resources.ApplyResources(this.deviceBitRateComboBox, "deviceBitRateComboBox");
		this.errorProvider.SetError(this.deviceBitRateComboBox, resources.GetString("deviceBitRateComboBox.Error"));
		this.errorProvider.SetIconAlignment(this.deviceBitRateComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("deviceBitRateComboBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.deviceBitRateComboBox, ((int)(resources.GetObject("deviceBitRateComboBox.IconPadding"))));
		this.deviceBitRateComboBox.Items.AddRange(new object[] {
			resources.GetString("deviceBitRateComboBox.Items"),
			resources.GetString("deviceBitRateComboBox.Items1"),
			resources.GetString("deviceBitRateComboBox.Items2"),
			resources.GetString("deviceBitRateComboBox.Items3"),
			resources.GetString("deviceBitRateComboBox.Items4")});
		this.deviceBitRateComboBox.Name = "deviceBitRateComboBox";
		// 
		// flashCardGroupBox
		// 
		resources.ApplyResources(this.flashCardGroupBox, "flashCardGroupBox");
		this.flashCardGroupBox.Controls.Add(this.flashCardTableLayoutPanel);
		this.errorProvider.SetError(this.flashCardGroupBox, resources.GetString("flashCardGroupBox.Error"));
		this.errorProvider.SetIconAlignment(this.flashCardGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flashCardGroupBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.flashCardGroupBox, ((int)(resources.GetObject("flashCardGroupBox.IconPadding"))));
		this.flashCardGroupBox.Name = "flashCardGroupBox";
		this.optionsTableLayoutPanel.SetRowSpan(this.flashCardGroupBox, 4);
		this.flashCardGroupBox.TabStop = false;
		// 
		// flashCardTableLayoutPanel
		// 
		resources.ApplyResources(this.flashCardTableLayoutPanel, "flashCardTableLayoutPanel");
		this.flashCardTableLayoutPanel.Controls.Add(this.oneECGPerFolderCheckBox, 0, 3);
		this.flashCardTableLayoutPanel.Controls.Add(this.testSuggestionButton, 1, 2);
		this.flashCardTableLayoutPanel.Controls.Add(this.flashCardSizeLabel, 0, 0);
		this.flashCardTableLayoutPanel.Controls.Add(this.flashCardSizeComboBox, 1, 0);
		this.flashCardTableLayoutPanel.Controls.Add(this.flashCardSizeTextBox, 1, 1);
		this.flashCardTableLayoutPanel.Controls.Add(this.memoryWindowLabel, 0, 1);
		this.errorProvider.SetError(this.flashCardTableLayoutPanel, resources.GetString("flashCardTableLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.flashCardTableLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flashCardTableLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.flashCardTableLayoutPanel, ((int)(resources.GetObject("flashCardTableLayoutPanel.IconPadding"))));
		this.flashCardTableLayoutPanel.Name = "flashCardTableLayoutPanel";
		// 
		// oneECGPerFolderCheckBox
		// 
		resources.ApplyResources(this.oneECGPerFolderCheckBox, "oneECGPerFolderCheckBox");
		this.flashCardTableLayoutPanel.SetColumnSpan(this.oneECGPerFolderCheckBox, 2);
		this.errorProvider.SetError(this.oneECGPerFolderCheckBox, resources.GetString("oneECGPerFolderCheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.oneECGPerFolderCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("oneECGPerFolderCheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.oneECGPerFolderCheckBox, ((int)(resources.GetObject("oneECGPerFolderCheckBox.IconPadding"))));
		this.oneECGPerFolderCheckBox.Name = "oneECGPerFolderCheckBox";
		// 
		// testSuggestionButton
		// 
		resources.ApplyResources(this.testSuggestionButton, "testSuggestionButton");
		this.errorProvider.SetError(this.testSuggestionButton, resources.GetString("testSuggestionButton.Error"));
		this.errorProvider.SetIconAlignment(this.testSuggestionButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("testSuggestionButton.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.testSuggestionButton, ((int)(resources.GetObject("testSuggestionButton.IconPadding"))));
		this.testSuggestionButton.Name = "testSuggestionButton";
		this.testSuggestionButton.UseVisualStyleBackColor = true;
		this.testSuggestionButton.Click += new System.EventHandler(this.testSuggestionButton_Click);
		// 
		// flashCardSizeLabel
		// 
		resources.ApplyResources(this.flashCardSizeLabel, "flashCardSizeLabel");
		this.errorProvider.SetError(this.flashCardSizeLabel, resources.GetString("flashCardSizeLabel.Error"));
		this.errorProvider.SetIconAlignment(this.flashCardSizeLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flashCardSizeLabel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.flashCardSizeLabel, ((int)(resources.GetObject("flashCardSizeLabel.IconPadding"))));
		this.flashCardSizeLabel.Name = "flashCardSizeLabel";
		// 
		// flashCardSizeComboBox
		// 
		resources.ApplyResources(this.flashCardSizeComboBox, "flashCardSizeComboBox");
		this.errorProvider.SetError(this.flashCardSizeComboBox, resources.GetString("flashCardSizeComboBox.Error"));
		this.errorProvider.SetIconAlignment(this.flashCardSizeComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flashCardSizeComboBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.flashCardSizeComboBox, ((int)(resources.GetObject("flashCardSizeComboBox.IconPadding"))));
		this.flashCardSizeComboBox.Items.AddRange(new object[] {
			resources.GetString("flashCardSizeComboBox.Items"),
			resources.GetString("flashCardSizeComboBox.Items1")});
		this.flashCardSizeComboBox.Name = "flashCardSizeComboBox";
		// 
		// flashCardSizeTextBox
		// 
		resources.ApplyResources(this.flashCardSizeTextBox, "flashCardSizeTextBox");
		this.errorProvider.SetError(this.flashCardSizeTextBox, resources.GetString("flashCardSizeTextBox.Error"));
		this.errorProvider.SetIconAlignment(this.flashCardSizeTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flashCardSizeTextBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.flashCardSizeTextBox, ((int)(resources.GetObject("flashCardSizeTextBox.IconPadding"))));
		this.flashCardSizeTextBox.Name = "flashCardSizeTextBox";
		this.flashCardSizeTextBox.TextChanged += new System.EventHandler(this.flashCardSizeTextBox_TextChanged);
		// 
		// memoryWindowLabel
		// 
		resources.ApplyResources(this.memoryWindowLabel, "memoryWindowLabel");
		this.errorProvider.SetError(this.memoryWindowLabel, resources.GetString("memoryWindowLabel.Error"));
		this.errorProvider.SetIconAlignment(this.memoryWindowLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("memoryWindowLabel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.memoryWindowLabel, ((int)(resources.GetObject("memoryWindowLabel.IconPadding"))));
		this.memoryWindowLabel.Name = "memoryWindowLabel";
		// 
		// optionsGroupBox
		// 
		resources.ApplyResources(this.optionsGroupBox, "optionsGroupBox");
		this.mainTableLayoutPanel.SetColumnSpan(this.optionsGroupBox, 3);
		this.optionsGroupBox.Controls.Add(this.optionsTableLayoutPanel);
		this.errorProvider.SetError(this.optionsGroupBox, resources.GetString("optionsGroupBox.Error"));
		this.errorProvider.SetIconAlignment(this.optionsGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("optionsGroupBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.optionsGroupBox, ((int)(resources.GetObject("optionsGroupBox.IconPadding"))));
		this.optionsGroupBox.Name = "optionsGroupBox";
		this.optionsGroupBox.TabStop = false;
		// 
		// optionsTableLayoutPanel
		// 
		resources.ApplyResources(this.optionsTableLayoutPanel, "optionsTableLayoutPanel");
		this.optionsTableLayoutPanel.Controls.Add(this.saveColumnOrderCheckBox, 0, 0);
		this.optionsTableLayoutPanel.Controls.Add(this.saveShowData, 0, 1);
		this.optionsTableLayoutPanel.Controls.Add(this.portGroupBox, 0, 4);
		this.optionsTableLayoutPanel.Controls.Add(this.saveBluetoothConnection, 0, 2);
		this.optionsTableLayoutPanel.Controls.Add(this.monitorGroupBox, 0, 3);
		this.optionsTableLayoutPanel.Controls.Add(this.deviceGroupBox, 1, 4);
		this.optionsTableLayoutPanel.Controls.Add(this.flashCardGroupBox, 1, 0);
		this.errorProvider.SetError(this.optionsTableLayoutPanel, resources.GetString("optionsTableLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.optionsTableLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("optionsTableLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.optionsTableLayoutPanel, ((int)(resources.GetObject("optionsTableLayoutPanel.IconPadding"))));
		this.optionsTableLayoutPanel.Name = "optionsTableLayoutPanel";
		// 
		// saveBluetoothConnection
		// 
		resources.ApplyResources(this.saveBluetoothConnection, "saveBluetoothConnection");
		this.errorProvider.SetError(this.saveBluetoothConnection, resources.GetString("saveBluetoothConnection.Error"));
		this.errorProvider.SetIconAlignment(this.saveBluetoothConnection, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("saveBluetoothConnection.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.saveBluetoothConnection, ((int)(resources.GetObject("saveBluetoothConnection.IconPadding"))));
		this.saveBluetoothConnection.Name = "saveBluetoothConnection";
		this.saveBluetoothConnection.UseVisualStyleBackColor = true;
		// 
		// monitorGroupBox
		// 
		resources.ApplyResources(this.monitorGroupBox, "monitorGroupBox");
		this.monitorGroupBox.Controls.Add(this.monitorTableLayoutPanel);
		this.errorProvider.SetError(this.monitorGroupBox, resources.GetString("monitorGroupBox.Error"));
		this.errorProvider.SetIconAlignment(this.monitorGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("monitorGroupBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.monitorGroupBox, ((int)(resources.GetObject("monitorGroupBox.IconPadding"))));
		this.monitorGroupBox.Name = "monitorGroupBox";
		this.monitorGroupBox.TabStop = false;
		// 
		// monitorTableLayoutPanel
		// 
		resources.ApplyResources(this.monitorTableLayoutPanel, "monitorTableLayoutPanel");
		this.monitorTableLayoutPanel.Controls.Add(this.enableLoggingWithMonitorCheckBox, 0, 0);
		this.monitorTableLayoutPanel.Controls.Add(this.logIPTableLayoutPanel, 0, 1);
		this.errorProvider.SetError(this.monitorTableLayoutPanel, resources.GetString("monitorTableLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.monitorTableLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("monitorTableLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.monitorTableLayoutPanel, ((int)(resources.GetObject("monitorTableLayoutPanel.IconPadding"))));
		this.monitorTableLayoutPanel.Name = "monitorTableLayoutPanel";
		// 
		// enableLoggingWithMonitorCheckBox
		// 
		resources.ApplyResources(this.enableLoggingWithMonitorCheckBox, "enableLoggingWithMonitorCheckBox");
		this.errorProvider.SetError(this.enableLoggingWithMonitorCheckBox, resources.GetString("enableLoggingWithMonitorCheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.enableLoggingWithMonitorCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("enableLoggingWithMonitorCheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.enableLoggingWithMonitorCheckBox, ((int)(resources.GetObject("enableLoggingWithMonitorCheckBox.IconPadding"))));
		this.enableLoggingWithMonitorCheckBox.Name = "enableLoggingWithMonitorCheckBox";
		this.enableLoggingWithMonitorCheckBox.UseVisualStyleBackColor = true;
		this.enableLoggingWithMonitorCheckBox.CheckedChanged += new System.EventHandler(this.enableLoggingWithMonitorCheckBox_CheckedChanged);
		// 
		// logIPTableLayoutPanel
		// 
		resources.ApplyResources(this.logIPTableLayoutPanel, "logIPTableLayoutPanel");
		this.logIPTableLayoutPanel.Controls.Add(this.logIPTextBox, 1, 0);
		this.logIPTableLayoutPanel.Controls.Add(this.logIPLabel, 0, 0);
		this.errorProvider.SetError(this.logIPTableLayoutPanel, resources.GetString("logIPTableLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.logIPTableLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("logIPTableLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.logIPTableLayoutPanel, ((int)(resources.GetObject("logIPTableLayoutPanel.IconPadding"))));
		this.logIPTableLayoutPanel.Name = "logIPTableLayoutPanel";
		// 
		// logIPTextBox
		// 
		resources.ApplyResources(this.logIPTextBox, "logIPTextBox");
		this.errorProvider.SetError(this.logIPTextBox, resources.GetString("logIPTextBox.Error"));
		this.errorProvider.SetIconAlignment(this.logIPTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("logIPTextBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.logIPTextBox, ((int)(resources.GetObject("logIPTextBox.IconPadding"))));
		this.logIPTextBox.Name = "logIPTextBox";
		// 
		// logIPLabel
		// 
		resources.ApplyResources(this.logIPLabel, "logIPLabel");
		this.errorProvider.SetError(this.logIPLabel, resources.GetString("logIPLabel.Error"));
		this.errorProvider.SetIconAlignment(this.logIPLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("logIPLabel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.logIPLabel, ((int)(resources.GetObject("logIPLabel.IconPadding"))));
		this.logIPLabel.Name = "logIPLabel";
		// 
		// mainTableLayoutPanel
		// 
		resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
		this.mainTableLayoutPanel.Controls.Add(this.cryptoPasswordTextBox, 1, 1);
		this.mainTableLayoutPanel.Controls.Add(this.notificationGroupBox, 0, 6);
		this.mainTableLayoutPanel.Controls.Add(this.optionsGroupBox, 0, 4);
		this.mainTableLayoutPanel.Controls.Add(this.customFieldsGroupBox, 0, 5);
		this.mainTableLayoutPanel.Controls.Add(this.destinationGroupBox, 0, 3);
		this.mainTableLayoutPanel.Controls.Add(this.requireCryptoPasswordCheckBox, 0, 0);
		this.mainTableLayoutPanel.Controls.Add(this.confirmCryptoPasswordTextBox, 1, 2);
		this.mainTableLayoutPanel.Controls.Add(this.confirmCryptoPasswordLabel, 0, 2);
		this.mainTableLayoutPanel.Controls.Add(this.cryptoPasswordLabel, 0, 1);
		this.mainTableLayoutPanel.Controls.Add(this.buttonsTableLayoutPanel, 2, 0);
		this.errorProvider.SetError(this.mainTableLayoutPanel, resources.GetString("mainTableLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.mainTableLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mainTableLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.mainTableLayoutPanel, ((int)(resources.GetObject("mainTableLayoutPanel.IconPadding"))));
		this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
		// 
		// notificationGroupBox
		// 
		resources.ApplyResources(this.notificationGroupBox, "notificationGroupBox");
		this.mainTableLayoutPanel.SetColumnSpan(this.notificationGroupBox, 3);
		this.notificationGroupBox.Controls.Add(this.notificationTableLayoutPanel);
		this.errorProvider.SetError(this.notificationGroupBox, resources.GetString("notificationGroupBox.Error"));
		this.errorProvider.SetIconAlignment(this.notificationGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("notificationGroupBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.notificationGroupBox, ((int)(resources.GetObject("notificationGroupBox.IconPadding"))));
		this.notificationGroupBox.Name = "notificationGroupBox";
		this.notificationGroupBox.TabStop = false;
		// 
		// notificationTableLayoutPanel
		// 
		resources.ApplyResources(this.notificationTableLayoutPanel, "notificationTableLayoutPanel");
		this.notificationTableLayoutPanel.Controls.Add(this.formatFlowLayoutPanel, 0, 2);
		this.notificationTableLayoutPanel.Controls.Add(this.emailFlowLayoutPanel, 0, 0);
		this.notificationTableLayoutPanel.Controls.Add(this.recipientsFlowLayoutPanel, 0, 1);
		this.errorProvider.SetError(this.notificationTableLayoutPanel, resources.GetString("notificationTableLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.notificationTableLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("notificationTableLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.notificationTableLayoutPanel, ((int)(resources.GetObject("notificationTableLayoutPanel.IconPadding"))));
		this.notificationTableLayoutPanel.Name = "notificationTableLayoutPanel";
		// 
		// formatFlowLayoutPanel
		// 
		resources.ApplyResources(this.formatFlowLayoutPanel, "formatFlowLayoutPanel");
		this.formatFlowLayoutPanel.Controls.Add(this.formatCheckBox);
		this.formatFlowLayoutPanel.Controls.Add(this.formatComboBox);
		this.formatFlowLayoutPanel.Controls.Add(this.formatLabel);
		this.errorProvider.SetError(this.formatFlowLayoutPanel, resources.GetString("formatFlowLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.formatFlowLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("formatFlowLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.formatFlowLayoutPanel, ((int)(resources.GetObject("formatFlowLayoutPanel.IconPadding"))));
		this.formatFlowLayoutPanel.Name = "formatFlowLayoutPanel";
		// 
		// formatCheckBox
		// 
		resources.ApplyResources(this.formatCheckBox, "formatCheckBox");
		this.errorProvider.SetError(this.formatCheckBox, resources.GetString("formatCheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.formatCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("formatCheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.formatCheckBox, ((int)(resources.GetObject("formatCheckBox.IconPadding"))));
		this.formatCheckBox.Name = "formatCheckBox";
		this.formatCheckBox.CheckedChanged += new System.EventHandler(this.formatCheckBox_CheckedChanged);
		// 
		// formatComboBox
		// 
		resources.ApplyResources(this.formatComboBox, "formatComboBox");
		this.formatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.errorProvider.SetError(this.formatComboBox, resources.GetString("formatComboBox.Error"));
		this.errorProvider.SetIconAlignment(this.formatComboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("formatComboBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.formatComboBox, ((int)(resources.GetObject("formatComboBox.IconPadding"))));
		this.formatComboBox.Items.AddRange(new object[] {
			resources.GetString("formatComboBox.Items"),
			resources.GetString("formatComboBox.Items1"),
			resources.GetString("formatComboBox.Items2"),
			resources.GetString("formatComboBox.Items3"),
			resources.GetString("formatComboBox.Items4"),
			resources.GetString("formatComboBox.Items5")});
		this.formatComboBox.Name = "formatComboBox";
		// 
		// formatLabel
		// 
		resources.ApplyResources(this.formatLabel, "formatLabel");
		this.errorProvider.SetError(this.formatLabel, resources.GetString("formatLabel.Error"));
		this.errorProvider.SetIconAlignment(this.formatLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("formatLabel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.formatLabel, ((int)(resources.GetObject("formatLabel.IconPadding"))));
		this.formatLabel.Name = "formatLabel";
		// 
		// emailFlowLayoutPanel
		// 
		resources.ApplyResources(this.emailFlowLayoutPanel, "emailFlowLayoutPanel");
		this.emailFlowLayoutPanel.Controls.Add(this.emailCheckBox);
		this.emailFlowLayoutPanel.Controls.Add(this.emailTextBox);
		this.errorProvider.SetError(this.emailFlowLayoutPanel, resources.GetString("emailFlowLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.emailFlowLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("emailFlowLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.emailFlowLayoutPanel, ((int)(resources.GetObject("emailFlowLayoutPanel.IconPadding"))));
		this.emailFlowLayoutPanel.Name = "emailFlowLayoutPanel";
		// 
		// emailCheckBox
		// 
		resources.ApplyResources(this.emailCheckBox, "emailCheckBox");
		this.errorProvider.SetError(this.emailCheckBox, resources.GetString("emailCheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.emailCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("emailCheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.emailCheckBox, ((int)(resources.GetObject("emailCheckBox.IconPadding"))));
		this.emailCheckBox.Name = "emailCheckBox";
		this.emailCheckBox.CheckedChanged += new System.EventHandler(this.emailCheckBox_CheckedChanged);
		// 
		// emailTextBox
		// 
		resources.ApplyResources(this.emailTextBox, "emailTextBox");
		this.errorProvider.SetError(this.emailTextBox, resources.GetString("emailTextBox.Error"));
		this.errorProvider.SetIconAlignment(this.emailTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("emailTextBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.emailTextBox, ((int)(resources.GetObject("emailTextBox.IconPadding"))));
		this.emailTextBox.Name = "emailTextBox";
		// 
		// recipientsFlowLayoutPanel
		// 
		resources.ApplyResources(this.recipientsFlowLayoutPanel, "recipientsFlowLayoutPanel");
		this.recipientsFlowLayoutPanel.Controls.Add(this.recipientsCheckBox);
		this.recipientsFlowLayoutPanel.Controls.Add(this.recipientsButton);
		this.errorProvider.SetError(this.recipientsFlowLayoutPanel, resources.GetString("recipientsFlowLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.recipientsFlowLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("recipientsFlowLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.recipientsFlowLayoutPanel, ((int)(resources.GetObject("recipientsFlowLayoutPanel.IconPadding"))));
		this.recipientsFlowLayoutPanel.Name = "recipientsFlowLayoutPanel";
		// 
		// recipientsCheckBox
		// 
		resources.ApplyResources(this.recipientsCheckBox, "recipientsCheckBox");
		this.errorProvider.SetError(this.recipientsCheckBox, resources.GetString("recipientsCheckBox.Error"));
		this.errorProvider.SetIconAlignment(this.recipientsCheckBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("recipientsCheckBox.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.recipientsCheckBox, ((int)(resources.GetObject("recipientsCheckBox.IconPadding"))));
		this.recipientsCheckBox.Name = "recipientsCheckBox";
		// 
		// recipientsButton
		// 
		resources.ApplyResources(this.recipientsButton, "recipientsButton");
		this.errorProvider.SetError(this.recipientsButton, resources.GetString("recipientsButton.Error"));
		this.errorProvider.SetIconAlignment(this.recipientsButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("recipientsButton.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.recipientsButton, ((int)(resources.GetObject("recipientsButton.IconPadding"))));
		this.recipientsButton.Name = "recipientsButton";
		this.recipientsButton.Click += new System.EventHandler(this.recipientsButton_Click);
		// 
		// buttonsTableLayoutPanel
		// 
		resources.ApplyResources(this.buttonsTableLayoutPanel, "buttonsTableLayoutPanel");
		this.buttonsTableLayoutPanel.Controls.Add(this.okButton, 0, 0);
		this.buttonsTableLayoutPanel.Controls.Add(this.cancelButton, 0, 1);
		this.errorProvider.SetError(this.buttonsTableLayoutPanel, resources.GetString("buttonsTableLayoutPanel.Error"));
		this.errorProvider.SetIconAlignment(this.buttonsTableLayoutPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonsTableLayoutPanel.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.buttonsTableLayoutPanel, ((int)(resources.GetObject("buttonsTableLayoutPanel.IconPadding"))));
		this.buttonsTableLayoutPanel.Name = "buttonsTableLayoutPanel";
		this.mainTableLayoutPanel.SetRowSpan(this.buttonsTableLayoutPanel, 4);
		// 
		// okButton
		// 
		resources.ApplyResources(this.okButton, "okButton");
		this.errorProvider.SetError(this.okButton, resources.GetString("okButton.Error"));
		this.errorProvider.SetIconAlignment(this.okButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("okButton.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.okButton, ((int)(resources.GetObject("okButton.IconPadding"))));
		this.okButton.Name = "okButton";
		this.okButton.Click += new System.EventHandler(this.okButton_Click);
		// 
		// cancelButton
		// 
		resources.ApplyResources(this.cancelButton, "cancelButton");
		this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.errorProvider.SetError(this.cancelButton, resources.GetString("cancelButton.Error"));
		this.errorProvider.SetIconAlignment(this.cancelButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cancelButton.IconAlignment"))));
		this.errorProvider.SetIconPadding(this.cancelButton, ((int)(resources.GetObject("cancelButton.IconPadding"))));
		this.cancelButton.Name = "cancelButton";
		// 
		// SettingsForm
		// 
		this.AcceptButton = this.okButton;
		resources.ApplyResources(this, "$this");
		this.CancelButton = this.cancelButton;
		this.Controls.Add(this.mainTableLayoutPanel);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.Name = "SettingsForm";
		this.ShowInTaskbar = false;
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		this.Load += new System.EventHandler(this.Form_Load);
		this.destinationGroupBox.ResumeLayout(false);
		this.destinationTableLayoutPanel.ResumeLayout(false);
		this.destinationTableLayoutPanel.PerformLayout();
		this.yearFlowLayoutPanel.ResumeLayout(false);
		this.yearFlowLayoutPanel.PerformLayout();
		this.customFieldsGroupBox.ResumeLayout(false);
		this.customFieldsTableLayoutPanel.ResumeLayout(false);
		this.customFieldsTableLayoutPanel.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
		this.portGroupBox.ResumeLayout(false);
		this.portTableLayoutPanel.ResumeLayout(false);
		this.portTableLayoutPanel.PerformLayout();
		this.deviceGroupBox.ResumeLayout(false);
		this.deviceTableLayoutPanel.ResumeLayout(false);
		this.deviceTableLayoutPanel.PerformLayout();
		this.flashCardGroupBox.ResumeLayout(false);
		this.flashCardGroupBox.PerformLayout();
		this.flashCardTableLayoutPanel.ResumeLayout(false);
		this.flashCardTableLayoutPanel.PerformLayout();
		this.optionsGroupBox.ResumeLayout(false);
		this.optionsTableLayoutPanel.ResumeLayout(false);
		this.optionsTableLayoutPanel.PerformLayout();
		this.monitorGroupBox.ResumeLayout(false);
		this.monitorTableLayoutPanel.ResumeLayout(false);
		this.monitorTableLayoutPanel.PerformLayout();
		this.logIPTableLayoutPanel.ResumeLayout(false);
		this.logIPTableLayoutPanel.PerformLayout();
		this.mainTableLayoutPanel.ResumeLayout(false);
		this.mainTableLayoutPanel.PerformLayout();
		this.notificationGroupBox.ResumeLayout(false);
		this.notificationTableLayoutPanel.ResumeLayout(false);
		this.notificationTableLayoutPanel.PerformLayout();
		this.formatFlowLayoutPanel.ResumeLayout(false);
		this.formatFlowLayoutPanel.PerformLayout();
		this.emailFlowLayoutPanel.ResumeLayout(false);
		this.emailFlowLayoutPanel.PerformLayout();
		this.recipientsFlowLayoutPanel.ResumeLayout(false);
		this.recipientsFlowLayoutPanel.PerformLayout();
		this.buttonsTableLayoutPanel.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	/// <summary>
	/// Loads the form, populates the data
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void Form_Load(object sender, EventArgs e)
	{
		// An exception in any step below skips the remaining steps and goes to the catch at the
		// end.
		try
		{
			// A new AppSettings is made on each load, and okButton_Click writes to this same
			// instance.
			user = new AppSettings();

			this.notificationGroupBox.Visible = false;
			// The group is hidden, so the form is shrunk by the group's height to avoid leaving an
			// empty band.
			this.Height -= notificationGroupBox.Height;     // need to tell the dialog we took out the group

			// If the stored value equals the checkbox's current state, CheckedChanged does not
			// fire. That is why the Enable helpers below are still called explicitly after each
			// checkbox is set.
			this.requireCryptoPasswordCheckBox.Checked = this.user.IsCryptoRequired();
			// Both boxes get the stored password, so an unchanged password passes the match check.
			this.cryptoPasswordTextBox.Text = this.confirmCryptoPasswordTextBox.Text = this.user.CryptoPassword();
			// The enabled state is set after the checkbox, because it is read from the checkbox.
			EnableCryptoPassword();


			// destination
			//------------
			destinationTextBox.Text = this.user.Destination();
			// An empty stored destination is shown as a bracketed prompt instead of a blank box.
			if (destinationTextBox.Text.Length < 1)
			{
				// This placeholder is not a folder. AreFormControlsValid rejects it by comparing
				// against the same formatted string.
				destinationTextBox.Text = string.Format("<{0}>", Resources.SelectADestinationFolder);
			}

			// As with the password, setting Checked alone may not raise the event, so
			// EnableYearControls is called below.
			this.yearCheckBox.Checked = this.user.AddsYear();
			// The year must match an item exactly. If it does not, the first item is selected.
			int pos = yearComboBox.FindStringExact(this.user.Year());
			// FindStringExact returns -1 when no item matches, for example for an empty stored
			// year.
			if (pos > -1)
			{
				yearComboBox.SelectedIndex = pos;
			}
			else
			{
				yearComboBox.SelectedIndex = 0;
			}
			// Brings the combo box's enabled state into line with the checkbox set above.
			EnableYearControls();


			// tabs
			//-----
			saveColumnOrderCheckBox.Checked = this.user.SavesColumnOrder();
			this.saveShowData.Checked = this.user.SaveShowData();
			// These plain options have no dependent controls, so no enable helper follows.
			this.saveBluetoothConnection.Checked = this.user.SaveBluetoothSelection();


			// port
			//-----
			this.bitRateComboBox.SelectedIndex = this.IndexFromBitRate(this.user.BitRate());
			// Stored language numbers start at 1 and combo box indexes start at 0. okButton_Click
			// adds the 1 back.
			this.languageComboBox.SelectedIndex = this.user.Language() - 1;
			// An unlisted stored rate shows as the first item. For example, a stored 4800 gives
			// index 0, and OK then saves 9600 through BitRateFromIndex.
			this.deviceBitRateComboBox.SelectedIndex = this.IndexFromBitRate(this.user.DeviceBitRate());


			// flash card
			//-----------
			this.flashCardSizeComboBox.SelectedIndex = this.user.FlashCardSize() == "512K" ? 0 : 1;

			// The memory size is shown as uppercase hex without a prefix. The flash card text box
			// accepts this form, and ConvertHexStringToInt reads it back when OK is pressed.
			String mem = String.Format("{0:X}", this.user.FlashMemorySize());
			// Assigning Text raises TextChanged. The handler accepts the hex text and stores it in
			// previousFlashCardSize, so the loaded value becomes the first restore point. For
			// example, 32768 is shown as "8000".
			this.flashCardSizeTextBox.Text = mem;

			// Plain checkbox with no dependent controls.
			this.oneECGPerFolderCheckBox.Checked = this.user.ImportsOnlyOneECG();


			// custom fields
			//--------------
			customFieldsCheckBox.Checked = this.user.UsesCustomFields();
			// Captions and options are loaded even when custom fields are off, so the stored
			// values are already in place if the user turns the option on.
			customField1TextBox.Text = this.user.CustomField1Caption();
			customField1CheckBox.Checked = this.user.CustomField1Option();
			customField2TextBox.Text = this.user.CustomField2Caption();
			customField2CheckBox.Checked = this.user.CustomField2Option();
			customField3TextBox.Text = this.user.CustomField3Caption();
			customField3CheckBox.Checked = this.user.CustomField3Option();
			customField4TextBox.Text = this.user.CustomField4Caption();
			customField4CheckBox.Checked = this.user.CustomField4Option();
			customFieldsOptionCheckBox.Checked = this.user.CustomFieldsOption();
			// Called explicitly, because setting customFieldsCheckBox may not have raised
			// CheckedChanged.
			EnableCustomFields();


			// notification
			//-------------
			emailCheckBox.Checked = this.user.SendsEmail();
			emailTextBox.Text = this.user.EmailAddress();
			// Follows the same pattern as the other enable calls.
			EnableEmailTextBox();

			// This checkbox has no handler, so the recipients button stays enabled whatever its
			// state.
			recipientsCheckBox.Checked = this.user.UsesRecipientList();
			formatCheckBox.Checked = this.user.UsesExportFormat();
			// FindString matches by prefix, unlike the exact match used for the year. An unmatched
			// format falls back to the first item.
			pos = formatComboBox.FindString(this.user.ExportFormat());
			// When nothing matches, the first format item is used, and OK saves it if the format
			// checkbox is on.
			if (pos > -1)
			{
				formatComboBox.SelectedIndex = pos;
			}
			else
			{
				formatComboBox.SelectedIndex = 0;
			}
			EnableFormatComboBox();

			// Held in this field and passed to the editor dialog. It is written back only in
			// okButton_Click.
			recipientList = this.user.RecipientList();


			// logging
			//--------
			logIPTableLayoutPanel.Enabled = enableLoggingWithMonitorCheckBox.Checked = this.user.ExportsWithMonitor();
			// The line above sets both the checkbox and the panel. The panel assignment matters
			// when Checked does not change and no event fires. The IP text is loaded whatever the
			// checkbox state.
			logIPTextBox.Text = this.user.LogIP();
		}
		catch (Exception ex)
		{
			// If loading fails, the error is logged and shown, and the dialog closes without any
			// settings being saved.
			mLog.Error(ex.ToString());
			// Only the message is shown to the user; the full exception is in the log.
			MessageBox.Show(ex.Message, Application.ProductName);
			// DialogResult is never set to OK on this path.
			Close();
		}
	}

	/// <summary>
	/// Brings up the dialog to select the destination directory
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void browseDestinationButton_Click(object sender, EventArgs e)
	{
		// A new folder dialog is created on each click.
		FolderBrowserDialog dialog = new FolderBrowserDialog();
		// On Cancel the text box keeps its previous value, including the placeholder.
		if (dialog.ShowDialog() == DialogResult.OK)
		{
			destinationTextBox.Text = dialog.SelectedPath;
		}
		// Releases the dialog after its result has been read.
		dialog.Dispose();

	}

	/// <summary>
	/// Brings up the dialog to edit the list
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void recipientsButton_Click(object sender, EventArgs e)
	{
		// The editor starts from the list as it stands in this session, which may already hold
		// unsaved edits from an earlier open.
		ListEditorDialog dlg = new ListEditorDialog(recipientList);
		if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
		{
			// The list changes only when the editor closes with OK.
			recipientList = dlg.GetList();
		}
		// Released after its list has been read.
		dlg.Dispose();
	}

	/// <summary>
	/// Keeps the password controls in step with the checkbox.
	/// </summary>
	private void requireCryptPasswordCheckBox_CheckedChanged(object sender, EventArgs e)
	{
		this.EnableCryptoPassword();
	}

	/// <summary>
	/// Enables the password controls when a password is required
	/// </summary>
	private void EnableCryptoPassword()
	{
		// When the checkbox is off, the boxes keep their text. Validation and saving then ignore
		// it.
		bool isEnabled = this.requireCryptoPasswordCheckBox.Checked;

		confirmCryptoPasswordLabel.Enabled = confirmCryptoPasswordTextBox.Enabled = isEnabled;
		cryptoPasswordTextBox.Enabled = isEnabled;
		cryptoPasswordLabel.Enabled = isEnabled;
	}

	// event handlers
	// ==============
	/// <summary>
	/// Enables the year attributes
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void yearCheckBox_CheckedChanged(object sender, EventArgs e)
	{
		// Keeps the combo box in step with the checkbox.
		EnableYearControls();
	}

	/// <summary>
	/// Enables the year combo box
	/// </summary>
	private void EnableYearControls()
	{
		// The combo box is a DropDownList, so its Text is always one of its items.
		yearComboBox.Enabled = yearCheckBox.Checked;
	}

	/// <summary>
	/// Updates ok
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void okButton_Click(object sender, EventArgs e)
	{
		// UnauthorizedAccessException gets its own message and must be caught before the general
		// Exception.
		try
		{
			// Nothing is saved unless every check passes, so the settings are never partly updated
			// by an invalid form.
			if (!AreFormControlsValid())
			{
				// The dialog stays open, and the failing fields show their ErrorProvider icons.
				MessageBox.Show(Resources.SomeFieldsRequireMissingOrValidData, Application.ProductName);
			}
			else
			{
				// Dependent values are saved only when their checkbox is on. When it is off, the
				// stored value is left as it was, so it comes back if the option is turned on
				// again.
				user.UpdateCryptoRequired( requireCryptoPasswordCheckBox.Checked);
				if (requireCryptoPasswordCheckBox.Checked)
				{
					user.UpdateCryptoPassword(cryptoPasswordTextBox.Text);
				}

				//- Start Destination --------------------------
				user.UpdateDestination(destinationTextBox.Text);
				user.UpdateAddsYear(yearCheckBox.Checked);
				if (yearCheckBox.Checked)
				{
					// Because the combo box is a DropDownList, Text is the selected item's text.
					user.UpdateYear(yearComboBox.Text);
				}
				//- End Destination ----------------------------


				//- Start Tabs ---------------------------------
				user.UpdateSavesColumnOrder(saveColumnOrderCheckBox.Checked);
				user.UpdateSaveShowData(saveShowData.Checked);
				user.UpdateSaveBluetoothSelection(saveBluetoothConnection.Checked);
				//- End Tabs -----------------------------------


				//- Start Port ---------------------------------
				user.UpdateBitRate(BitRateFromIndex(bitRateComboBox.SelectedIndex));
				// This is the inverse of the load step, which subtracts 1 from the stored language
				// number.
				user.UpdateLanguage(languageComboBox.SelectedIndex + 1);
				// Uses the same index-to-rate table as the port bit rate. An index of -1 saves
				// 115200.
				user.UpdateDeviceBitRate(BitRateFromIndex(deviceBitRateComboBox.SelectedIndex));
				//- End port -----------------------------------


				//- Start Flash card ----------------------------
				user.UpdateFlashCardSize(flashCardSizeComboBox.SelectedIndex == 0 ? "512K" : "1024K");
				// The text box holds only hex digits or nothing. For example, "8000" saves 32768,
				// and an empty box saves 0.
				user.UpdateFlashMemorySize(ConvertHexStringToInt(flashCardSizeTextBox.Text));
				user.UpdateImportOnlyOneECG(oneECGPerFolderCheckBox.Checked);
				//- End Flash card ------------------------------


				//- Start Custom fields -------------------------
				user.UpdateUsesCustomFields(customFieldsCheckBox.Checked);
				// With custom fields off, all four captions and options keep their stored values.
				if (customFieldsCheckBox.Checked)
				{
					user.UpdateCustomField1Caption(customField1TextBox.Text);
					user.UpdateCustomField1Option(customField1CheckBox.Checked);
					user.UpdateCustomField2Caption(customField2TextBox.Text);
					user.UpdateCustomField2Option(customField2CheckBox.Checked);
					user.UpdateCustomField3Caption(customField3TextBox.Text);
					user.UpdateCustomField3Option(customField3CheckBox.Checked);
					user.UpdateCustomField4Caption(customField4TextBox.Text);
					user.UpdateCustomField4Option(customField4CheckBox.Checked);
					user.UpdateCustomFieldsOption(customFieldsOptionCheckBox.Checked);
				}
				//- End Custom fields ---------------------------


				//- Start Notification --------------------------
				user.UpdateSendsEmail(emailCheckBox.Checked);
				if (emailCheckBox.Checked)
				{
					user.UpdateEmailAddress(emailTextBox.Text);
				}
				// The checkbox state is saved, but nothing else depends on it here.
				user.UpdateUsesRecipientList(recipientsCheckBox.Checked);
				user.UpdateUsesExportFormat(formatCheckBox.Checked);
				if (formatCheckBox.Checked)
				{
					// DropDownList, so Text is a listed format.
					user.UpdateExportFormat(formatComboBox.Text);
				}
				// The recipient list is saved whatever the recipients checkbox says.
				user.UpdateRecipientList(recipientList);
				//- End Notification ----------------------------


				//- Start Logging ------------------------------
				user.UpdateExportsWithMonitor(enableLoggingWithMonitorCheckBox.Checked);
				// The IP is saved only when logging is on, and AreFormControlsValid has already
				// checked it as an IPv4 address.
				if (enableLoggingWithMonitorCheckBox.Checked)
				{
					user.UpdateLogIP(logIPTextBox.Text);
				}
				//- End Logging -----------------------------------

				DialogResult = DialogResult.OK;
				// DialogResult is set before Close, so ShowDialog returns OK to the caller.
				Close();
			}
		}
		catch (UnauthorizedAccessException ux)
		{
			// Update calls made before the exception are not undone here, and the dialog stays
			// open.
			mLog.Error(ux.ToString());
			MessageBox.Show(Resources.AccessDenied, Application.ProductName);
		}
		catch (Exception ex)
		{
			// Any other failure during saving shows its message and leaves the dialog open.
			mLog.Error(ex.ToString());
			MessageBox.Show(ex.Message, Application.ProductName);
		}
	}

	/// <summary>
	/// Validate data is correct
	/// </summary>
	/// <returns></returns>
	bool AreFormControlsValid()
	{
		// Every check runs even after one fails, so all bad fields get their error icons in a
		// single pass.
		bool retValue = true;

		// The password is required only when the checkbox is on. Both boxes must then be non-empty
		// and equal.
		if (requireCryptoPasswordCheckBox.Checked && (cryptoPasswordTextBox.Text.Length < 1 || confirmCryptoPasswordTextBox.Text.Length < 1 || cryptoPasswordTextBox.Text != confirmCryptoPasswordTextBox.Text))
		{
			retValue = false;
			errorProvider.SetError(cryptoPasswordTextBox, Resources.PasswordRequiredAndMustMatch);
		}
		else
		{
			// Each check clears its error when it passes, so a fixed field loses its icon on the
			// next OK.
			errorProvider.SetError(cryptoPasswordTextBox, String.Empty);
		}


		// destination
		//------------
		if (destinationTextBox.Text == string.Format("<{0}>", Resources.SelectADestinationFolder))
		{
			// Only the exact placeholder text is rejected. Any other text, including one the user
			// typed, passes this check.
			retValue = false;
			errorProvider.SetError(destinationTextBox, Resources.SelectADestinationFolder);   // specify a directory
		}
		else
		{
			errorProvider.SetError(destinationTextBox, string.Empty);
		}


		// custom fields
		//--------------
		if (customFieldsCheckBox.Checked)
		{
			// all 4 require captions
			if (customField1TextBox.Text.Length < 1)
			{
				retValue = false;
				errorProvider.SetError(customField1TextBox, Resources.EnterACaption);
			}
			else
			{
				errorProvider.SetError(customField1TextBox, String.Empty);
			}
			// Each caption is checked on its own, so several empty captions can be marked at once.
			if (customField2TextBox.Text.Length < 1)
			{
				retValue = false;
				errorProvider.SetError(customField2TextBox, Resources.EnterACaption);
			}
			else
			{
				errorProvider.SetError(customField2TextBox, string.Empty);
			}
			if (customField3TextBox.Text.Length < 1)
			{
				retValue = false;
				errorProvider.SetError(customField3TextBox, Resources.EnterACaption);
			}
			else
			{
				errorProvider.SetError(customField3TextBox, string.Empty);
			}
			if (customField4TextBox.Text.Length < 1)
			{
				retValue = false;
				errorProvider.SetError(customField4TextBox, Resources.EnterACaption);
			}
			else
			{
				errorProvider.SetError(customField4TextBox, string.Empty);
			}
		}

		// e-mail
		//-------
		if (emailCheckBox.Checked && (emailTextBox.Text.Length < 1 || emailTextBox.Text.IndexOf('@') == -1))
		{
			// Only presence and a single '@' are checked. For example, "a@b" passes, while "ab"
			// and an empty box fail.
			retValue = false;
			errorProvider.SetError(emailTextBox, Resources.ValidEmailAddressRequired);
		}
		else
		{
			errorProvider.SetError(emailTextBox, string.Empty);
		}

		// logging
		//--------
		IPAddress ipValidator;
		// Only an IPv4 address is accepted. An address that parses as IPv6 is rejected.
		if (enableLoggingWithMonitorCheckBox.Checked && (!IPAddress.TryParse(logIPTextBox.Text, out ipValidator) || ipValidator.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork))
		{
			retValue = false;
			errorProvider.SetError(logIPTextBox, Resources.InvalidIPAddress);
		}
		else
		{
			errorProvider.SetError(logIPTextBox, string.Empty);
		}

		// True only if no check above set it to false.
		return retValue;
	}

	/// <summary>
	/// Keeps the custom field controls in step with the checkbox.
	/// </summary>
	private void customFieldsCheckBox_CheckedChanged(object sender, EventArgs e)
	{
		EnableCustomFields();
	}

	/// <summary>
	/// Enables the custom field controls
	/// </summary>
	private void EnableCustomFields()
	{
		// The same flag drives every label, text box and option checkbox in the group.
		bool isEnabled = this.customFieldsCheckBox.Checked;

		// All custom field controls follow the one checkbox.
		customField4CheckBox.Enabled = customFieldsOptionCheckBox.Enabled = isEnabled;
		customField4TextBox.Enabled = customField4Label.Enabled = isEnabled;
		customField3CheckBox.Enabled = customField3TextBox.Enabled = customField3Label.Enabled = isEnabled;
		customField2CheckBox.Enabled = customField2TextBox.Enabled = customField2Label.Enabled = isEnabled;
		customField1CheckBox.Enabled = customField1TextBox.Enabled = customField1Label.Enabled = isEnabled;
		optionHeaderLabel.Enabled = captionHeaderLabel.Enabled = isEnabled;
	}

	private void emailCheckBox_CheckedChanged(object sender, EventArgs e)
	{
		EnableEmailTextBox();
	}

	/// <summary>
	/// Enables the e-mail textbox
	/// </summary>
	private void EnableEmailTextBox()
	{
		// The address text is kept while disabled. Validation and saving skip it.
		this.emailTextBox.Enabled = this.emailCheckBox.Checked;
	}

	private void formatCheckBox_CheckedChanged(object sender, EventArgs e)
	{
		EnableFormatComboBox();
	}

	/// <summary>
	/// Enables the format combo box
	/// </summary>
	private void EnableFormatComboBox()
	{
		// The selection is kept while disabled, and it is saved only when the checkbox is on.
		this.formatComboBox.Enabled = this.formatCheckBox.Checked;
	}

	// Number Conversions
	// ==================
	/// <summary>
	/// Returns the combo box index of the baud rate
	/// </summary>
	/// <param name="bitRate"></param>
	/// <returns></returns>
	private int IndexFromBitRate(int bitRate)
	{
		// This table and the one in BitRateFromIndex must match the order of the five combo items.
		// Changing one without the others shifts every saved rate.
		int ix = 0;	// default in case of error

		// Bit rates map to the combo box items in this order: 9600, 19200, 38400, 57600, 115200.
		// Any rate not listed selects index 0.
		switch (bitRate)
		{
			case 9600:
				ix = 0;
				break;
			case 19200:
				ix = 1;
				break;
			case 38400:
				ix = 2;
				break;
			case 57600:
				ix = 3;
				break;
			case 115200:
				ix = 4;
				break;
		}

		// For example, 38400 gives 2.
		return ix;
	}

	/// <summary>
	/// Returns the baud rate 
	/// </summary>
	/// <param name="ix"></param>
	/// <returns></returns>
	private int BitRateFromIndex(int ix)
	{
		int bitRate = 115200;	// default in case of error

		// An index outside 0 to 4, such as -1 when nothing is selected, gives 115200.
		switch (ix)
		{
			case 0:
				bitRate = 9600;
				break;
			case 1:
				bitRate = 19200;
				break;
			case 2:
				bitRate = 38400;
				break;
			case 3:
				bitRate = 57600;
				break;
			case 4:
				bitRate = 115200;
				break;
		}

		return bitRate;
	}

	/// <summary>
	/// Converts a hex string to an integer, any other character counts as a zero digit
	/// </summary>
	/// <param name="text"></param>
	/// <returns></returns>
	private int ConvertHexStringToInt(string text)
	{
		// An empty string gives 0.
		int retVal = 0;
		// Digits are read left to right, most significant first.
		foreach(char c in text)
		{
			int temp = 0;

			// Any character not listed leaves temp at 0, so it counts as a zero digit and the
			// total is still shifted.
			switch (c)
			{
				case '0':
					temp = 0;
					break;
				case '1':
					temp = 1;
					break;
				case '2':
					temp = 2;
					break;
				case '3':
					temp = 3;
					break;
				case '4':
					temp = 4;
					break;
				case '5':
					temp = 5;
					break;
				case '6':
					temp = 6;
					break;
				case '7':
					temp = 7;
					break;
				case '8':
					temp = 8;
					break;
				case '9':
					temp = 9;
					break;
				case 'a':
				case 'A':
					temp = 10;
					break;
				case 'b':
				case 'B':
					temp = 11;
					break;
				case 'c':
				case 'C':
					temp = 12;
					break;
				case 'd':
				case 'D':
					temp = 13;
					break;
				case 'e':
				case 'E':
					temp = 14;
					break;
				case 'f':
				case 'F':
					temp = 15;
					break;
			}

			// Each character adds one hex digit: the total is shifted left four bits and the digit
			// value added. For example "1A" gives (1 << 4) + 10 = 26, and "8000" gives 32768. Past
			// eight digits the high bits are shifted out of the int.
			retVal = (retVal << 4) + temp;
		}
		// For example, "FF" gives (15 << 4) + 15 = 255.
		return retVal;
	}

	/// <summary>
	/// Checks that the source only contains hex digits
	/// </summary>
	/// <param name="src"></param>
	/// <returns></returns>
	private bool IsHexString(string src)
	{
		// An empty string has no characters to reject, so it counts as a hex string.
		int elements = src.Length;
		// Returns false at the first character outside 0-9, a-f and A-F.
		for (int i = 0; i < elements ; ++i)
		{
			switch(src[i])
			{
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
				case 'a':
				case 'b':
				case 'c':
				case 'd':
				case 'e':
				case 'f':
				case 'A':
				case 'B':
				case 'C':
				case 'D':
				case 'E':
				case 'F':
					break;
				default:
					return false;
			}
		}

		// Reached only when every character was a hex digit.
		return true;
	}

	private void flashCardSizeTextBox_TextChanged(object sender, EventArgs e)
	{
		// This handler is wired only to flashCardSizeTextBox, so the cast matches that control.
		TextBox tb = (TextBox) sender;
		// The box accepts only hex digits. The last accepted text is kept so that any other edit
		// can be undone.
		if (IsHexString(tb.Text))
		{
			// For example, after "800" is accepted, typing "G" makes "800G". That fails, and the
			// box is set back to "800".
			previousFlashCardSize = tb.Text;
		}
		else
		{
			// Assigning Text raises TextChanged again. The restored value is hex, so the second
			// pass only stores it and ends there.
			tb.Text = previousFlashCardSize;
			// Returning here avoids any further handling of the rejected text.
			return;
		}
	}

	/// <summary>
	/// Detects the suggested flash card memory window
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void testSuggestionButton_Click(object sender, EventArgs e)
	{
		// Detection runs only after the user confirms the requirements prompt. Cancel leaves
		// everything unchanged.
		if (MessageBox.Show(Resources.FlashCardAutoDetectionRequirements, Application.ProductName, MessageBoxButtons.OKCancel) == DialogResult.OK)
		{
			// The property is read on the UI thread inside the click handler, so the dialog does
			// not respond until it returns.
			int windowSize = ((IFlashTransfer)new FlashTransfer()).SuggestedMemoryWindow;
			// A suggested window of 0 is treated as a failed detection, and the text box is left
			// unchanged.
			if (windowSize != 0)
			{
				// The detected window is written in the same uppercase hex form as on load. This
				// goes through the text box handler, so it also becomes the last accepted value.
				string hexString = string.Format("{0:X}", windowSize);
				// For example, a window of 65536 is written as "10000". It is saved only if the
				// user then presses OK.
				this.flashCardSizeTextBox.Text = hexString;

				// Success is reported after the text box has already been updated.
				MessageBox.Show(Resources.FlashCardAutoDetectionSucceeded, Application.ProductName);
			}
			else
			{
				// On failure the text box keeps its earlier value.
				MessageBox.Show(Resources.FlashCardAutoDetectionFailed, Application.ProductName);
			}
		}
	}

	/// <summary>
	/// Enables the log IP controls
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void enableLoggingWithMonitorCheckBox_CheckedChanged(object sender, EventArgs e)
	{
		// Enabling the panel enables or disables the IP label and text box inside it together.
		this.logIPTableLayoutPanel.Enabled = this.enableLoggingWithMonitorCheckBox.Checked;
	}
}
