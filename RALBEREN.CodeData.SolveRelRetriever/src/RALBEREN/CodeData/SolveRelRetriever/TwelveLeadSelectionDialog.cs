/*
 * Shows a read-only grid of 12-lead reports, one row for each, and selects every row when the
 * dialog appears, so that by default all of them are chosen.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RALBEREN.CodeData.Resource;

namespace RALBEREN.CodeData.SolveRelRetriever
{
    /// <summary>Lets the user pick which of a device's 12-lead reports to download.</summary>
    public sealed class TwelveLeadSelectionDialog : SimpleDialog
    {
        private readonly DataGridView grid = new DataGridView
        {
            ReadOnly = true,
            AllowUserToAddRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        };

        public TwelveLeadSelectionDialog() : base(Resources.Get12LeadCatalog, new Size(520, 300))
        {
            SetContent(grid);
            Shown += (sender, e) => grid.SelectAll();
        }

        public BindingList<TwelveLeadFile> TwelveLeads
        {
            // Gives null until a list has been set.
            get { return (BindingList<TwelveLeadFile>)grid.DataSource; }
            set { grid.DataSource = value; }
        }

        public List<TwelveLeadFile> SelectedTwelveLeads
        {
            // SelectedRows follows the order in which rows were selected, so the rows are sorted
            // by index to give the grid's order.
            get { return grid.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).Select(r => (TwelveLeadFile)r.DataBoundItem).ToList(); }
        }
    }
}
