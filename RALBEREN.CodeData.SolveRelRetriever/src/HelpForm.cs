/*
 * Shows the connection-settings help text from the resources in a read-only, vertically scrolling
 * text box inside a dialog.
 */
using System.Drawing;
using System.Windows.Forms;
using RALBEREN.CodeData.Resource;

/// <summary>Explains the defibrillator connection settings (DefibSettingsForm).</summary>
public sealed class HelpForm : SimpleDialog
{
    public HelpForm() : base("Help", new Size(420, 300))
    {
        SetContent(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Text = Resources.ConnectionSettingsHelp });
        // The help text is only read, so the dialog has no cancel button.
        CancelDialogButton.Visible = false;
    }
}
