using UnityEngine;

/// <summary>
/// Moves toward a picked ground point: it stops within 0.1, walks when under 5 away and runs
/// otherwise, turning toward the target as it goes.
/// </summary>
public class SpiderMoveController : MonoBehaviour {

	private Vector3 targetWorldPosition;
	
	private bool isThereAnyTarget;
		                            
	// speed (when the distance to the target is 5 or more, the run speed is used)
	public float moveWalkSpeed = 5.0f;	// 5
	public float moveRunSpeed = 10.0f; // 10
	
	// rotational speed
	public float moveRotateSpeed = 2.0f; // 2
	
	// maximum length of the ray that picks the target
	public float maxMoveRayDistance = 1000.0f;
	
	// Use this for initialization
	void Start () {
		isThereAnyTarget = false;
	}
	
	// Update is called once per frame
	void Update () {
		// move
		if (isThereAnyTarget) {
			// current position
			Vector3 pos = transform.position;
            float distance = Vector3.Distance(pos, targetWorldPosition);
            
			// 1. arrive
			if (distance < 0.1f) {
				isThereAnyTarget = false;
				rigidbody.velocity = Vector3.zero;
				transform.SendMessage("ChangeStateToIdle", SendMessageOptions.DontRequireReceiver);
			}
			// 2. walk
			else if (distance < 5.0f) {
				// The vertical velocity is kept, so a jump made while moving is not cancelled.
				Vector3 velocity = (targetWorldPosition - pos).normalized * moveWalkSpeed;
				velocity.y = rigidbody.velocity.y;
				rigidbody.velocity = velocity;
				
				// Determine which direction to rotate towards
				Quaternion targetRotation = Quaternion.LookRotation(targetWorldPosition - pos);
				
				// Rotate the character towards the target
				transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, moveRotateSpeed * Time.deltaTime);

				// change state
				transform.SendMessage("ChangeStateToWalk", SendMessageOptions.DontRequireReceiver);
				
			}
			// 3. run
			else {
				Vector3 velocity = (targetWorldPosition - pos).normalized * moveRunSpeed;
				velocity.y = rigidbody.velocity.y;
				rigidbody.velocity = velocity;
				
				// Determine which direction to rotate towards
				Quaternion targetRotation = Quaternion.LookRotation(targetWorldPosition - pos);
				
				// Rotate the character towards the target
				transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, moveRotateSpeed * Time.deltaTime);

				// change state
				transform.SendMessage("ChangeStateToRun", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void StopMove() {
		isThereAnyTarget = false;
		// Only the move stops: the vertical velocity of a jump or a fall is kept.
		rigidbody.velocity = Vector3.up * rigidbody.velocity.y;
	}
	
	void DoMoveWorldLocation(Vector3 newTargetWorldPosition) {
		isThereAnyTarget = true;
		targetWorldPosition = newTargetWorldPosition;
		
		// guard	to avoid flying character
		targetWorldPosition.y = 0.0f;
	}
	
	void DoMove(Vector3 newTargetPosition) {
		// A ray from the near to the far clip plane through the screen point; clicks that hit
		// nothing or hit this character are ignored.
		Vector3 start = Camera.main.ScreenToWorldPoint(new Vector3(newTargetPosition.x, newTargetPosition.y, Camera.main.nearClipPlane));
		Vector3 end = Camera.main.ScreenToWorldPoint(new Vector3(newTargetPosition.x, newTargetPosition.y, Camera.main.farClipPlane));
		
		RaycastHit hit;
		if (Physics.Raycast(start, (end - start).normalized, out hit, maxMoveRayDistance)) {
			if (hit.collider.gameObject != gameObject) {
				isThereAnyTarget = true;
				targetWorldPosition = hit.point;
				
				// guard	to avoid flying character
				targetWorldPosition.y = 0.0f;
			}
		}
	}
}
