// Stand-in for Reign's MessageBoxManager (the device's native popup): prints the popup and keeps it
// open until the host answers it with Answer.
using UnityEngine;

namespace Reign
{
	public enum MessageBoxTypes
	{
		Ok,
		OkCancel
	}

	public enum MessageBoxResult
	{
		Ok,
		Cancel
	}

	public delegate void MessageBoxCallback(MessageBoxResult result);

	public class MessageBoxOptions
	{
		public string OkButtonName, CancelButtonText;
	}

	public static class MessageBoxManager
	{
		private static MessageBoxCallback _callback;

		public static bool IsOpen { get; private set; }

		static MessageBoxManager()
		{
			Engine.Resetting += () =>
			{
				IsOpen = false;
				_callback = null;
			};
		}

		public static void Show(string title, string message, MessageBoxTypes type, MessageBoxOptions options, MessageBoxCallback callback)
		{
			IsOpen = true;
			_callback = callback;
			string buttons = "[" + options.OkButtonName + "]" + (type == MessageBoxTypes.OkCancel ? " [" + options.CancelButtonText + "]" : "");
			Debug.Log("Reign: popup \"" + title + "\": " + message + " " + buttons);
		}

		// Stand-in only: the user presses a button of the open popup.
		public static bool Answer(MessageBoxResult result)
		{
			if (!IsOpen)
			{
				return false;
			}
			var callback = _callback;
			IsOpen = false;
			_callback = null;
			Debug.Log("Reign: popup answered " + result);
			if (callback != null)
			{
				callback(result);
			}
			return true;
		}
	}
}
