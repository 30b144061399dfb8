/*
 * Builds a form in code with OK and Cancel buttons docked at its bottom; subclasses pass a title
 * and size, then call SetContent, often with a FieldTable of caption and field pairs, to fill the
 * space above.
 */
using System.Drawing;
using System.Windows.Forms;
using RALBEREN.CodeData.Resource;

/// <summary>
/// A dialog built in code: its content above an OK and a Cancel button.
/// </summary>
public class SimpleDialog : Form
{
    protected readonly Button OkButton = new Button { Text = Resources.Ok, DialogResult = DialogResult.OK, AutoSize = true };
    protected readonly Button CancelDialogButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };

    protected SimpleDialog(string title, Size size)
    {
        Text = title;
        ClientSize = size;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = false;
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
        // In a right-to-left flow the first control added sits rightmost, so Cancel lands to the
        // right of OK.
        buttons.Controls.Add(CancelDialogButton);
        buttons.Controls.Add(OkButton);
        Controls.Add(buttons);
        AcceptButton = OkButton;
        CancelButton = CancelDialogButton;
    }

    /// <summary>Fills the dialog above its buttons with the content.</summary>
    protected void SetContent(Control content)
    {
        content.Dock = DockStyle.Fill;
        Controls.Add(content);
        // Bringing it to the front makes docking lay it out last, so Fill takes only the space
        // left above the button panel.
        content.BringToFront();
    }

    /// <summary>A two-column table of captions and their fields.</summary>
    protected static TableLayoutPanel FieldTable(params Control[] captionsAndFields)
    {
        var table = new TableLayoutPanel { ColumnCount = 2, Padding = new Padding(8) };
        table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
        // The table fills row by row across its two columns, so the arguments must alternate
        // caption, field.
        foreach (Control control in captionsAndFields)
        {
            control.Dock = DockStyle.Fill;
            table.Controls.Add(control);
        }
        return table;
    }
}
