/*
 * Exercises the title screen through the Game harness and the GameJolt API: starting a new game,
 * signing in and out, continuing from the stage saved in DataStore, and how the results screen
 * counts, posts and saves. Sign-in goes through the harness's SignIn and the title's sign-in
 * button, and Manager.Instance.CurrentUser shows the outcome. Scores.posted collects the posted
 * scores, so tests compare its count or its last entry.
 */
using GameJolt.API;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class TitleTests
	{
		[Fact]
		public void NewGameFadesOutAndLoadsTheCarrierStageOnce ()
		{
			// The first click puts the title in mode 3; a second click during the fade leaves it
			// at 3, and 1.5 s later the carrier scene holds a new game at stage 0 with cont false.
			Game g = new Game ().Do ("click Button_Start", "wait 0.02");
			Assert.Equal (3, Game.Get<Title> ("Title").mode);
			g.Do ("click Button_Start");
			Assert.Equal (3, Game.Get<Title> ("Title").mode);
			g.Do ("wait 1.5");
			Assert.Equal ("Scene00", Application.loadedLevelName);
			Assert.Equal (GM.Gamestate.SystemCheck, GM.state);
			Assert.Equal (0, Game.Gm.stage);
			Assert.False (Game.Gm.cont);
		}

		[Fact]
		public void SignInReadsTheSavedStageAndSigningOutClearsIt ()
		{
			Game g = new Game ().SignIn ("Ann");
			// The stage is saved while Ann is signed in, so after the button round trip the
			// continue button offers stage 4.
			DataStore.Set ("stage", "4", false, ok => { });
			g.Do ("click Button_SignIn", "wait 2.5").SignIn ("Ann");
			string screen = g.Screen ();
			Assert.Contains ("Welcome: Welcome, Ann", screen);
			Assert.Contains ("Button_SignIn/Text: SIGN OUT", screen);
			Assert.Contains ("Button_Continue/Text: STAGE 4", screen);
			Assert.True (Game.Get<Button> ("Button_Continue").interactable);

			// Signing out sets the continue label back to stage 1 and clears the current user.
			g.Do ("click Button_SignIn", "wait 2.5");
			screen = g.Screen ();
			Assert.Contains ("Button_SignIn/Text: SIGN IN", screen);
			Assert.Contains ("Button_Continue/Text: STAGE 1", screen);
			Assert.Null (Manager.Instance.CurrentUser);
		}

		[Fact]
		public void AFailedSignInChangesNothing ()
		{
			Game g = new Game ();
			string before = g.Screen ();
			// A sign-in step that names no user leaves no user, mode 1 and a screen identical to
			// before.
			g.Do ("click Button_SignIn", "signin", "wait 2.5");
			Assert.Null (Manager.Instance.CurrentUser);
			Assert.Equal (1, Game.Get<Title> ("Title").mode);
			Assert.Equal (before, g.Screen ());
		}

		[Fact]
		public void ContinueJumpsToTheSavedStage ()
		{
			Game g = new Game ().SignIn ("Bea");
			DataStore.Set ("stage", "3", false, ok => { });
			g.Do ("click Button_SignIn", "wait 2.5").SignIn ("Bea");
			// Continue sets cont, and after the 11 s check the jump lands in the saved Scene03
			// rather than Scene01.
			g.Do ("click Button_Continue", "wait 1.5");
			Assert.True (Game.Gm.cont);
			g.Do ("wait 11").Jump ();
			Assert.Equal ("Scene03", Application.loadedLevelName);
			Assert.Equal (3, Game.Gm.stage);
		}

		[Fact]
		public void ContinueNeedsASignedInPlayerWithAStageAboveOne ()
		{
			Game g = new Game ();
			// contStage is set by hand with no user, so the button stays disabled and a click
			// stays on Title; signing in with nothing saved sets contStage to 1, which still does
			// not continue.
			Game.Gm.contStage = 3;
			Game.Get<Title> ("Title").TitleActive ();
			g.Do ("wait 1.5", "click Button_Continue", "wait 2");
			Assert.False (Game.Get<Button> ("Button_Continue").interactable);
			Assert.Equal ("Title", Application.loadedLevelName);

			g.SignIn ("Cid");
			Assert.Equal (1, Game.Gm.contStage);
			g.Do ("click Button_Continue", "wait 2");
			Assert.Equal ("Title", Application.loadedLevelName);
		}

		[Fact]
		public void ResultsShowCountsScoresAndTotalAndPostOnlyWhenSignedIn ()
		{
			// The count is taken first so the check compares growth, not a total.
			int posted = Scores.posted.Count;
			Game g = new Game ().ToReady ().Jump ();
			// Hitting the cruiser for 31 destroys one ship worth 5000, which alone makes the
			// total.
			Game.Get<EnemyMove> ("Cruiser").Hit (31);
			g.Fail ();
			string screen = g.Screen ();
			Assert.Contains ("Text_Mission: MISSION FAILED", screen);
			Assert.Contains ("Number_Ship: 1", screen);
			Assert.Contains ("Score_Ship: 5000", screen);
			Assert.Contains ("Score_Total: 5000", screen);
			Assert.Equal (posted, Scores.posted.Count);

			// Returning to the title zeroes slot 2 of GM.numbers and GM.score for the next game.
			g.Do ("click Button_Return", "wait 2.5");
			Assert.Contains ("Button_Start/Text: NEW GAME", g.Screen ());
			Assert.Equal (0, GM.numbers [2]);
			Assert.Equal (0, GM.score [2]);
		}

		[Fact]
		public void SignedInResultsPostTheTotalAndSaveTheStageReached ()
		{
			Game g = new Game ().SignIn ("Dee").ToReady ().Jump ();
			Game.Get<EnemyMove> ("Cruiser").Hit (31);
			Game.Gm.stage = 2;
			g.Fail ();
			// The last post is compared whole as a tuple with stage 2 in its text; the continue
			// stage and the saved value also become 2.
			var last = Scores.posted [Scores.posted.Count - 1];
			Assert.Equal ((109531, 5000, "5000pts. Stage2", "Dee"), last);
			Assert.Equal (2, Game.Gm.contStage);
			string saved = null;
			// The assertion right after holds only if the callback has run before Get returns.
			DataStore.Get ("stage", false, v => saved = v);
			Assert.Equal ("2", saved);
		}
	}
}
