// Stand-in for the Game Jolt API for Unity (a sign-in, data store and leaderboard service): a
// plain in-memory version of the members the scripts call. The sign-in window is answered by the
// host's `signin NAME TOKEN` command; scores and data are kept for the run.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameJolt.API.Core
{
	public class MonoSingleton<T> where T : class, new()
	{
		static T instance;

		public static T Instance { get { return instance ?? (instance = new T ()); } }
	}
}

namespace GameJolt.API.Objects
{
	public class User
	{
		public string Name { get; private set; }
		public string Token { get; private set; }

		public User (string name, string token)
		{
			Name = name;
			Token = token;
		}

		public void SignOut ()
		{
			if (GameJolt.API.Manager.Instance.CurrentUser == this)
				GameJolt.API.Manager.Instance.CurrentUser = null;
		}
	}
}

namespace GameJolt.API
{
	public class Manager : Core.MonoSingleton<Manager>
	{
		// null until a sign-in succeeds.
		public Objects.User CurrentUser { get; set; }
	}

	// The signed-in user's values (global false) and the game's (global true).
	public static class DataStore
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string> ();

		static string Key (string key, bool global)
		{
			Objects.User user = Manager.Instance.CurrentUser;
			return (global ? "" : (user == null ? "?" : user.Name) + "/") + key;
		}

		public static void Get (string key, bool global, Action<string> callback)
		{
			string value;
			values.TryGetValue (Key (key, global), out value);
			callback (value);
		}

		public static void Set (string key, string value, bool global, Action<bool> callback)
		{
			bool ok = global || Manager.Instance.CurrentUser != null;
			if (ok)
				values [Key (key, global)] = value;
			callback (ok);
		}
	}

	public static class Scores
	{
		// Every entry posted this run, with its table.
		public static readonly List<(int table, int value, string text, string user)> posted = new List<(int, int, string, string)> ();

		public static void Add (int value, string text, int table)
		{
			Objects.User user = Manager.Instance.CurrentUser;
			posted.Add ((table, value, text, user == null ? null : user.Name));
			Debug.Log ("Score posted to table " + table + ": " + value + " \"" + text + "\"");
		}
	}
}

namespace GameJolt.UI
{
	public class Manager : GameJolt.API.Core.MonoSingleton<Manager>
	{
		private Action<bool> signInCallback;

		public bool IsSignInOpen { get { return signInCallback != null; } }

		// Opens the sign-in window; the answer comes from Answer.
		public void ShowSignIn (Action<bool> callback)
		{
			signInCallback = callback;
		}

		// The player's answer to the open window: a name signs that user in, an empty one fails.
		public void Answer (string name, string token)
		{
			Action<bool> callback = signInCallback;
			signInCallback = null;
			if (callback == null)
				return;
			bool ok = !string.IsNullOrEmpty (name);
			if (ok)
				GameJolt.API.Manager.Instance.CurrentUser = new GameJolt.API.Objects.User (name, token);
			callback (ok);
		}
	}
}
