/*
 * Runs the main menu scene. Start tweens the title, play and sound buttons into place, restores
 * the saved character, coins and sound state from PlayerPrefs, and three seconds later applies the
 * music setting and signs in to the leaderboard. Button handlers move through the panels in order:
 * character gallery, mode list, level grid, then loading the level. The handlers share
 * characterindex and a set of PlayerPrefs keys, and Update polls one of those keys to grant reward
 * coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mainmenu : MonoBehaviour
{

    /// <summary>
    /// Each ...pos object is a marker whose position Start's MoveTo tweens use as the destination.
    /// </summary>
    public GameObject Playbtn, Playbtnpos;
    public GameObject Title, Titlepos;
    public GameObject Soundbtnpos;
    public GameObject Charanim, Charbuy;
    /// <summary>
    /// Index use in this class: 0 character gallery, 1 mode list (also opened by Setting), 2 level
    /// grid, 3 shown while loading, 4 exit confirmation.
    /// </summary>
    public GameObject[] Panels;
    public GameObject characters;
    /// <summary>
    /// charactersobj, characterprice, Characterbio and Characternames are parallel arrays read at
    /// characterindex, so each must cover every index that charvalue or the saved "Character" key
    /// can produce.
    /// </summary>
    public GameObject[] charactersobj;
    public int[] characterprice;
    public string[] Characterbio, Characternames;
    /// <summary>
    /// Needs at least four entries (modes 0–3). Each needs a Button, and its first child is the
    /// lock overlay.
    /// </summary>
    public GameObject[] Modes;
    /// <summary>
    /// Needs at least five entries. Levels0 to Levels3 each give one sprite per level for the mode
    /// with the same number.
    /// </summary>
    public GameObject[] Levels;
    public Sprite[] Levels0, Levels1, Levels2, Levels3;
    public GameObject Soundbtn;
    public GameObject Musicobj;
    public AudioSource Soundobj, Audio;
    /// <summary>
    /// Buybtn[0] is shown for an unlocked character and Buybtn[1], the buy button, for a locked
    /// one.
    /// </summary>
    public GameObject[] Buybtn;
    /// <summary>
    /// onoff[0] is the sound-on sprite and onoff[1] the sound-off sprite.
    /// </summary>
    public Sprite[] onoff;
    public Text coinstxt;
    public Text characterpricetxt;
    /// <summary>
    /// The character being previewed. It is loaded from "Character" in Start, changed by charvalue,
    /// and written back only by characterselect.
    /// </summary>
    int characterindex;
    public GameObject Errortext;
    public Text Characternametxt, Infocharacter;
    void Start()
    {
        AdsManager._instance.Showbanner();

        // Invoke and the tweens advance on scaled time, so a timeScale of 0 would stall them. Key
        // "characterunlocked0" is set below on every start, so character 0 never has to be bought.
        Time.timeScale = 1;
        /*
         * this section(iTween.MoveTo) is used to tween the buttons.
         * Tween type:  MOVETO
         * Executes:    Initially with a slow speed (1.5 sec- time)
         */
        PlayerPrefs.SetInt("characterunlocked" + 0, 1);
        iTween.MoveTo(Title, iTween.Hash("x", (Titlepos.transform.position.x), "y", (Titlepos.transform.position.y), "easeType", "spring", "time", 1.5, "Delay", 0.25));
        iTween.MoveTo(Playbtn, iTween.Hash("x", (Playbtnpos.transform.position.x), "y", (Playbtnpos.transform.position.y), "easeType", "spring", "time", 1.5, "Delay", 0.25));
        iTween.MoveTo(Soundbtn, iTween.Hash("x", (Soundbtnpos.transform.position.x), "y", (Soundbtnpos.transform.position.y), "easeType", "spring", "time", 1.5, "Delay", 0.25));

        /*
        * this section(iTween.ScaleAdd) is used to loop a gameobject bigger and smaller
        * Tween type:  SCALEADD
        * Executes:    Infinite looping of the gameobject
        */
        iTween.ScaleAdd(Playbtn, iTween.Hash("x", 0.1, "y", 0.1, "z", 0.1, "easeType", iTween.EaseType.easeInQuad, "loopType", iTween.LoopType.pingPong, "time", 0.8, "Delay", 0));
        iTween.ScaleAdd(Title, iTween.Hash("x", 0.1, "y", 0.1, "easeType", iTween.EaseType.easeInQuad, "loopType", iTween.LoopType.pingPong, "time", 0.8, "Delay", 0));
        iTween.ScaleAdd(Charanim, iTween.Hash("x", 0.1, "y", 0.1, "easeType", iTween.EaseType.easeInQuad, "loopType", iTween.LoopType.pingPong, "time", 0.8, "Delay", 0));
        iTween.ScaleAdd(Charbuy, iTween.Hash("x", 0.1, "y", 0.1, "easeType", iTween.EaseType.easeInQuad, "loopType", iTween.LoopType.pingPong, "time", 0.8, "Delay", 0));

        // With no saved key, the first character (index 0) is previewed.
        characterindex = PlayerPrefs.GetInt("Character", 0);

        coinstxt.text = PlayerPrefs.GetInt("coins", 0) + "";

        // "Sound" defaults to 1 (on). A stored value other than 0 or 1 matches neither branch and
        // leaves the scene's sprite and listener unchanged.
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundbtn.GetComponent<Image>().sprite = onoff[0];
            // Disabling the camera's AudioListener silences all audio in the scene. This needs an
            // active object named "Main Camera".
            GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled = true;
        }

        else if (PlayerPrefs.GetInt("Sound", 1) == 0)
        {
            Soundbtn.GetComponent<Image>().sprite = onoff[1];
            GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled = false;
        }
        // waitmin runs after three seconds of scaled time.
        Invoke("waitmin", 3);
    }


    /// <summary>
    /// Removes a leftover "ExplosionMobile" object if one exists. It then applies music, which
    /// defaults to 0 (off) until Sound sets "Music" to 1, and starts the leaderboard sign-in.
    /// </summary>
    void waitmin()
    {
        GameObject finishexplosion = GameObject.Find("ExplosionMobile");
        if (finishexplosion != null)
        {
            Destroy(finishexplosion);
        }
        if (PlayerPrefs.GetInt("Music", 0) == 1)
        {
            Musicobj.SetActive(true);
        }

        else if (PlayerPrefs.GetInt("Music", 0) == 0)
        {
            Musicobj.SetActive(false);
        }


        Googleleaderboard._instance.Signin();
    }
    void Awake()
    {

    }

    /// <summary>
    /// Polls "rewardvdo" every frame. A value of 1 grants 300 coins once, for example 150 becomes
    /// 450, and a value of 2 is simply cleared.
    /// </summary>
    void Update()
    {
        // Give reward coins
        if (PlayerPrefs.GetInt("rewardvdo", 0) == 1)
        {
            // The flag is cleared before the coins are added so the next frame doesn't grant them
            // again.
            PlayerPrefs.SetInt("rewardvdo", 0);
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 300);
        }
        else if (PlayerPrefs.GetInt("rewardvdo", 0) == 2)
        {
            PlayerPrefs.SetInt("rewardvdo", 0);
        }

        // Escape, the Android back key, opens the exit dialog, or closes it if it is already open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!Panels[4].activeInHierarchy)
            {
                Exitconfirmation();
            }

            else
            {
                noexit();
            }
        }

        // Refreshed every frame so purchases and rewards show immediately.
        coinstxt.text = PlayerPrefs.GetInt("coins") + "";
    }

    /// <summary>
    /// Opens the character gallery on the currently previewed character and sets the buy or select
    /// buttons through status.
    /// </summary>
    public void play()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }
        charactersobj[characterindex].SetActive(true);
        Panels[0].SetActive(true);
        characters.SetActive(true);
        AdsManager._instance.ShowInterstitial();
        status();
    }

    /// <summary>
    /// Saves the previewed character and opens the mode list. With "Unlockedmode" at 1, modes 0 and
    /// 1 are enabled and modes 2 and 3 are disabled with their lock overlay shown.
    /// </summary>
    public void characterselect()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }

        PlayerPrefs.SetInt("Character", characterindex);
        characters.SetActive(false);
        Panels[1].SetActive(true);


        for (int mode = 0; mode <= 3; mode++)
        {

            if (PlayerPrefs.GetInt("Unlockedmode", 0) >= mode)
            {
                Modes[mode].GetComponent<Button>().enabled = true;
                Modes[mode].transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                Modes[mode].GetComponent<Button>().enabled = false;
                Modes[mode].transform.GetChild(0).gameObject.SetActive(true);
            }

        }

    }

    /// <summary>
    /// Hides the old preview before changing the index so that only one character is ever visible.
    /// status then refreshes the buttons, price, name and bio.
    /// </summary>
    public void charvalue(int charval)
    {

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }

        charactersobj[characterindex].SetActive(false);
        characterindex = charval;
        charactersobj[characterindex].SetActive(true);
        status();
    }

    /// <summary>
    /// If the player has 500 coins and the price is 300, 200 coins remain, the character's unlocked
    /// flag is set and status swaps to the select button. With 200 coins the error text shows for
    /// two seconds instead.
    /// </summary>
    public void buycharacter()
    {

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }

        if (PlayerPrefs.GetInt("coins", 0) >= characterprice[characterindex])
        {
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - characterprice[characterindex]);
            PlayerPrefs.SetInt("characterunlocked" + characterindex, 1);
            status();
        }
        else
        {
            Errortext.SetActive(true);
            Invoke("errordelay", 2);
        }

    }
    /// <summary>
    /// Invoked two seconds after a failed purchase to hide the error text.
    /// </summary>
    void errordelay()
    {
        Errortext.SetActive(false);

    }
    /// <summary>
    /// Closes the error text early and shows the gallery again.
    /// </summary>
    public void charactererrorclose()
    {
        Errortext.SetActive(false);
        characters.SetActive(true);
    }

    /// <summary>
    /// The price text is updated only for locked characters, because it sits with the buy button.
    /// </summary>
    void status()
    {
        if (PlayerPrefs.GetInt("characterunlocked" + characterindex, 0) == 1)
        {
            Buybtn[0].SetActive(true);
            Buybtn[1].SetActive(false);
        }
        else
        {
            Buybtn[0].SetActive(false);
            Buybtn[1].SetActive(true);
            characterpricetxt.text = "Coins : " + characterprice[characterindex];
        }
        Characternametxt.text = Characternames[characterindex];
        Infocharacter.text = Characterbio[characterindex];

    }
    public void backcharacter()
    {

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }

        Panels[0].SetActive(false);
        characters.SetActive(false);
    }
    /// <summary>
    /// Paints the five level buttons with the chosen mode's sprites. A val outside 0–3 keeps the
    /// existing overrideSprite. Locks apply only in the mode equal to "Unlockedmode": with that key
    /// at 2 and "UnlockedLevels" at 1, mode 2 opens levels 0–1 and locks 2–4, while modes 0, 1 and
    /// 3 open all five.
    /// </summary>
    public void Modebtn(int val)
    {

        Panels[2].SetActive(true);
        for (int level = 0; level <= 4; level++)
        {

            if (val == 0)
            {

                Levels[level].GetComponent<Image>().overrideSprite = Levels0[level];
            }
            else if (val == 1)
            {
                Levels[level].GetComponent<Image>().overrideSprite = Levels1[level];
            }
            else if (val == 2)
            {
                Levels[level].GetComponent<Image>().overrideSprite = Levels2[level];
            }
            else if (val == 3)
            {
                Levels[level].GetComponent<Image>().overrideSprite = Levels3[level];
            }






            if (val == PlayerPrefs.GetInt("Unlockedmode"))
            {
                if (PlayerPrefs.GetInt("UnlockedLevels", 0) >= level)
                {
                    Levels[level].GetComponent<Button>().enabled = true;
                    Levels[level].transform.GetChild(0).gameObject.SetActive(false);
                }
                else
                {
                    Levels[level].GetComponent<Button>().enabled = false;
                    Levels[level].transform.GetChild(0).gameObject.SetActive(true);
                }
            }
            else
            {
                if (val != PlayerPrefs.GetInt("Unlockedmode"))
                {
                    Levels[level].GetComponent<Button>().enabled = true;
                    Levels[level].transform.GetChild(0).gameObject.SetActive(false);
                }
            }
        }
        // The chosen mode is stored for the scene loaded by Levelbtn.
        PlayerPrefs.SetInt("Selectedmode", val);
    }

    public void backmode()
    {
        Panels[1].SetActive(false);
        characters.SetActive(true);
    }
    /// <summary>
    /// Stores the chosen level, shows the loading panel and loads build scene 1.
    /// </summary>
    public void Levelbtn(int val)
    {

        PlayerPrefs.SetInt("Selectedlevel", val);
        Panels[3].SetActive(true);
        Application.LoadLevel(1);
    }
    public void backlevel()
    {

        Panels[2].SetActive(false);
    }

    /// <summary>
    /// Opens the same panel as the mode list, Panels[1].
    /// </summary>
    public void Setting()
    {

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }

        Panels[1].SetActive(true);

    }
    public void backSetting()
    {

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }
        Panels[1].SetActive(false);

    }
    public void More()
    {

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
    public void Rateus()
    {

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.finalfightlegend");
    }

    /// <summary>
    /// No coins are granted here. Update adds them once "rewardvdo" becomes 1.
    /// </summary>
    public void Watchvideo()
    {

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }
        AdsManager._instance.ShowRewardedVideo();

    }



    public void Leaderboard()
    {

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }
        Googleleaderboard._instance.ShowLeaderboard();

    }

    /// <summary>
    /// The click plays before the toggle, so turning sound off is still heard. Sound and music are
    /// switched together, so "Music" always ends up equal to "Sound" after this call.
    /// </summary>
    public void Sound()
    {

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            PlayerPrefs.SetInt("Sound", 0);
            PlayerPrefs.SetInt("Music", 0);
            Musicobj.SetActive(false);

            Soundbtn.GetComponent<Image>().sprite = onoff[1];
            GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled = false;

        }
        else if (PlayerPrefs.GetInt("Sound", 1) == 0)
        {
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("Music", 1);
            Musicobj.SetActive(true);

            Soundbtn.GetComponent<Image>().sprite = onoff[0];
            GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled = true;

        }
    }

    public void Exitconfirmation()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }

        Panels[4].SetActive(true);

    }

    public void yesexit()
    {

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }

        // Application.Quit has no effect when running in the editor.
        Application.Quit();

    }

    public void noexit()
    {

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            Soundobj.Play();
        }
        Panels[4].SetActive(false);

    }



}
