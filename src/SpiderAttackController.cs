/*
 * Runs a timed attack. DoAttack records the target, starts the timer and switches to the attack
 * state. After delay seconds, Update sends ApplyDamage to the target once, with this object as the
 * attacker, and then returns to idle. StopAttack cancels a pending hit before it lands.
 */
using UnityEngine;

public class SpiderAttackController : MonoBehaviour {

	public bool				isAttacking					= false;
	public float			delay						= 1.0f;

	private GameObject		attackingGameObject			= null;
	private float			timerForAttack				= 0.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (isAttacking && Time.time - timerForAttack > delay) {
			
			isAttacking = false;
			
			// The target may have been destroyed during the wait; in that case no damage is sent,
			// but the return to idle still happens.
			if(attackingGameObject && this.gameObject){
				attackingGameObject.transform.SendMessage ("ApplyDamage", this.gameObject, SendMessageOptions.DontRequireReceiver);
			}
			transform.SendMessage ("ChangeStateToIdle", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void DoAttack(GameObject gObject){
		
		isAttacking = true;
		
		attackingGameObject = gObject;
		
		timerForAttack = Time.time;
		transform.SendMessage ("ChangeStateToAttack", SendMessageOptions.DontRequireReceiver);
	}
	
	private void StopAttack(){
		isAttacking = false;
	}
	
}
