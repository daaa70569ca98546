// The host's part of a Unity player: runs the scene's frames and reads the commands a person types.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Reign;
using UnityEngine;

/// <summary>
/// Run feeds each typed line to Execute. Every accepted command except wait, show and quit then
/// advances exactly one frame. So the scene has handled an input by the time the next line is read.
/// </summary>
public static class Host
{
	public const string Usage = "usage: wait S | touch X Y | move X Y | release | click NAME [N] | back | answer ok|cancel | show | quit";

	/// <summary>
	/// Stepping stops early once Engine.QuitRequested is set, so a quit raised during a long wait
	/// ends it. A count of zero or less runs no frame.
	/// </summary>
	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.QuitRequested; i++)
		{
			Engine.Step();
		}
	}

	public static void Wait(float seconds)
	{
		// Seconds become a whole number of frames by rounding. With a frame time of 0.02 s, wait
		// 0.5 runs 25 frames. A wait shorter than half a frame runs none.
		Frames(Mathf.RoundToInt(seconds / Engine.FrameTime));
	}

	// The index-th active object of that name, in the order the objects were made.
	public static GameObject Find(string name, int index = 0)
	{
		// Duplicate names are told apart by index. ElementAtOrDefault gives null when fewer than
		// index + 1 objects match.
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(go => go.name == name).ElementAtOrDefault(index);
	}

	// A tap on the object: OnClick is sent to it, as NGUI's camera does when its collider is on.
	public static bool Click(string name, int index = 0)
	{
		GameObject go = Find(name, index);
		// A missing object, a missing collider and a disabled collider all give false without
		// sending anything.
		Collider collider = go == null ? null : go.GetComponent<Collider>();
		if (collider == null || !collider.enabled)
		{
			return false;
		}
		// DontRequireReceiver means an object with no OnClick handler still counts as tapped.
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>
	/// Writes one line per transform: its name and world position, then the fields of each
	/// component it recognises. A component can match several casts, so a label that is also a
	/// widget adds both parts.
	/// </summary>
	public static string Show()
	{
		var text = new StringBuilder();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			text.Append(t.name).Append(' ').Append(t.position);
			foreach (Component c in t.GetComponents<Component>())
			{
				var label = c as UILabel;
				var sprite = c as UISprite;
				var widget = c as UIWidget;
				var panel = c as UIPanel;
				var line = c as LineRenderer;
				var list = c as UIPopupList;
				if (label != null) text.Append(" label \"").Append(label.text).Append('"');
				// Fixed two decimals in the invariant culture keep the output the same in every
				// locale.
				if (sprite != null) text.Append(" sprite ").Append(sprite.spriteName).Append(" fill ").Append(sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
				if (widget != null) text.Append(" alpha ").Append(widget.alpha.ToString("0.00", CultureInfo.InvariantCulture)).Append(" colour ").Append(widget.color);
				if (panel != null) text.Append(" panel alpha ").Append(panel.alpha.ToString("0.00", CultureInfo.InvariantCulture));
				if (list != null) text.Append(" list ").Append(list.value);
				if (line != null) text.Append(" line ").Append(line.GetPosition(0)).Append(" to ").Append(line.GetPosition(1));
			}
			text.AppendLine();
		}
		return text.ToString();
	}

	// Runs one command; false once the program should end.
	public static bool Execute(string line, TextWriter output)
	{
		// Splitting drops empty entries, so a blank or whitespace-only line does nothing and steps
		// no frame.
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		float x = 0, y = 0;
		int index = 0;
		bool ok = true;
		switch (words[0])
		{
			case "quit":
				return false;
			case "wait":
				// Takes exactly one non-negative number. Wait runs its own frames, so no extra
				// frame follows.
				ok = words.Length == 2 && Number(words[1], out x) && x >= 0;
				if (!ok) break;
				Wait(x);
				return !Engine.QuitRequested;
			case "touch":
			case "move":
				ok = words.Length == 3 && Number(words[1], out x) && Number(words[2], out y);
				if (ok && words[0] == "touch") EasyTouch.Touch(new Vector2(x, y));
				else if (ok) EasyTouch.Move(new Vector2(x, y));
				break;
			case "release":
				EasyTouch.Release();
				break;
			case "click":
				// && binds tighter than ||. So "click Play" uses index 0, while "click Play 1"
				// needs a whole number and taps the second active Play. Negative indexes are
				// rejected.
				ok = (words.Length == 2 || words.Length == 3 && int.TryParse(words[2], out index)) && index >= 0;
				// A failed tap only prints a note. ok stays true, so the frame still advances.
				if (ok && !Click(words[1], index)) output.WriteLine("nothing to tap: " + words[1] + " " + index);
				break;
			case "back":
				Input.PressKey(KeyCode.Escape);
				break;
			case "answer":
				ok = words.Length == 2 && (words[1] == "ok" || words[1] == "cancel");
				if (ok && !MessageBoxManager.Answer(words[1] == "ok" ? MessageBoxResult.Ok : MessageBoxResult.Cancel)) output.WriteLine("no popup is open");
				break;
			case "show":
				// Returns before stepping, so show reads the scene without changing it.
				output.Write(Show());
				return true;
			default:
				ok = false;
				break;
		}
		// A malformed command prints the usage and steps no frame.
		if (!ok)
		{
			output.WriteLine(Usage);
			return true;
		}
		Frames(1);
		return !Engine.QuitRequested;
	}

	static bool Number(string word, out float value)
	{
		// NumberStyles.Float with the invariant culture accepts signs, exponents and a dot decimal
		// point whatever the machine's locale.
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	public static void Run(TextReader input, TextWriter output)
	{
		string line;
		// Reading ends at the end of input, where ReadLine returns null, or once Execute returns
		// false.
		while ((line = input.ReadLine()) != null && Execute(line, output))
		{
		}
	}
}
