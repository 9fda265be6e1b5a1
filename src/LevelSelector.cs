/*
 * Draws a strip of ten image buttons along the bottom of the screen on every GUI pass, and loads
 * the matching system scene when one is clicked. OnGUI hands all drawing to ShowSceneChooser, and
 * scrollPosition carries the strip's sideways offset from one pass to the next.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelSelector : MonoBehaviour
{
	public GUIStyle CirculatoryButton;

	public GUIStyle DigestiveButton;

	public GUIStyle EndocrineButton;

	public GUIStyle MuscularButton;

	public GUIStyle NervousButton;

	public GUIStyle RenalButton;

	public GUIStyle ReproductiveMaleButton;

	public GUIStyle ReproductiveFemaleButton;

	public GUIStyle RespiratoryButton;

	public GUIStyle SkeletalButton;

	/// <summary>
	/// Fed into BeginScrollView and replaced by its return value on each pass; starting at zero
	/// shows the first button at the left edge.
	/// </summary>
	public Vector2 scrollPosition;

	public bool showChoose;

	public LevelSelector()
	{
		scrollPosition = Vector2.zero;
	}

	public virtual void OnGUI()
	{
		ShowSceneChooser();
	}

	public virtual void ShowSceneChooser()
	{
		// Each button is 160 by 120 and starts 170 pixels after the previous one, so the tenth
		// ends at 1690, inside the 1700-wide scroll content.
		int buttonWidth = 160;
		int buttonHeight = 120;
		// The bar fills the bottom 150 pixels of the screen and scrolls sideways when the screen
		// is narrower than 1700.
		scrollPosition = GUI.BeginScrollView(new Rect(0f, Screen.height - 150, Screen.width, 150f), scrollPosition, new Rect(0f, 0f, 1700f, 100f));
		// Empty text means only the style's images appear; button n sits at x = (160 + 10) * n, so
		// the third, with n = 2, starts at 340.
		if (GUI.Button(new Rect(0f, 0f, buttonWidth, buttonHeight), string.Empty, CirculatoryButton))
		{
			Application.LoadLevel("CirculatorySystem");
		}
		if (GUI.Button(new Rect(buttonWidth + 10, 0f, buttonWidth, buttonHeight), string.Empty, DigestiveButton))
		{
			Application.LoadLevel("DigestiveSystem");
		}
		// The order of these calls sets left-to-right order, so a new button needs the next
		// multiplier and a wider content rect.
		if (GUI.Button(new Rect((buttonWidth + 10) * 2, 0f, buttonWidth, buttonHeight), string.Empty, EndocrineButton))
		{
			Application.LoadLevel("EndocrineSystem");
		}
		if (GUI.Button(new Rect((buttonWidth + 10) * 3, 0f, buttonWidth, buttonHeight), string.Empty, MuscularButton))
		{
			Application.LoadLevel("MuscularSystem");
		}
		if (GUI.Button(new Rect((buttonWidth + 10) * 4, 0f, buttonWidth, buttonHeight), string.Empty, NervousButton))
		{
			Application.LoadLevel("NervousSystem");
		}
		if (GUI.Button(new Rect((buttonWidth + 10) * 5, 0f, buttonWidth, buttonHeight), string.Empty, RenalButton))
		{
			Application.LoadLevel("RenalSystem");
		}
		if (GUI.Button(new Rect((buttonWidth + 10) * 6, 0f, buttonWidth, buttonHeight), string.Empty, ReproductiveMaleButton))
		{
			Application.LoadLevel("ReproductiveSystemMale");
		}
		if (GUI.Button(new Rect((buttonWidth + 10) * 7, 0f, buttonWidth, buttonHeight), string.Empty, ReproductiveFemaleButton))
		{
			Application.LoadLevel("ReproductiveSystemFemale");
		}
		if (GUI.Button(new Rect((buttonWidth + 10) * 8, 0f, buttonWidth, buttonHeight), string.Empty, RespiratoryButton))
		{
			Application.LoadLevel("RespiratorySystem");
		}
		if (GUI.Button(new Rect((buttonWidth + 10) * 9, 0f, buttonWidth, buttonHeight), string.Empty, SkeletalButton))
		{
			Application.LoadLevel("SkeletalSystem");
		}
		// Each BeginScrollView needs this matching End in the same pass, so no branch above should
		// return before reaching it.
		GUI.EndScrollView();
	}

	public virtual void Main()
	{
	}
}
