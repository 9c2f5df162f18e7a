/*
 * Fills the result panel from GM's static results and, for a signed-in GameJolt user, posts the
 * total score. The mission line turns green or red by GM.isAccomplished, and four counts and four
 * scores are copied across, with their sum in score[4], so score needs five entries and number
 * four.
 */
using UnityEngine;
using UnityEngine.UI;
using GameJolt.API;
using GameJolt.API.Core;

public class Result : MonoBehaviour {

	public Text[] number;
	public Text[] score;
	public Text mission;
	private GM gm;

	// Use this for initialization
	void Start () {
		gm = GameObject.Find("GM").GetComponent<GM>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ResultCalc(){
		if (GM.isAccomplished) {
			mission.color = new Color(0,1,0,1);
			mission.text = "MISSION ACCOMPLISHED";
		}else{
			mission.color = new Color(1,0,0,1);
			mission.text = "MISSION FAILED";
		}

		for (int i=0; i<4; i++) {
			number[i].text = GM.numbers[i].ToString();
		}
		int total = 0;
		for (int i=0; i<4; i++) {
			score[i].text = GM.score[i].ToString();
			total += GM.score[i];
		}
		score[4].text = total.ToString();

		if (MonoSingleton<Manager>.Instance.CurrentUser != null) {
			string addText;
			if (GM.isAccomplished) {
				addText = "Completed";
			} else {
				// With stage 3 and a total of 1200 the posted text is "1200pts. Stage3".
				addText = "Stage" + gm.stage;
			}

			Scores.Add (total, total.ToString()+"pts. "+addText, 109531);
		}
	}
}
