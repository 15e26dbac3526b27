using UnityEngine;

/// <summary>
/// Holds the score that AddPoint messages accumulate and draws it every GUI pass.
/// </summary>
public class SpiderPointController : MonoBehaviour {
	private int totalPoint;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI() {
        GUIStyle style = new GUIStyle();
		style.richText = true;
		
        // rich text
        GUI.Label(new Rect(10, 50, 240, 40), "<size=30><color=yellow>Score</color></size>", style);
		// The colon is inside the second label because its box begins right after the first one's
		// 240-pixel width.
		GUI.Label(new Rect(250, 50, 60, 40), "<size=30><color=yellow>: " + totalPoint.ToString() + "</color></size>", style);
    }
	
	void AddPoint(int newPointCount) {
		totalPoint += newPointCount;
	}
}
