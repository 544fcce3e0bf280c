using UnityEngine;

public class PlayerMovement : MonoBehaviour
{

    public static PlayerMovement _playerinstance;

    void Awake()
    {
        _playerinstance = this;
    }

    /// <summary>
    /// Called on revive: the fighter stands idle again.
    /// </summary>
    public void Deathtrue()
    {
        GetComponent<UnitState>().SetState(UNITSTATE.IDLE);
    }

}
