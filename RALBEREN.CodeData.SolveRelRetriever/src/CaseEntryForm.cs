/*
 * Shows a grid editor for a list of case files, lets the user fill in or discard the run number,
 * patient names and case ID, and then saves those edits back into each file. OnLoad reads every
 * file through Defib, Patient and Incident into one CaseEdit row per file and binds that array to
 * the grid, so grid edits write straight into the rows. While the form is open, each file is also
 * held open with no sharing, so other programs cannot change it. On update, ValidateFields checks
 * the rows against AppSettings. The file locks are then released, discarded files are moved into a
 * Discarded folder, and the remaining files are loaded, edited and saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using log4net;
using RALBEREN.CodeData.Resource;
using RALBEREN.CodeData.Utils;
using RALBEREN.CodeData.SDK;

public sealed class CaseEntryForm : Form
{
    private readonly Container _container = null;

    private DataGrid m_dataGrid;
    private Button m_cmdUpdate;
    private Button m_cmdCancel;
    private Label m_mandatoryTag;
    private TableLayoutPanel tableLayoutPanel;

    /// <summary>
    /// Only the list constructor sets this and m_files, so OnLoad needs the form to have been built
    /// with that constructor.
    /// </summary>
    private readonly AppSettings m_configuration;
    /// <summary>
    /// The caller's list is held by reference, so files discarded on update are removed from the
    /// caller's list too.
    /// </summary>
    private readonly List<string> m_files;
    /// <summary>
    /// Row i always describes m_files[i]; that index match is what lets cmdUpdate_Click write each
    /// row back to its file.
    /// </summary>
    private CaseEdit[] m_cases;
    /// <summary>
    /// Records exceptions from the update; m_appLogger, the shared named logger, records each
    /// discarded file.
    /// </summary>
    private readonly ILog m_logger;
    private readonly ILog m_appLogger;

    // for opening files to prevent them from being modified
    private List<FileStream> m_openFiles;

    public CaseEntryForm()
    {
        InitializeComponent();

        m_logger = LogManager.GetLogger(typeof (CaseEntryForm));
        m_appLogger = LogManager.GetLogger("SolveRelRetriever");
    }

    public CaseEntryForm(List<string> files) : this()
    {
        m_files = files;
        m_configuration = new AppSettings();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (_container != null))
        {
            _container.Dispose();
        }
        // The case files stay locked while the form is open, however it closes.
        if (disposing && m_openFiles != null)
        {
            m_openFiles.ForEach(CloseFileReadOnly);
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
        var componentResourceManager = new ComponentResourceManager(typeof(CaseEntryForm));
        m_dataGrid = new DataGrid();
        m_cmdUpdate = new Button();
        m_cmdCancel = new Button();
        m_mandatoryTag = new Label();
        tableLayoutPanel = new TableLayoutPanel();
        ((ISupportInitialize)(m_dataGrid)).BeginInit();
        tableLayoutPanel.SuspendLayout();
        SuspendLayout();
        // 
        // m_dataGrid
        // 
        componentResourceManager.ApplyResources(m_dataGrid, "m_dataGrid");
        tableLayoutPanel.SetColumnSpan(m_dataGrid, 2);
        m_dataGrid.AllowSorting = false;
        m_dataGrid.BorderStyle = BorderStyle.FixedSingle;
        m_dataGrid.CaptionVisible = false;
        m_dataGrid.DataMember = "";
        m_dataGrid.FlatMode = true;
        m_dataGrid.HeaderForeColor = SystemColors.ControlText;
        m_dataGrid.Name = "m_dataGrid";
        m_dataGrid.PreferredRowHeight = 20;
        m_dataGrid.RowHeadersVisible = false;
        m_dataGrid.KeyPress += new KeyPressEventHandler(m_dataGrid_KeyPress);
        m_dataGrid.KeyUp += new KeyEventHandler(m_dataGrid_KeyUp);
        // 
        // m_cmdUpdate
        // 
        componentResourceManager.ApplyResources(m_cmdUpdate, "m_cmdUpdate");
        m_cmdUpdate.Name = "m_cmdUpdate";
        m_cmdUpdate.Click += new EventHandler(cmdUpdate_Click);
        // 
        // m_cmdCancel
        // 
        componentResourceManager.ApplyResources(m_cmdCancel, "m_cmdCancel");
        m_cmdCancel.DialogResult = DialogResult.Cancel;
        m_cmdCancel.Name = "m_cmdCancel";
        m_cmdCancel.Click += new EventHandler(cmdCancel_Click);
        // 
        // m_mandatoryTag
        // 
        componentResourceManager.ApplyResources(m_mandatoryTag, "m_mandatoryTag");
        m_mandatoryTag.Name = "m_mandatoryTag";
        tableLayoutPanel.SetRowSpan(m_mandatoryTag, 2);
        // 
        // tableLayoutPanel
        // 
        componentResourceManager.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
        tableLayoutPanel.Controls.Add(m_mandatoryTag, 0, 0);
        tableLayoutPanel.Controls.Add(m_dataGrid, 0, 2);
        tableLayoutPanel.Controls.Add(m_cmdCancel, 1, 1);
        tableLayoutPanel.Controls.Add(m_cmdUpdate, 1, 0);
        tableLayoutPanel.Name = "tableLayoutPanel";
        // 
        // CaseEntryForm
        // 
        componentResourceManager.ApplyResources(this, "$this");
        CancelButton = m_cmdCancel;
        Controls.Add(tableLayoutPanel);
        Name = "Retriever";
        ((ISupportInitialize)(m_dataGrid)).EndInit();
        tableLayoutPanel.ResumeLayout(false);
        tableLayoutPanel.PerformLayout();
        ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// One grid row; the DataGridTableStyle columns bind to these properties by their MappingName
    /// strings.
    /// </summary>
    private class CaseEdit
    {
        public string Date { get; set; }

        public string Time { get; set; }

        public string Run { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string CaseId { get; set; }

        public bool Discard { get; set; }
    }

    protected override void OnLoad(EventArgs e)
    {
        // create a table of case edit fields based
        // on the list of files that we've been passed in
        IDefib defib = new Defib();
        IPatient patient = new Patient();
        IIncident incident = new Incident();
        // The same three reader objects are reused for every file, and each Load replaces what the
        // previous file put there.
        m_cases = new CaseEdit[m_files.Count()];

        m_openFiles = new List<FileStream>();
        for (int i = 0; i < m_files.Count(); ++i)
        {
            defib.Load(m_files[i]);
            patient.Load(m_files[i]);
            incident.Load(m_files[i]);

            m_cases[i] = new CaseEdit
                             {
                                 Date = defib.Date,
                                 Time = defib.Time,
                                 Run = incident.RunNumber,
                                 FirstName = patient.FirstName,
                                 LastName = patient.LastName,
                                 CaseId = patient.Identifier
                             };

            // open the file so other applications can't modify, this will be 
            // retrieved
            m_openFiles.Add(OpenFileReadOnly(m_files[i]));
        }

        // set the data grid equal to the dataset that we've loaded
        m_dataGrid.SetDataBinding(m_cases, "");

        // create the grid columns
        ConfigureView();

        // start the cursor in the location that's not date/time
        var firstEditableColumn = (m_configuration.DiscardCaseValue()) ? 3 : 2;
        // The column index depends on the column order in ConfigureView: with the discard column,
        // Run is at index 3 (Discard, Date, Time, Run), and without it, Run is at index 2.
        m_dataGrid.CurrentCell = new DataGridCell(0, firstEditableColumn);

        base.OnLoad(e);
    }

    /// <summary>
    /// Sets up the data grid based on our configuration (which fields require input)
    /// </summary>
    private void ConfigureView()
    {
        // For a bound array, the DataGrid matches a table style by the array's type name, so
        // "CaseEdit[]" must match what m_cases is bound as.
        var table = new DataGridTableStyle
                        {
                            MappingName = "CaseEdit[]",
                            RowHeadersVisible = false,
                            ReadOnly = false
                        };

        // add a discard column
        if (m_configuration.DiscardCaseValue())
        {
            // This column comes first when it is enabled, which shifts every later column index by
            // one.
            table.GridColumnStyles.Add(
                new DataGridBoolColumn
                    {
                        MappingName = "Discard",
                        HeaderText = Resources.Discard,
                        Alignment = HorizontalAlignment.Left,
                        AllowNull = false
                    });
        }

        //date - always available, but read only
        table.GridColumnStyles.Add(
            new DataGridTextBoxColumn
                {
                    MappingName = "Date",
                    HeaderText = Resources.Date,
                    ReadOnly = true,
                    Alignment = HorizontalAlignment.Left
                });

        //time - always available, but read only
        table.GridColumnStyles.Add(
            new DataGridTextBoxColumn
                {
                    MappingName = "Time",
                    HeaderText = Resources.Time,
                    ReadOnly = true,
                    Alignment = HorizontalAlignment.Left
                });

        //run
        table.GridColumnStyles.Add(
            new DataGridTextBoxColumn
                {
                    MappingName = "Run",
                    HeaderText = (m_configuration.RunRequired() ? ApplicationForm.Mandatory : String.Empty)
                                    + m_configuration.RunTitle(),
                    Alignment = HorizontalAlignment.Left
                });

        //first name
        table.GridColumnStyles.Add(
            new DataGridTextBoxColumn
                {
                    MappingName = "FirstName",
                    HeaderText = (m_configuration.FirstNameRequired() ? ApplicationForm.Mandatory : String.Empty)
                                    + m_configuration.FirstNameTitle(),
                    Alignment = HorizontalAlignment.Left
                });

        //last name
        table.GridColumnStyles.Add(
            new DataGridTextBoxColumn
                {
                    MappingName = "LastName",
                    HeaderText = (m_configuration.LastNameRequired() ? ApplicationForm.Mandatory : String.Empty)
                                    + m_configuration.LastNameTitle(),
                    Alignment = HorizontalAlignment.Left
                });

        //case id
        table.GridColumnStyles.Add(
            new DataGridTextBoxColumn
                {
                    MappingName = "CaseId",
                    HeaderText = (m_configuration.CaseIdRequired() ? ApplicationForm.Mandatory : String.Empty)
                                    + m_configuration.CaseIdTitle(),
                    Alignment = HorizontalAlignment.Left
                });

        // add to the grids
        m_dataGrid.TableStyles.Clear();
        // Any existing style is cleared first, so the grid only ever has one table style;
        // m_dataGrid_KeyPress reads its column count from TableStyles[0].
        m_dataGrid.TableStyles.Add(table);
    }

    private void cmdUpdate_Click(object source, EventArgs e)
    {
        try
        {
            string message = String.Empty;
            // If validation fails, the form stays open and the files stay locked, so the user can
            // correct the rows and press update again.
            if (!ValidateFields(ref message))
            {
                // display failure message
                MessageBox.Show(message, Application.ProductName);
                return;
            }

            // The Discarded folder sits inside the retriever directory and is created on first
            // use.
            var discardedDirectory =
                Path.Combine(m_configuration.DirectoryRetriever(),
                             RALBEREN.CodeData.Resource.Resources.Discarded);

            var directoryInfo = new DirectoryInfo(discardedDirectory);
            if (!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }

            // close the files in our pointer array so that the SafeFile routines
            // can move them to discard
            m_openFiles.ForEach(CloseFileReadOnly);

            // Discarded paths are collected here and removed from m_files only after the loop, so
            // m_files[i] still matches m_cases[i] for the whole loop.
            var updatedFiles = new List<string>();

            // perform the update to case for each file in our list
            for (int i = 0; i < m_files.Count(); ++i)
            {
                if (m_cases[i].Discard)
                {
                    // move file to discard folder
                    m_appLogger.Info(String.Format(RALBEREN.CodeData.Resource.Resources.Discarding, m_files[i]));
                    SafeFileOperations.SafeMove(m_files[i], "", discardedDirectory);
                    updatedFiles.Add(m_files[i]);
                }
                else
                {
                    // Incident and Patient each load and save the same file separately, and the
                    // patient save comes second, onto the file as the incident save left it.
                    var incident = new Incident();
                    ((IIncident)incident).Load(m_files[i]);
                    ((IIncident)incident).RunNumber = m_cases[i].Run;
                    ((IIncident)incident).Save(m_files[i]);

                    var patient = new Patient();
                    ((IPatient)patient).Load(m_files[i]);
                    ((IPatient)patient).FirstName = m_cases[i].FirstName;
                    ((IPatient)patient).LastName = m_cases[i].LastName;
                    ((IPatient)patient).Identifier = m_cases[i].CaseId;
                    ((IPatient)patient).Save(m_files[i]);
                }
            }

            // remove updated files from the list
            updatedFiles.ForEach(RemoveFileFromList);

            // DialogResult is only set to OK on this path; the catch below closes the form without
            // setting it.
            DialogResult = DialogResult.OK;
            MessageBox.Show(RALBEREN.CodeData.Resource.Resources.DataEntrySuccessful, Application.ProductName);
            Close();
        }
        catch (Exception ex)
        {
            // An exception here can come before or after the file locks were released; the form
            // closes either way, and Dispose closes any streams still open.
            m_logger.Error(ex.ToString());
            MessageBox.Show(ex.Message, Application.ProductName);
            Close();
        }
    }

    /// <summary>
    /// Validate that all required fields are populated
    /// </summary>
    private bool ValidateFields(ref string message)
    {
        // The message is passed in as a non-null string and replaced on return: it is empty on
        // success, and otherwise it is the formatted list of errors.
        if (message == null)
        {
            throw new ArgumentNullException("message");
        }

        var result = true;

        //turn the input fields into variables for later editing
        var runRequired = m_configuration.RunRequired();
        var firstNameRequired = m_configuration.FirstNameRequired();
        var lastNameRequired = m_configuration.LastNameRequired();
        var caseIdRequired = m_configuration.CaseIdRequired();
        var caseIdChecksumRequired = m_configuration.CaseIdChecksumRequired();

        const string seperator = ", ";

        var errors = String.Empty;
        // Discarded rows are skipped entirely, so a row with empty required fields still passes
        // once it is marked for discard.
        for (var i = 0; i < m_cases.Count(); i++)
        {
            if (!m_cases[i].Discard)
            {
                var errorMessage = String.Empty;

                // Each failing field adds its configured title to the row's errorMessage, with ",
                // " between titles, for example "Run, Last Name".
                if (runRequired && m_cases[i].Run.Length < 1)
                {
                    if (errorMessage.Length > 0)
                    {
                        errorMessage += seperator;
                    }
                    errorMessage += m_configuration.RunTitle();

                    // scroll to the error entry so that users can see what 
                    // they're missing
                    m_dataGrid.Select(i);
                    result = false;
                }


                if (firstNameRequired && m_cases[i].FirstName.Length < 1)
                {
                    if (errorMessage.Length > 0)
                    {
                        errorMessage += seperator;
                    }
                    errorMessage += m_configuration.FirstNameTitle();

                    // scroll to the error entry so that users can see what 
                    // they're missing
                    m_dataGrid.Select(i);
                    result = false;
                }

                if (lastNameRequired && m_cases[i].LastName.Length < 1)
                {
                    if (errorMessage.Length > 0)
                    {
                        errorMessage += seperator;
                    }
                    errorMessage += m_configuration.LastNameTitle();

                    // scroll to the error entry so that users can see what 
                    // they're missing
                    m_dataGrid.Select(i);
                    result = false;
                }

                // When checksum checking is on, an empty case ID also fails, because
                // ValidatePatientId rejects anything shorter than 8 characters, even when the ID
                // itself is not required.
                if ((caseIdChecksumRequired && !ValidatePatientId(m_cases[i].CaseId))
                    || (caseIdRequired && m_cases[i].CaseId.Length < 1))
                {
                    if (errorMessage.Length > 0)
                    {
                        errorMessage += seperator;
                    }
                    errorMessage += m_configuration.CaseIdTitle();

                    // scroll to the error entry so that users can see what 
                    // they're missing
                    m_dataGrid.Select(i);
                    result = false;
                }

                if (errorMessage.Length > 0)
                {
                    // Rows are numbered from 1 in the message, one line per failing row.
                    var error = String.Format(RALBEREN.CodeData.Resource.Resources.RetrieverDataEntryErrorLine,
                                              i + 1, errorMessage);
                    errors = errors + error + "\n";
                }
            }
        }

        message = result
                      ? String.Empty
                      : String.Format(RALBEREN.CodeData.Resource.Resources.RequiredFieldsNotCompleted, errors);

        return result;
    }

    /// <summary>
    /// Verify the mod 9 check digit of the patient ID
    /// </summary>
    private static bool ValidatePatientId(string id)
    {
        // The ID needs at least 8 characters: characters 2 to 6 form a five-digit number, and
        // character 7 is the check digit.
        if (id.Length < 8) return false;

        int check;
        int number;
        if (!int.TryParse(id.Substring(7, 1), out check)) return false;
        if (!int.TryParse(id.Substring(2, 5), out number)) return false;

        // For the number 12345, 12345 % 9 = 6, so the check digit must be 9 - 6 = 3; a remainder
        // of 0 needs 9, so a check digit of 0 never passes.
        return (check == (9 - (number % 9)));
    }

    private void cmdCancel_Click(object source, EventArgs e)
    {
        // The streams are closed before the form closes; Dispose will close them again.
        m_openFiles.ForEach(CloseFileReadOnly);

        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void m_dataGrid_KeyPress(object source, KeyPressEventArgs e)
    {
        // this is a hack to get the datagrid to navigate a line at a time on the 
        // enter key

        if (e.KeyChar != '\r') return;

        // DataGridCell is a struct, so this is a copy, and the change only takes effect when it is
        // assigned back to CurrentCell below.
        var cell = m_dataGrid.CurrentCell;
        var columns = m_dataGrid.TableStyles[0].GridColumnStyles.Count;

        // With the discard column there are 7 columns, indexes 0 to 6. Enter on column 6 wraps to
        // column 3 of the next row, and on any other column it moves one column right.
        if (cell.ColumnNumber < (columns - 1))
        {
            cell.ColumnNumber = cell.ColumnNumber + 1;
        }
        else
        {
            // Wrapping goes to the first editable column, as OnLoad starts the cursor there.
            cell.ColumnNumber = (m_configuration.DiscardCaseValue()) ? 3 : 2;
            cell.RowNumber = m_dataGrid.CurrentRowIndex + 1;
        }

        m_dataGrid.CurrentCell = cell;
    }

    private void m_dataGrid_KeyUp(object source, KeyEventArgs e)
    {
    }

    /// <summary>
    /// FileShare.None keeps any other open of the file failing until this stream is closed, so it
    /// must be closed before the file is moved or saved.
    /// </summary>
    private static FileStream OpenFileReadOnly(string path)
    {
        return File.Open(path,
                         FileMode.Open,
                         FileAccess.Read,
                         FileShare.None);
    }

    private static void CloseFileReadOnly(FileStream input)
    {
        input.Close();
    }

    private void RemoveFileFromList(string path)
    {
        m_files.Remove(path);
    }
}
