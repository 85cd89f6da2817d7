using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The example: it does Unity's part for the game's scripts on the engine stand-in. It loads the
/// scene named on the command line (index or name, 0 by default; --advanced gives the shop its
/// in-app purchases), runs 60 frames a second and turns typed lines into input and UI messages:
///   wait SECONDS | axis NAME VALUE | hold BUTTON | release BUTTON | key KEY | mouse X Y | wheel VALUE
///   touch X Y [FINGER] | untouch [FINGER] | platform NAME | send OBJECT METHOD [NUMBER] | where OBJECT
/// It prints each GUIText that shows up or changes, what OnGUI labels, every scene it loads and
/// every log line; and, from a scene's start on, each GUITexture that shows up, goes or changes
/// picture, each GUIText colour, sound source and listener that changes, and what an equipment
/// holds. It stops at the end of its input.
/// </summary>
public static class Program
{
	static readonly Dictionary<object, string> _shown = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
	static readonly Dictionary<object, string> _states = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
	static string _scene = "", _labels = "";

	public static void Main(string[] args)
	{
		Scenes.Register(args.Contains("--advanced"));
		Scenes.SavedGame();
		string scene = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "0";
		if (int.TryParse(scene, out int index)) Host.Load(index);
		else Host.Load(scene);
		Show();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			switch (words[0])
			{
				case "wait":
					for (int i = (int)Math.Round(Number(words[1]) * 60); i > 0; i--)
					{
						Host.Frame(1f / 60);
						Show();
					}
					break;
				case "axis": Input.SetAxis(words[1], Number(words[2])); break;
				case "hold": Input.SetButton(words[1], true); break;
				case "release": Input.SetButton(words[1], false); break;
				case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1], true)); break;
				case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); break;
				case "wheel": Input.SetAxis("Mouse ScrollWheel", Number(words[1])); break;
				case "touch": Input.SetTouch(words.Length > 3 ? (int)Number(words[3]) : 0, new Vector2(Number(words[1]), Number(words[2]))); break;
				case "untouch": Input.ReleaseTouch(words.Length > 1 ? (int)Number(words[1]) : 0); break;
				case "platform": Application.platform = Enum.Parse<RuntimePlatform>(words[1], true); break;
				case "send":
					GameObject target = GameObject.Find(words[1]);
					if (target == null) Console.WriteLine("no object " + words[1]);
					else target.SendMessage(words[2], words.Length > 3 ? Number(words[3]) : null);
					break;
				case "where":
					GameObject seen = GameObject.Find(words[1]);
					if (seen == null)
					{
						Console.WriteLine("no object " + words[1]);
						break;
					}
					string[] clips = seen.animation ? seen.animation.Cast<AnimationState>().Where(c => seen.animation.IsPlaying(c.name)).Select(c => c.name).ToArray() : new string[0];
					Console.WriteLine(Time.time.ToString("0.00") + " [" + words[1] + "] at " + seen.transform.position + (clips.Length > 0 ? " playing " + string.Join(", ", clips) : ""));
					break;
				default: Console.WriteLine("unknown line: " + line); break;
			}
		}
	}

	static float Number(string text) { return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture); }

	static void Show()
	{
		string labels = string.Join(" ", GUI.labels);
		if (labels != _labels && (_labels = labels) != "") Console.WriteLine(Time.time.ToString("0.00") + " [OnGUI] " + labels);
		if (Application.loadedLevelName != _scene)
		{
			_scene = Application.loadedLevelName;
			_shown.Clear();
			_states.Clear();
			foreach (var (key, _, state) in States()) _states[key] = state;
			Console.WriteLine("-- scene " + Application.loadedLevel + " " + _scene);
			return;
		}
		var states = States().ToList();
		foreach (object gone in _states.Keys.Except(states.Select(s => s.Key)).ToList())
		{
			if (gone is GUITexture picture) Console.WriteLine(Time.time.ToString("0.00") + " [" + picture.gameObject.name + "] GUITexture gone");
			_states.Remove(gone);
		}
		// Of what is new since the scene's start, only a picture that shows up is told.
		foreach (var (key, name, state) in states)
		{
			if (_states.TryGetValue(key, out string before) ? before != state : key is GUITexture) Console.WriteLine(Time.time.ToString("0.00") + " [" + name + "] " + state);
			_states[key] = state;
		}
		List<GUIText> texts = Host.All<GUIText>().Where(t => t.enabled).ToList();
		foreach (object gone in _shown.Keys.Except(texts).ToList()) _shown.Remove(gone);
		foreach (GUIText text in texts)
			if (!_shown.TryGetValue(text, out string before) || before != text.text)
			{
				_shown[text] = text.text;
				if (text.text != "") Console.WriteLine(Time.time.ToString("0.00") + " [" + text.gameObject.name + "] " + text.text.Replace("\n", " | "));
			}
	}

	static IEnumerable<(object Key, string Name, string State)> States()
	{
		foreach (GUITexture picture in Host.All<GUITexture>())
			yield return (picture, picture.gameObject.name, "GUITexture " + (!picture.enabled ? "gone" : picture.texture ? picture.texture.name : "shown"));
		foreach (GUIText text in Host.All<GUIText>())
			yield return (text.material, text.gameObject.name, "colour " + string.Join(",", new[] { text.material.color.r, text.material.color.g, text.material.color.b }));
		foreach (Behaviour sound in Host.All<AudioSource>().Concat<Behaviour>(Host.All<AudioListener>()))
			yield return (sound, sound.gameObject.name, sound.GetType().Name + (sound.enabled ? " on" : " off"));
		foreach (InvEquipment equipment in Host.All<InvEquipment>())
			yield return (equipment, equipment.gameObject.name, "equipped: " + string.Join(", ", equipment.equippedItems.Select(i => i.baseItem.name + " #" + i.id + " (" + i.quality + ", level " + i.itemLevel + ")")));
	}
}
