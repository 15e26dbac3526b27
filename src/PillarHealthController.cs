/*
 * Tracks a pillar's health, draws a bar coloured by side over it when the camera is close, and
 * handles damage messages. ApplyDamage subtracts a fixed hitDemage and awards the shooter points
 * through AddPoint, scaled by distance. On the first drop to zero or below, it sends
 * ChangeStateToDeath and schedules destruction two seconds later. AddHealth and ApplyDamage are
 * private and reached by SendMessage from other components.
 */
using UnityEngine;

public class PillarHealthController : MonoBehaviour {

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
	/// Ensures the death message and kill points happen only once. Hits arriving during the
	/// two-second delay before destruction still lower health but award nothing.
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
		
		Vector3 nearPlanePoint = Camera.main.ScreenToWorldPoint(new Vector3(transform.position.x, transform.position.y, Camera.main.nearClipPlane));
		
		float distance = Vector3.Distance(transform.position, nearPlanePoint);
		
		if (distance < 100.0f) {
			
			// The bar keeps full size within 30 units and shrinks beyond that. At distance 60 the
			// factor is 0.5, which turns the default 60×10 bar into 30×5.
			float factor = Mathf.Min(1.0f, 30.0f / distance);
			
			Vector2 adjustedBarSize = healthBarSize * factor;
			
			Vector3 targetPosition = transform.position + new Vector3(0, 7, 0);
			
			Vector3 tooltipPos = Camera.main.WorldToScreenPoint(targetPosition);
			
			if (tooltipPos.x <= Screen.width && tooltipPos.x >= 0 &&
			    tooltipPos.y <= Screen.height && tooltipPos.y >= 0 &&
			    tooltipPos.z <= Camera.main.farClipPlane && tooltipPos.z >= Camera.main.nearClipPlane) {

				tooltipPos.x = tooltipPos.x - (adjustedBarSize.x / 2);
				// Screen points count y upward while GUI rectangles count it downward, so y is
				// flipped.
				tooltipPos.y = Screen.height - tooltipPos.y;
				
				GUI.BeginGroup(new Rect(tooltipPos.x, tooltipPos.y, adjustedBarSize.x, adjustedBarSize.y), style);
				GUI.Box(new Rect(0, 0, adjustedBarSize.x, adjustedBarSize.y), emptyTex, style);
				// The inner group clips the filled texture to health/initialHealth of the width.
				// Example: at 60 of 100 health with width 60, 36 pixels of fill show.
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
	
	private void AddHealth(int newHealthCount){
		health += newHealthCount;
	}
	
	private void ApplyDamage(GameObject munitionOwner){
		
		var multiplier = 1;
		var distance = Vector3.Distance(this.gameObject.transform.position, munitionOwner.transform.position);
		
		// Example with the defaults: a shooter 120 units away gets multiplier 5, one 70 units away
		// gets 2, and one at 50 or less gets 1. A kill from 120 units therefore yields 40×5 = 200
		// points.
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
				
				Destroy(this.gameObject, 2f);
				
				transform.SendMessage ("ChangeStateToDeath", SendMessageOptions.DontRequireReceiver);
				
				munitionOwner.transform.SendMessage ("AddPoint", theKilledPoint * multiplier, SendMessageOptions.DontRequireReceiver);
			}
		}else{
			
			munitionOwner.transform.SendMessage ("AddPoint", theDamagedPoint * multiplier, SendMessageOptions.DontRequireReceiver);
		}
	}
}
