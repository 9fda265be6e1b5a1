using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each test starts the player afresh through the example, as `dotnet run --project example` does,
/// and drives it with the example's own commands.
/// </summary>
public abstract class PlayerTest
{
	protected readonly StringWriter log = new StringWriter();

	protected PlayerTest(string start = Scenes.BundleStart)
	{
		Example.Start(start, log);
	}

	/// <summary>Runs the commands and gives what they printed.</summary>
	protected string Run(params string[] commands)
	{
		int from = log.GetStringBuilder().Length;
		foreach (string command in commands)
			Example.Execute(command);
		return log.ToString().Substring(from);
	}

	/// <summary>Loads a body scene and lets it start.</summary>
	protected void Open(string level)
	{
		Run("load " + level, "frames 2");
	}

	/// <summary>A click at the part's screen point, then time for the camera to glide there.</summary>
	protected void ClickPart(string name)
	{
		Run("click " + Example.ScreenPoint(name), "frames 30");
	}

	/// <summary>Clicks the centre of the last frame's button with that text or style.</summary>
	protected void Press(string label)
	{
		DrawCommand button = Host.drawList.Last(d => d.kind == "Button" && (d.text == label || d.style == label));
		Run("click " + (button.rect.x + button.rect.width / 2) + " " + (button.rect.y + button.rect.height / 2));
	}

	/// <summary>The names of the part's materials.</summary>
	protected static string[] Materials(string part)
	{
		return Find(part).renderer.materials.Select(m => m.name).ToArray();
	}

	protected static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}
}
