/*
 * Builds the main window and runs its menu commands. Each case command goes through Run, so a
 * failure is logged and shown to the user instead of leaving the click handler. Each retrieval
 * ends in EnterCases, which opens CaseEntryForm on the files it got. Settings are read through a
 * new AppSettings each time. Dialogs are shown modally through Open or using blocks, so each one
 * is disposed when it closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using log4net;
using RALBEREN.CodeData.Resource;
using RALBEREN.CodeData.SolveRelRetriever;
using RALBEREN.CodeData.Transfer;
using RALBEREN.CodeData.Utils;

/// <summary>
/// The Retriever's main window: the 12-lead screen, and a menu that reaches the settings screens
/// and the case retrieval and entry.
/// </summary>
public sealed class ApplicationForm : Form
{
    /// <summary>Put before the caption of a column that must be filled.</summary>
    public const string Mandatory = "* ";

    private static readonly ILog Log = LogManager.GetLogger(typeof(ApplicationForm));

    public ApplicationForm()
    {
        Text = Resources.ApplicationTitle;
        ClientSize = new Size(960, 600);
        var settingsMenu = new ToolStripMenuItem(Resources.MenuSettings);
        settingsMenu.DropDownItems.Add(Resources.MenuGeneralSettings, null, (sender, e) => Open(new SettingsForm()));
        settingsMenu.DropDownItems.Add(Resources.MenuDefibSettings, null, (sender, e) => Open(new DefibSettingsForm()));
        settingsMenu.DropDownItems.Add(Resources.MenuNetworkSettings, null, (sender, e) => EditNetworkSettings());
        var casesMenu = new ToolStripMenuItem(Resources.MenuCases);
        casesMenu.DropDownItems.Add(Resources.MenuRetrieveBluetooth, null, (sender, e) => Run(RetrieveOverBluetooth));
        casesMenu.DropDownItems.Add(Resources.MenuRetrieveXSeries, null, (sender, e) => Run(RetrieveFromXSeries));
        casesMenu.DropDownItems.Add(Resources.MenuEnterCaseData, null, (sender, e) => Run(ChooseCases));
        var menu = new MenuStrip();
        menu.Items.AddRange(new ToolStripItem[] { casesMenu, settingsMenu });
        // The fill control is added before the menu because WinForms docks the last-added control
        // first. The menu then takes the top edge, and the 12-lead screen fills the rest instead
        // of lying under the menu.
        Controls.Add(new Control12LeadSubmission { Dock = DockStyle.Fill });
        Controls.Add(menu);
        MainMenuStrip = menu;
    }

    private void Open(Form form)
    {
        // A form shown with ShowDialog is not disposed when it closes, so the using disposes it
        // after the dialog returns.
        using (form)
            form.ShowDialog(this);
    }

    /// <summary>The network settings: the form shows what is kept, and OK keeps what it holds.</summary>
    private void EditNetworkSettings()
    {
        var settings = new AppSettings();
        using (var form = new NetworkSettingsForm())
        {
            form.SetProfileName(settings.ProfileName);
            form.SetNetworkName(settings.NetworkName);
            form.SetPassword(settings.NetworkPassword);
            form.SetSecurityType(settings.SecurityType);
            form.SetOpenSelected(settings.OpenSelected);
            form.SetKeySelected(settings.KeySelected);
            form.SetPassphrase(settings.Passphrase);
            // Anything but OK returns before the copy-back, so Cancel leaves every stored network
            // value as it was.
            if (form.ShowDialog(this) != DialogResult.OK)
                return;
            settings.ProfileName = form.GetProfileName();
            settings.NetworkName = form.GetNetworkName();
            settings.NetworkPassword = form.GetPassword();
            settings.SecurityType = form.GetSecurityType();
            settings.OpenSelected = form.IsOpenSelected();
            settings.KeySelected = form.IsKeySelected();
            settings.Passphrase = form.GetPassphrase();
        }
    }

    private void Run(Action action)
    {
        try
        {
            // Catches every exception from the command; the log gets the full text with its stack
            // trace, while the user sees only the message.
            action();
        }
        catch (Exception ex)
        {
            Log.Error(ex.ToString());
            MessageBox.Show(this, ex.Message, Application.ProductName);
        }
    }

    /// <summary>One case from a device over Bluetooth, into the retriever folder, then its entry.</summary>
    private void RetrieveOverBluetooth()
    {
        var session = new BluetoothTransferSession(Log);
        session.AddMessageListener(message => Log.Info(message));
        string received = session.ReadFile();
        // A null from ReadFile means nothing was received and no entry form opens. Otherwise the
        // path that SafeMove returns, inside the retriever folder, is what goes to case entry.
        if (received != null)
            EnterCases(new List<string> { SafeFileOperations.SafeMove(received, Path.GetFileName(received), new AppSettings().DirectoryRetriever()) });
    }

    /// <summary>The chosen cases of an X Series, into the retriever folder, then their entry.</summary>
    private void RetrieveFromXSeries()
    {
        var settings = new AppSettings();
        string address = settings.XSeriesStaticIP;
        // With UseXSeriesStaticIP off, the stored static address is ignored and the user picks a
        // device. Cancelling, or closing with none picked, ends the command.
        if (!settings.UseXSeriesStaticIP)
        {
            using (var dialog = new DeviceSelectionDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK || dialog.SelectedAddress == null)
                    return;
                address = dialog.SelectedAddress.AddressAsString;
            }
        }
        IWebServiceClient client = WebServiceClient.Create(WebServiceType.XSeries);
        client.BaseURL = Uri.UriSchemeHttp + Uri.SchemeDelimiter + address;
        List<WebServiceCatalogItem> chosen;
        using (var form = new WebServiceSelectionForm())
        {
            form.SetCatalogItems(client.ReadCatalog());
            if (form.ShowDialog(this) != DialogResult.OK)
                return;
            chosen = form.GetSelectedItems();
        }
        var files = new List<string>();
        foreach (WebServiceCatalogItem item in chosen)
        {
            string download = SafeFileOperations.GetTempFileName();
            // Guid.Parse throws on an id that is not a GUID. Run then reports the error, files
            // moved before it stay in the folder, and no entry form opens.
            client.Read(download, Guid.Parse(item.Id), true);
            // Path.GetFileName keeps only the last part of the device's file name, or of the id
            // when the item has no file name.
            files.Add(SafeFileOperations.SafeMove(download, Path.GetFileName(item.FileName ?? item.Id), settings.DirectoryRetriever()));
        }
        EnterCases(files);
    }

    /// <summary>Case entry on files the user picks in the retriever folder.</summary>
    private void ChooseCases()
    {
        // CreateDirectory makes the folder when it is missing and returns it, so the dialog starts
        // in an existing folder.
        using (var dialog = new OpenFileDialog { Multiselect = true, InitialDirectory = Directory.CreateDirectory(new AppSettings().DirectoryRetriever()).FullName })
        {
            if (dialog.ShowDialog(this) == DialogResult.OK)
                EnterCases(dialog.FileNames.ToList());
        }
    }

    private void EnterCases(List<string> files)
    {
        // Both retrievals can arrive here with no files, and an empty list opens no form.
        if (files.Count > 0)
            Open(new CaseEntryForm(files));
    }
}
