/*
 * Keeps game-wide state that other scripts read. That state is a static Gamestate, static score
 * and count arrays, and the current stage's progress. Awake keeps only the first GM across scene
 * loads. Start resets the game and enters Playing when debugging, otherwise Title. SetCriterion
 * picks the stage's skybox and counts enemy ships. CheckCriterion then counts each ship kill down
 * and declares the stage done once ships and fighters run out.
 */
using UnityEngine;

public class GM : MonoBehaviour {


	public enum Gamestate{
		Title,
		SystemCheck,
		HyperSpaceIn,
		HyperSpaceOut,
		Playing,
		Docked,
		Failed,
		Destroyed,
		Ending,
		Accomplished,

	}

	public static Gamestate state;

	public bool stageAccomplished;


	public Material[] skyBox;

	public int stage;
	public int numberShips;

	public bool debugging;


	public static int[] numbers;
	public static int[] score;
	public static bool isAccomplished;
	public static bool isExisting;

	public bool cont;
	public int contStage;

	public bool mute;
	public float masterVolume;




	// Use this for initialization

	void Awake () {
		// isExisting is static and survives scene loads, so any later GM copy destroys itself;
		// Destroy takes effect at frame end, so the lines below still run on that copy.
		if (!isExisting) {
			DontDestroyOnLoad (gameObject);
			isExisting = true;

		}else {
			
			Destroy (gameObject);
		}

		masterVolume = 0.5f;
		mute = false;

		contStage = 1;

	}
	
	void Start () {
		ResetGame ();

		if (debugging) {
			state = Gamestate.Playing;

			stageAccomplished = false;
			SetCriterion ();
		} else {
			state = Gamestate.Title;
			stageAccomplished = true;
		} 


	}
	
	public void SetCriterion(){

		// skyBox is indexed by stage, so it needs an entry for every stage number reached.
		GameObject.Find ("MainCamera").GetComponent<Skybox> ().material = skyBox [stage];


		var EnemyShips = GameObject.FindGameObjectsWithTag ("EnemyShip");
		numberShips = EnemyShips.Length;
		Debug.Log (numberShips + " Enemy Ships");

		stageAccomplished = false;

	}

	public void CheckCriterion(int category){

		var EnemyFighters = GameObject.FindGameObjectsWithTag ("EnemyFighter");


		// Only category 2 reduces the ship count.
		if(category == 2){
			numberShips -= 1;

		}

		if (numberShips == 0) {
			// && binds tighter than ||, so the stage completes on a category 2 call with no
			// fighters found, or a category 0 call with exactly one fighter still found.
			if (category == 2 && EnemyFighters.Length == 0 || category == 0 && EnemyFighters.Length == 1 ) {


				Color color = new Color (0.5f, 1.0f, 0, 0.8f);

				GameObject.Find ("HUDControl").GetComponent<HUDControl> ().FrontMessage (color, "MISSION  ACCOMPLISHED" +
					"\n" +
					"\nRETURN  TO  THE  BOOSTER  SHIP", true);

				stageAccomplished = true;
				GameObject.Find ("Booster").GetComponent<BoosterShip> ().BoosterShipOut ();



			}

		}

	}

	public void ResetGame(){
		// The arrays are indexed by category values; HUDControl writes to the fortress and
		// noRefuel slots.
		numbers = new int[4];
		score = new int[5];

		// When debugging, the stage set in the inspector is kept.
		if (!debugging) {
			stage = 0;
		}
		isAccomplished = false;

		stageAccomplished = true;

	}
}
