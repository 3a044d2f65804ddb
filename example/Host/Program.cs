// The start. The engine is the host and none can be had here, so this program does the host's part:
// it holds the build's scene list, builds each scene (Scenes.cs), runs frames and reads typed commands
// from standard input, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
	public static void Start()
	{
		Runtime.Reset();
		Runtime.Scenes = new List<string>(Scenes.BuildList);
		Runtime.BuildScene = Scenes.Build;
		Runtime.LoadScene(Scenes.BuildList[0]);
		Runtime.Run(1f);
	}

	public static void Main()
	{
		Start();
		string line;
		while (!Runtime.quit && (line = Console.ReadLine()) != null)
			Console.Write(Command(line));
	}

	/// <summary>Runs one typed command and returns what it prints.</summary>
	public static string Command(string _line)
	{
		string[] words = _line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string[] args = words.Length > 1 ? words[1].Split(' ', 2) : new string[0];
		if (words.Length == 0)
			return "";
		GameObject target = args.Length > 0 ? GameObject.Find(args[0]) : null;
		if (words[0] is "click" or "send" or "type" or "drag" && target == null)
			return "no active object " + (args.Length > 0 ? args[0] : "") + "\n";
		switch (words[0]) {
		case "load":
			Application.LoadLevel(words[1]);
			break;
		case "click":
			Button button = target.GetComponent<Button>();
			// A message box is drawn over the whole screen: its backdrop takes every tap outside it.
			GameObject messageBox = GameObject.Find("MessageBox");
			if (button == null || !button.interactable || messageBox != null && target.transform.parent != messageBox.transform)
				return args[0] + " cannot be clicked\n";
			button.onClick.Invoke();
			break;
		case "send":
			string[] call = args[1].Split(' ', 2);
			object[] parameters = call.Length > 1 ? new object[] { int.TryParse(call[1], out int number) ? number : call[1] } : new object[0];
			var method = target.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods().Where(m => m.Name == call[0]
				&& m.GetParameters().Length == parameters.Length && parameters.All(p => m.GetParameters()[0].ParameterType == p.GetType())).Select(m => (c, m))).FirstOrDefault();
			if (method.m == null)
				return "no method " + args[1] + " on " + args[0] + "\n";
			method.m.Invoke(method.c, parameters);
			break;
		case "type":
			target.GetComponent<InputField>().text = args.Length > 1 ? args[1] : "";
			return "";
		case "drag":
			PointerEventData drag = new PointerEventData { delta = new Vector2(float.Parse(args[1]), 0f) };
			foreach (IDragHandler handler in target.GetComponents<IDragHandler>())
				handler.OnDrag(drag);
			foreach (IEndDragHandler handler in target.GetComponents<IEndDragHandler>())
				handler.OnEndDrag(drag);
			break;
		case "key":
			Runtime.PressKey(Enum.Parse<KeyCode>(words[1]));
			Runtime.Frame();
			break;
		case "wait":
			Runtime.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
			return "";
		case "look":
			return Look();
		case "offline":
			Application.internetReachability = NetworkReachability.NotReachable;
			return "";
		case "quit":
			Runtime.quit = true;
			return "";
		default:
			return "unknown command " + words[0] + "\n";
		}
		Runtime.Frame();
		return "";
	}

	/// <summary>The screen: the active objects, a level of indent a child, with their texts.</summary>
	public static string Look()
	{
		StringBuilder screen = new StringBuilder();
		foreach (GameObject root in Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.transform.parent == null && g.activeInHierarchy))
			Look(root.transform, "", screen);
		return screen.ToString();
	}

	static void Look(Transform _object, string _indent, StringBuilder _screen)
	{
		if (!_object.gameObject.activeSelf)
			return;
		Text text = _object.GetComponent<Text>();
		InputField input = _object.GetComponent<InputField>();
		Button button = _object.GetComponent<Button>();
		Color32 white = new Color32(255, 255, 255, 255);
		_screen.Append(_indent + _object.name + (text != null && text.text != "" ? ": " + text.text.Replace("\n", " / ") : "")
			+ (text != null && !text.color.Equals(white) ? " (colour " + text.color.r + "," + text.color.g + "," + text.color.b + ")" : "")
			+ (input != null ? " [" + input.text + "]" : "") + (button != null && !button.interactable ? " (disabled)" : "") + "\n");
		// A scroll shows only the child that lies in its view.
		ScrollRect scroll = _object.GetComponent<ScrollRect>();
		for (int i = 0; i < _object.childCount; i++)
			if (scroll == null || Math.Abs(_object.GetChild(i).localPosition.x + scroll.content.localPosition.x) < scroll.content.rect.width / 2)
				Look(_object.GetChild(i), _indent + "  ", _screen);
	}
}
