/*
 * Holds a spider's ammunition count, shows it on screen, and fires projectiles on DoFire. DoFire
 * casts a ray from the camera through a screen position. If the ray hits something other than this
 * object, it spawns a projectile ahead of the spider at a fixed height, makes this object its
 * owner, launches it toward the hit point and destroys it after four seconds. AddMunition, reached
 * by message, tops up the count.
 */
using UnityEngine;

public class SpiderFireController : MonoBehaviour {
	
	public GameObject		prefabMunition				= null;
	public int				initalMunitionCount			= 20;
	public float			maxMunitionRayDistance		= 1000.0f;
	public float			munitionFireDistance		= 5.0f;
	public float			munitionFireSpeed			= 200.0f;
	
	private int				munitionCount				= 0;
	private float			fireAltitude				= 1.0f;
	
	
	// Use this for initialization
	void Start () {
		munitionCount = initalMunitionCount;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void AddMunition(int newMunitionCount){
		munitionCount += newMunitionCount;
	}
	
	void OnGUI() {
		GUIStyle myGuiStyle = new GUIStyle();
		myGuiStyle.richText = true;
		GUI.Label (new Rect (10, 90, 240, 40), "<size=30><color=yellow>Munition Count</color></size>", myGuiStyle);
		GUI.Label (new Rect (250, 90, 60, 40), "<size=30><color=yellow>: " + munitionCount + "</color></size>", myGuiStyle);
	}
	
	/// <summary>
	/// targetPosition is a screen position. Only x and y are used; depth comes from the camera's
	/// near and far clip planes.
	/// </summary>
	private void DoFire(Vector3 targetPosition ){
		
		if (munitionCount > 0) {
			Vector3 origin = Camera.main.ScreenToWorldPoint (new Vector3 (targetPosition.x, targetPosition.y, Camera.main.nearClipPlane));
			Vector3 end = Camera.main.ScreenToWorldPoint (new Vector3 (targetPosition.x, targetPosition.y, Camera.main.farClipPlane));
			
			RaycastHit hitFire;
			Vector3 spawnPosition;
			Quaternion spawnRotate;
			Vector3 spawnDirection;
			GameObject munition;
			MunitionController munitionController;
			if (Physics.Raycast(origin, (end - origin).normalized, out hitFire, maxMunitionRayDistance) && hitFire.collider.gameObject != this.gameObject) {
				
				spawnPosition = this.gameObject.transform.position;
				// Shots always leave at height fireAltitude, whatever the spider's own height.
				spawnPosition.y = fireAltitude;
				
				Vector3 destination = hitFire.point;
				
				spawnRotate = Quaternion.LookRotation(destination - spawnPosition);
				
				spawnDirection = spawnRotate * Vector3.forward;
				
				// The projectile appears munitionFireDistance units along the aim direction,
				// turned to the aim's yaw and pitched 90° about x.
				munition = (GameObject)Instantiate(prefabMunition, spawnPosition + spawnDirection.normalized * munitionFireDistance, Quaternion.Euler(90f, spawnRotate.eulerAngles.y, 0));
				
				munitionController = munition.GetComponent<MunitionController>();
				munitionController.owner = this.gameObject;
				
				munition.rigidbody.velocity = (destination - spawnPosition + spawnDirection.normalized * munitionFireDistance).normalized * munitionFireSpeed;
				
				Destroy(munition, 4f);
				
				// Ammunition is spent only when a projectile is actually spawned. A ray that
				// misses, or that hits the spider itself, costs nothing.
				munitionCount--;
			}
		}
	}
	
}
