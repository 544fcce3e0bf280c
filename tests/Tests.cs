using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Keeps the collider handed to OnTriggerEnter, so a test can see which object a forwarded trigger
/// reached.
/// </summary>
public class Receiver : MonoBehaviour
{
    public Collider entered;

    void OnTriggerEnter(Collider other)
    {
        entered = other;
    }
}

public class Tests
{
    /// <summary>
    /// xUnit creates a new Tests instance per test, so each test searches only its own output.
    /// </summary>
    StringWriter output = new StringWriter();

    public Tests()
    {
        Console.SetOut(output);
    }

    // The host's menu scene, with only these PlayerPrefs (key, value, ...) saved.
    static Mainmenu Menu(params object[] prefs)
    {
        // Clears values left by earlier tests, since PlayerPrefs is static.
        PlayerPrefs.DeleteAll();
        for (int i = 0; i < prefs.Length; i += 2)
        {
            // Arguments come as key, value pairs in order, e.g. Menu("coins", 120) saves coins =
            // 120.
            PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
        }
        // Start loads scene 0 and runs one frame, so Awake and Start have run before the menu is
        // returned.
        Program.Start(null);
        return Object.FindObjectOfType<Mainmenu>();
    }

    static void Do(params string[] commands)
    {
        Array.ForEach(commands, Program.Do);
    }

    /// <summary>
    /// For a lockable mode or level, child 0 is its lock, so true means it shows as locked.
    /// </summary>
    static bool Shown(GameObject go, int child)
    {
        return go.transform.GetChild(child).gameObject.activeSelf;
    }

    [Fact]
    public void TriggerForwardPassesTheEntryToItsParentOrToItsTarget()
    {
        var parent = new GameObject("Parent").AddComponent<Receiver>();
        var target = new GameObject("Target").AddComponent<Receiver>();
        var child = new GameObject("Child");
        var given = new GameObject("Given");
        child.transform.parent = given.transform.parent = parent.transform;
        child.AddComponent<TriggerForward>();
        // Child has no target, so its entry goes to the parent. Given is made inactive before its
        // component is added, so Awake waits until target is set and the object is shown again.
        given.SetActive(false);
        given.AddComponent<TriggerForward>().target = target.gameObject;
        given.SetActive(true);
        var other = child.AddComponent<Collider>();
        child.SendMessage("OnTriggerEnter", other);
        given.SendMessage("OnTriggerEnter", other);
        Assert.Same(other, parent.entered);
        Assert.Same(other, target.entered);
    }

    [Fact]
    public void ShareTextSendsTheStoreLinkAndDescription()
    {
        var share = new GameObject("Share").AddComponent<ShareAppScript>();
        share.GameName = "Brawl";
        share.BundleID = "com.example.brawl";
        share.Description = "Fight!";
        share.shareText();
        // The expected calls appear in order, joined by "; ", with the store link and Description
        // separated by a tab.
        Assert.Contains("startActivity: setAction android.content.Intent.ACTION_SEND; setType text/plain; "
            + "putExtra android.content.Intent.EXTRA_SUBJECT = Brawl; "
            + "putExtra android.content.Intent.EXTRA_TEXT = https://play.google.com/store/apps/details?id=com.example.brawl\tFight!", output.ToString());
    }

    [Fact]
    public void MenuOpensWithIntroTweensCoinsSoundAndLaterMusic()
    {
        var m = Menu("coins", 120);
        Assert.Equal("120", m.coinstxt.text);
        Assert.Same(m.onoff[0], m.Soundbtn.GetComponent<Image>().sprite);
        // At about 2.9 s the intro tweens have arrived while the music object and ExplosionMobile
        // are still on; 0.1 s later both are off. GameObject.Find sees only active objects.
        Do("wait 2.9");
        Assert.Equal(m.Titlepos.transform.position, m.Title.transform.position);
        Assert.Equal(m.Playbtnpos.transform.position, m.Playbtn.transform.position);
        Assert.Equal(m.Soundbtnpos.transform.position, m.Soundbtn.transform.position);
        Assert.True(m.Musicobj.activeSelf && GameObject.Find("ExplosionMobile"));
        Do("wait 0.1");
        Assert.False(m.Musicobj.activeSelf || GameObject.Find("ExplosionMobile"));
        Assert.Contains("Leaderboard: sign-in asked", output.ToString());
    }

    [Fact]
    public void RewardedVideoGivesCoinsOnceAndFlagTwoOnlyClears()
    {
        var m = Menu("coins", 50);
        Do("Watchvideo");
        Assert.Equal("350", m.coinstxt.text);
        // A flag of 2 gives no coins but is reset to 0; the default of 9 tells a 0 apart from a
        // deleted key.
        PlayerPrefs.SetInt("rewardvdo", 2);
        Do("wait 0");
        Assert.Equal("350 0", m.coinstxt.text + " " + PlayerPrefs.GetInt("rewardvdo", 9));
    }

    [Fact]
    public void PlayShowsTheSavedCharacterWithSelectOrPrice()
    {
        // Character 1 is Mira, price 300 and not yet bought, so Buy shows with her price; Kenji
        // costs 0, so Select shows for him.
        var m = Menu("Character", 1);
        Do("play");
        Assert.True(m.Panels[0].activeSelf && m.characters.activeSelf && m.charactersobj[1].activeSelf);
        Assert.Equal("Mira " + m.Characterbio[1] + " Coins : 300", m.Characternametxt.text + " " + m.Infocharacter.text + " " + m.characterpricetxt.text);
        Assert.True(m.Buybtn[1].activeSelf && !m.Buybtn[0].activeSelf);
        Do("charvalue 0");
        Assert.True(m.charactersobj[0].activeSelf && !m.charactersobj[1].activeSelf && m.Buybtn[0].activeSelf && !m.Buybtn[1].activeSelf);
        Assert.Equal("Kenji", m.Characternametxt.text);
    }

    [Fact]
    public void BuyingTakesThePriceOrShowsTheErrorForTwoSeconds()
    {
        // Mira costs exactly 300, leaving 0 coins; Brock's 800 then fails and shows the error.
        var m = Menu("coins", 300);
        Do("play", "charvalue 1", "buycharacter");
        Assert.Equal("0 1", PlayerPrefs.GetInt("coins") + " " + PlayerPrefs.GetInt("characterunlocked1"));
        Assert.True(m.Buybtn[0].activeSelf);
        Do("charvalue 2", "buycharacter");
        Assert.True(m.Errortext.activeSelf && PlayerPrefs.GetInt("characterunlocked2") == 0);
        Do("wait 2");
        Assert.False(m.Errortext.activeSelf);
        // The characters are hidden by hand to check that closing the error brings them back.
        Do("buycharacter");
        m.characters.SetActive(false);
        Do("charactererrorclose");
        Assert.True(!m.Errortext.activeSelf && m.characters.activeSelf);
    }

    [Fact]
    public void CharacterSelectSavesItAndOpensModesUpToTheUnlockedOne()
    {
        // With Unlockedmode 1, modes 0 and 1 are enabled with hidden locks, and modes 2 and 3 are
        // disabled with shown locks.
        var m = Menu("Unlockedmode", 1);
        Do("play", "charvalue 2", "characterselect");
        Assert.Equal(2, PlayerPrefs.GetInt("Character"));
        Assert.True(!m.characters.activeSelf && m.Panels[1].activeSelf);
        for (int mode = 0; mode < 4; mode++)
        {
            Assert.Equal(mode <= 1, m.Modes[mode].GetComponent<Button>().enabled);
            Assert.Equal(mode > 1, Shown(m.Modes[mode], 0));
        }
    }

    [Fact]
    public void LevelsOpenByModeAndLevelbtnLoadsGameplay()
    {
        // Unlockedmode 2 with UnlockedLevels 1: in mode 2 only levels 0 and 1 open, so mode 2
        // level 3 gives open = false.
        var m = Menu("Unlockedmode", 2, "UnlockedLevels", 1);
        var sprites = new[] { m.Levels0, m.Levels1, m.Levels2, m.Levels3 };
        for (int mode = 0; mode < 4; mode++)
        {
            Do("Modebtn " + mode);
            Assert.Equal(mode, PlayerPrefs.GetInt("Selectedmode"));
            for (int level = 0; level < 5; level++)
            {
                // Only the furthest unlocked mode holds levels back.
                bool open = mode != 2 || level <= 1;
                Assert.Same(sprites[mode][level], m.Levels[level].GetComponent<Image>().overrideSprite);
                Assert.Equal(open, m.Levels[level].GetComponent<Button>().enabled);
                Assert.Equal(!open, Shown(m.Levels[level], 0));
            }
        }
        // A PlayerSpawnPoint being found shows scene 1 was loaded by the end of this command's
        // frame.
        Do("Levelbtn 3");
        Assert.True(PlayerPrefs.GetInt("Selectedlevel") == 3 && m.Panels[3].activeSelf);
        Assert.NotNull(Object.FindObjectOfType<PlayerSpawnPoint>());
    }

    [Fact]
    public void BackAndSettingButtonsHideTheirPanels()
    {
        var m = Menu();
        Do("play", "backcharacter");
        Assert.False(m.Panels[0].activeSelf || m.characters.activeSelf);
        Do("Setting");
        Assert.True(m.Panels[1].activeSelf);
        Do("backSetting");
        Assert.False(m.Panels[1].activeSelf);
        Do("characterselect", "backmode");
        Assert.True(!m.Panels[1].activeSelf && m.characters.activeSelf);
        Do("Modebtn 0", "backlevel");
        Assert.False(m.Panels[2].activeSelf);
    }

    [Fact]
    public void SavedSoundIsRestoredAndSoundTogglesBothWays()
    {
        // Sound 0 is restored as a disabled listener and the off sprite; each "Sound" command then
        // flips both saved keys, the listener, the sprite and the music object together.
        var m = Menu("Sound", 0, "Music", 1);
        var listener = GameObject.Find("Main Camera").GetComponent<AudioListener>();
        var image = m.Soundbtn.GetComponent<Image>();
        Assert.False(listener.enabled);
        Assert.Same(m.onoff[1], image.sprite);
        m.Musicobj.SetActive(false);
        Do("wait 3");
        Assert.True(m.Musicobj.activeSelf);
        m.Musicobj.SetActive(false);
        Do("Sound");
        Assert.Equal("1 1", PlayerPrefs.GetInt("Sound") + " " + PlayerPrefs.GetInt("Music"));
        Assert.True(m.Musicobj.activeSelf && listener.enabled && image.sprite == m.onoff[0]);
        Do("Sound");
        Assert.Equal("0 0", PlayerPrefs.GetInt("Sound", 1) + " " + PlayerPrefs.GetInt("Music", 1));
        Assert.False(m.Musicobj.activeSelf || listener.enabled || image.sprite != m.onoff[1]);
    }

    [Fact]
    public void EscapeOpensAndClosesTheExitDialog()
    {
        var m = Menu();
        Do("key Escape");
        Assert.True(m.Panels[4].activeSelf);
        Do("key Escape");
        Assert.False(m.Panels[4].activeSelf);
        // Exitconfirmation opens the dialog and noexit closes it without quitting.
        Do("Exitconfirmation", "noexit");
        Assert.False(m.Panels[4].activeSelf);
        Do("yesexit");
        Assert.True(Application.quit);
        // Application.quit is static, so it is put back for the tests that follow.
        Application.quit = false;
    }

    [Fact]
    public void StoreLinksOpenAndLeaderboardShows()
    {
        Menu();
        // Three button methods in one call, each followed by its own frame.
        Do("More", "Rateus", "Leaderboard");
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio\n", output.ToString());
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.examplestudio.finalfightlegend\n", output.ToString());
        Assert.Contains("Leaderboard: shown", output.ToString());
    }

    /// <summary>
    /// The clone carries "(Clone)" and stands on the spawn point; both callers save Character 2, so
    /// the avatar is always PlayerAvatar[2], even for the Guest prefab.
    /// </summary>
    static void AssertFighter(string name)
    {
        var spawn = Object.FindObjectOfType<PlayerSpawnPoint>();
        var fighter = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal(name + "(Clone)", fighter.name);
        Assert.Equal(spawn.transform.position, fighter.transform.position);
        Assert.Same(spawn.PlayerAvatar[2], GameObject.Find("PlayerHealthBar").transform.GetChild(1).GetChild(2).GetComponent<Image>().overrideSprite);
    }

    [Fact]
    public void GameplayBuildsTheChosenStageAndFighter()
    {
        Menu("Character", 2);
        // Mode m is played with level m + 1, e.g. mode 0 shows Environments1[1] and puts the
        // Level1[1] clone at Level's position.
        for (int mode = 0; mode < 4; mode++)
        {
            PlayerPrefs.SetInt("Selectedmode", mode);
            PlayerPrefs.SetInt("Selectedlevel", mode + 1);
            Do("load 1");
            var spawn = Object.FindObjectOfType<PlayerSpawnPoint>();
            Assert.True(new[] { spawn.Environments1, spawn.Environments2, spawn.Environments3, spawn.Environments4 }[mode][mode + 1].activeSelf);
            var level = new[] { spawn.Level1, spawn.Level2, spawn.Level3, spawn.Level4 }[mode][mode + 1];
            Assert.Equal(spawn.Level.transform.position, GameObject.Find(level.name + "(Clone)").transform.position);
            AssertFighter("Brock");
        }
        // A prefab asset, kept out of every scene.
        GlobalPlayerData.Player1Prefab = new GameObject("Guest") { tag = "Player" };
        // Off roots, Engine.Load does not destroy it and Active never lists it, so only its clone
        // carries the Player tag; it is set back to null after this load so later loads spawn the
        // saved pick.
        Engine.roots.Remove(GlobalPlayerData.Player1Prefab);
        Do("load 1");
        GlobalPlayerData.Player1Prefab = null;
        AssertFighter("Guest");
    }

    [Fact]
    public void GivelifeRevivesTheFighter()
    {
        Menu("Character", 1);
        Do("load 1");
        var fighter = GameObject.FindGameObjectWithTag("Player");
        var animator = fighter.transform.GetChild(0).GetComponent<Animator>();
        var controls = GameObject.FindGameObjectWithTag("UI").transform.GetChild(0).gameObject;
        animator.SetBool("Death", true);
        // (UNITSTATE)1 is no named state, so the later IDLE check shows the state was reset.
        fighter.GetComponent<UnitState>().currentState = (UNITSTATE)1;
        PlayerCombat.isDead = true;
        controls.transform.GetChild(0).gameObject.SetActive(false);
        controls.transform.GetChild(1).gameObject.SetActive(false);
        // With timeScale 0, deltaTime and Engine.now stop, but "wait" still runs frames because it
        // counts Engine.frame.
        Time.timeScale = 0;
        Do("Givelife");
        Assert.True(animator.GetBool("DeadIdle"));
        Do("wait 0.1");
        Assert.False(animator.GetBool("DeadIdle"));
        Assert.Equal(20, fighter.GetComponent<HealthSystem>().CurrentHp);
        Assert.False(animator.GetBool("Death") || PlayerCombat.isDead);
        Assert.Equal(UNITSTATE.IDLE, fighter.GetComponent<UnitState>().currentState);
        Assert.True(Shown(controls, 0) && Shown(controls, 1) && Time.timeScale == 1);
    }

    [Fact]
    public void ITweenSamplesMoveAndTurnThereAndBackAndLinkOpens()
    {
        Menu();
        Do("load 2");
        var move = Object.FindObjectOfType<MoveSample>().transform;
        var turn = Object.FindObjectOfType<RotateSample>().transform;
        var xs = new List<float>();
        var angles = new List<float>();
        // 96 frames of 1/32 s are 3 s. Exact matches on 2, 0 and 90 rely on a tween setting its
        // end value when its time is up.
        for (int i = 0; i < 96; i++)
        {
            Engine.Frame();
            xs.Add(move.position.x);
            angles.Add(turn.eulerAngles.x);
        }
        int far = xs.IndexOf(2), turned = angles.IndexOf(90);
        Assert.True(far > 0 && xs.IndexOf(0, far) > far && turned > 0 && angles.IndexOf(0, turned) > turned);
        // A click on the GUILayout.Button whose label is this link.
        Do("button http://itween.pixelplacement.com");
        Assert.Contains("OpenURL http://itween.pixelplacement.com", output.ToString());
    }

    [Fact]
    public void CallThatEventLogsWhenSentAsAMessage()
    {
        // SendMessage reaches the method by name through Engine.Call, with no frame run.
        new GameObject("Event").AddComponent<test>().gameObject.SendMessage("callThatEvent");
        Assert.Contains("do something here", output.ToString());
    }
}
