using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

/// <summary>Edits a list held as one string, its entries separated by ';' (the e-mail recipients), one entry a line.</summary>
public sealed class ListEditorDialog : SimpleDialog
{
    private const char Separator = ';';

    private readonly TextBox entries = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };

    public ListEditorDialog(string list) : base("Recipients", new Size(360, 260))
    {
        entries.Lines = (list ?? string.Empty).Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Trim()).ToArray();
        SetContent(entries);
        AcceptButton = null;
    }

    public string GetList()
    {
        return string.Join(Separator.ToString(), entries.Lines.Select(l => l.Trim()).Where(l => l.Length > 0));
    }
}
