/*
 * Forwards log messages to Unity's console, and any instance destroys its own GameObject on Awake.
 */
using SelleTor.Ads;
using UnityEngine;

namespace SelleTor.Debugging
{
	public class FGFDebugger : MonoBehaviour
	{
		public static TextMesh DebugText;

		private void Awake()
		{
			Destroy(gameObject);
		}

		public static void Log(string message)
		{
			Debug.Log(message);
		}
	}
}
