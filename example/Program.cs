/*
 * Builds the scene, then reads standard input one line at a time. "show" prints the object tree.
 * Every other command clears the held input, applies itself, then runs one frame, or N frames for
 * "wait N". A command can call a method or set a field on a named object's component by
 * reflection, hold a key, move or hold the mouse, or put fingers down. The loop ends at the end of
 * input, or once a script calls Application.Quit.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: builds the scene, then turns each line of standard input into input or a button press
/// and runs a frame (see the README for the commands).
/// </summary>
public static class Program
{
	public static void Main()
	{
		bool quit = false;
		// Application.Quit only raises quitting, so this flag is what ends the loop; it is checked
		// before the next line is read.
		Application.quitting += () => quit = true;
		ShowroomScene.Build();
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			if (w[0] == "show")
			{
				// With a name, only that object's subtree is printed; without one, every object
				// that has no parent is printed.
				foreach (GameObject g in w.Length > 1 ? new[] { ShowroomScene.Find(w[1]) } : PlayerLoop.objects.Where(g => g.transform.parent == null).ToArray())
					Show(g.transform, 0);
				continue;
			}
			// Held input is cleared for each command, but the mouse position is not. A press or
			// key therefore lasts only for this command's frames, and "wait 3" runs three frames
			// with nothing held.
			Input.mouseHeld = false;
			Input.keysHeld.Clear();
			Input.fingers.Clear();
			int frames = 1;
			switch (w[0])
			{
				case "call":
					// Every word after the method name is parsed as an int, and the method is
					// looked up by exactly those types. So "call UII3D SetWindow 1" needs a method
					// that takes one int.
					object[] args = w.Skip(3).Select(a => (object)int.Parse(a)).ToArray();
					var (owner, method) = Member(w[1], t => t.GetMethod(w[2], args.Select(a => a.GetType()).ToArray()));
					method.Invoke(owner, args);
					break;
				case "set":
					var (target, field) = Member(w[1], t => t.GetField(w[2]));
					// The invariant culture makes "0.5" parse with a dot on any machine.
					field.SetValue(target, Convert.ChangeType(w[3], field.FieldType, CultureInfo.InvariantCulture));
					break;
				case "key":
					Input.keysHeld.Add(Enum.Parse<KeyCode>(w[1]));
					break;
				case "mouse":
					Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
					// The flags can come in any order after the two coordinates.
					Input.mouseHeld = w.Contains("down");
					if (w.Contains("alt"))
						Input.keysHeld.Add(KeyCode.LeftAlt);
					break;
				case "touch":
					// Words are read as x, y pairs; an odd last number is dropped.
					for (int i = 1; i + 1 < w.Length; i += 2)
						Input.fingers.Add(new Vector2(Number(w[i]), Number(w[i + 1])));
					break;
				case "wait":
					frames = int.Parse(w[1]);
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					continue;
			}
			// Every command that reaches this point runs at least one frame, except "wait 0".
			for (int i = 0; i < frames; i++)
				PlayerLoop.RunFrame();
		}
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// The first component of the named object that has the member.
	/// </summary>
	static (Component, T) Member<T>(string obj, Func<Type, T> find) where T : MemberInfo =>
		ShowroomScene.Find(obj).GetComponents<Component>().Select(c => (c, find(c.GetType()))).First(p => p.Item2 != null);

	static void Show(Transform t, int depth)
	{
		GameObject g = t.gameObject;
		// The position is the world position, and the rotation is shown as Euler degrees.
		string line = new string(' ', depth * 2) + g.name + (g.activeSelf ? " on" : " off") + " pos " + t.position + " rot " + t.rotation.eulerAngles;
		if (t is RectTransform r)
			line += " anchored " + r.anchoredPosition + " size " + r.sizeDelta;
		if (g.GetComponent<Text>() is Text text)
			line += " text \"" + text.text + "\"";
		if (g.GetComponent<Image>() is Image image)
			line += " colour " + image.color;
		if (g.GetComponent<AnimateMaterialValues>() is AnimateMaterialValues emission)
			line += string.Concat(emission.mat.colors.Select(c => " " + c.Key + " " + c.Value));
		if (g.GetComponent<Animator>() is Animator animator)
			line += " triggers [" + string.Join(", ", animator.triggers) + "]";
		Console.WriteLine(line);
		foreach (Transform child in t)
			Show(child, depth + 1);
	}
}
