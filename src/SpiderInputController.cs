/*
 * Turns taps, swipes, clicks and the Jump button into DoJump, DoFire and DoMove messages sent to
 * the same object. A first tap or click starts a 0.3-second window and increments clickCount. A
 * second one inside that window sends DoFire, while a lone one sends DoMove once the window ends
 * and the count resets.
 */
using UnityEngine;

public class SpiderInputController : MonoBehaviour {
	
	private Vector2 prevMousePosition;
	
	private int clickCount;
	
	bool timer_running;
	float timer_for_double_click;
	float delay = 0.3f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Input.touchCount > 0) {
				Touch touch = Input.GetTouch(0);
				
				if (touch.phase == TouchPhase.Began) {
					prevMousePosition = touch.position;
				}
				else if (touch.phase == TouchPhase.Ended) {
					Vector2 currMousePosition = touch.position;
					// Only an upward swipe with no tap pending counts as a jump, and the vertical
					// distance travelled is passed along.
					if (clickCount == 0 && currMousePosition.y - prevMousePosition.y > 0.5f) {
						transform.SendMessage("DoJump", touch.position.y - prevMousePosition.y, SendMessageOptions.DontRequireReceiver);
					}
					else if (clickCount == 1) {
						clickCount ++;
						transform.SendMessage("DoFire", Input.mousePosition, SendMessageOptions.DontRequireReceiver);
					}
					else {
						// touch mode (double click impossible)
						timer_for_double_click = Time.time;
						clickCount ++;
					}	
				}			
			}
			// This is checked every frame: a tap at 1.0 s followed by another at 1.2 s fires, and
			// at 1.31 s the count returns to 0 without a move.
			if (Time.time - timer_for_double_click > delay) {
				if (clickCount == 1) {
					transform.SendMessage("DoMove", Input.mousePosition, SendMessageOptions.DontRequireReceiver);	
				}
				
				clickCount = 0;
			}	
		}
		else {
			if (Input.GetButton("Jump")) {
				transform.SendMessage("DoJump", SendMessageOptions.DontRequireReceiver);				
			}
			else if (Input.GetMouseButtonDown(0)) {
			    // mouse mode (doucle click possible)
				if (clickCount == 1) {
				    clickCount ++;
					transform.SendMessage("DoFire", Input.mousePosition, SendMessageOptions.DontRequireReceiver);
				}
				else {
					timer_for_double_click = Time.time;
				    clickCount ++;
				}	
				
			}
			else if (Time.time - timer_for_double_click > delay) {
				if (clickCount == 1) {
					transform.SendMessage("DoMove", Input.mousePosition, SendMessageOptions.DontRequireReceiver);
				}
				
				clickCount = 0;
			}
		}
	}
}
