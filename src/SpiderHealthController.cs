/*
 * Tracks a spider's health, receives damage and healing by message, and draws its health display.
 * The user's spider gets a text readout at top left, keeps the screen awake, and shows a defeat
 * panel once health reaches zero. Other spiders get a floating bar above them, coloured by side.
 * ApplyDamage scores like the pillar version: points to the shooter scaled by distance, with kill
 * points given only on the first fatal hit.
 */
using UnityEngine;

public class SpiderHealthController : MonoBehaviour {

	/// <summary>
	/// Decides between the HUD readout and the floating bar. It also keeps the user's dead spider
	/// in the scene rather than destroying it.
	/// </summary>
	public bool				controledByUser				= false;
	public int				initialHealth				= 100;
	public Texture2D		emptyTex;
	public Texture2D		fullTexEnemy;
	public Texture2D		fullTexAlly;
	public GUIStyle			style;
	public Vector2			healthBarSize				= new Vector2(60,10);
	public int				hitDemage					= 40;
	private int				health						= 0;
	private int				theDamagedPoint				= 10;
	private int				theKilledPoint				= 40;
    public bool				isAlly						= true;
	public float			middleDistanceForEarnPoint	= 50.0f;
	public int				middleMultiplerForEarnPoint	= 2;
	public float			farDistanceForEarnPoint		= 100.0f;
	public int				farMultiplerForEarnPoint	= 5;
	
	/// <summary>
	/// Makes the death message and kill points happen only once. Later hits still lower health but
	/// award nothing.
	/// </summary>
	private bool			willBeDeath					= false;
	
	// Use this for initialization
	void Start () {
		health = initialHealth;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI() {
		
		if (controledByUser) {
			
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			GUI.Label (new Rect (10, 10, 240, 40), "<size=30><color=yellow>Health</color></size>", style);
			GUI.Label (new Rect (250, 10, 60, 40), "<size=30><color=yellow>: " + health + "</color></size>", style);
			
			// Health can fall below zero, so any value at or under zero shows the panel. The panel
			// stays, because the user's spider is not destroyed.
			if (0 >= health) {
				GUI.Box (new Rect (400, 300, 750, 600), "<size=40><color=red>You are looser...</color></size>");
				if (GUI.Button (new Rect (500, 500, 200, 200), "<size=40><color=yellow>Play Again</color></size>")) {	
					Application.LoadLevel (0);
				}
				if (GUI.Button (new Rect (850, 500, 200, 200), "<size=40><color=yellow>Exit</color></size>")) {	
					Application.Quit();
				}
			}
		} else {
			
			Vector3 nearPlanePoint = Camera.main.ScreenToWorldPoint(new Vector3(transform.position.x, transform.position.y, Camera.main.nearClipPlane));
			
			float distance = Vector3.Distance(transform.position, nearPlanePoint);
			
			if (distance < 100.0f) {
				
				// Same scaling as the pillar bar: full size within 30 units. At 45 units the
				// factor is 30/45 ≈ 0.67.
				float factor = Mathf.Min(1.0f, 30.0f / distance);
				
				Vector2 adjustedBarSize = healthBarSize * factor;
				
				// The bar sits 2.5 units above the spider's origin.
				Vector3 targetPosition = transform.position + new Vector3(0, 2.5f, 0);
				
				Vector3 tooltipPos = Camera.main.WorldToScreenPoint(targetPosition);
				
				if (tooltipPos.x <= Screen.width && tooltipPos.x >= 0 &&
				    tooltipPos.y <= Screen.height && tooltipPos.y >= 0 &&
				    tooltipPos.z <= Camera.main.farClipPlane && tooltipPos.z >= Camera.main.nearClipPlane) {
					
					tooltipPos.x = tooltipPos.x - (adjustedBarSize.x / 2);
					tooltipPos.y = Screen.height - tooltipPos.y;
					
					GUI.BeginGroup(new Rect(tooltipPos.x, tooltipPos.y, adjustedBarSize.x, adjustedBarSize.y), style);
					GUI.Box(new Rect(0, 0, adjustedBarSize.x, adjustedBarSize.y), emptyTex, style);
					// The fill width follows health/initialHealth. If healing pushes health above
					// initialHealth, the outer group clips the extra width.
					GUI.BeginGroup(new Rect(0, 0, adjustedBarSize.x * health / initialHealth, adjustedBarSize.y), style);
					
					if(isAlly){
						GUI.Box(new Rect(0, 0, adjustedBarSize.x, adjustedBarSize.y), fullTexAlly, style);
					}else{
						GUI.Box(new Rect(0, 0, adjustedBarSize.x, adjustedBarSize.y), fullTexEnemy, style);
					}
					
					GUI.EndGroup();
					GUI.EndGroup();
				}
			}
		}
	}

	private void AddHealth(int newHealthCount){
		health += newHealthCount;
	}
	
	private void ApplyDamage(GameObject munitionOwner){
		
		var multiplier = 1;
		// Sets the point multiplier from the distance to the shooter. With the defaults: beyond
		// 100 units gives 5, beyond 50 gives 2, otherwise 1. Example: a non-fatal hit from 60
		// units awards 10×2 = 20 points.
		var distance = Vector3.Distance(this.gameObject.transform.position, munitionOwner.transform.position);
		
		if (distance > farDistanceForEarnPoint)
		{
			multiplier = farMultiplerForEarnPoint;
		}
		else if (distance > middleDistanceForEarnPoint)
		{
			multiplier = middleMultiplerForEarnPoint;
		}
		
		health -= hitDemage;
		if (health <= 0) {
			if(!willBeDeath){
				willBeDeath = true;
				
				if(!controledByUser){
					// The user's spider stays in the scene at zero health, so its OnGUI can keep
					// drawing the defeat panel.
					Destroy(this.gameObject, 1f);
				}
				
				transform.SendMessage ("ChangeStateToDeath", SendMessageOptions.DontRequireReceiver);
				
				munitionOwner.transform.SendMessage ("AddPoint", theKilledPoint * multiplier, SendMessageOptions.DontRequireReceiver);
			}
		}else{
			
			munitionOwner.transform.SendMessage ("AddPoint", theDamagedPoint * multiplier, SendMessageOptions.DontRequireReceiver);
		}
	}
}
