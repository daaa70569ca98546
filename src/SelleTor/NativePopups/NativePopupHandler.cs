/*
 * Shows a native message box through Reign's MessageBoxManager and turns the player's answer into
 * C# events, which other components subscribe to before calling ShowPopup. Only Ok and Cancel
 * results raise an event.
 */
using UnityEngine;
using Reign;

namespace SelleTor.NativePopups
{
	public class NativePopupHandler : MonoBehaviour
	{
		public delegate void OnPositiveAnswer (); 
		public event OnPositiveAnswer onPositiveAnswer; 

		public delegate void OnNegativeAnswer (); 
		public event OnNegativeAnswer onNegativeAnswer; 

		#region Singleton
		private static NativePopupHandler _instance;
		public static NativePopupHandler Instance
		{
			get
			{
				// Falls back to a scene search when read before any Awake has run.
				if(_instance == null)			
					_instance = GameObject.FindObjectOfType<NativePopupHandler>();
		
				return _instance;
			}
		}					
		#endregion

		void Awake()
		{
			_instance = this;
		}


		public void ShowPopup (string title, string text, string confirmLabel = "Ok", string cancelLabel = "")
		{
			var options = new MessageBoxOptions();
		
			options.OkButtonName = confirmLabel;
			options.CancelButtonText = cancelLabel;

			// An empty or null cancel label gives a box with only the Ok button.
			if(string.IsNullOrEmpty(cancelLabel))
				MessageBoxManager.Show (title, text, MessageBoxTypes.Ok, options, this.PopupCallback);
			else
				MessageBoxManager.Show (title, text, MessageBoxTypes.OkCancel, options, this.PopupCallback);
		}
		
		void PopupCallback (MessageBoxResult result )
		{
			
			if (result == MessageBoxResult.Ok)
			{
				if(onPositiveAnswer != null)
					onPositiveAnswer();
			}
			else if(result == MessageBoxResult.Cancel)
			{
				if(onNegativeAnswer != null)
					onNegativeAnswer();
			}

		}
	}
}
