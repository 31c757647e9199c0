/*
 * On Awake it finds the MatchController on the object named Match, and tells it whenever an object
 * named Ball collides with this object.
 */
using UnityEngine;

public class TableController : MonoBehaviour {
	
	public MatchController match;

	// Use this for initialization
	void Awake () {
		
		GameObject matchObject = GameObject.Find ("Match");
		match = matchObject.GetComponent<MatchController>();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.name == "Ball")
		{
			match.OnBallHitTable();
		}
	}
}
