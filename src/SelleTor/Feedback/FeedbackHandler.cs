/*
 * Opens an email to the configured address with the default subject and body through EmailManager.
 * It is reached through a singleton that Awake sets to the instance being woken.
 */
using UnityEngine;
using Reign;

namespace SelleTor.Feedback
{
	public class FeedbackHandler : MonoBehaviour
	{
		public string DefaultSubject = "Feedback - Crossy Ball";
		public string DefaultBody = string.Empty;
		public string DeveloperEmail = "feedback@developer.example";
		
		//Private Members
		private static FeedbackHandler _instance;
		
		//Referencias Externas
		public static FeedbackHandler Instance
		{
			get
			{
				// Falls back to a scene search when accessed before any Awake has run, and stays
				// null if none exists.
				if(_instance == null)
				{
					_instance = FindObjectOfType<FeedbackHandler>();
				}
				return _instance;
			}
		}
		
		protected virtual void Awake()
		{
			_instance = this;
		}
		
		protected virtual void Start()
		{

		}
		
		protected virtual void OnDisable()
		{

		}

		public void FeedbackButton()
		{
			EmailManager.Send(DeveloperEmail, DefaultSubject, DefaultBody);
		}
	}
}
