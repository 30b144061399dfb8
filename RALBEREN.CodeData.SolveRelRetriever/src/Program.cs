/*
 * Starts the Windows Forms app: configures log4net, then runs ApplicationForm until that window
 * closes.
 */
using System;
using System.Windows.Forms;
using log4net.Config;

internal static class Program
{
    [STAThread]
    private static void Main()
    {
        BasicConfigurator.Configure();
        Application.EnableVisualStyles();
        // Must run before any window is created, or it throws.
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new ApplicationForm());
    }
}
