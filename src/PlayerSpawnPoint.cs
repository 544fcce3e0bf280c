/*
 * Sets up the gameplay scene from saved menu choices. Awake reads the PlayerPrefs keys
 * "Selectedmode" and "Selectedlevel" to activate one environment and instantiate one level prefab
 * at Level's position. It then spawns a player prefab at this object's position and sets the
 * health bar avatar from "Character". Givelife revives the existing tagged Player in place by
 * restoring its hp, animator flags, movement and combat state and two UI children, and
 * resetDeadIdle clears DeadIdle shortly afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSpawnPoint : MonoBehaviour
{

    public GameObject defaultPlayerPrefab;

    public GameObject[] Players;

    public GameObject[] Environments1;
    public GameObject[] Environments2;
    public GameObject[] Environments3;
    public GameObject[] Environments4;
    public GameObject[] Level1;
    public GameObject[] Level2;
    public GameObject[] Level3;
    public GameObject[] Level4;
    public GameObject Level;
    GameObject lvl;
    public Sprite[] PlayerAvatar;

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened spawn point.
    /// </summary>
    public static PlayerSpawnPoint _instance;


    public Transform oldplayer;
    public GameObject UI;
    void Awake()
    {
        _instance = this;
        // The saved "Character" index picks both this prefab and the avatar sprite, so Players and
        // PlayerAvatar must share order and cover every saved index.
        defaultPlayerPrefab = Players[PlayerPrefs.GetInt("Character")];

        // Modes 0 to 3 pick the matching Environments and Level array pair, and the level index
        // must be valid in both arrays. For example, mode 2 with level 1 activates
        // Environments3[1] and instantiates Level3[1]. Any other mode spawns no level.
        if (PlayerPrefs.GetInt("Selectedmode") == 0)
        {
            Environments1[PlayerPrefs.GetInt("Selectedlevel")].SetActive(true);
            lvl = Instantiate(Level1[PlayerPrefs.GetInt("Selectedlevel")]);
            lvl.transform.position = Level.transform.position;
        }
        else if (PlayerPrefs.GetInt("Selectedmode") == 1)
        {
            Environments2[PlayerPrefs.GetInt("Selectedlevel")].SetActive(true);
            lvl = Instantiate(Level2[PlayerPrefs.GetInt("Selectedlevel")]);
            lvl.transform.position = Level.transform.position;
        }
        else if (PlayerPrefs.GetInt("Selectedmode") == 2)
        {
            Environments3[PlayerPrefs.GetInt("Selectedlevel")].SetActive(true);
            lvl = Instantiate(Level3[PlayerPrefs.GetInt("Selectedlevel")]);
            lvl.transform.position = Level.transform.position;
        }
        else if (PlayerPrefs.GetInt("Selectedmode") == 3)
        {
            Environments4[PlayerPrefs.GetInt("Selectedlevel")].SetActive(true);
            lvl = Instantiate(Level4[PlayerPrefs.GetInt("Selectedlevel")]);
            lvl.transform.position = Level.transform.position;
        }

        // A prefab in GlobalPlayerData takes precedence over defaultPlayerPrefab. This branch
        // returns early, so UI is not looked up below and keeps its Inspector value.
        if (GlobalPlayerData.Player1Prefab)
        {
            loadPlayer(GlobalPlayerData.Player1Prefab);
            return;
        }
        else if (defaultPlayerPrefab)
        {
            loadPlayer(defaultPlayerPrefab);
            
            //load a default player( for editor)
        }
        else
        {
            Debug.Log("Please assign a default player prefab in the  playerSpawnPoint");
        }
        UI = GameObject.FindGameObjectWithTag("UI"); // this is not done in update because then it gets picked up on every frame.
    }

    /// <summary>
    /// Revives the current player without respawning it: unpauses time, sets CurrentHp to 20 and
    /// swaps Death for a brief DeadIdle.
    /// </summary>
    public void Givelife()
    {
        Time.timeScale = 1;
        // Expects an object tagged Player whose first child carries the Animator.
        oldplayer = GameObject.FindGameObjectWithTag("Player").transform;
        if (oldplayer != null)
        {
            oldplayer.gameObject.GetComponent<HealthSystem>().CurrentHp = 20;
            oldplayer.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Death", false);
            oldplayer.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("DeadIdle", true);
            Invoke("resetDeadIdle", 0.1f);
            PlayerMovement._playerinstance.Deathtrue();
            PlayerCombat.isDead = false;
            if (UI != null)
            {
                // Depends on the UI hierarchy order: the first two children of UI's first child
                // are reactivated.
                UI.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                UI.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            }
        }
        else
        {
            Givelife();
        }
    }

    // Clears DeadIdle once the Animator has had a frame to see it set.
    void resetDeadIdle()
    {
        oldplayer.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("DeadIdle", false);
    }

    /// <summary>
    /// Spawns at oldplayer's position, so Givelife must have set oldplayer first.
    /// </summary>
    private void loadlifeplayer(GameObject playerPrefab)
    {


        var player = Instantiate(playerPrefab);
        player.transform.position = oldplayer.position;
        // Expects an Image on the third child of the second child of the object named
        // PlayerHealthBar.
        GameObject.Find("PlayerHealthBar").transform.GetChild(1).GetChild(2).gameObject.GetComponent<Image>().overrideSprite = PlayerAvatar[PlayerPrefs.GetInt("Character")];
    }

    private void loadPlayer(GameObject playerPrefab)
    {

        //instantiate the true player prefab

        var player = Instantiate(playerPrefab);
        player.transform.position = this.transform.position;
        GameObject.Find("PlayerHealthBar").transform.GetChild(1).GetChild(2).gameObject.GetComponent<Image>().overrideSprite = PlayerAvatar[PlayerPrefs.GetInt("Character")];

    }

}
