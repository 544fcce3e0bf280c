using UnityEngine;
	
/// <summary>
/// It is here as a sample of how to use iTween MoveBy in your projects.
/// </summary>
public class MoveSample: MonoBehaviour
{
	
	void Start () {

		// Moves two units along x and back forever, starting after 0.1 seconds.
		iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));

	}
}
