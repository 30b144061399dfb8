/*
 * Lets the user choose one distribution list fetched through the TwelveLeadSubmissionClient passed
 * to the constructor. When the form is shown, and again whenever btnDevSelection is clicked,
 * GetAndShowDistributionLists asks the client for the names, stores them in _distributionLists and
 * binds them to the list box. Select closes with OK, and the caller then reads the chosen name
 * through GetSelectedDistributionList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RALBEREN.CodeData.TwelveLeadClient;
using log4net;
using RALBEREN.CodeData.Transfer;
using RALBEREN.CodeData.Utils;
using RALBEREN.CodeData.Resource;

public sealed class DistributionListForm : Form
{
    private static readonly ILog Ilog = LogManager.GetLogger(typeof(DistributionListForm));

    private readonly TwelveLeadSubmissionClient _client;
    private List<string> _distributionLists;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnSelect;
    private System.Windows.Forms.Button btnDevSelection;
    private System.Windows.Forms.ListBox lstDistributions;

    public DistributionListForm(TwelveLeadSubmissionClient client)
    {
        InitializeComponent();
        _client = client;
    }

    public List<string> GetDistributionLists()
    {
        return _distributionLists;
    }

    public void SetDistributionLists(List<string> distributionLists)
    {
        _distributionLists = distributionLists;
    }

    /// <summary>
    /// Requires a selected item: SelectedItem is null when nothing is selected, and calling
    /// ToString on it would throw. Call it only after the dialog returns OK.
    /// </summary>
    public string GetSelectedDistributionList()
    {
        return lstDistributions.SelectedItem.ToString();
    }

    private void btnSelect_Click(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            Ilog.Error(ex.ToString());
            MessageBox.Show(ex.Message, Application.ProductName);
            Close();
        }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            Ilog.Error(ex.ToString());
            MessageBox.Show(ex.Message, Application.ProductName);
            Close();
        }
    }

    private void DistributionListSelect_Load(object sender, EventArgs e)
    {
        try
        {
            // Select starts disabled and is enabled once the bound list has a selected item.
            btnSelect.Enabled = false;
        }
        catch (Exception ex)
        {
            Ilog.Error(ex.ToString());
            MessageBox.Show(ex.Message, Application.ProductName);
            Close();
        }
    }

    private void lstDistributions_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            btnSelect.Enabled = (lstDistributions.SelectedIndex > -1);
        }
        catch (Exception ex)
        {
            Ilog.Error(ex.ToString());
            MessageBox.Show(ex.Message, Application.ProductName);
            Close();
        }
    }

    private void GetAndShowDistributionLists()
    {
        try
        {
            // All three buttons are disabled while the client is called. The finally block
            // re-enables btnDevSelection and Cancel whether or not the call throws, while Select
            // is set from the selection.
            Cursor = Cursors.WaitCursor;

            btnDevSelection.Enabled = false;
            btnSelect.Enabled = false;
            btnCancel.Enabled = false;

            SetDistributionLists(_client.GetDistributionLists());
            // A null or empty result only shows a message; the list is still bound, so the box
            // shows no items.
            if (GetDistributionLists() == null || !GetDistributionLists().Any())
            {
                MessageBox.Show(Resources.NoDistributionLists);
            }
            lstDistributions.DataSource = _distributionLists;

            // Binding a non-empty list normally selects its first item, which enables Select here.
            // For an empty list SelectedIndex is -1 and Select stays disabled.
            btnSelect.Enabled = (lstDistributions.SelectedIndex > -1);
        }
        catch (Exception ex)
        {
            Ilog.Error(ex.ToString());
            MessageBox.Show(ex.Message, Application.ProductName);
            // Any failure, including one from the client, is logged and shown, and the dialog is
            // closed.
            Close();
        }
        finally
        {
            this.Cursor = Cursors.Default;
            btnDevSelection.Enabled = true;
            btnCancel.Enabled = true;
        }
    }

    #region Event Handling
    private void btnDevSelection_Click(object sender, EventArgs e)
    {
        GetAndShowDistributionLists();
    }

    private void DistributionListSelect_Shown(object sender, EventArgs e)
    {
        // Processes pending messages, such as painting the newly shown form, before the blocking
        // fetch starts.
        Application.DoEvents();
        GetAndShowDistributionLists();
    }
    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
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
    /// Required method for Designer support - do not modify the contents
    /// of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DistributionListForm));
        this.btnCancel = new System.Windows.Forms.Button();
        this.btnSelect = new System.Windows.Forms.Button();
        this.btnDevSelection = new System.Windows.Forms.Button();
        this.lstDistributions = new System.Windows.Forms.ListBox();
        this.SuspendLayout();
        // 
        // btnCancel
        // 
        resources.ApplyResources(this.btnCancel, "btnCancel");
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
        // 
        // btnSelect
        // 
        resources.ApplyResources(this.btnSelect, "btnSelect");
        this.btnSelect.AllowDrop = true;
        this.btnSelect.Name = "btnSelect";
        this.btnSelect.UseVisualStyleBackColor = true;
        this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
        // 
        // btnDevSelection
        // 
        resources.ApplyResources(this.btnDevSelection, "btnDevSelection");
        this.btnDevSelection.Name = "btnDevSelection";
        this.btnDevSelection.UseVisualStyleBackColor = true;
        this.btnDevSelection.Click += new System.EventHandler(this.btnDevSelection_Click);
        // 
        // lstDistributions
        // 
        resources.ApplyResources(this.lstDistributions, "lstDistributions");
        this.lstDistributions.FormattingEnabled = true;
        this.lstDistributions.Name = "lstDistributions";
        this.lstDistributions.SelectedIndexChanged += new System.EventHandler(this.lstDistributions_SelectedIndexChanged);
        // 
        // DistributionListForm
        // 
        this.AcceptButton = this.btnSelect;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btnCancel;
        this.Controls.Add(this.lstDistributions);
        this.Controls.Add(this.btnDevSelection);
        this.Controls.Add(this.btnSelect);
        this.Controls.Add(this.btnCancel);
        this.Name = "DistributionListForm";
        this.Load += new System.EventHandler(this.DistributionListSelect_Load);
        this.Shown += new System.EventHandler(this.DistributionListSelect_Shown);
        this.ResumeLayout(false);
    }
    #endregion
}
