// Stand-in for the NGUI plug-in's widgets, panel, grid, toggle and popup list. Nothing is drawn:
// each component's state is what it shows.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
}

[System.Serializable]
public class UISpriteData
{
	public string name;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UIPanel : MonoBehaviour
{
	/// <summary>
	/// Here the panel's alpha is a plain field and leaves the alpha of the widgets below it
	/// unchanged, whereas NGUI multiplies a panel's alpha into its widgets' final alpha.
	/// </summary>
	public float alpha = 1f;
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;

	// Lays the children out on the first frame it is enabled, then switches itself off.
	void Update()
	{
		Reposition();
		enabled = false;
	}

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			int col = maxPerLine > 0 ? i % maxPerLine : i;
			int row = maxPerLine > 0 ? i / maxPerLine : 0;
			t.localPosition = new Vector3(col * cellWidth, -row * cellHeight, t.localPosition.z);
			i++;
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			UIPopupList previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	public void Clear()
	{
		items.Clear();
	}
}
