/*
 * Spawns up to totalPrefabCount copies of a prefab, at most one per delay interval. Each copy is
 * placed 7 units from this object toward the first still-existing target, at ground height. Every
 * frame, each spawned copy whose SpiderAnimationController is idle is also ordered by
 * DoMoveWorldLocation toward that first live target. A destroyed copy leaves its slot null, so the
 * slot is refilled later.
 */
using UnityEngine;

public class PillarCreateController : MonoBehaviour {

	public GameObject prefab = null;
	public GameObject[] targetObject = null;
	public int totalPrefabCount = 3;
	public float delay = 10f;

	private float timerForCreate = 0f;

	private GameObject[] prefabInstance = null;

	// Use this for initialization
	void Start () {
		prefabInstance = new GameObject[totalPrefabCount];
		timerForCreate = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
	
		// The timer is reset only when a copy is created. Once the delay has passed with every
		// slot filled, a freed slot is refilled on the very next frame.
		if (Time.time - timerForCreate > delay) {
			
			for(int i=0; i<totalPrefabCount; i++){
				
				if(null == prefabInstance[i]){
					
					GameObject instance = (GameObject)Instantiate(prefab);
					
					for(int j=0; j<targetObject.Length; j++){
						
						if(targetObject[j]){

							// Example: a target 20 units due east of this object puts the copy 7
							// units due east, at y = -0.02.
							Quaternion rotate = Quaternion.LookRotation(targetObject[j].transform.position - this.transform.position);
							
							Vector3 direction = rotate * Vector3.forward;
							
							Vector3 destination = this.transform.position + direction.normalized * 7f;
							
							destination.y = -0.02f;
							
							instance.transform.position = destination;
							
							instance.rigidbody.MovePosition(destination);
							break;
						}
					}
					
					prefabInstance[i] = instance;
					timerForCreate = Time.time;
					break;
				}
			}
		}

		for(int i=0; i<totalPrefabCount; i++){
			
			if(prefabInstance[i]){
				
				SpiderAnimationController spiderAnimationController = prefabInstance[i].GetComponent<SpiderAnimationController>();
				
				if(spiderAnimationController && SpiderAnimationController.SpiderAnimationStateEnum.SpiderAnimationState_IDLE == spiderAnimationController.state){
					
					for(int j=0; j<targetObject.Length; j++){
						
						if(targetObject[j]){
							
							// Only the first live target is used. Copies that are moving or
							// attacking are left alone until they return to idle.
							prefabInstance[i].transform.SendMessage ("DoMoveWorldLocation", targetObject[j].transform.position, SendMessageOptions.DontRequireReceiver);
							break;
						}
					}
				}
			}
		}
	}
}
