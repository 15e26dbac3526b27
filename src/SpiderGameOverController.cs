/*
 * Shows the end-of-game panel on each GUI pass. The victory panel appears once every targetObject
 * entry is gone, and the defeat panel once every ownObject entry is. Both offer reloading scene 0
 * or quitting. Victory is checked first, so if both sets vanish together the player wins.
 */
using UnityEngine;

public class SpiderGameOverController : MonoBehaviour {

	public GameObject[] targetObject = null;
	public GameObject[] ownObject = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI(){
		bool allTargetsDestroyed = true;
		
		// Destroyed Unity objects test as false, so destroyed objects and empty slots count the
		// same way. An empty array counts as all destroyed.
		for(int i=0; i<targetObject.Length; i++){
			if(targetObject[i]){
				allTargetsDestroyed = false;
			}
		}
		
		bool allOwnObjectsDestroyed = true;
		for(int i=0; i<ownObject.Length; i++){
			if(ownObject[i]){
				allOwnObjectsDestroyed = false;
			}
		}
		
		if (allTargetsDestroyed) {
			GUI.Box (new Rect (400, 300, 750, 600), "<size=40><color=green>You are Conqueror...</color></size>");
			if (GUI.Button (new Rect (500, 500, 200, 200), "<size=40><color=yellow>Play Again</color></size>")) {	
				Application.LoadLevel (0);
			}
			if (GUI.Button (new Rect (850, 500, 200, 200), "<size=40><color=yellow>Exit</color></size>")) {	
				Application.Quit();
			}
		}else if(allOwnObjectsDestroyed){
			GUI.Box (new Rect (400, 300, 750, 600), "<size=40><color=red>You are Defeated...</color></size>");
			if (GUI.Button (new Rect (500, 500, 200, 200), "<size=40><color=yellow>Play Again</color></size>")) {	
				Application.LoadLevel (0);
			}
			if (GUI.Button (new Rect (850, 500, 200, 200), "<size=40><color=yellow>Exit</color></size>")) {	
				Application.Quit();
			}
		}
	}
}
