// Stand-in for Reign's EmailManager: no mail composer on this desktop; it prints the mail it would
// open and keeps it for the host.
using UnityEngine;

namespace Reign
{
	public static class EmailManager
	{
		public class Mail
		{
			public string To, Subject, Body;
		}

		public static Mail LastMail;

		static EmailManager()
		{
			Engine.Resetting += () => LastMail = null;
		}

		public static void Send(string to, string subject, string body)
		{
			LastMail = new Mail { To = to, Subject = subject, Body = body };
			Debug.Log("Reign: mail to " + to + ", subject \"" + subject + "\"");
		}
	}
}
