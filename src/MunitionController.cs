/*
 * Turns a projectile's first contact into a message. A hit on a pillar or spider of the opposite
 * side from the shooter sends ApplyDamage with the shooter as the argument. Same-side hits do
 * nothing. A hit on anything else is passed back to the shooter through OnMunitionCollisionEnter.
 */
using UnityEngine;

public class MunitionController : MonoBehaviour {

	/// <summary>
	/// Set by SpiderFireController right after spawning, and it must be non-null by the time the
	/// projectile touches anything.
	/// </summary>
	public GameObject owner = null;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnCollisionEnter(Collision info){
		PillarHealthController pillarHealthController = info.gameObject.GetComponent<PillarHealthController>();
		SpiderHealthController spiderHealthController = info.gameObject.GetComponent<SpiderHealthController>();

		if (pillarHealthController) {
			SpiderHealthController munitionOwnerHealthController = owner.GetComponent<SpiderHealthController>();
			// The shooter needs its own SpiderHealthController to have a side at all; without one,
			// no damage is sent.
			if(munitionOwnerHealthController && munitionOwnerHealthController.isAlly != pillarHealthController.isAlly){
				info.transform.SendMessage ("ApplyDamage", owner, SendMessageOptions.DontRequireReceiver);
			}
		}else if (spiderHealthController) {
			SpiderHealthController munitionOwnerHealthController = owner.GetComponent<SpiderHealthController>();
			if(munitionOwnerHealthController && munitionOwnerHealthController.isAlly != spiderHealthController.isAlly){
				info.transform.SendMessage ("ApplyDamage", owner, SendMessageOptions.DontRequireReceiver);
			}
		} else {
			owner.transform.SendMessage("OnMunitionCollisionEnter", info.gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
	
}
