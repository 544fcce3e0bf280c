using UnityEngine;
	
/// <summary>
/// It is here as a sample of how to use iTween RotateBy in your projects.
/// </summary>
public class RotateSample : MonoBehaviour
{
	
	void Start () {
		
		// Rotates by a quarter turn on x and back forever, after a 0.4 second delay.
		iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
		
	}
}
