/*
 * Shows a dialog for connection settings: two text fields, a password with an optional
 * show-characters box, a security type list filled from NetworkSecurityType, and two radio
 * buttons, the second of which needs an extra text field. Every edit, check or selection change
 * runs ValidateFields, which enables OK only when the required values are present. The caller
 * fills the fields through the Set methods before showing the dialog and reads them back through
 * the Get methods after it returns OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RALBEREN.CodeData.Transfer;

public sealed class NetworkSettingsForm : Form
{
    private IContainer components;
    private TextBox m_serverAddress;
    private TextBox m_username;
    private TextBox m_password;
    private ComboBox m_securityType;
    private RadioButton m_useNotSecure;
    private RadioButton m_useBluetooth;
    private TextBox m_deviceId;
    private Button m_cancel;
    private Button m_OK;
    private Label m_labelServer;
    private Label m_serverUsername;
    private Label m_serverPassword;
    private Label m_serverType;
    private Label m_labelBluetooth;
    private TableLayoutPanel tableLayoutPanel1;
    private CheckBox m_showCharacters;

    public NetworkSettingsForm()
    {
        InitializeComponent();

        // populate the UI
        foreach (NetworkSecurityType i in Enum.GetValues(typeof (NetworkSecurityType)))
        {
            m_securityType.Items.Add(i);
        }

        // These resets run after InitializeComponent, so they replace the "Connect" text it puts
        // into m_serverAddress.
        SetProfileName(string.Empty);
        SetNetworkName(string.Empty);
        SetPassword(string.Empty);
        // The list is filled just above, so the enum's default value can be selected here.
        SetSecurityType(default(NetworkSecurityType));
        SetOpenSelected(true);
        SetKeySelected(false);
        SetPassphrase(string.Empty);
    }

    public string GetProfileName()
    {
        return m_serverAddress.Text;
    }

    public void SetProfileName(string value)
    {
        m_serverAddress.Text = value;
    }

    public string GetNetworkName()
    {
        return m_username.Text;
    }

    public void SetNetworkName(string value)
    {
        m_username.Text = value;
    }

    public string GetPassword()
    {
        return m_password.Text;
    }

    public void SetPassword(string value)
    {
        m_password.Text = value;
    }

    /// <summary>
    /// The unboxing cast needs an item to be selected; OK is only enabled when one is.
    /// </summary>
    public NetworkSecurityType GetSecurityType()
    {
        return (NetworkSecurityType) m_securityType.SelectedItem;
    }

    public void SetSecurityType(NetworkSecurityType value)
    {
        m_securityType.SelectedItem = value;
    }

    public bool IsOpenSelected()
    {
        return m_useNotSecure.Checked;
    }

    public void SetOpenSelected(bool value)
    {
        m_useNotSecure.Checked = value;
    }

    public bool IsKeySelected()
    {
        return m_useBluetooth.Checked;
    }

    public void SetKeySelected(bool value)
    {
        m_useBluetooth.Checked = value;
    }

    public string GetPassphrase()
    {
        return m_deviceId.Text;
    }

    public void SetPassphrase(string value)
    {
        m_deviceId.Text = value;
    }

    private void ConnectActivated(object sender, EventArgs e)
    {
        // This runs on Load, so OK and the passphrase box start in the right state before the user
        // types anything.
        ValidateFields(null, null);
    }

    private void ValidateFields(object sender, EventArgs e)
    {
        // device id is required only if we are using the bluetooth radio button
        m_deviceId.Enabled = IsKeySelected();

        // only make the OK button available if we have to select the security type
        // and we have a valid server address
        m_OK.Enabled = !string.IsNullOrEmpty(GetProfileName()) && !string.IsNullOrEmpty(GetNetworkName()) &&
                       m_securityType.SelectedItem != null &&
                       (IsOpenSelected() || (IsKeySelected() && !string.IsNullOrEmpty(GetPassphrase())));

        // by default, mask the password with the '*' character
        m_password.PasswordChar = m_showCharacters.Checked ? '\0' : '*';
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof (NetworkSettingsForm));
        m_serverAddress = new TextBox();
        m_username = new TextBox();
        m_password = new TextBox();
        m_securityType = new ComboBox();
        m_useNotSecure = new RadioButton();
        m_useBluetooth = new RadioButton();
        m_deviceId = new TextBox();
        m_cancel = new Button();
        m_OK = new Button();
        m_labelServer = new Label();
        m_serverUsername = new Label();
        m_serverPassword = new Label();
        m_serverType = new Label();
        m_labelBluetooth = new Label();
        tableLayoutPanel1 = new TableLayoutPanel();
        m_showCharacters = new CheckBox();
        tableLayoutPanel1.SuspendLayout();
        SuspendLayout();
        // 
        // m_serverAddress
        // 
        resources.ApplyResources(m_serverAddress, "m_serverAddress");
        tableLayoutPanel1.SetColumnSpan(m_serverAddress, 2);
        m_serverAddress.Name = "m_serverAddress";
        m_serverAddress.TextChanged += ValidateFields;
        // 
        // m_username
        // 
        resources.ApplyResources(m_username, "m_username");
        tableLayoutPanel1.SetColumnSpan(m_username, 2);
        m_username.Name = "m_username";
        m_username.TextChanged += ValidateFields;
        // 
        // m_password
        // 
        resources.ApplyResources(m_password, "m_password");
        m_password.Name = "m_password";
        m_password.TextChanged += ValidateFields;
        // 
        // m_securityType
        // 
        resources.ApplyResources(m_securityType, "m_securityType");
        tableLayoutPanel1.SetColumnSpan(m_securityType, 2);
        m_securityType.DropDownStyle = ComboBoxStyle.DropDownList;
        m_securityType.FormattingEnabled = true;
        m_securityType.Name = "m_securityType";
        m_securityType.SelectedIndexChanged += ValidateFields;
        // 
        // m_useNotSecure
        // 
        resources.ApplyResources(m_useNotSecure, "m_useNotSecure");
        m_useNotSecure.Checked = true;
        m_useNotSecure.Name = "m_useNotSecure";
        m_useNotSecure.TabStop = true;
        m_useNotSecure.UseVisualStyleBackColor = true;
        m_useNotSecure.CheckedChanged += ValidateFields;
        // 
        // m_useBluetooth
        // 
        resources.ApplyResources(m_useBluetooth, "m_useBluetooth");
        tableLayoutPanel1.SetColumnSpan(m_useBluetooth, 2);
        m_useBluetooth.Name = "m_useBluetooth";
        m_useBluetooth.UseVisualStyleBackColor = true;
        m_useBluetooth.CheckedChanged += ValidateFields;
        // 
        // m_deviceId
        // 
        resources.ApplyResources(m_deviceId, "m_deviceId");
        tableLayoutPanel1.SetColumnSpan(m_deviceId, 2);
        m_deviceId.Name = "m_deviceId";
        m_deviceId.TextChanged += ValidateFields;
        // 
        // m_cancel
        // 
        resources.ApplyResources(m_cancel, "m_cancel");
        m_cancel.DialogResult = DialogResult.Cancel;
        m_cancel.Name = "m_cancel";
        m_cancel.UseVisualStyleBackColor = true;
        // 
        // m_OK
        // 
        resources.ApplyResources(m_OK, "m_OK");
        m_OK.DialogResult = DialogResult.OK;
        m_OK.Name = "m_OK";
        m_OK.UseVisualStyleBackColor = true;
        // 
        // m_labelServer
        // 
        resources.ApplyResources(m_labelServer, "m_labelServer");
        m_labelServer.Name = "m_labelServer";
        // 
        // m_serverUsername
        // 
        resources.ApplyResources(m_serverUsername, "m_serverUsername");
        m_serverUsername.Name = "m_serverUsername";
        // 
        // m_serverPassword
        // 
        resources.ApplyResources(m_serverPassword, "m_serverPassword");
        m_serverPassword.Name = "m_serverPassword";
        // 
        // m_serverType
        // 
        resources.ApplyResources(m_serverType, "m_serverType");
        m_serverType.Name = "m_serverType";
        // 
        // m_labelBluetooth
        // 
        resources.ApplyResources(m_labelBluetooth, "m_labelBluetooth");
        m_labelBluetooth.Name = "m_labelBluetooth";
        m_labelBluetooth.Click += ValidateFields;
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
        tableLayoutPanel1.Controls.Add(m_labelServer, 0, 0);
        tableLayoutPanel1.Controls.Add(m_deviceId, 1, 5);
        tableLayoutPanel1.Controls.Add(m_labelBluetooth, 0, 5);
        tableLayoutPanel1.Controls.Add(m_serverUsername, 0, 1);
        tableLayoutPanel1.Controls.Add(m_serverAddress, 1, 0);
        tableLayoutPanel1.Controls.Add(m_serverPassword, 0, 2);
        tableLayoutPanel1.Controls.Add(m_password, 1, 2);
        tableLayoutPanel1.Controls.Add(m_useBluetooth, 0, 4);
        tableLayoutPanel1.Controls.Add(m_securityType, 1, 3);
        tableLayoutPanel1.Controls.Add(m_serverType, 0, 3);
        tableLayoutPanel1.Controls.Add(m_useNotSecure, 1, 4);
        tableLayoutPanel1.Controls.Add(m_cancel, 3, 1);
        tableLayoutPanel1.Controls.Add(m_username, 1, 1);
        tableLayoutPanel1.Controls.Add(m_OK, 3, 0);
        tableLayoutPanel1.Controls.Add(m_showCharacters, 2, 2);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        // 
        // m_showCharacters
        // 
        resources.ApplyResources(m_showCharacters, "m_showCharacters");
        m_showCharacters.Name = "m_showCharacters";
        m_showCharacters.UseVisualStyleBackColor = true;
        m_showCharacters.CheckedChanged += ValidateFields;
        // 
        // NetworkSettingsForm
        // 
        AcceptButton = m_OK;
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = m_cancel;
        Controls.Add(tableLayoutPanel1);
        SetProfileName("Connect");
        Load += ConnectActivated;
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion
}
