/*
 * Sets the radar camera's orthographic size to 100, 150 or 300 from keypad 1 to 3 or the public
 * methods, and writes the same number to RangeText. Both objects are found by name in Start, so
 * the methods need Start to have run.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_InGame : MonoBehaviour {
	private GameObject raderCamera;
	private GameObject rangeText;
	

	// Use this for initialization
	void Start () {
		raderCamera = GameObject.Find("RaderCamera");
		rangeText = GameObject.Find("RangeText");
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Keypad3)){
			PressedRange3();
		}
		if(Input.GetKeyDown(KeyCode.Keypad2)){
			PressedRange2();
		}
		if(Input.GetKeyDown(KeyCode.Keypad1)){
			PressedRange1();
		}
	}
	
	public void PressedRange3(){
		raderCamera.GetComponent<Camera>().orthographicSize = 300;
		rangeText.GetComponent<Text>().text = "300";
	}
	
	public void PressedRange2(){
		raderCamera.GetComponent<Camera>().orthographicSize = 150;
		rangeText.GetComponent<Text>().text = "150";
	}
	
	public void PressedRange1(){
		raderCamera.GetComponent<Camera>().orthographicSize = 100;
		rangeText.GetComponent<Text>().text = "100";
	}
}
