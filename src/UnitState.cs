/*
 * Holds a unit's current UNITSTATE value, which SetState overwrites directly.
 */
using UnityEngine;

public class UnitState : MonoBehaviour
{

    public UNITSTATE currentState;

    public void SetState(UNITSTATE state) {
        currentState = state;
    }

    
}
