// The host: plays Unity's part for the game's scripts. It registers the scenes, loads "Title",
// runs frames and turns typed commands into input; `screen` prints what the player would see.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public class Host
	{
		readonly TextWriter output;
		static readonly string[] gauges = { "ThrustGrayPositive", "ThrustGrayNegative", "VelocityGray", "MissileGray" };

		// A fresh start of the game, as when the player launches it.
		public Host (TextWriter output)
		{
			this.output = output;
			Engine.Reset ();
			UnityEngine.Random.InitState (1);
			GM.isExisting = false;
			GM.state = GM.Gamestate.Title;
			GM.isAccomplished = false;
			ShipMove.isPlayerExisting = false;
			Cursor.lockState = CursorLockMode.None;
			GameJolt.API.Manager.Instance.CurrentUser = null;
			Scenes.Register ();
			Engine.LoadScene ("Title");
		}

		static float Number (string s)
		{
			return float.Parse (s, CultureInfo.InvariantCulture);
		}

		// One command: wait, press, hold, axis, mouse, click, signin, screen or look.
		public void Command (string line)
		{
			int hash = line.IndexOf ('#');
			if (hash >= 0)
				line = line.Substring (0, hash);
			string[] w = line.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				return;
			switch (w [0]) {
			case "wait":
				Engine.Run (Number (w [1]));
				break;
			case "press":
				Input.Hold (w [1], true);
				Engine.Step ();
				Input.Hold (w [1], false);
				Engine.Step ();
				break;
			case "hold":
				// hold NAME S X Y: the mouse moves evenly to X Y meanwhile, a drag.
				Input.Hold (w [1], true);
				Vector3 from = Input.mousePosition;
				int frames = (int)Math.Round (Number (w [2]) / Engine.FixedStep);
				for (int i = 1; i <= frames; i++) {
					if (w.Length > 4)
						Input.mousePosition = Vector3.Lerp (from, new Vector3 (Number (w [3]), Number (w [4]), 0), (float)i / frames);
					Engine.Step ();
				}
				Input.Hold (w [1], false);
				Engine.Step ();
				break;
			case "axis":
				Input.SetAxis (w [1], Number (w [2]));
				break;
			case "mouse":
				Input.mousePosition = new Vector3 (Number (w [1]), Number (w [2]), 0);
				break;
			case "click":
				GameObject go = GameObject.Find (w [1]);
				Button button = go == null ? null : go.GetComponent<Button> ();
				try {
					if (button != null && button.enabled && button.interactable)
						button.onClick.Invoke ();
				} catch (Exception e) {
					Debug.LogException (e);
				}
				break;
			case "signin":
				GameJolt.UI.Manager.Instance.Answer (w.Length > 1 ? w [1] : "", w.Length > 2 ? w [2] : "");
				break;
			case "screen":
				Screen ();
				break;
			case "look":
				Look (w [1]);
				break;
			default:
				Console.Error.WriteLine ("unknown command: " + line);
				break;
			}
		}

		// The active object of that name in the 3D world: where it is, how it is turned, and its camera.
		public void Look (string name)
		{
			GameObject go = GameObject.Find (name);
			if (go == null) {
				output.WriteLine ("{0}: none", name);
				return;
			}
			output.WriteLine ("{0}: position {1} rotation {2}", name, go.transform.position, go.transform.rotation.eulerAngles);
			Camera camera = go.GetComponent<Camera> ();
			if (camera != null)
				output.WriteLine ("{0}: depth {1} field of view {2} size {3}", name, camera.depth, camera.fieldOfView, camera.orthographicSize);
		}

		static string Path (Component c)
		{
			Transform parent = c.transform.parent;
			return (parent == null ? "" : parent.name + "/") + c.name;
		}

		// Each active text and image, and the gauge positions.
		public void Screen ()
		{
			output.WriteLine ("--- " + Engine.sceneName + " ---");
			foreach (Text t in Engine.Find<Text> ())
				output.WriteLine ("text  {0}: {1}", Path (t), t.text.Replace ("\n", "|"));
			foreach (Image i in Engine.Find<Image> ())
				output.WriteLine ("image {0}: fill {1:0.##} {2}", Path (i), i.fillAmount, i.color);
			foreach (string name in gauges) {
				GameObject g = GameObject.Find (name);
				if (g != null)
					output.WriteLine ("gauge {0}: {1}", name, ((RectTransform)g.transform).anchoredPosition);
			}
			foreach (string name in new[] { "Nav1", "Nav2" }) {
				GameObject g = GameObject.Find (name);
				if (g != null)
					output.WriteLine ("arrow {0}: {1:0} degrees", name, g.transform.localRotation.eulerAngles.z);
			}
		}
	}
}
