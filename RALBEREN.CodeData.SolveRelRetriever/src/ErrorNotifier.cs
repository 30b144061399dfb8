/*
 * Base class for objects that report status. It keeps three delegate lists, for messages,
 * completion and progress, with add/remove methods and protected raise methods that subclasses
 * call. ShowError ties them together: it logs, sends the message, raises completion, then shows a
 * blocking message box. Log is static, so each constructor call replaces the logger for every
 * instance.
 */
using System;
using log4net;
using System.Windows.Forms;
using RALBEREN.CodeData.Resource;
using RALBEREN.CodeData.Transfer;

public class ErrorNotifier
{
	protected static ILog Log;
	/// <summary>
	/// Created per instance; subclasses read device values such as the bit rate from it.
	/// </summary>
	protected AppSettings Settings;
	private MessageHandler messageHandler;
	private CompletedHandler completedHandler;
	private ProgressHandler progressHandler;
	public ErrorNotifier(ILog log)
	{
		Log = log;
		this.Settings = new AppSettings();
	}
	/// <summary>
	/// Combines against a snapshot and stores only if the field still equals it; otherwise it
	/// retries with the newer value, so concurrent adds are not lost.
	/// </summary>
	public void AddMessageListener(MessageHandler handler)
	{
		MessageHandler current = this.messageHandler;
		MessageHandler previous;
		do
		{
			previous = current;
			MessageHandler value = (MessageHandler)System.Delegate.Combine(previous, handler);
			current = System.Threading.Interlocked.CompareExchange<MessageHandler>(ref this.messageHandler, value, previous);
		}
		while (current != previous);
	}
	/// <summary>
	/// Same retry loop; removing a handler that is absent leaves the list unchanged, and removing
	/// the last one sets the field to null.
	/// </summary>
	public void RemoveMessageListener(MessageHandler handler)
	{
		MessageHandler current = this.messageHandler;
		MessageHandler previous;
		do
		{
			previous = current;
			MessageHandler value = (MessageHandler)System.Delegate.Remove(previous, handler);
			current = System.Threading.Interlocked.CompareExchange<MessageHandler>(ref this.messageHandler, value, previous);
		}
		while (current != previous);
	}
	/// <summary>
	/// Same compare-and-swap loop as AddMessageListener, for completion listeners.
	/// </summary>
	public void AddCompletedListener(CompletedHandler handler)
	{
		CompletedHandler current = this.completedHandler;
		CompletedHandler previous;
		do
		{
			previous = current;
			CompletedHandler value = (CompletedHandler)System.Delegate.Combine(previous, handler);
			current = System.Threading.Interlocked.CompareExchange<CompletedHandler>(ref this.completedHandler, value, previous);
		}
		while (current != previous);
	}
	public void RemoveCompletedListener(CompletedHandler handler)
	{
		CompletedHandler current = this.completedHandler;
		CompletedHandler previous;
		do
		{
			previous = current;
			CompletedHandler value = (CompletedHandler)System.Delegate.Remove(previous, handler);
			current = System.Threading.Interlocked.CompareExchange<CompletedHandler>(ref this.completedHandler, value, previous);
		}
		while (current != previous);
	}
	/// <summary>
	/// Same compare-and-swap loop, for progress listeners.
	/// </summary>
	public void AddProgressListener(ProgressHandler handler)
	{
		ProgressHandler current = this.progressHandler;
		ProgressHandler previous;
		do
		{
			previous = current;
			ProgressHandler value = (ProgressHandler)System.Delegate.Combine(previous, handler);
			current = System.Threading.Interlocked.CompareExchange<ProgressHandler>(ref this.progressHandler, value, previous);
		}
		while (current != previous);
	}
	public void RemoveProgressListener(ProgressHandler handler)
	{
		ProgressHandler current = this.progressHandler;
		ProgressHandler previous;
		do
		{
			previous = current;
			ProgressHandler value = (ProgressHandler)System.Delegate.Remove(previous, handler);
			current = System.Threading.Interlocked.CompareExchange<ProgressHandler>(ref this.progressHandler, value, previous);
		}
		while (current != previous);
	}
	protected virtual void OnCompleted()
	{
		// Reads the field once, so a remove on another thread cannot leave it null at the call.
		this.completedHandler?.Invoke(this);
	}
	protected virtual void OnMessage(string message)
	{
		// With no listeners nothing happens.
		this.messageHandler?.Invoke(message);
	}
	protected virtual void OnProgress(int progress)
	{
		this.progressHandler?.Invoke(progress);
	}
	/// <summary>
	/// Logs at error level first, then calls ShowError with no exception so the message is not
	/// logged a second time.
	/// </summary>
	protected void LogError(string message)
	{
		Log.Error(message);
		ShowError(message, null);
	}
	protected void ShowError(string message, Exception ex)
	{
		if (ex != null)
		{
			Log.Error(message, ex);
		}
		OnMessage(message);
		OnCompleted();
		// Shown last, after listeners are notified; it blocks until dismissed and uses the product
		// name as title.
		MessageBox.Show(message, Application.ProductName);
	}
}
