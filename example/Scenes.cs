// The host's scenes, standing in for the game's Unity scenes and prefabs: each builder creates
// what the scripts look up by name, tag or child path, with the components and values they need,
// the button wiring and the animation events. No art: blank materials, empty renderers.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Each builder runs inside Engine.Load while Engine.building is set, so AwakeTree skips every
	/// object until the builder returns, and only then does each root object get Awake. Objects can
	/// therefore be created and wired in any order, as long as everything a script looks up in
	/// Awake exists by the end of the builder.
	/// </summary>
	public static class Scenes
	{
		// Where each stage's jump lands and how the ship faces (Fader1's arrays); the jump's
		// push carries the ship about 700 ahead, and each stage is laid out from there.
		static readonly Vector3[] arrival = {
			new Vector3 (0, 0, 0), new Vector3 (-200, 0, -890), new Vector3 (-300, 0, -890), new Vector3 (-600, 0, -1090),
			new Vector3 (-1200, -400, -1200), new Vector3 (-1200, 200, -1000), new Vector3 (1500, -400, 700)
		};
		/// <summary>
		/// Euler angles in degrees, x then y then z, with one entry per stage index 0 to 6, as in
		/// arrival. Heading turns an entry into a rotation.
		/// </summary>
		static readonly Vector3[] facing = {
			new Vector3 (0, 0, 0), new Vector3 (0, 5, 0), new Vector3 (10, 355, 20), new Vector3 (0, 10, 30),
			new Vector3 (-20, 0, 0), new Vector3 (0, 0, 0), new Vector3 (-15, -120, 20)
		};
		/// <summary>
		/// How far along the stage heading the ship is taken to coast past its arrival point. Rest,
		/// and through it BuildStage, place the whole stage from the resulting point.
		/// </summary>
		public const float Drift = 700;

		public static void Register ()
		{
			Engine.RegisterScene ("Title", BuildTitle);
			for (int s = 0; s <= 6; s++) {
				// A fresh copy on each pass is needed because otherwise every lambda would share
				// the one loop variable. Each would then read it as 7 once the loop ends, and
				// Heading would index past the end of facing.
				int stage = s;
				Engine.RegisterScene ("Scene0" + s, () => BuildStage (stage));
			}
		}

		// Where the ship comes to rest after the jump into a stage, and the stage's heading.
		public static Vector3 Rest (int stage)
		{
			// Stage 0 starts at the origin, where BuildPlayer puts the ship. For stage 1, facing
			// (0, 5, 0) gives a forward of about (0.087, 0, 0.996). Times 700 that is about (61,
			// 0, 697), so the ship rests at about (-139, 0, -193).
			return stage == 0 ? Vector3.zero : arrival [stage] + Heading (stage) * Vector3.forward * Drift;
		}

		public static Quaternion Heading (int stage)
		{
			return Quaternion.Euler (facing [stage].x, facing [stage].y, facing [stage].z);
		}

		static GameObject Obj (string name, Transform parent, Vector3 position)
		{
			GameObject go = new GameObject (name);
			if (parent != null)
				go.transform.SetParent (parent, false);
			// This is set after SetParent with worldPositionStays false, so position is local to
			// the parent. For a root object it is the world position.
			go.transform.localPosition = position;
			return go;
		}

		static GameObject Ui (string name, Transform parent)
		{
			// The object gets a RectTransform from the start, since the HUD gauges are cast to
			// RectTransform both in BuildHud and in Host.Screen.
			GameObject go = new GameObject (name, typeof(RectTransform));
			if (parent != null)
				go.transform.SetParent (parent, false);
			return go;
		}

		static Text Label (string name, Transform parent, string text)
		{
			Text t = Ui (name, parent).AddComponent<Text> ();
			t.text = text;
			return t;
		}

		static Button MakeButton (string name, Transform parent, string label)
		{
			// The button gets an Image, a child Text named Text carrying the label, and the Button
			// itself. Host's click command finds the object by name and invokes onClick only while
			// the Button is enabled and interactable.
			GameObject go = Ui (name, parent);
			go.AddComponent<Image> ();
			Label ("Text", go.transform, label);
			return go.AddComponent<Button> ();
		}

		static SphereCollider Sphere (GameObject go, float radius, bool trigger)
		{
			SphereCollider c = go.AddComponent<SphereCollider> ();
			c.radius = radius;
			c.isTrigger = trigger;
			return c;
		}

		static Rigidbody Body (GameObject go, float drag, float angularDrag)
		{
			Rigidbody rb = go.AddComponent<Rigidbody> ();
			rb.drag = drag;
			rb.angularDrag = angularDrag;
			return rb;
		}

		// An effect that removes itself after its time.
		static GameObject Effect (string name, float seconds)
		{
			GameObject go = new GameObject (name);
			go.AddComponent<SelfDestroy> ().sec = seconds;
			// Prefab takes the template out of the engine's lists, so the template's own
			// SelfDestroy never runs or counts down. Each copy made by Instantiate gets sec
			// through Engine.CopyFields, which copies a script's public fields.
			return Engine.Prefab (go);
		}

		static void BuildTitle ()
		{
			GM gm = new GameObject ("GM").AddComponent<GM> ();
			// There are seven skybox materials, as many as the stage scenes that Register adds,
			// each named by its index.
			gm.skyBox = new Material[7];
			for (int i = 0; i < 7; i++)
				gm.skyBox [i] = new Material { name = "Skybox" + i };

			GameObject fader0 = Ui ("Fader0", null);
			fader0.AddComponent<Image> ().color = new Color (0, 0, 0, 1);
			Animator fade = fader0.AddComponent<Animator> ();
			fade.AddEvent ("FadeMode", 1, 1f, "FadeEnd");
			fade.AddEvent ("FadeMode", 2, 1f, "FadeEnd");
			fader0.AddComponent<Fader0> ();

			GameObject panelResult = Ui ("Panel_Result", null);
			Result result = panelResult.AddComponent<Result> ();
			result.mission = Label ("Text_Mission", panelResult.transform, "");
			string[] kinds = { "Fighter", "Fortress", "Ship", "Bonus", "Total" };
			// The five kinds follow the order of the category enum (fighter, fortress, ship and
			// bonus), plus Total at index 4. number has only four slots, so at i = 4 only
			// Score_Total is made.
			result.number = new Text[4];
			result.score = new Text[5];
			for (int i = 0; i < 5; i++) {
				if (i < 4)
					result.number [i] = Label ("Number_" + kinds [i], panelResult.transform, "0");
				result.score [i] = Label ("Score_" + kinds [i], panelResult.transform, "0");
			}
			Button returnButton = MakeButton ("Button_Return", panelResult.transform, "RETURN");
			Button_Return ret = returnButton.gameObject.AddComponent<Button_Return> ();
			returnButton.onClick.AddListener (ret.ReturnPressed);

			GameObject panelTitle = Ui ("Panel_Title", null);
			Button start = MakeButton ("Button_Start", panelTitle.transform, "NEW GAME");
			Button cont = MakeButton ("Button_Continue", panelTitle.transform, "STAGE 1");
			Button signIn = MakeButton ("Button_SignIn", panelTitle.transform, "SIGN IN");
			Label ("Welcome", panelTitle.transform, "");

			GameObject buttonTitle = new GameObject ("Button_Title");
			buttonTitle.AddComponent<AudioSource> ();
			// Button_Title sits on its own object with an AudioSource. It receives the three title
			// buttons' clicks only through the listeners added here.
			Button_Title bt = buttonTitle.AddComponent<Button_Title> ();
			start.onClick.AddListener (bt.PressedStart);
			cont.onClick.AddListener (bt.PressedContinue);
			signIn.onClick.AddListener (bt.PressedSignIn);

			new GameObject ("Title").AddComponent<Title> ();
			new GameObject ("TitleModel").AddComponent<Titlerotate> ();
		}

		static void BuildStage (int stage)
		{
			// Engine.Load destroys every root object not marked keep before it builds. Stages
			// after 0 therefore have a Player only if it was kept when the previous stage was
			// left; the HUD, the carrier and the rest are rebuilt each time.
			if (stage == 0)
				BuildPlayer ();
			BuildHud ();
			Quaternion q = Heading (stage);
			Vector3 rest = Rest (stage);
			// After stage 0 the carrier waits out of sight; coming out, it travels about 1000
			// forward and stops just ahead of where the ship came to rest.
			BuildCarrier (stage == 0 ? Vector3.zero : rest - q * Vector3.forward * 900, q);

			GameObject bgm = new GameObject ("BGM");
			bgm.AddComponent<AudioSource> ();
			bgm.AddComponent<AudioSource> ();
			bgm.AddComponent<BGM> ();
			Button_InGame inGame = new GameObject ("Button_InGame").AddComponent<Button_InGame> ();
			// RangeText starts at 150. That is the middle of the three range buttons (100, 150,
			// 300) and equals the radar camera's orthographic size set in BuildPlayer.
			Label ("RangeText", null, "150");
			MakeButton ("Button_Range1", null, "100").onClick.AddListener (inGame.PressedRange1);
			MakeButton ("Button_Range2", null, "150").onClick.AddListener (inGame.PressedRange2);
			MakeButton ("Button_Range3", null, "300").onClick.AddListener (inGame.PressedRange3);
			new GameObject ("MouseCursor").AddComponent<MouseCursor> ();
			GameObject fader1 = new GameObject ("Fader1");
			fader1.AddComponent<Animator> ().AddEvent ("Fade", true, 1.5f, "FadeIn");
			fader1.AddComponent<Fader1> ();

			// Stages 1 to 5 share one battle layout, placed relative to each stage's rest point
			// and heading. Stage 6 gets the fortress, and stage 0 gets neither.
			if (stage >= 1 && stage <= 5)
				BuildBattle (rest, q);
			if (stage == 6)
				BuildFortress (rest, q);
		}

		static void BuildPlayer ()
		{
			GameObject player = Obj ("Player", null, Vector3.zero);
			player.tag = "Player";
			Body (player, 1, 1).isKinematic = true;
			Sphere (player, 1.5f, false);
			for (int i = 0; i < 8; i++)
				player.AddComponent<AudioSource> ();
			ShipMove ship = player.AddComponent<ShipMove> ();
			ship.missileConsumption = 30;
			// The weapon and effect templates are made here as prefabs, outside the scene.
			// DebriSpawn below shares the ship's debris prefab rather than getting its own.
			ship.laser = Shot ("Laser", typeof(Laser));
			ship.missile = Torpedo ("PhotonTorpedo", typeof(PhotonTorpedo));
			ship.spark = Effect ("Spark", 1);
			ship.debri = Effect ("Debri", 1);
			ship.hyperdrive = Effect ("Hyperdrive", 3);
			player.AddComponent<MouseControl> ();

			// The laser cannons sit 2 to each side of the ship's centre and 2.5 ahead of it. The
			// torpedo tubes sit in the same places but 1 lower.
			Obj ("LaserCanon1", player.transform, new Vector3 (-2, 0, 2.5f));
			Obj ("LaserCanon2", player.transform, new Vector3 (2, 0, 2.5f));
			Obj ("TorpedoCanon1", player.transform, new Vector3 (-2, -1, 2.5f));
			Obj ("TorpedoCanon2", player.transform, new Vector3 (2, -1, 2.5f));
			// It is named MainCamera because VisibleSensor finds it by that name to test whether
			// an enemy is on screen.
			GameObject mainCamera = Obj ("MainCamera", player.transform, new Vector3 (0, 0.5f, 0));
			mainCamera.AddComponent<Camera> ();
			mainCamera.AddComponent<Skybox> ();
			Obj ("DebriSpawn", player.transform, Vector3.zero).AddComponent<DebriSpawn> ().debri = ship.debri;
			GameObject rader = Obj ("RaderCamera", player.transform, new Vector3 (0, 100, 0));
			// The radar camera sits 100 above the ship and is pitched 90 degrees to look straight
			// down. At orthographic size 150 it shows 150 units above and below its centre.
			rader.transform.localRotation = Quaternion.Euler (90, 0, 0);
			rader.AddComponent<Camera> ().orthographicSize = 150;
			GameObject pivot = Obj ("ExCameraPivot", player.transform, Vector3.zero);
			ExCameraController exControl = pivot.AddComponent<ExCameraController> ();
			exControl.exCamera = Obj ("ExternalCamera", pivot.transform, new Vector3 (0, 0, -5));
			// Depth -1 sorts the external view below any camera left at depth 0.
			exControl.exCamera.AddComponent<Camera> ().depth = -1;
		}

		static void BuildHud ()
		{
			HUDControl hud = new GameObject ("HUDControl").AddComponent<HUDControl> ();
			hud.spark = Effect ("Spark", 1);
			// These are seven bare images looked up by name. The first four are the ones
			// Host.Screen reports as gauges.
			foreach (string gauge in new[] { "ThrustGrayPositive", "ThrustGrayNegative", "VelocityGray", "MissileGray", "EnergyColor", "ShieldColor", "NavIcon" })
				Ui (gauge, null).AddComponent<Image> ();
			// The scripts redraw these only on a change; they start at full shield, full torpedo
			// charge and zero thrust, where HUDControl would draw them.
			Image shield = GameObject.Find ("ShieldColor").GetComponent<Image> ();
			shield.fillAmount = 0.75f;
			shield.color = new Color (0.5f, 1, 0, 0.8f);
			((RectTransform)GameObject.Find ("MissileGray").transform).anchoredPosition = new Vector2 (100, 0);
			((RectTransform)GameObject.Find ("ThrustGrayPositive").transform).anchoredPosition = new Vector2 (24, 0);
			((RectTransform)GameObject.Find ("ThrustGrayNegative").transform).anchoredPosition = new Vector2 (-75, 0);
			Label ("LOCKED ON", Ui ("Panel_LockedCaution", null).transform, "CAUTION: LOCKED ON");
			Label ("INCOMING", Ui ("Panel_IncomingWarning", null).transform, "WARNING: INCOMING MISSILE");
			Ui ("EnergyLow", null).AddComponent<Animator> ();
			Ui ("ShieldLow", null).AddComponent<Animator> ();
			Ui ("OuterSight", null).AddComponent<Animator> ();

			GameObject fader2 = Ui ("Fader2", null);
			// The image starts disabled, so Fader2's cover is not drawn when the stage opens.
			fader2.AddComponent<Image> ().enabled = false;
			Animator fade = fader2.AddComponent<Animator> ();
			// Under FadeMode 1, EraseAll is listed at 0.5 seconds, a second before FadeEnd at 1.5.
			// FadeMode 2 sends only Destroyed, at 3 seconds.
			fade.AddEvent ("FadeMode", 1, 0.5f, "EraseAll");
			fade.AddEvent ("FadeMode", 1, 1.5f, "FadeEnd");
			fade.AddEvent ("FadeMode", 2, 3f, "Destroyed");
			fader2.AddComponent<Fader2> ();

			GameObject uiCamera = Obj ("UICamera", null, new Vector3 (3000, 3000, 3000));
			uiCamera.AddComponent<Camera> ();
			uiCamera.AddComponent<Animator> ().AddEvent ("damaged", true, 0.3f, "ShakeOff");
			uiCamera.AddComponent<CameraShake> ();

			Label ("NavTypeText", null, "NAV Off");
			Label ("NavNameText", null, "");
			// Nav1 and Nav2 each hold an Arrow image as a child. Host.Screen reads the z rotation
			// from the parents, not from the arrows.
			Ui ("Arrow", Ui ("Nav1", null).transform).AddComponent<Image> ();
			Ui ("Arrow", Ui ("Nav2", null).transform).AddComponent<Image> ();
			Label ("NavDistance", null, "");
			Label ("Text_FrontMessage", null, "").gameObject.AddComponent<Animator> ();
			Label ("LeftBottomText", null, "");
		}

		static void BuildCarrier (Vector3 position, Quaternion rotation)
		{
			GameObject booster = Obj ("Booster", null, position);
			booster.transform.rotation = rotation;
			Animator gate = booster.AddComponent<Animator> ();
			gate.AddEvent ("GateOpen", true, 1f, "Opened");
			gate.AddEvent ("GateOpen", false, 1f, "Closed");
			BoosterShip carrier = booster.AddComponent<BoosterShip> ();
			carrier.hyperdrive = Effect ("Hyperdrive", 3);
			carrier.hyperdriveFX = Effect ("HyperdriveFX", 3);
			GameObject body = Obj ("BoosterShip", booster.transform, Vector3.zero);
			Obj ("BSEngineEffect", body.transform, new Vector3 (0, 0, -30));
			// Both triggers are centred on the hull: the guide area reaches 40 out and the docking
			// bay only 3. A ship closing on the hull therefore enters the guide area before the
			// bay.
			GameObject guide = Obj ("GuideArea", body.transform, Vector3.zero);
			guide.AddComponent<GuideArea> ();
			Sphere (guide, 40, true);
			GameObject dock = Obj ("DockingBay", body.transform, Vector3.zero);
			dock.AddComponent<Docking> ();
			Sphere (dock, 3, true);
		}

		// A bolt: a trigger on a body, gone after a while if it hits nothing.
		static GameObject Shot (string name, Type script)
		{
			GameObject shot = new GameObject (name);
			shot.tag = "Laser";
			Body (shot, 0, 0);
			Sphere (shot, 0.3f, true);
			// The script type is known only at run time, so its fields are set by reflection. The
			// type must declare public fields named flashHit and flashVoid; otherwise GetField
			// returns null and SetValue throws.
			MonoBehaviour s = (MonoBehaviour)shot.AddComponent (script);
			GameObject flashHit = Effect ("FlashHit", 0.5f), flashVoid = Effect ("FlashVoid", 0.5f);
			script.GetField ("flashHit").SetValue (s, flashHit);
			script.GetField ("flashVoid").SetValue (s, flashVoid);
			shot.AddComponent<SelfDestroy> ().sec = 2;
			return Engine.Prefab (shot);
		}

		// A homing torpedo or missile, with a radar blip.
		static GameObject Torpedo (string name, Type script)
		{
			GameObject torpedo = new GameObject (name);
			Body (torpedo, 0, 0);
			Sphere (torpedo, 0.5f, true);
			torpedo.AddComponent<Renderer> ();
			torpedo.AddComponent<Halo> ();
			Obj ("RaderObject", torpedo.transform, Vector3.zero).AddComponent<Renderer> ();
			MonoBehaviour s = (MonoBehaviour)torpedo.AddComponent (script);
			script.GetField ("explosion").SetValue (s, Effect ("Explosion", 2));
			// These values must be boxed floats, because FieldInfo.SetValue does not convert a
			// boxed int to a float field. Writing 120 without the f would throw ArgumentException.
			script.GetField ("maxRotateSpeed").SetValue (s, 120f);
			script.GetField ("minimumRotateTime").SetValue (s, 0.3f);
			return Engine.Prefab (torpedo);
		}

		// The "Enemy" collider of an enemy, with its sensor.
		static void EnemyCollider (GameObject enemy, float radius)
		{
			// The Hull child carries the tag, the collider and the sensor. VisibleSensor.Destroyed
			// removes the Hull's parent, so the whole enemy goes with it.
			GameObject hitBox = Obj ("Hull", enemy.transform, Vector3.zero);
			hitBox.tag = "Enemy";
			Sphere (hitBox, radius, false);
			hitBox.AddComponent<Renderer> ();
			hitBox.AddComponent<MeshExploder> ();
			// VisibleSensor looks for an EnemyMove above it. On the launcher, whose script is
			// EnemyStable, it finds none, so it makes no sight and returns at once each frame.
			VisibleSensor sensor = hitBox.AddComponent<VisibleSensor> ();
			sensor.range = 300;
			// Each call makes its own sight template, kept out of the scene by Prefab. Each sensor
			// instantiates one copy of it in Start.
			sensor.sight = Ui ("Sight", null);
			sensor.sight.AddComponent<Image> ().color = new Color (1, 1, 1, 0.8f);
			sensor.sight.AddComponent<TargetSight> ();
			Engine.Prefab (sensor.sight);
		}

		static EnemyMove Enemy (string name, string tag, Vector3 position, EnemyMove.EnemyType type, int shield, int category, int score)
		{
			GameObject go = Obj (name, null, position);
			go.tag = tag;
			go.AddComponent<AudioSource> ();
			go.AddComponent<AudioSource> ();
			EnemyMove enemy = go.AddComponent<EnemyMove> ();
			enemy.enemytype = type;
			enemy.maxShield = shield;
			enemy.category = category;
			enemy.score = score;
			enemy.explosion = Effect ("Explosion", 2);
			return enemy;
		}

		// TurretBase/TurretBody/BarrelBody/Canon, as EnemyMove and EnemyStable find them. The
		// barrel starts raised: it only takes pitches between 270 and 359.
		static void Turret (GameObject go)
		{
			Transform b = Obj ("TurretBase", go.transform, Vector3.zero).transform;
			b = Obj ("TurretBody", b, new Vector3 (0, 1, 0)).transform;
			b = Obj ("BarrelBody", b, new Vector3 (0, 0.5f, 0)).transform;
			// A pitch of -20 reads back as 340 in Euler angles, inside the 270 to 359 range the
			// barrel accepts.
			b.localRotation = Quaternion.Euler (-20, 0, 0);
			Obj ("Canon", b, new Vector3 (0, 0, 4));
		}

		static void BuildBattle (Vector3 rest, Quaternion q)
		{
			// These are the stage's own forward, right and up axes. Every position below is the
			// rest point plus multiples of them, so the layout turns with the stage heading; the
			// cruiser, for one, sits 200 ahead and 60 to the right.
			Vector3 f = q * Vector3.forward, r = q * Vector3.right, u = q * Vector3.up;
			// One laser template and one missile template are shared by the fighter, the turret
			// and the launcher.
			GameObject enemyLaser = Shot ("EnemyLaser", typeof(EnemyLaser));
			GameObject missile = Torpedo ("EnemyMissile", typeof(PhotonTorpedoEnemy));

			// The cruiser has shield 30, category 2 (the ship slot of GM.numbers and GM.score), a
			// score of 5000 and a hull radius of 10.
			EnemyCollider (Enemy ("Cruiser", "EnemyShip", rest + f * 200 + r * 60, EnemyMove.EnemyType.destructible, 30, 2, 5000).gameObject, 10);

			// The fighter is built at the origin and made a prefab only after its children and
			// hull exist, since Prefab takes the whole tree out of the scene. It serves only as
			// the template held in the spawn point's enemyKind.
			EnemyMove fighter = Enemy ("Fighter", "EnemyFighter", Vector3.zero, EnemyMove.EnemyType.fighter, 6, 0, 1000);
			Body (fighter.gameObject, 1, 5);
			fighter.force = 20;
			fighter.maxRotateSpeed = 90;
			fighter.minimumRotateTime = 0.5f;
			fighter.launchTime = 2;
			fighter.laser = enemyLaser;
			fighter.missile = missile;
			Obj ("Raycaster", fighter.transform, Vector3.zero);
			Obj ("LaserCanon", fighter.transform, new Vector3 (0, 0, 3));
			EnemyCollider (fighter.gameObject, 2);
			Engine.Prefab (fighter.gameObject);
			SpawnPoint spawn = Obj ("SpawnPoint", null, rest + f * 350 - r * 60).AddComponent<SpawnPoint> ();
			spawn.enemyKind = new[] { fighter.gameObject };
			spawn.range = 400;
			spawn.interval = 4;

			EnemyMove turret = Enemy ("Turret", "Untagged", rest + f * 260 - r * 40 - u * 30, EnemyMove.EnemyType.turret, 9, 1, 1500);
			turret.maxRotateSpeed = 90;
			turret.minimumRotateTime = 0.3f;
			turret.laser = enemyLaser;
			Turret (turret.gameObject);
			EnemyCollider (turret.gameObject, 3);

			// The launcher uses EnemyStable, not EnemyMove. Its shield, score, category and
			// steering values are therefore set here one by one instead of through Enemy.
			GameObject launcherObj = Obj ("Launcher", null, rest + f * 280 + r * 40 - u * 30);
			launcherObj.AddComponent<AudioSource> ();
			launcherObj.AddComponent<AudioSource> ();
			EnemyStable launcher = launcherObj.AddComponent<EnemyStable> ();
			launcher.enemytype = EnemyStable.EnemyType.launcher;
			launcher.maxShield = 9;
			launcher.category = 1;
			launcher.score = 2000;
			launcher.maxRotateSpeed = 90;
			launcher.minimumRotateTime = 0.3f;
			launcher.explosion = Effect ("Explosion", 2);
			launcher.missile = missile;
			Turret (launcherObj);
			EnemyCollider (launcherObj, 3);

			GameObject area = Obj ("ExplosionArea", null, rest + f * 60 + r * 150);
			area.AddComponent<ExplosionArea> ();
			Sphere (area, 30, true);

			GameObject ally = Obj ("AllyBase", null, rest + f * 100 - r * 250);
			ally.tag = "AllyShip";
			VesselAlly vessel = ally.AddComponent<VesselAlly> ();
			// VesselAlly.ReduceShield destroys the base when the count reaches exactly 0, so this
			// base takes 10 torpedo hits.
			vessel.shield = 10;
			vessel.explosion = Effect ("Explosion", 2);
			GameObject allyBody = Obj ("AllyBody", ally.transform, Vector3.zero);
			allyBody.tag = "AllyShipBody";
			Sphere (allyBody, 15, false);
			// The launcher sits 250 ahead of the ally base. The next target is found by name while
			// the stage is built, so it is set only if the Player was kept from the stage before.
			TorpedoLauncher torpedoLauncher = Obj ("TorpedoLauncher", null, ally.transform.position + f * 250).AddComponent<TorpedoLauncher> ();
			torpedoLauncher.torpedo = Torpedo ("ShipTorpedo", typeof(PhotonTorpedoShip));
			// The tag goes on the torpedo template, and CloneTree copies tags, so every fired copy
			// carries it too.
			torpedoLauncher.torpedo.tag = "EnemyWeapon";
			torpedoLauncher.target = ally;
			torpedoLauncher.nextTarget = GameObject.Find ("Player");
			torpedoLauncher.startInterval = 3;
			torpedoLauncher.interval = 6;

			GameObject center = Obj ("BattleShipCenter", null, rest + f * 1500 + u * 300);
			// The battleship starts 200 to the right of a centre point 1500 ahead and 300 up. That
			// point is what BattleShipRotate is given as center.
			BattleShipRotate battleShip = Obj ("BattleShip", null, center.transform.position + r * 200).AddComponent<BattleShipRotate> ();
			battleShip.center = center;
			battleShip.speed = 3;
			Obj ("Planet", null, rest + f * 5000).AddComponent<Rotater> ().y = 1;
		}

		static void BuildFortress (Vector3 rest, Quaternion q)
		{
			Vector3 f = q * Vector3.forward, r = q * Vector3.right, u = q * Vector3.up;
			GameObject exit = Obj ("Evacuate", null, rest + f * 150 + u * 80);
			Evacuate evacuate = exit.AddComponent<Evacuate> ();
			Sphere (exit, 10, true);
			Shutters shutters = Obj ("Shutters", null, exit.transform.position).AddComponent<Shutters> ();
			shutters.shutter = new Transform[5];
			for (int i = 0; i < 5; i++)
				shutters.shutter [i] = Obj ("Shutter" + i, shutters.transform, new Vector3 (i * 4 - 8, 0, -10)).transform;
			shutters.closing = true;

			// Tagged as an enemy base, the fortress keeps the stage from clearing: it ends
			// through the exit.
			GameObject fortress = Obj ("Fortress", null, rest + f * 400);
			fortress.tag = "EnemyShip";
			fortress.AddComponent<Renderer> ();
			fortress.AddComponent<MeshExploder> ();
			Sphere (fortress, 60, false);
			// Once both generators are gone, Vessel counts wait down by Time.deltaTime. A wait of
			// 60 is 3000 frames of 0.02 seconds at timeScale 1.
			Vessel vessel = fortress.AddComponent<Vessel> ();
			vessel.evacuate = evacuate;
			vessel.explosion = Effect ("Explosion", 2);
			vessel.wait = 60;
			// Two generators stand 50 to either side of a point 250 ahead (i = 0 gives -50, i = 1
			// gives +50). They carry the ShieldGenerator tag that Vessel counts each frame, and
			// destroying one removes its tagged root object.
			for (int i = 0; i < 2; i++)
				EnemyCollider (Enemy ("ShieldGenerator" + (i + 1), "ShieldGenerator", rest + f * 250 + r * (i * 100 - 50), EnemyMove.EnemyType.destructible, 15, 1, 3000).gameObject, 5);
		}
	}
}
