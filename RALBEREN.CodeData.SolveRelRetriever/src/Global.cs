using System.Windows.Forms;

/// <summary>A status message, for the message listeners of ErrorNotifier.</summary>
public delegate void MessageHandler(string message);

/// <summary>A session has ended, cancelled or on an error; the argument is the notifier that raised it.</summary>
public delegate void CompletedHandler(object sender);

/// <summary>A new file has arrived at filePath.</summary>
public delegate void FileHandler(string filePath);

/// <summary>A download has ended.</summary>
public delegate void CompletionHandler();

/// <summary>How the Retriever runs (SettingsForm's mode list).</summary>
public enum OperatingMode
{
    Standard,
    Advanced,
}

/// <summary>The grid of retrieved cases.</summary>
public class FileGrid : DataGridView
{
}

/// <summary>An item with its second view, for example a catalog item and its 12-lead form.</summary>
public sealed class CatalogItemPair<A, B>
{
    public CatalogItemPair(A first, B second)
    {
        First = first;
        Second = second;
    }

    public A First { get; private set; }
    public B Second { get; private set; }
}
