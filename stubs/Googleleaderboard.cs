// Stand-in for the sign-in and leaderboard service: no one is signed in, each call prints what it
// would do.
using UnityEngine;

public class Googleleaderboard : MonoBehaviour
{
    public static Googleleaderboard _instance;

    void Awake()
    {
        _instance = this;
    }

    public void Signin()
    {
        Debug.Log("Leaderboard: sign-in asked");
    }

    public void ShowLeaderboard()
    {
        Debug.Log("Leaderboard: shown");
    }
}
