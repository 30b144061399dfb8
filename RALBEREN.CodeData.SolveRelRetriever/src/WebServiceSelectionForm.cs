/*
 * Shows a multi-select list of WebServiceCatalogItem objects supplied by the caller and returns
 * the chosen ones. The caller sets the items with SetCatalogItems before showing the form, and
 * Load fills the list box from them and sets the Select button state. Select is enabled only while
 * at least one item is selected. SelectItems presets the selection, and after OK, GetSelectedItems
 * returns the selected items in list order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RALBEREN.CodeData.Parser;
using RALBEREN.CodeData.Transfer;
using log4net;
using log4net.Repository.Hierarchy;
using RALBEREN.CodeData.Utils;

public sealed class WebServiceSelectionForm : Form
{
    private List<WebServiceCatalogItem> _webServiceCatalogItems;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.ListBox lbCatalogIdsListBox;
    private System.Windows.Forms.Label lblCatalogIds;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnSelect;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;

    public WebServiceSelectionForm()
    {
        InitializeComponent();
    }

    public List<WebServiceCatalogItem> GetCatalogItems()
    {
        return _webServiceCatalogItems;
    }

    public void SetCatalogItems(List<WebServiceCatalogItem> webServiceCatalogItems)
    {
        _webServiceCatalogItems = webServiceCatalogItems;
    }

    public List<WebServiceCatalogItem> GetSelectedItems()
    {
        return lbCatalogIdsListBox.SelectedItems.Cast<WebServiceCatalogItem>().ToList();
    }

    /// <summary>
    /// Each row is set explicitly to selected or not, so rows absent from value are deselected.
    /// Matching uses List.Contains, so it depends on how WebServiceCatalogItem defines equality.
    /// Rows exist only after Load has run, so a call made earlier selects nothing.
    /// </summary>
    public void SelectItems(List<WebServiceCatalogItem> value)
    {
        //Multiselect must clear because of selection from ctrl+a testing
        for (int i = 0; i < lbCatalogIdsListBox.Items.Count; i++)
        {
            lbCatalogIdsListBox.SetSelected(i, value.Contains(lbCatalogIdsListBox.Items[i]));
        }
    }

    private void CatalogIdSelect_Load(object sender, EventArgs e)
    {
        RefreshCatalogIds();
        RefreshSelectBtn();
    }

    private void RefreshCatalogIds()
    {
        lbCatalogIdsListBox.SuspendLayout();
        // Only SelectedItem, the first selected item, is kept across the refresh; it is reselected
        // if the new items still contain it, and other selections are dropped.
        var oldSelection = lbCatalogIdsListBox.SelectedItem;

        lbCatalogIdsListBox.Items.Clear();
        // With null or no items the list box is left empty, so Select stays disabled.
        if (GetCatalogItems() != null && GetCatalogItems().Any())
        {
            lbCatalogIdsListBox.Items.AddRange(GetCatalogItems().Cast<object>().ToArray());

            if (oldSelection != null && GetCatalogItems().Contains(oldSelection))
            {
                lbCatalogIdsListBox.SelectedItem = oldSelection;
            }
        }
        lbCatalogIdsListBox.ResumeLayout();
    }

    private void RefreshSelectBtn()
    {
        btnSelect.Enabled = lbCatalogIdsListBox.SelectedItems.Count > 0;
    }

    private void lbCatalogIdsListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        RefreshSelectBtn();
    }

    private void lbCatalogIdsListBox_DoubleClick(object sender, EventArgs e)
    {
        // A double-click accepts the dialog the same way the Select button does.
        btnSelect_Click(this, null);
    }

    private void btnSelect_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
        Close();
    }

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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebServiceSelectionForm));
        this.lbCatalogIdsListBox = new System.Windows.Forms.ListBox();
        this.lblCatalogIds = new System.Windows.Forms.Label();
        this.btnCancel = new System.Windows.Forms.Button();
        this.btnSelect = new System.Windows.Forms.Button();
        this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        this.tableLayoutPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // lbCatalogIdsListBox
        // 
        resources.ApplyResources(this.lbCatalogIdsListBox, "lbCatalogIdsListBox");
        this.lbCatalogIdsListBox.FormattingEnabled = true;
        this.lbCatalogIdsListBox.Name = "lbCatalogIdsListBox";
        this.lbCatalogIdsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
        this.lbCatalogIdsListBox.SelectedIndexChanged += new System.EventHandler(this.lbCatalogIdsListBox_SelectedIndexChanged);
        this.lbCatalogIdsListBox.DoubleClick += new System.EventHandler(this.lbCatalogIdsListBox_DoubleClick);
        // 
        // lblCatalogIds
        // 
        resources.ApplyResources(this.lblCatalogIds, "lblCatalogIds");
        this.lblCatalogIds.Name = "lblCatalogIds";
        // 
        // btnCancel
        // 
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        resources.ApplyResources(this.btnCancel, "btnCancel");
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.UseVisualStyleBackColor = true;
        // 
        // btnSelect
        // 
        this.btnSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
        resources.ApplyResources(this.btnSelect, "btnSelect");
        this.btnSelect.Name = "btnSelect";
        this.btnSelect.UseVisualStyleBackColor = true;
        this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
        // 
        // tableLayoutPanel
        // 
        resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
        this.tableLayoutPanel.Controls.Add(this.lblCatalogIds, 0, 0);
        this.tableLayoutPanel.Controls.Add(this.lbCatalogIdsListBox, 0, 1);
        this.tableLayoutPanel.Controls.Add(this.btnSelect, 1, 0);
        this.tableLayoutPanel.Controls.Add(this.btnCancel, 1, 1);
        this.tableLayoutPanel.Name = "tableLayoutPanel";
        // 
        // WebServiceSelectionForm
        // 
        this.AcceptButton = this.btnSelect;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btnCancel;
        this.Controls.Add(this.tableLayoutPanel);
        this.Name = "WebServiceSelectionForm";
        this.Load += new System.EventHandler(this.CatalogIdSelect_Load);
        this.tableLayoutPanel.ResumeLayout(false);
        this.tableLayoutPanel.PerformLayout();
        this.ResumeLayout(false);
    }
    #endregion
}
