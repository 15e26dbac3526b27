using UnityEngine;

/// <summary>
/// Amounts handed to whichever spider touches or shoots this box; a value of zero or less means
/// that reward is not given.
/// </summary>
public class BoxContainerController : MonoBehaviour {

	public int boxMunitionCount = 10;
	public int boxHealthCount = 50;
	public int boxPointCount = 50;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
