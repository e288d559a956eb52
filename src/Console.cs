/*
 * An in-game log viewer. HandleLog receives Unity log messages and appends "type: message" lines
 * to a buffer that keeps only the last 7000 characters. Ctrl plus backquote toggles drawing that
 * buffer in the top half of the screen. The callback is registered in Start and OnEnable and
 * cleared in OnDisable.
 */
using UnityEngine;

public class Console : MonoBehaviour
{
	public GUISkin Skin;

	private const int MaxOutputLength = 7000;
	private const bool ShowOnError = false;
	private const bool PauseOnError = false;

	private bool _isVisible;
	private string _output;
	private Vector2 _scroll;

	// Use this for initialization
	private void Start ()
	{
		Application.RegisterLogCallback(HandleLog);
	}

	// Update is called once per frame
	private void Update ()
	{
		const KeyCode openKeyCode = KeyCode.BackQuote;
		// The toggle fires on the frame backquote goes down while left Control is held.
		if (Input.GetKeyDown(openKeyCode) && Input.GetKey(KeyCode.LeftControl)) {
			Flip();
		}
	}

	private void OnGUI ()
	{
		if (_isVisible) {
			PaintConsole();
		}
	}

	private void Flip ()
	{
		_isVisible = !_isVisible;
	}

	private void PaintConsole ()
	{
		// control rendering order
		if (Skin != null) {
			GUI.skin = Skin;
		} else {
			// Without a skin, the default label text is turned red.
			GUI.skin.label.normal.textColor = Color.red;
		}

		// A very negative depth draws the console above other OnGUI output.
		GUI.depth = -10000;
		GUILayout.BeginArea(new Rect(0, 5, Screen.width, Screen.height / 2));
		_scroll = GUILayout.BeginScrollView(_scroll);
		GUILayout.Label(_output);
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}

	private void OnEnable ()
	{
		Application.RegisterLogCallback(HandleLog);
	}

	private void OnDisable ()
	{
		Application.RegisterLogCallback(null);
	}

	private void HandleLog (string logString, string stackTrace, LogType type)
	{
		_output += string.Format("{0}: {1}{2}", type, logString, System.Environment.NewLine);

		// rough auto-scroll to bottom
		_scroll.y = 10000000000;

		if (_output.Length > MaxOutputLength) {
			// Only the tail is kept: at 7050 characters, the first 50 are removed.
			_output = _output.Remove(0, _output.Length - MaxOutputLength);
		}
	}
}
