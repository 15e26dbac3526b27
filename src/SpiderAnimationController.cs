/*
 * Keeps a spider's animation state and plays the matching clip each frame. Other components change
 * the state by sending ChangeStateTo… messages. Those handlers also send StopMove and/or
 * StopAttack so the movement and attack components on the same object halt when the new state does
 * not allow them. Death is sticky: once it is set, the other transitions only stop movement and
 * attacks and leave the state unchanged.
 */
using UnityEngine;

public class SpiderAnimationController : MonoBehaviour {

	public enum SpiderAnimationStateEnum{
		SpiderAnimationState_IDLE			= 0,
		SpiderAnimationState_DEATH			= 1,
		SpiderAnimationState_WALK			= 2,
		SpiderAnimationState_RUN			= 3,
		SpiderAnimationState_ATTACK			= 4,
		SpiderAnimationState_ATTACK_LEFT	= 5,
		SpiderAnimationState_ATTACK_RIGHT	= 6,
		SpiderAnimationState_JUMP			= 7
	}
	
	/// <summary>
	/// Public so other components can read it; PillarCreateController issues move orders only while
	/// this is IDLE.
	/// </summary>
	public SpiderAnimationStateEnum state;

	/// <summary>
	/// Holds the state to return to when a jump ends.
	/// </summary>
	private SpiderAnimationStateEnum beforeJumpState;

	// Use this for initialization
	void Start () {
		
		state = SpiderAnimationStateEnum.SpiderAnimationState_IDLE;
		
		beforeJumpState = SpiderAnimationStateEnum.SpiderAnimationState_IDLE;
	}

	/// <summary>
	/// Stops both movement and attack in any state, but switches to IDLE only when the spider is
	/// not dead.
	/// </summary>
	private void ChangeStateToIdle(){
		if (state != SpiderAnimationStateEnum.SpiderAnimationState_DEATH) {
			transform.SendMessage ("StopMove", SendMessageOptions.DontRequireReceiver);
			transform.SendMessage ("StopAttack", SendMessageOptions.DontRequireReceiver);
			state = SpiderAnimationStateEnum.SpiderAnimationState_IDLE;
		}else {
			transform.SendMessage ("StopMove", SendMessageOptions.DontRequireReceiver);
			transform.SendMessage ("StopAttack", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Stops movement so the spider stands still while attacking, and leaves the attack running. A
	/// dead spider has both stopped instead.
	/// </summary>
	private void ChangeStateToAttack(){
		if (state != SpiderAnimationStateEnum.SpiderAnimationState_DEATH) {
			transform.SendMessage ("StopMove", SendMessageOptions.DontRequireReceiver);
			state = SpiderAnimationStateEnum.SpiderAnimationState_ATTACK;
		}else {
			transform.SendMessage ("StopMove", SendMessageOptions.DontRequireReceiver);
			transform.SendMessage ("StopAttack", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Unconditional, and sent by the health components on the first fatal hit.
	/// </summary>
	private void ChangeStateToDeath(){
		transform.SendMessage ("StopMove", SendMessageOptions.DontRequireReceiver);
		transform.SendMessage ("StopAttack", SendMessageOptions.DontRequireReceiver);
		state = SpiderAnimationStateEnum.SpiderAnimationState_DEATH;
	}
	
	/// <summary>
	/// Jump stores the prior state and restores it when the jump ends; a second jump start without
	/// an end overwrites the stored state with Jump. Once dead, jump messages are ignored, as Death
	/// is final.
	/// </summary>
	private void ChangeStateToJump(bool isJumping){
		if (state == SpiderAnimationStateEnum.SpiderAnimationState_DEATH) {
			return;
		}
		if(isJumping){
			beforeJumpState = state;
			state = SpiderAnimationStateEnum.SpiderAnimationState_JUMP;
		}else{
			state = beforeJumpState;
		}
	}
	
	/// <summary>
	/// Walking stops a pending attack but leaves movement running. A dead spider instead has both
	/// stopped and stays in Death.
	/// </summary>
	private void ChangeStateToWalk(){
		if (state != SpiderAnimationStateEnum.SpiderAnimationState_DEATH) {
			transform.SendMessage ("StopAttack", SendMessageOptions.DontRequireReceiver);
			state = SpiderAnimationStateEnum.SpiderAnimationState_WALK;
		}else {
			transform.SendMessage ("StopMove", SendMessageOptions.DontRequireReceiver);
			transform.SendMessage ("StopAttack", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Same rule as walking: the attack stops, movement continues, and Death is kept.
	/// </summary>
	private void ChangeStateToRun(){
		if (state != SpiderAnimationStateEnum.SpiderAnimationState_DEATH) {
			transform.SendMessage ("StopAttack", SendMessageOptions.DontRequireReceiver);
			state = SpiderAnimationStateEnum.SpiderAnimationState_RUN;
		}else {
			transform.SendMessage ("StopMove", SendMessageOptions.DontRequireReceiver);
			transform.SendMessage ("StopAttack", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// Each case starts its clip only when it is not already playing, so an ongoing clip is not
		// restarted every frame.
		switch (state) {
			case SpiderAnimationStateEnum.SpiderAnimationState_IDLE:
				
				if (!animation.IsPlaying ("Idle")) {
					animation.Play ("Idle");
				}
				break;
			case SpiderAnimationStateEnum.SpiderAnimationState_DEATH:
				if (!animation.IsPlaying ("Death")) {
					animation.Play ("Death");
				}
				break;
			case SpiderAnimationStateEnum.SpiderAnimationState_WALK:
				if (!animation.IsPlaying ("Walk")) {
					animation.Play ("Walk");
				}
				break;
			case SpiderAnimationStateEnum.SpiderAnimationState_RUN:
				if (!animation.IsPlaying ("Run")) {
					animation.Play ("Run");
				}
				break;
			case SpiderAnimationStateEnum.SpiderAnimationState_ATTACK:
				if (!animation.IsPlaying ("Attack")) {
					animation.Play ("Attack");
				}
				break;
			case SpiderAnimationStateEnum.SpiderAnimationState_ATTACK_LEFT:
				if (!animation.IsPlaying ("Attack_Left")) {
					animation.Play ("Attack_Left");
				}
				break;
			case SpiderAnimationStateEnum.SpiderAnimationState_ATTACK_RIGHT:
				if (!animation.IsPlaying ("Attack_Right")) {
					animation.Play ("Attack_Right");
				}
				break;
			// Jump has no clip of its own and reuses Run.
			case SpiderAnimationStateEnum.SpiderAnimationState_JUMP:
				if (!animation.IsPlaying ("Run")) {
					animation.Play ("Run");
				}
				break;
		}
		
	}
	
}
