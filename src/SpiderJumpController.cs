/*
 * Starts a jump only when not already jumping by setting an upward rigidbody velocity, reports the
 * state through ChangeStateToJump, and ends the jump once the height drops back near zero.
 */
using UnityEngine;

public class SpiderJumpController : MonoBehaviour {

	private	bool isJumping;
	
	public	float fireUpVelocity = 10.0f;
	
	// Use this for initialization
	void Start () {
		isJumping = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (isJumping) {
			// Ground is taken to be at y 0.
			if (gameObject.transform.position.y < 0.001f) {
				isJumping = false;
				transform.SendMessage("ChangeStateToJump", isJumping, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void DoJump() {
		if (!isJumping) {
			isJumping = true;
			transform.SendMessage("ChangeStateToJump", isJumping, SendMessageOptions.DontRequireReceiver);
			gameObject.rigidbody.velocity = Vector3.up * fireUpVelocity;
		}
	}
}
