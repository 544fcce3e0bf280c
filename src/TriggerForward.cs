/*
 * Forwards this collider's trigger entries to target, which defaults to the parent object.
 */
using UnityEngine;

public class TriggerForward : MonoBehaviour {

	public GameObject target;
	
	void Awake () {
		if(target == null)target = transform.parent.gameObject;
	}

	void OnTriggerEnter(Collider other){
		target.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
	}
}
