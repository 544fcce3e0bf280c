using UnityEngine;

/// <summary>
/// A fighter prefab chosen elsewhere; when set, PlayerSpawnPoint spawns it instead of the saved pick.
/// </summary>
public static class GlobalPlayerData
{

    public static GameObject Player1Prefab;

}
