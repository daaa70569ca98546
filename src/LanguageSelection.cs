using UnityEngine;

/// <summary>
/// Simple example script of how a UIPopupList can be used to select the display language.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Awake ()
	{
		mList = GetComponent<UIPopupList>();
		// The list is filled in Awake, so it holds the languages before any Start runs.
		Refresh();
	}
	
	void Start ()
	{
		// The handler is added after Refresh sets the value, so that first assignment does not
		// reach it.
		EventDelegate.Add(mList.onChange, delegate()
		{
			Localization.language = UIPopupList.current.value;
		});
	}
	
	public void Refresh ()
	{	
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.Clear();
			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);
			mList.value = Localization.language;
		}	
	}
}
