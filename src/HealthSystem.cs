/*
 * Holds an object's current hit points; the host starts fighters at 100.
 */
using UnityEngine;

public class HealthSystem : MonoBehaviour
{

    public int CurrentHp;

}
