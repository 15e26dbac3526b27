/*
 * Reacts to a spider's contacts. While it touches a pillar or spider of the other side and is not
 * already attacking, it attacks if the target lies within 30 degrees of its heading and otherwise
 * moves toward it. Touching a box sends AddMunition, AddHealth and AddPoint for each positive
 * amount in the box and destroys it. The same happens for a box hit by one of its projectiles.
 */
using UnityEngine;

public class SpiderCollisionController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Called on every physics step while contact lasts. The isAttacking check keeps a single
	/// contact from restarting the attack on each step.
	/// </summary>
	void OnCollisionStay(Collision info){
		PillarHealthController pillarHealthController = info.gameObject.GetComponent<PillarHealthController>();
		SpiderHealthController spiderHealthController = info.gameObject.GetComponent<SpiderHealthController>();

		if (pillarHealthController) {
			SpiderHealthController ownHealthController = GetComponent<SpiderHealthController>();
			if(ownHealthController && ownHealthController.isAlly != pillarHealthController.isAlly){
				SpiderAttackController spiderAttackController = GetComponent<SpiderAttackController>();
				if(spiderAttackController && !spiderAttackController.isAttacking){
					
					Quaternion rotate = Quaternion.LookRotation(info.gameObject.transform.position - this.gameObject.transform.position);
					
					// Example: with a heading of 10° and a target bearing of 35°, the difference
					// is 25, so DoAttack is sent. A bearing of 60° gives 50, so the spider turns
					// by moving toward the target instead.
					float yawDifference = rotate.eulerAngles.y - this.gameObject.transform.rotation.eulerAngles.y;
					
					if(yawDifference < 30 && yawDifference > -30){
						transform.SendMessage ("DoAttack", info.gameObject, SendMessageOptions.DontRequireReceiver);
					}else{
						transform.SendMessage ("DoMoveWorldLocation", info.gameObject.transform.position, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}else if (spiderHealthController) {
			SpiderHealthController ownHealthController = GetComponent<SpiderHealthController>();
			if(ownHealthController && ownHealthController.isAlly != spiderHealthController.isAlly){
				SpiderAttackController spiderAttackController = GetComponent<SpiderAttackController>();
				if(spiderAttackController && !spiderAttackController.isAttacking){
					
					Quaternion rotate = Quaternion.LookRotation(info.gameObject.transform.position - this.gameObject.transform.position);
					
					float yawDifference = rotate.eulerAngles.y - this.gameObject.transform.rotation.eulerAngles.y;
					
					if(yawDifference < 30 && yawDifference > -30){
						transform.SendMessage ("DoAttack", info.gameObject, SendMessageOptions.DontRequireReceiver);
					}else{
						transform.SendMessage ("DoMoveWorldLocation", info.gameObject.transform.position, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Handles boxes the spider body touches directly. Box amounts of zero or below are skipped.
	/// </summary>
	void OnCollisionEnter(Collision info){
		BoxContainerController box = info.gameObject.GetComponent<BoxContainerController>();

		if (box) {
			if(box.boxMunitionCount > 0){
				transform.SendMessage ("AddMunition", box.boxMunitionCount, SendMessageOptions.DontRequireReceiver);
			}
			if(box.boxHealthCount > 0){
				transform.SendMessage ("AddHealth", box.boxHealthCount, SendMessageOptions.DontRequireReceiver);
			}
			if(box.boxPointCount > 0){
				transform.SendMessage ("AddPoint", box.boxPointCount, SendMessageOptions.DontRequireReceiver);
			}
			
			// The box is destroyed after its contents are granted, so it is gone before it could
			// be collected again.
			Destroy(info.gameObject, 0f);
		}
	}
	
	/// <summary>
	/// Receives boxes hit by this spider's projectiles, which MunitionController forwards for any
	/// hit on something other than a pillar or spider. The rewards are the same as for touching the
	/// box.
	/// </summary>
	void OnMunitionCollisionEnter(GameObject gObject){
		BoxContainerController box = gObject.GetComponent<BoxContainerController>();
		
		if (box) {
			if(box.boxMunitionCount > 0){
				transform.SendMessage ("AddMunition", box.boxMunitionCount, SendMessageOptions.DontRequireReceiver);
			}
			if(box.boxHealthCount > 0){
				transform.SendMessage ("AddHealth", box.boxHealthCount, SendMessageOptions.DontRequireReceiver);
			}
			if(box.boxPointCount > 0){
				transform.SendMessage ("AddPoint", box.boxPointCount, SendMessageOptions.DontRequireReceiver);
			}
			
			Destroy(gObject, 0f);
		}
	}
	
}
