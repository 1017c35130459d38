/*
 * Drives the game scene through the shared fixture: each test reaches a running game with InGame
 * or Registered, steers it with text commands or direct zaminmngr calls, and checks positions,
 * counters, saved preferences, shown objects and the log. Waits are game seconds, so the numeric
 * bands follow from the run speed and the stamina drain. The helpers read live values at each use.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
    /// <summary>
    /// Sets the runner's badanhandler.run; tests call it before any wait, so it holds from the
    /// first simulated frame.
    /// </summary>
    static void NoFall() => Runner.GetComponent<badanhandler>().run = true;
    static float Z0 => Runner.transform.position.z;
    static int Count => PlayerPrefs.GetInt("nmdribled");

    [Fact]
    public void G1_run_start_with_the_tutorial()
    {
        Registered();
        Do("click play", "wait 0.1");
        // Only runner 0 is active because play was clicked on card 0, and the tutorial's first
        // panel pauses time.
        Assert.Equal(new[] { true, false, false, false, false, false, false }, Z.fotbalist.Select(f => f.activeSelf));
        Assert.True(Shown("leranpanel0") && Time.timeScale == 0f);
        Do("click gotonextlearnpanel");
        Assert.True(Shown("leranpanel1") && !Shown("leranpanel0") && Time.timeScale == 0f);
        Do("click gotonextlearnpanel", "click gotonextlearnpanel");
        Assert.True(!Shown("leran") && Time.timeScale == 1f);
    }

    [Fact]
    public void G2_world_builds_ground_defenders_and_flasks()
    {
        InGame();
        NoFall();
        Do("wait 1");
        Assert.Equal(new[] { 0f, 36.21f }, All<zamin>().Select(g => g.transform.position.z));
        Do("wait 2.02");
        // About 3 s in, exactly one defender exists, 24 to 25 units ahead at x = ±1.5, and the
        // flask lies 6 past the second ground piece.
        defender first = All<defender>().Single();
        Assert.InRange(first.transform.position.z - Z0, 24f, 25f);
        Assert.Equal(1.5f, Mathf.Abs(first.transform.position.x));
        Assert.Equal(36.21f + 6f, All<ghomghome>().Single().transform.position.z, 2);
        // A flask adds 7 while stamina drains about 4 a second, so 50 + 7 − 0.5 × 4 = 55. Pickup
        // destroys the flask, so the Unity null check fails.
        Z.oxicnt = 50f;
        GameObject flask = Object.Instantiate(Z.ghomghomepref);
        flask.GetComponent<ghomghome>().mngr = Z.gameObject;
        flask.transform.position = Runner.transform.position + new Vector3(0, 0, 2);
        Do("wait 0.5");
        Assert.Equal(55f, Z.oxicnt, 0);
        Assert.False(flask);
        Do("wait 4.5");
        // By 7.5 s the piece at 0 is gone, which leaves 36.21 as the lowest.
        Assert.Equal(36.21f, All<zamin>().Min(g => g.transform.position.z), 2);
    }

    [Fact]
    public void Crtdefender_spawns_a_lying_pair_then_a_passable_one_in_the_other_lane()
    {
        InGame();
        // Setting nmdefencer to 20 with j = 1 forces a lying pair, one defender per lane.
        Z.nmdefencer = 20;
        Z.j = 1;
        Z.crtdefender();
        Assert.Equal(new[] { 1.5f, -1.5f }, All<defender>().Select(d => d.transform.position.x));
        Assert.All(All<defender>(), d => Assert.True(d.layi));
        for (int n = 0; n < 10; n++)
        {
            // The lane comes from j before the call (0 gives 1.5, anything else −1.5), and
            // resetting nmdefencer to 20 repeats the pair on each pass.
            float lane = Z.j == 0 ? 1.5f : -1.5f;
            Z.crtdefender();
            Assert.Equal(lane, All<defender>().Last().transform.position.x);
            Assert.InRange(Z.i, 0, 1);
            Assert.False(Z.icreatelayi);
            Z.nmdefencer = 20;
            Z.crtdefender();
        }
        for (int n = 0; n < 60; n++) Z.crtdefender();
        // After sixty ordinary spawns, each defender3 clone has exactly one of its three pose
        // flags set.
        Assert.All(All<defender>().Where(d => d.name == "defender3(Clone)"), d => Assert.Equal(1, new[] { d.istackler, d.stand, d.layi }.Count(b => b)));
    }

    [Fact]
    public void Oxiadd_adds_7_up_to_100()
    {
        InGame();
        // Adds 7 and caps at 100: 93 reaches 100 exactly, 94 + 7 = 101 is cut to 100, and the bar
        // fills to stamina / 100.
        foreach (var (before, after) in new[] { (50f, 57f), (93f, 100f), (94f, 100f) })
        {
            Z.oxicnt = before;
            Z.oxiadd();
            Assert.Equal((after, after / 100), (Z.oxicnt, Z.oxi.fillAmount));
        }
    }

    [Fact]
    public void G3_controls_with_the_action_lock()
    {
        InGame();
        NoFall();
        // D then A ends at 1.46, so A is dropped while D's sidestep holds the lock. In the same
        // way, C right after Space changes nothing until 0.5 s has passed.
        Do("key D", "key A", "wait 1");
        Assert.Equal(1.46f, Runner.transform.position.x, 2);
        Do("click changepos", "wait 1");
        Assert.Equal(-1.46f, Runner.transform.position.x, 2);
        Do("key Space");
        Assert.Equal("up", Runner.GetComponent<Animator>().lastTrigger);
        Do("key C");
        Assert.Equal("up", Runner.GetComponent<Animator>().lastTrigger);
        Do("wait 0.5", "key C");
        Assert.Equal("layi", Runner.GetComponent<Animator>().lastTrigger);
        Assert.True(Runner.GetComponent<movement>().iwantlayi);
    }

    [Fact]
    public void G4_dribbles_count_1_2_and_4()
    {
        InGame();
        // A plain defender that is passed gives 1, shown as 1/400 since level 1 starts at 400.
        // Jumping the tackler adds 2 (3) and passing it adds 1 (4); sliding under prefab 2 adds 4
        // (8), then 1 (9).
        Put(0, 1.5f, 6f);
        Do("wait 1");
        Assert.Equal((1, "1", 1 / 400f), (Count, Z.count.text, Z.lvlimg.fillAmount));
        Put(3, 1.5f, 10f).istackler = true;
        Do("wait 0.65");
        Assert.True(Z.othertackle);
        Do("key Space", "wait 0.52");
        Assert.Equal(3, Count);
        Assert.Contains("2", Z.msgfordrible.text);
        Do("wait 1");
        Assert.Equal(4, Count);
        Put(2, -1.5f, 6f);
        Do("wait 0.2", "key C");
        Assert.Equal(8, Count);
        Assert.Contains("4", Z.msgfordrible.text);
        Do("wait 1");
        Assert.Equal(9, Count);
        Assert.False(Runner.GetComponent<movement>().falling);
    }

    [Fact]
    public void G5_running_into_a_defender_falls_and_loses()
    {
        InGame();
        PlayerPrefs.SetInt("nmdribled", 3);
        // Running into a defender makes the runner fall at once, but the lose menu waits more than
        // a second, and the count of 3 is saved as the best.
        Put(0, -1.5f, 4f);
        Do("wait 1");
        Assert.True(Runner.GetComponent<movement>().falling);
        Assert.False(Shown("loosemenu"));
        Do("wait 1.2");
        Assert.True(Shown("loosemenu") && Time.timeScale == 0f);
        Assert.Equal(3, PlayerPrefs.GetInt("bestnmdribled"));
    }

    [Fact]
    public void G6_stamina_drains_and_loses_at_0()
    {
        InGame();
        NoFall();
        Z.oxicnt = 50f;
        Do("wait 1");
        // Stamina falls from 50 to about 46 in 1 s; from 1, the game is lost within 0.3 s.
        Assert.Equal(46f, Z.oxicnt, 1);
        PlayerPrefs.SetInt("nmdribled", 3);
        Z.oxicnt = 1f;
        Do("wait 0.3");
        Assert.True(Shown("loosemenu") && Time.timeScale == 0f);
        Assert.Equal(3, PlayerPrefs.GetInt("bestnmdribled"));
    }

    [Fact]
    public void G7_pause_toggles_unless_lost()
    {
        InGame();
        Do("key Escape");
        Assert.True(Shown("puasemenu") && Time.timeScale == 0f);
        Do("click resume");
        Assert.True(!Shown("puasemenu") && Time.timeScale == 1f);
        // Once the game is lost, neither Escape nor the pause button opens the pause menu.
        Z.loosegame(false);
        Do("key Escape", "click pause");
        Assert.False(Shown("puasemenu"));
    }

    [Fact]
    public void G8_levels_follow_the_lifetime_total()
    {
        InGame();
        // 399 + 1 = 400 enters level 1, whose band ends at 800, so 400/800 fills half the bar.
        PlayerPrefs.SetInt("alldribled", 399);
        Z.dribleplus();
        Assert.Equal((1, "1", "2", "400/800", 0.5f), (PlayerPrefs.GetInt("level"), Z.lvlin.text, Z.nextlvl.text, Z.xp.text, Z.lvlimg.fillAmount));
    }

    [Fact]
    public void Lvlset_band_edges_and_unlocks()
    {
        InGame();
        // The pairs sit on band edges; for example, 15999 is level 8 and 16000 is level 9. Messi
        // unlocks from level 9 and Ronaldo at 10, and past 18000 the bar is full with no next
        // target.
        foreach (var (total, level) in new[] { (399, 0), (400, 1), (799, 1), (800, 2), (1799, 2), (1800, 3), (2800, 4), (4000, 5), (8000, 6), (12000, 7), (14000, 8), (15999, 8), (16000, 9), (17999, 9), (18000, 10) })
        {
            PlayerPrefs.SetInt("alldribled", total);
            Z.lvlset();
            Assert.Equal((level, level.ToString()), (PlayerPrefs.GetInt("level"), Z.lvlin.text));
            Assert.Equal(level >= 9, PlayerPrefs.GetInt("messi") == 1);
            Assert.Equal(level >= 10, PlayerPrefs.GetInt("ronaldo") == 1);
        }
        Assert.Equal((1f, "18000/∞"), (Z.lvlimg.fillAmount, Z.xp.text));
    }

    [Fact]
    public void G9_restart_and_main_menu()
    {
        InGame();
        // Restart does not keep the count: it brings a new manager with count 0 and the tutorial
        // again.
        Z.dribleplus();
        zaminmngr old = Z;
        Z.loosegame(false);
        Do("click resetgame", "wait 0.02");
        Assert.True(Shown("loadingscreen"));
        Do("wait 0.1");
        Assert.True(Z != old && Z.count.text == "0" && Shown("leran"));
        Z.loosegame(false);
        Do("click gotomainmenu", "wait 0.1");
        Assert.True(Shown("mainmngr") && !Shown("zaminbuilder") && Time.timeScale == 1f);
    }

    [Fact]
    public void G10_rewarded_video_restarts_with_the_count()
    {
        InGame();
        Z.dribleplus();
        Z.dribleplus();
        Z.loosegame(false);
        // Offline, the video fails with a message and the button stays usable; online, it plays
        // and restarts with the count of 2 kept and no tutorial.
        Online(false);
        Do("click watchvideo", "wait 0.05");
        tapseelwork ads = Z.GetComponent<tapseelwork>();
        Assert.NotEqual("", ads.msgafter.text);
        Assert.True(ads.prizevideo.interactable);
        Online(true);
        Do("click watchvideo", "wait 0.2");
        Assert.Contains("Tapsell: playing ad", Log.ToString());
        Assert.True(Z.count.text == "2" && !Shown("leran") && Time.timeScale == 1f);
        Assert.False(Object.FindObjectOfType<loader>().seevid);
    }

    [Fact]
    public void G11_banner_once_per_app_run()
    {
        InGame();
        Z.loosegame(false);
        // Although the scene loads twice, the banner is requested once, then shown and hidden in
        // that order.
        Do("click resetgame", "wait 0.1", "send zaminbuilder showmyad", "send zaminbuilder hidemyad");
        string log = Log.ToString();
        Assert.Single(log.Split('\n').Where(l => l == "Tapsell: banner requested in zone YOUR_BANNER_ZONE_ID, 320x50 at BOTTOM CENTER"));
        Assert.Contains("Tapsell: banner shown in zone YOUR_BANNER_ZONE_ID\nTapsell: banner hidden in zone YOUR_BANNER_ZONE_ID", log);
    }

    [Fact]
    public void G12_native_banner_is_shown()
    {
        InGame();
        Do("send zaminbuilder native");
        Assert.Matches("Tapsell: native ad [0-9a-f]+ shown in zone YOUR_NATIVE_ZONE_ID", Log.ToString());
    }

    [Fact]
    public void G13_suggestion_check()
    {
        InGame();
        tapseelwork ads = Z.GetComponent<tapseelwork>();
        Do("send zaminbuilder validateSuggestion", "wait 0.05");
        string notvalid = ads.mydb.text;
        Online(false);
        Do("send zaminbuilder validateSuggestion abc", "wait 0.05");
        string error = ads.mydb.text;
        // The no-code reply and the offline reply differ from each other and from empty. A valid
        // code online gives a fourth text, destroys tapseelwork and restarts at 0 without the
        // tutorial.
        Assert.Equal(3, new[] { "", notvalid, error }.Distinct().Count());
        Assert.Same(ads, Z.GetComponent<tapseelwork>());
        Online(true);
        Do("send zaminbuilder validateSuggestion abc", "wait 0.1");
        Assert.DoesNotContain(ads.mydb.text, new[] { notvalid, error });
        Assert.True(!ads && Z.count.text == "0" && !Shown("leran"));
    }

    [Fact]
    public void G14_frame_counter()
    {
        InGame();
        Do("wait 2");
        // At 60 fps a frame lasts 1000 / 60 ≈ 16.7 ms.
        Assert.Equal("16.7 ms (60 fps)", Engine.labels.Single());
    }

    [Fact]
    public void G15_one_loader_survives_and_carries_tapsellrun()
    {
        InGame();
        loader first = Object.FindObjectOfType<loader>();
        Z.loosegame(false);
        Do("click gotomainmenu", "wait 0.1");
        loader now = Object.FindObjectOfType<loader>();
        // The first loader is replaced; the survivor has tapsellrun set and is the only loader
        // left.
        Assert.True(!first && now.tapsellrun);
        Assert.Single(Engine.scene.Where(g => g.name == "loader"));
    }
}
