namespace RALBEREN.CodeData.SolveRelRetriever
{
    public sealed partial class Control12LeadSubmission
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Control12LeadSubmission));
            this.m_mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_leftTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_statusTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_progressBar = new System.Windows.Forms.ProgressBar();
            this.m_lblStatusCaption = new System.Windows.Forms.Label();
            this.m_lblStatus = new System.Windows.Forms.Label();
            this.m_headerTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_btnPatientInfo = new System.Windows.Forms.Button();
            this.m_btnDistributionList = new System.Windows.Forms.Button();
            this.m_btnLoadPatientInfo = new System.Windows.Forms.Button();
            this.m_destinationTextBox = new System.Windows.Forms.TextBox();
            this.m_patientPanel = new System.Windows.Forms.Panel();
            this.m_patientTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_lblPatientNameCaption = new System.Windows.Forms.Label();
            this.m_lblPatientIdCaption = new System.Windows.Forms.Label();
            this.m_lblPatientName = new System.Windows.Forms.Label();
            this.m_lblPatientId = new System.Windows.Forms.Label();
            this.m_twelveLeadGridView = new FileGrid();
            this.m_colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colDevice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colReceivedTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_buttonTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_chkRelayOnOff = new System.Windows.Forms.CheckBox();
            this.m_btnSelectAll = new System.Windows.Forms.Button();
            this.m_cmbDefibList = new System.Windows.Forms.ComboBox();
            this.m_btnSubmit = new System.Windows.Forms.Button();
            this.m_btnClear = new System.Windows.Forms.Button();
            this.m_btnSubmitCancel = new System.Windows.Forms.Button();
            this.m_btnSubmitBluetooth = new System.Windows.Forms.Button();
            this.m_mainTableLayoutPanel.SuspendLayout();
            this.m_leftTableLayoutPanel.SuspendLayout();
            this.m_statusTableLayoutPanel.SuspendLayout();
            this.m_headerTableLayoutPanel.SuspendLayout();
            this.m_patientPanel.SuspendLayout();
            this.m_patientTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_twelveLeadGridView)).BeginInit();
            this.m_buttonTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainTableLayoutPanel
            // 
            resources.ApplyResources(this.m_mainTableLayoutPanel, StringLookup.Get(-2115045370));
            this.m_mainTableLayoutPanel.Controls.Add(this.m_leftTableLayoutPanel, 0, 0);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_buttonTableLayoutPanel, 1, 0);
            this.m_mainTableLayoutPanel.Name = StringLookup.Get(-2115045370);
            // 
            // m_leftTableLayoutPanel
            // 
            resources.ApplyResources(this.m_leftTableLayoutPanel, StringLookup.Get(-2115045314));
            this.m_leftTableLayoutPanel.Controls.Add(this.m_statusTableLayoutPanel, 0, 2);
            this.m_leftTableLayoutPanel.Controls.Add(this.m_headerTableLayoutPanel, 0, 0);
            this.m_leftTableLayoutPanel.Controls.Add(this.m_twelveLeadGridView, 0, 1);
            this.m_leftTableLayoutPanel.Name = StringLookup.Get(-2115045314);
            // 
            // m_statusTableLayoutPanel
            // 
            resources.ApplyResources(this.m_statusTableLayoutPanel, StringLookup.Get(-2115044394));
            this.m_statusTableLayoutPanel.Controls.Add(this.m_progressBar, 0, 1);
            this.m_statusTableLayoutPanel.Controls.Add(this.m_lblStatusCaption, 0, 0);
            this.m_statusTableLayoutPanel.Controls.Add(this.m_lblStatus, 1, 0);
            this.m_statusTableLayoutPanel.Name = StringLookup.Get(-2115044394);
            this.m_statusTableLayoutPanel.SetColumnSpan(this.m_progressBar, 2);
            // 
            // m_progressBar
            // 
            resources.ApplyResources(this.m_progressBar, StringLookup.Get(-2115044402));
            this.m_progressBar.Name = StringLookup.Get(-2115044402);
            // 
            // m_lblStatusCaption
            // 
            resources.ApplyResources(this.m_lblStatusCaption, StringLookup.Get(-2115044383));
            this.m_lblStatusCaption.Name = StringLookup.Get(-2115044383);
            // 
            // m_lblStatus
            // 
            resources.ApplyResources(this.m_lblStatus, StringLookup.Get(-2115044460));
            this.m_lblStatus.Name = StringLookup.Get(-2115044460);
            // 
            // m_headerTableLayoutPanel
            // 
            resources.ApplyResources(this.m_headerTableLayoutPanel, StringLookup.Get(-2115044465));
            this.m_headerTableLayoutPanel.Controls.Add(this.m_btnPatientInfo, 0, 0);
            this.m_headerTableLayoutPanel.Controls.Add(this.m_btnDistributionList, 0, 1);
            this.m_headerTableLayoutPanel.Controls.Add(this.m_btnLoadPatientInfo, 2, 0);
            this.m_headerTableLayoutPanel.Controls.Add(this.m_destinationTextBox, 1, 1);
            this.m_headerTableLayoutPanel.Controls.Add(this.m_patientPanel, 1, 0);
            this.m_headerTableLayoutPanel.Name = StringLookup.Get(-2115044465);
            // 
            // m_btnPatientInfo
            // 
            resources.ApplyResources(this.m_btnPatientInfo, StringLookup.Get(-2115044441));
            this.m_btnPatientInfo.Name = StringLookup.Get(-2115044441);
            this.m_btnPatientInfo.UseVisualStyleBackColor = true;
            this.m_btnPatientInfo.Click += new System.EventHandler(this.PatientInfo_Click);
            // 
            // m_btnDistributionList
            // 
            resources.ApplyResources(this.m_btnDistributionList, StringLookup.Get(-2115044541));
            this.m_btnDistributionList.Name = StringLookup.Get(-2115044541);
            this.m_btnDistributionList.UseVisualStyleBackColor = true;
            this.m_btnDistributionList.Click += new System.EventHandler(this.DistributionList_Click);
            // 
            // m_btnLoadPatientInfo
            // 
            resources.ApplyResources(this.m_btnLoadPatientInfo, StringLookup.Get(-2115044481));
            this.m_btnLoadPatientInfo.Name = StringLookup.Get(-2115044481);
            this.m_btnLoadPatientInfo.UseVisualStyleBackColor = true;
            this.m_btnLoadPatientInfo.Click += new System.EventHandler(this.LoadPatientInfo_Click);
            // 
            // m_destinationTextBox
            // 
            resources.ApplyResources(this.m_destinationTextBox, StringLookup.Get(-2115044588));
            this.m_destinationTextBox.Name = StringLookup.Get(-2115044588);
            this.m_destinationTextBox.ReadOnly = true;
            this.m_destinationTextBox.TabStop = false;
            // 
            // m_patientPanel
            // 
            this.m_patientPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_patientPanel.Controls.Add(this.m_patientTableLayoutPanel);
            resources.ApplyResources(this.m_patientPanel, StringLookup.Get(-2115044558));
            this.m_patientPanel.Name = StringLookup.Get(-2115044558);
            // 
            // m_patientTableLayoutPanel
            // 
            resources.ApplyResources(this.m_patientTableLayoutPanel, StringLookup.Get(-2115044545));
            this.m_patientTableLayoutPanel.Controls.Add(this.m_lblPatientNameCaption, 0, 0);
            this.m_patientTableLayoutPanel.Controls.Add(this.m_lblPatientIdCaption, 0, 1);
            this.m_patientTableLayoutPanel.Controls.Add(this.m_lblPatientName, 1, 0);
            this.m_patientTableLayoutPanel.Controls.Add(this.m_lblPatientId, 1, 1);
            this.m_patientTableLayoutPanel.Name = StringLookup.Get(-2115044545);
            // 
            // m_lblPatientNameCaption
            // 
            resources.ApplyResources(this.m_lblPatientNameCaption, StringLookup.Get(-2115044649));
            this.m_lblPatientNameCaption.Name = StringLookup.Get(-2115044649);
            // 
            // m_lblPatientIdCaption
            // 
            resources.ApplyResources(this.m_lblPatientIdCaption, StringLookup.Get(-2115044657));
            this.m_lblPatientIdCaption.Name = StringLookup.Get(-2115044657);
            // 
            // m_lblPatientName
            // 
            resources.ApplyResources(this.m_lblPatientName, StringLookup.Get(-2115044639));
            this.m_lblPatientName.Name = StringLookup.Get(-2115044639);
            // 
            // m_lblPatientId
            // 
            resources.ApplyResources(this.m_lblPatientId, StringLookup.Get(-2115044707));
            this.m_lblPatientId.Name = StringLookup.Get(-2115044707);
            // 
            // m_twelveLeadGridView
            // 
            this.m_twelveLeadGridView.AllowUserToAddRows = false;
            this.m_twelveLeadGridView.AllowUserToDeleteRows = false;
            this.m_twelveLeadGridView.AllowUserToResizeRows = false;
            this.m_twelveLeadGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.m_twelveLeadGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_twelveLeadGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.m_twelveLeadGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_twelveLeadGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_colStatus,
            this.m_colDevice,
            this.m_colReceivedTime,
            this.m_colFileName});
            this.m_twelveLeadGridView.GridColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.m_twelveLeadGridView, StringLookup.Get(-2115044677));
            this.m_twelveLeadGridView.Name = StringLookup.Get(-2115044677);
            this.m_twelveLeadGridView.ReadOnly = true;
            this.m_twelveLeadGridView.RowHeadersVisible = false;
            this.m_twelveLeadGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToFirstHeader;
            this.m_twelveLeadGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_twelveLeadGridView.TabStop = false;
            // 
            // m_colStatus
            // 
            this.m_colStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.m_colStatus.DataPropertyName = StringLookup.Get(-2115044778);
            resources.ApplyResources(this.m_colStatus, StringLookup.Get(-2115044790));
            this.m_colStatus.Name = StringLookup.Get(-2115044790);
            this.m_colStatus.ReadOnly = true;
            // 
            // m_colDevice
            // 
            this.m_colDevice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.m_colDevice.DataPropertyName = StringLookup.Get(-2115044743);
            resources.ApplyResources(this.m_colDevice, StringLookup.Get(-2115044760));
            this.m_colDevice.Name = StringLookup.Get(-2115044760);
            this.m_colDevice.ReadOnly = true;
            // 
            // m_colReceivedTime
            // 
            this.m_colReceivedTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.m_colReceivedTime.DataPropertyName = StringLookup.Get(-2115044841);
            resources.ApplyResources(this.m_colReceivedTime, StringLookup.Get(-2115044858));
            this.m_colReceivedTime.Name = StringLookup.Get(-2115044858);
            this.m_colReceivedTime.ReadOnly = true;
            // 
            // m_colFileName
            // 
            this.m_colFileName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_colFileName.DataPropertyName = StringLookup.Get(-2115044809);
            resources.ApplyResources(this.m_colFileName, StringLookup.Get(-2115044828));
            this.m_colFileName.Name = StringLookup.Get(-2115044828);
            this.m_colFileName.ReadOnly = true;
            this.m_colFileName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // m_buttonTableLayoutPanel
            // 
            resources.ApplyResources(this.m_buttonTableLayoutPanel, StringLookup.Get(-2115043877));
            this.m_buttonTableLayoutPanel.Controls.Add(this.m_chkRelayOnOff, 0, 2);
            this.m_buttonTableLayoutPanel.Controls.Add(this.m_btnSelectAll, 0, 3);
            this.m_buttonTableLayoutPanel.Controls.Add(this.m_cmbDefibList, 0, 0);
            this.m_buttonTableLayoutPanel.Controls.Add(this.m_btnSubmit, 0, 4);
            this.m_buttonTableLayoutPanel.Controls.Add(this.m_btnClear, 0, 5);
            this.m_buttonTableLayoutPanel.Controls.Add(this.m_btnSubmitCancel, 0, 6);
            this.m_buttonTableLayoutPanel.Controls.Add(this.m_btnSubmitBluetooth, 0, 1);
            this.m_buttonTableLayoutPanel.Name = StringLookup.Get(-2115043877);
            // 
            // m_chkRelayOnOff
            // 
            resources.ApplyResources(this.m_chkRelayOnOff, StringLookup.Get(-2115043853));
            this.m_chkRelayOnOff.Name = StringLookup.Get(-2115043853);
            this.m_chkRelayOnOff.UseVisualStyleBackColor = true;
            this.m_chkRelayOnOff.CheckedChanged += new System.EventHandler(this.m_chkRelayOnOff_CheckedChanged);
            // 
            // m_btnSelectAll
            // 
            resources.ApplyResources(this.m_btnSelectAll, StringLookup.Get(-2115043864));
            this.m_btnSelectAll.Name = StringLookup.Get(-2115043864);
            this.m_btnSelectAll.UseVisualStyleBackColor = true;
            this.m_btnSelectAll.Click += new System.EventHandler(this.m_btnSelectAll_Click);
            // 
            // m_cmbDefibList
            // 
            this.m_cmbDefibList.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbDefibList, StringLookup.Get(-2115043965));
            this.m_cmbDefibList.Name = StringLookup.Get(-2115043965);
            this.m_cmbDefibList.SelectedIndexChanged += new System.EventHandler(this.RefreshStatus);
            // 
            // m_btnSubmit
            // 
            resources.ApplyResources(this.m_btnSubmit, StringLookup.Get(-2115043912));
            this.m_btnSubmit.Name = StringLookup.Get(-2115043912);
            this.m_btnSubmit.UseVisualStyleBackColor = true;
            this.m_btnSubmit.Click += new System.EventHandler(this.m_btnSubmit_Click);
            // 
            // m_btnClear
            // 
            resources.ApplyResources(this.m_btnClear, StringLookup.Get(-2115044010));
            this.m_btnClear.Name = StringLookup.Get(-2115044010);
            this.m_btnClear.UseVisualStyleBackColor = true;
            this.m_btnClear.Click += new System.EventHandler(this.m_btnClear_Click);
            // 
            // m_btnSubmitCancel
            // 
            resources.ApplyResources(this.m_btnSubmitCancel, StringLookup.Get(-2115043982));
            this.m_btnSubmitCancel.Name = StringLookup.Get(-2115043982);
            this.m_btnSubmitCancel.UseVisualStyleBackColor = true;
            this.m_btnSubmitCancel.Click += new System.EventHandler(this.SubmitCancel_Click);
            // 
            // m_btnSubmitBluetooth
            // 
            resources.ApplyResources(this.m_btnSubmitBluetooth, StringLookup.Get(-2115043994));
            this.m_btnSubmitBluetooth.Name = StringLookup.Get(-2115043994);
            this.m_btnSubmitBluetooth.UseVisualStyleBackColor = true;
            this.m_btnSubmitBluetooth.Click += new System.EventHandler(this.m_btnConnectDefib_Click);
            // 
            // Control12LeadSubmission
            // 
            resources.ApplyResources(this, StringLookup.Get(-2115044068));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_mainTableLayoutPanel);
            this.Name = StringLookup.Get(-2115044088);
            this.Load += new System.EventHandler(this.TwelveLeadSubmission_Load);
            this.m_mainTableLayoutPanel.ResumeLayout(false);
            this.m_leftTableLayoutPanel.ResumeLayout(false);
            this.m_statusTableLayoutPanel.ResumeLayout(false);
            this.m_statusTableLayoutPanel.PerformLayout();
            this.m_headerTableLayoutPanel.ResumeLayout(false);
            this.m_headerTableLayoutPanel.PerformLayout();
            this.m_patientPanel.ResumeLayout(false);
            this.m_patientTableLayoutPanel.ResumeLayout(false);
            this.m_patientTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_twelveLeadGridView)).EndInit();
            this.m_buttonTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel m_mainTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel m_leftTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel m_headerTableLayoutPanel;
        private System.Windows.Forms.Button m_btnPatientInfo;
        private System.Windows.Forms.Button m_btnDistributionList;
        private System.Windows.Forms.Button m_btnLoadPatientInfo;
        private System.Windows.Forms.TextBox m_destinationTextBox;
        private System.Windows.Forms.TableLayoutPanel m_buttonTableLayoutPanel;
        private System.Windows.Forms.Button m_btnSubmitBluetooth;
        private System.Windows.Forms.Button m_btnSubmit;
        private System.Windows.Forms.CheckBox m_chkRelayOnOff;
        private System.Windows.Forms.TableLayoutPanel m_statusTableLayoutPanel;
        private System.Windows.Forms.ProgressBar m_progressBar;
        private System.Windows.Forms.Button m_btnSelectAll;
        private System.Windows.Forms.ComboBox m_cmbDefibList;
        private System.Windows.Forms.Label m_lblStatus;
        private System.Windows.Forms.Label m_lblStatusCaption;
        private FileGrid m_twelveLeadGridView;
        private System.Windows.Forms.Button m_btnClear;
        private System.Windows.Forms.Button m_btnSubmitCancel;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colDevice;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colReceivedTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colFileName;
        private System.Windows.Forms.Panel m_patientPanel;
        private System.Windows.Forms.TableLayoutPanel m_patientTableLayoutPanel;
        private System.Windows.Forms.Label m_lblPatientNameCaption;
        private System.Windows.Forms.Label m_lblPatientIdCaption;
        private System.Windows.Forms.Label m_lblPatientName;
        private System.Windows.Forms.Label m_lblPatientId;
    }
}
