/*
 * Orbits this pivot by mouse drag and zooms the external camera through the Thrust axis.
 */
using UnityEngine;

public class ExCameraController : MonoBehaviour {
	private Vector2 startPos;
	private Vector2 mousePosition;
	public GameObject exCamera;
	float moveX;
	float moveY;
	float wheel;
	
	void Start () {
	
	}
	
	void Update () {
		moveX=0;
		moveY=0;
		if(Input.GetMouseButtonDown(0)){
			startPos=Input.mousePosition;
		}else if(Input.GetMouseButton(0)){
			// Drags in the bottom quarter of the screen are ignored.
			if(Input.mousePosition.y>Screen.height/4){
				// Movement since the last frame is halved into degrees, so a 10 pixel move right
				// yaws 5 degrees about world up.
				moveX=(Input.mousePosition.x-startPos.x)/2;
				moveY=(Input.mousePosition.y-startPos.y)/2;
				startPos=Input.mousePosition;
			}
		}else if(Input.GetMouseButtonUp(0)){
			startPos=Vector2.zero;			
		}
		transform.Rotate(-moveY,0,0);
		transform.Rotate(0,moveX,0,Space.World);

		wheel=Input.GetAxis("Thrust");
		// Each input frame changes FOV by wheel*20 while it lies within 20 to 90. Once past a
		// bound, it is snapped back on the next input frame instead of changing.
		if(Mathf.Abs(wheel)>0){
			float fov=exCamera.GetComponent<Camera>().fieldOfView;
			if(fov<20){
				exCamera.GetComponent<Camera>().fieldOfView=20;
			}
			else if(fov>90){
				exCamera.GetComponent<Camera>().fieldOfView=90;
			}
			else{
				exCamera.GetComponent<Camera>().fieldOfView-=wheel*20;
			}
		}
	}
}
