/*
 * A static flag, shared by every instance, that marks the fighter dead.
 */
using UnityEngine;

public class PlayerCombat : MonoBehaviour
{

    public static bool isDead;

}
