// Stand-in for the NGUI plug-in's NGUITools helpers (AddChild, SetActive) and its Localization
// (the languages read from a CSV whose header row is KEY, then one column per language).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localScale = prefab.transform.localScale;
		return go;
	}

	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}

public static class Localization
{
	static string[] mLanguages;
	static int mIndex;

	public static string[] knownLanguages { get { return mLanguages; } }

	// The first known language until set to another known one; unknown names are ignored.
	public static string language
	{
		get { return mLanguages != null && mLanguages.Length > 0 ? mLanguages[mIndex] : null; }
		set
		{
			int i = mLanguages == null ? -1 : System.Array.IndexOf(mLanguages, value);
			if (i >= 0) mIndex = i;
		}
	}

	public static bool LoadCSV(string text)
	{
		List<List<string>> rows = ParseCSV(text);
		if (rows.Count == 0 || rows[0][0].Trim() != "KEY") return false;
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		mIndex = 0;
		return true;
	}

	// Rows of cells; quoted cells may hold commas, line breaks and doubled quotes.
	static List<List<string>> ParseCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') cell.Append(text[++i]);
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',' || c == '\n')
			{
				row.Add(cell.ToString());
				cell.Length = 0;
				if (c == '\n')
				{
					rows.Add(row);
					row = new List<string>();
				}
			}
			else if (c != '\r') cell.Append(c);
		}
		if (cell.Length > 0 || row.Count > 0)
		{
			row.Add(cell.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
