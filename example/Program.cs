// The start: builds the scenes, loads the first screen and takes the player's commands from
// standard input, one a line, as Unity's input and event system would deliver them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Scenes must be registered before the first load so that "first_screen" can be found; the
	/// loop ends when standard input ends, as ReadLine then returns null.
	/// </summary>
	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("first_screen");
		string line;
		while ((line = Console.ReadLine()) != null)
			Commands.Run(line);
	}
}

public static class Commands
{
	/// <summary>
	/// Blank lines and lines starting with # are skipped, and every other line is echoed after
	/// "&gt; " and dispatched on its first word. Any exception, such as float.Parse on a missing
	/// number or First finding no match, is caught and printed, so one bad line does not end the
	/// run.
	/// </summary>
	public static void Run(string line)
	{
		line = line.Trim();
		if (line == "" || line.StartsWith("#"))
			return;
		Console.WriteLine("> " + line);
		string[] words = line.Split(' ');
		// rest is everything after the command word, trimmed. For "click Select and Play" it is
		// "Select and Play", which keeps labels with spaces whole.
		string rest = line.Substring(words[0].Length).Trim();
		try
		{
			switch (words[0])
			{
				case "click": Click(rest); break;
				case "key":
					Host.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), rest));
					// A frame runs right after the key is added so that this frame sees it.
					Host.Frame();
					break;
				// Only the x axis is set, and the value stays until the next tilt.
				case "tilt": Input.acceleration = new Vector3(Number(words[1]), 0, 0); break;
				case "touch": Touch(words); break;
				case "drag": Drag(words); break;
				case "pick": All<HSVPicker>().First().AssignColor(new Color(Number(words[1]), Number(words[2]), Number(words[3]))); break;
				case "slide": Active().First(go => go.name == words[1]).GetComponent<Slider>().value = Number(words[2]); break;
				case "trigger":
					var collider = All<Collider>().First(c => c.name == words[2] || c.tag == words[2]);
					Active().First(go => go.name == words[1]).SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
					break;
				case "frames":
					// Runs the given number of frames; zero or a negative count runs none.
					for (int i = int.Parse(words[1]); i > 0; i--)
						Host.Frame();
					break;
				case "show": Show(); break;
				case "load": Application.LoadLevel(rest); break;
				default: Console.WriteLine("unknown command " + words[0]); break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("cannot " + line + ": " + e.Message);
		}
	}

	/// <summary>
	/// Uses the invariant culture, so "0.5" parses the same under any system locale.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static IEnumerable<GameObject> Active() { return Host.ActiveObjects(); }

	/// <summary>
	/// Takes the component of type T, if there is one, from each active object; T may be an
	/// interface such as IPointerDownHandler.
	/// </summary>
	static IEnumerable<T> All<T>() { return Active().Select(go => go.GetComponent<T>()).Where(c => c != null); }

	static string LabelOf(Button button)
	{
		var text = button.GetComponentInChildren<Text>();
		// A child Text of "Buy\n$2000" gives "Buy". With no child Text, or an empty one, the
		// button's object name is used.
		return text == null || text.text == "" ? button.name : text.text.Split('\n')[0].Trim();
	}

	static void Click(string label)
	{
		// A button matches by its object name or by its shown label; when several match, the first
		// active one wins.
		var button = All<Button>().FirstOrDefault(b => b.name == label || LabelOf(b) == label);
		if (button == null)
			Console.WriteLine("no button " + label);
		else if (!button.interactable)
			Console.WriteLine(label + " is disabled");
		else
			button.onClick.Invoke();
	}

	// A press reaches the pointer handlers and scroll views on screen; "touch off" lifts it, and
	// ends the drag on the scroll views only when the press was dragged.
	static void Touch(string[] words)
	{
		if (words[1] == "off")
		{
			if (Dragged())
				foreach (var scroll in All<ScrollRect>())
					scroll.OnEndDrag(new PointerEventData());
			// Clearing the touches makes Dragged false, so the next drag starts a new one with
			// OnBeginDrag.
			Input.touches = new UnityEngine.Touch[0];
			return;
		}
		var data = Place(words, TouchPhase.Stationary);
		foreach (var handler in All<IPointerDownHandler>())
			handler.OnPointerDown(data);
		foreach (var scroll in All<ScrollRect>())
			scroll.OnInitializePotentialDrag(data);
	}

	// Moving a press begins a drag on the scroll views, then reaches the drag handlers on screen.
	static void Drag(string[] words)
	{
		// Dragged must be read before Place, because Place stores a Moved touch and would make it
		// true every time.
		bool began = !Dragged();
		var data = Place(words, TouchPhase.Moved);
		if (began)
			foreach (var scroll in All<ScrollRect>())
				scroll.OnBeginDrag(data);
		foreach (var handler in All<IDragHandler>())
			handler.OnDrag(data);
	}

	static bool Dragged() { return Input.touches.Any(t => t.phase == TouchPhase.Moved); }

	// Puts the finger and the pointer at X Y.
	static PointerEventData Place(string[] words, TouchPhase phase)
	{
		var data = new PointerEventData { position = new Vector2(Number(words[1]), Number(words[2])) };
		Input.mousePosition = data.position;
		Input.touches = new[] { new UnityEngine.Touch { position = data.position, phase = phase } };
		return data;
	}

	/// <summary>
	/// Text on an object whose parent is a button is left out, because the button line already
	/// shows it; a button's label lines are joined with " / ".
	/// </summary>
	static void Show()
	{
		foreach (var go in Active())
		{
			var parent = go.transform.parent;
			var button = go.GetComponent<Button>();
			var text = go.GetComponent<Text>();
			var image = go.GetComponent<Image>();
			var icon = go.GetComponent<RawImage>();
			if (button != null)
				Console.WriteLine("  [" + string.Join(" / ", button.GetComponentInChildren<Text>().text.Split('\n')) + "]" + (button.interactable ? "" : " disabled"));
			else if (text != null && text.text != "" && (parent == null || parent.GetComponent<Button>() == null))
				Console.WriteLine("  " + go.name + ": " + string.Join(" / ", text.text.Split('\n')));
			if (image != null)
				Console.WriteLine("  " + go.name + " colour " + image.color);
			if (icon != null)
				Console.WriteLine("  " + go.name + " icon " + (icon.texture == null ? "none" : icon.texture.name));
		}
	}
}
