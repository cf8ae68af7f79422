// Does Unity's part for Rampage Dino: loads the scenes built in Scenes.cs on the engine stand-in, runs its
// frames and feeds it the player's input, one command a line from standard input (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Registers the scene builders, loads the menu and starts it before reading any input. It then
	/// handles one trimmed, non-blank line at a time until standard input ends, echoing each as
	/// "&gt; command" before that command's output.
	/// </summary>
	public static void Main()
	{
		// Screen formats vectors, percentages and fixed-point numbers through the current culture,
		// so the invariant culture keeps decimal points as dots whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Engine.LoadScene("MenuScene");
		FirstFrame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Command reads words[0], so a blank line, which splits into no words, must not reach
			// it.
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			Console.Write(Execute(line));
		}
	}

	// Runs one command, then the first frame of a scene it loaded; returns what it prints.
	public static string Execute(string line)
	{
		// A click can load another scene, so FirstFrame runs after the command's own frame to
		// start that scene before the next command meets it.
		string output = Command(line);
		FirstFrame();
		return output;
	}

	// Runs a newly built scene's first frame (Awake, OnEnable, Start), so that nothing meets it unstarted, as in Unity.
	public static void FirstFrame()
	{
		// Built is cleared before each Step, so if that frame loads yet another scene, its builder
		// sets the flag again and the loop starts that scene too. With no new scene, the method
		// returns without stepping.
		while (Scenes.Built)
		{
			Scenes.Built = false;
			Engine.Step();
		}
	}

	/// <summary>
	/// Bad input returns a usage or error line without running a frame. Input commands run exactly
	/// one frame, and wait hands its seconds to Engine.Run.
	/// </summary>
	static string Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		KeyCode key;
		switch (words[0])
		{
			case "click":
				// The button name is optional; without one, UIButton.current keeps whatever it
				// held.
				return words.Length > 1 ? Click(words[1], words.Length > 2 ? words[2] : null) : "usage: click METHOD [BUTTON]\n";
			case "stick":
				if (words.Length < 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
					return "usage: stick X Y\n";
				// If no joystick is found, the command stops here and no frame runs.
				EasyJoystick joystick = UnityEngine.Object.FindObjectsOfType<EasyJoystick>().FirstOrDefault();
				if (joystick == null)
					return "no joystick on the screen\n";
				// Each axis is clamped to -1..1, so "stick 3 -0.5" holds (1, -0.5). The value
				// stays held until the next stick command, and "stick 0 0" makes the joystick send
				// its move-end message on the following frame.
				joystick.JoystickAxis = new Vector2(Mathf.Clamp(x, -1, 1), Mathf.Clamp(y, -1, 1));
				Engine.Step();
				return string.Empty;
			case "drag":
				if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
					return "usage: drag DX\n";
				Engine.Drag(x);
				Engine.Step();
				return string.Empty;
			case "key":
				// Enum.TryParse here is case-sensitive and also accepts a number. KeyCode.None is
				// refused as no key.
				if (words.Length < 2 || !Enum.TryParse(words[1], out key) || key == KeyCode.None)
					return "unknown key\n";
				Engine.PressKey(key);
				Engine.Step();
				return string.Empty;
			case "wait":
				if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || x < 0)
					return "usage: wait SECONDS\n";
				Engine.Run(x);
				return string.Empty;
			case "screen":
				return Screen();
			default:
				return "unknown command: " + words[0] + "\n";
		}
	}

	// Calls a public method of the scene's click handler, as an NGUI button would, then runs a frame.
	static string Click(string method, string button)
	{
		// Each scene builds exactly one of these two handlers, the menu one on MenuRoot and the
		// gameplay one on GameController, so the match is the current scene's handler.
		MonoBehaviour handler = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b is MenuClickHandler || b is GameplayClickHandler);
		// Only public instance methods taking no arguments can be clicked, which matches a
		// parameterless button callback.
		MethodInfo m = handler == null ? null : handler.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
		if (m == null)
			return "no button calls " + method + " here\n";
		// The adventures panel and its play button are built inactive, so the play click is
		// refused until the panel has been shown.
		if (method == "AdventuresPlayClicked" && !UnityEngine.Object.FindObjectsOfType<AdventuresPanel>().Any(p => p.playButton.gameObject.activeInHierarchy))
			return "no shown button calls " + method + "\n";
		GameObject scratch = null;
		if (button != null)
		{
			// Handlers read UIButton.current to tell which button fired. When no button has that
			// name, a temporary one named after it is made and then destroyed after the call.
			UIButton.current = UnityEngine.Object.FindObjectsOfType<UIButton>().FirstOrDefault(b => b.name == button);
			if (UIButton.current == null)
				UIButton.current = (scratch = new GameObject(button)).AddComponent<UIButton>();
		}
		m.Invoke(handler, null);
		if (scratch != null)
			UnityEngine.Object.Destroy(scratch);
		Engine.Step();
		return string.Empty;
	}

	// What the screen shows.
	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		// A time scale of zero is reported as paused.
		s.AppendLine("scene: " + Application.loadedLevelName + (Time.timeScale == 0 ? " (paused)" : string.Empty));
		s.AppendLine(string.Format("coins: {0}  level: {1}", Controller.GetCurrency(), Controller.GetLevel()));
		// Panels, menus and popups are recognised only by the endings of their object names.
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name.EndsWith("Panel") || g.name.EndsWith("Menu") || g.name.EndsWith("Popup")))
			s.AppendLine("panel: " + go.name);
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			s.AppendLine("label " + label.name + ": " + label.text.Replace("\n", " "));
		// Sprites with no sprite name are left out.
		foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>().Where(p => p.spriteName.Length > 0))
			s.AppendLine("sprite " + sprite.name + ": " + sprite.spriteName);
		// Only animations whose parent's name ends in "Menu" are listed; in the menu scene these
		// are the two family mates and the six boss models.
		foreach (Animation animation in UnityEngine.Object.FindObjectsOfType<Animation>().Where(a => a.transform.parent != null && a.transform.parent.name.EndsWith("Menu")))
			s.AppendLine(animation.name + ": " + Playing(animation));
		KTSlider slider = UnityEngine.Object.FindObjectsOfType<KTSlider>().FirstOrDefault();
		if (slider != null)
			s.AppendLine(string.Format("stamina: {0:P0} ({1})", slider.GetComponent<UISlider>().value, slider.overlaySprite.color));
		KTPlayer player = UnityEngine.Object.FindObjectsOfType<KTPlayer>().FirstOrDefault();
		if (player != null)
		{
			s.AppendLine(string.Format("player: {0} at {1} facing {2:F0}, scale {3:F2}", player.State, player.transform.position, player.transform.eulerAngles.y, player.transform.localScale.x));
			// Only active family members are listed, and "found" marks those that Controller
			// reports as unlocked.
			foreach (FamilyMember mate in player.familyMembers.Where(m => m.gameObject.activeInHierarchy))
				s.AppendLine(string.Format("family {0}: {1} at {2}{3}", mate.familyNumber, Playing(mate.model.GetComponent<Animation>()), mate.transform.position, Controller.IsFamilyMemberUnlocked(mate.familyNumber) ? ", found" : string.Empty));
			// Format argument 5, the position, is written before health and distance. The distance
			// is measured to the player and shown to one decimal.
			foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType<Enemy>())
				s.AppendLine(string.Format("enemy {0} ({1}): {2} at {5}, health {3}, {4:F1} away", enemy.name, enemy.Type, enemy.State, enemy.energyBar.valueCurrent, Vector3.Distance(enemy.transform.position, player.transform.position), enemy.transform.position));
		}
		// The UILabel check drops labels such as Mate1Egg1Time, whose names contain "Egg" but
		// which are text rather than objects on show.
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => (g.name.Contains("Egg") || g.name.Contains("Baby") || g.name.Contains("Rain") || g.name == "Fire") && !g.GetComponent<UILabel>()))
			s.AppendLine("shown: " + go.name + " at " + go.transform.position);
		foreach (DigitalRuby.ThunderAndLightning.ThunderAndLightningScript lightning in UnityEngine.Object.FindObjectsOfType<DigitalRuby.ThunderAndLightning.ThunderAndLightningScript>().Where(l => l.intenseLightningCount > 0))
			s.AppendLine(string.Format("lightning: {0} strikes", lightning.intenseLightningCount));
		if (Camera.main != null)
			s.AppendLine(string.Format("camera at {0} facing {1}{2}", Camera.main.transform.position, Camera.main.transform.eulerAngles, Camera.main.GetComponent<SmoothFollow>() && Camera.main.GetComponent<SmoothFollow>().enabled ? ", following" : string.Empty));
		// Joins the clip names of every playing audio source; the line is left out when nothing
		// plays.
		string sounds = string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name));
		if (sounds.Length > 0)
			s.AppendLine("sounds: " + sounds);
		return s.ToString();
	}

	static string Playing(Animation animation)
	{
		// Enumerating an Animation yields its states. The first one found playing is named, or
		// "still" is returned if none is.
		foreach (AnimationState state in animation)
			if (animation.IsPlaying(state.name))
				return state.name;
		return "still";
	}
}
