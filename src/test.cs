using UnityEngine;

/// <summary>
/// Empty placeholder behaviour; callThatEvent only logs a message.
/// </summary>
public class test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void callThatEvent(){

		Debug.Log ("do something here");

	}
}
