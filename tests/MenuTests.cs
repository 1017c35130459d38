/*
 * Drives the main menu scene through the shared fixture: tests open it with Open or Registered,
 * steer it with text commands or direct mainmngr calls, and check shown objects, preferences,
 * widgets and the log. Online switches the proxy for network cases, Device starts another player
 * against the same server for leaderboard cases, and News rewrites the news file before a scene
 * loads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Components;
using UPersian.Utils;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void M1_name_registration()
    {
        // A best score saved before registering is reset to 0 when the name is confirmed.
        PlayerPrefs.SetInt("bestnmdribled", 9);
        Open();
        Assert.True(Shown("panelname"));
        Do("click btn_taed");
        Assert.NotEqual("", Text("msg"));
        Do("type janame علی");
        // The name is saved as reshaped by Fa.faConvert, not as typed.
        string converted = M.janame.text;
        Assert.Equal(Fa.faConvert("علی"), converted);
        Assert.NotEqual("علی", converted);
        Do("click btn_taed");
        Assert.Equal(converted, PlayerPrefs.GetString("name"));
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("setting"), PlayerPrefs.GetInt("bestnmdribled")));
        Assert.False(Shown("panelname"));
        Assert.True(Shown("cards0"));
    }

    [Fact]
    public void Blank_names_are_refused_by_taedname_and_changename()
    {
        Open();
        // Empty and space-only names leave setting at 0.
        foreach (string blank in new[] { "", " ", "   " })
        {
            M.janame.text = blank;
            M.taedname();
            Assert.Equal(0, PlayerPrefs.GetInt("setting"));
        }
        M.janame.text = "  ";
        M.taedname();
        Assert.Equal("  ", PlayerPrefs.GetString("name"));
        M.inpname.text = "   ";
        M.txtmsgforchangename.text = "";
        M.changename();
        // changename refuses a blank name by showing msg's text.
        Assert.Equal(M.msg.text, M.txtmsgforchangename.text);
    }

    [Fact]
    public void M2_panels_and_escape()
    {
        Open();
        // Escape does nothing on the name panel, returns from the store to panels0, and quits only
        // from panels0. Opening the store also clears its message.
        Do("key Escape");
        Assert.False(Engine.quit);
        Do("type janame ali", "click btn_taed");
        M.txt_msg_store.text = "old";
        Do("click chkpanel2");
        Assert.True(Shown("panels2") && !Shown("panels0"));
        Assert.Equal("", M.txt_msg_store.text);
        Do("key Escape");
        Assert.True(Shown("panels0") && !Shown("panels2"));
        Assert.False(Engine.quit);
        Do("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void M3_character_cards()
    {
        Registered();
        Assert.False(Shown("olderbtn"));
        Do("click nextbtn");
        Assert.True(Shown("cards1") && !Shown("cards0") && Shown("olderbtn"));
        Do("click olderbtn");
        Assert.True(Shown("cards0") && !Shown("olderbtn"));
        // The seven cards wrap, so seven clicks return to card 0, and the back button hides on
        // card 0.
        for (int i = 0; i < 7; i++) Do("click nextbtn");
        Assert.True(Shown("cards0") && !Shown("cards6"));
    }

    [Fact]
    public void M4_play_with_a_free_or_locked_character()
    {
        Registered();
        // Locked card 1 shows msg2 with a shrinking font and stays in the menu. Free card 0 loads,
        // with the slider at 0.5 after 0.02 s and loader.player set to 0.
        Do("click nextbtn", "click play", "wait 0.2");
        Assert.NotEqual("", Text("msg2"));
        Assert.InRange(M.msg2.fontSize, 37, 119);
        Do("wait 0.5");
        Assert.True(Shown("mainmngr") && !Shown("loadingscreen"));
        Do("click olderbtn", "click play", "wait 0.02");
        Assert.True(Shown("loadingscreen"));
        Assert.Equal(0.5f, M.slider_loading.value, 2);
        Do("wait 0.1");
        Assert.True(Shown("zaminbuilder") && !Shown("mainmngr"));
        Assert.Equal(0, Object.FindObjectOfType<loader>().player);
    }

    [Fact]
    public void A_second_message_restarts_and_runs_its_full_time()
    {
        Registered();
        // A second click at 0.5 s resets the font to 120 and restarts the timer: the font is 90 to
        // 100 at 0.2 s, the text is still there at 0.6 s, and it is cleared by 1.1 s.
        Do("click nextbtn", "click play", "wait 0.5", "click play");
        Assert.Equal(120, M.msg2.fontSize);
        Do("wait 0.2");
        Assert.InRange(M.msg2.fontSize, 90, 100);
        Do("wait 0.4");
        Assert.NotEqual("", Text("msg2"));
        Do("wait 0.5");
        Assert.Equal("", Text("msg2"));
    }

    [Fact]
    public void M5_level_and_purchases_unlock_characters()
    {
        PlayerPrefs.SetInt("karimi", 1);
        // With karimi bought at level 9, three level locks open. Dejagah, jahanbakhsh and messi
        // unlock but ronaldo does not, and karimi's buy button is disabled.
        Registered(level: 9);
        Assert.Equal(new[] { false, false, false, true }, M.ghofllvl.Select(g => g.activeSelf));
        Assert.Equal((1, 1, 1, 0), (PlayerPrefs.GetInt("dejagah"), PlayerPrefs.GetInt("jahanbakhsh"), PlayerPrefs.GetInt("messi"), PlayerPrefs.GetInt("ronaldo")));
        Assert.Equal(new[] { true, false, false, true }, M.ghofls.Select(g => g.activeSelf));
        Assert.False(M.btns_buy[1].interactable || M.ghofl_buy[1].activeSelf);
        Assert.True(M.btns_buy[3].interactable);
    }

    [Fact]
    public void Chkghofllevel_unlocks_one_more_character_at_each_step()
    {
        Registered();
        // A lock opens at levels 1, 2, 9 and 10, so levels 2 to 8 all have two open.
        foreach (var (level, open) in new[] { (0, 0), (1, 1), (2, 2), (8, 2), (9, 3), (10, 4) })
        {
            PlayerPrefs.SetInt("level", level);
            M.chkghofllevel();
            Assert.Equal(open, M.ghofllvl.Count(g => !g.activeSelf));
        }
    }

    [Fact]
    public void M6_settings_sliders()
    {
        // Quality 5 shows as a full slider; sliding to 0.2 gives quality 0 and snaps the slider to
        // 0.
        QualitySettings.SetQualityLevel(5);
        Registered();
        Assert.Equal(1f, M.graphic.value);
        Do("click chkpanel1", "slide graphic 0.2", "slide sndvolume 0.3");
        Assert.Equal((0, 0f), (QualitySettings.GetQualityLevel(), M.graphic.value));
        Assert.Equal(0.3f, M.sndmng.volume, 3);
    }

    [Fact]
    public void Changegraphicsetting_snaps_at_its_edges()
    {
        Registered();
        // The edges: up to 0.3 gives quality 0 at 0, 0.31 to 0.69 gives 3 at 0.5, and from 0.7
        // gives 5 at 1.
        foreach (var (value, level, snapped) in new[] { (0.3f, 0, 0f), (0.31f, 3, 0.5f), (0.69f, 3, 0.5f), (0.7f, 5, 1f) })
        {
            M.graphic.value = value;
            M.changegraphicsetting();
            Assert.Equal((level, snapped), (QualitySettings.GetQualityLevel(), M.graphic.value));
        }
    }

    [Fact]
    public void M7_change_name()
    {
        Registered("ali");
        Do("click chkpanel1", "type inpname reza", "click btnchangename", "wait 0.05");
        Assert.Equal("reza", PlayerPrefs.GetString("name"));
        string success = M.txtmsgforchangename.text;
        // Offline, the name stays unchanged and the message differs from the success message.
        Online(false);
        Do("type inpname bob", "click btnchangename", "wait 0.05");
        Assert.Equal("reza", PlayerPrefs.GetString("name"));
        Assert.NotEqual(success, M.txtmsgforchangename.text);
    }

    [Fact]
    public void M8_leaderboard_in_order_of_score_with_the_rank()
    {
        Registered("anna", best: 1000001);
        Do("wait 0.05");
        // Rows are name, level and score, highest first; the current player ranks 1 and row 0 is
        // tinted 193/255 red.
        Device();
        Registered("bert", best: 1000002, level: 2);
        Do("wait 0.05");
        Assert.Equal(new[] { "bert", "2", "1000002", "anna", "0", "1000001" }, M.scoretxt.Skip(1).Take(6).Select(t => t.text));
        Assert.Equal(("1", "bert"), (M.rotbetxt.text, M.users[0].text));
        Assert.Equal(193 / 255f, M.bgpanlesscor[0].GetComponent<Image>().color.r, 3);
        Device();
        // Offline, the scores panel shows a retry button; once back online, retrying loads the
        // board and hides the button.
        Online(false);
        Registered();
        Do("click chkpanel3", "wait 0.05");
        Assert.True(Shown("btnretryscore"));
        Online(true);
        Do("click btnretryscore", "wait 0.05");
        Assert.False(Shown("btnretryscore"));
        Assert.Equal("bert", M.scoretxt[1].text);
    }

    [Fact]
    public void Chkrotbe_highlights_only_ranks_1_to_7()
    {
        // A fresh server starts with an empty board. Against scores of 10 to 70, 15 beats only 10
        // and ranks 7th, tinting row 6; 12 ranks 8th, so no row is tinted, while users[0] still
        // shows its name.
        Online(true, Serve(NewsFile));
        for (int score = 10; score <= 70; score += 10)
        {
            Device();
            Registered("p" + score, best: score);
            Do("wait 0.05");
        }
        Device();
        Registered("seventh", best: 15);
        Do("wait 0.05");
        Assert.Equal("7", M.rotbetxt.text);
        Assert.Equal(193 / 255f, M.bgpanlesscor[6].GetComponent<Image>().color.r, 3);
        Device();
        Registered("eighth", best: 12);
        Do("wait 0.05");
        Assert.Equal("8", M.rotbetxt.text);
        Assert.All(M.bgpanlesscor, row => Assert.Equal(1f, row.GetComponent<Image>().color.r));
        Assert.Equal("eighth", M.users[0].text);
    }

    [Fact]
    public void M9_store_buys_through_billing()
    {
        Registered();
        Do("click chkpanel2", "click btns_buy1");
        // Until BazaarBilling.markPaid is called, buying shows not paid and a retry; after it,
        // retry saves karimi and removes its lock and buy button.
        Assert.Contains("not paid", M.txt_msg_store.text);
        Assert.True(Shown("retry_btn") && Shown("ghofl_buy1"));
        Assert.Equal(0, PlayerPrefs.GetInt("karimi"));
        BazaarBilling.markPaid("karimi");
        Do("click retry_btn");
        Assert.Equal(1, PlayerPrefs.GetInt("karimi"));
        Assert.False(M.btns_buy[1].interactable || Shown("ghofl_buy1") || M.ghofls[1].activeSelf);
    }

    [Fact]
    public void M10_news_alert()
    {
        // The fields are split by stars: number, message, link, package. A number above the saved
        // one marks the alert 1; opening it saves 3 and clears the mark.
        News("3*hello*http://news.example/3*com.example.other");
        Registered();
        Do("wait 0.05");
        Assert.Equal(("1", "hello"), (Text("txt_nm_alert"), news().txt.text));
        Do("click btn_alert_news");
        Assert.Equal((3, ""), (PlayerPrefs.GetInt("nmnewsalert"), Text("txt_nm_alert")));
        // btn_link opens the item's link, and open_website opens a fixed site.
        Do("click btn_link", "click open_website", "click btn_alert_news");
        Assert.Contains("OpenURL http://news.example/3\n", Log.ToString());
        Assert.Contains("OpenURL https://www.drarovan.example\n", Log.ToString());
        Assert.False(Shown("panel_news"));
    }

    static news_alert news() => Object.FindObjectOfType<news_alert>();

    [Fact]
    public void News_alert_branches_by_count_and_retries_a_failed_request()
    {
        PlayerPrefs.SetInt("nmnewsalert", 3);
        // Against a saved 3, the same number shows the button unmarked and a higher number marks
        // it 1. A lower number, text with no stars, or a package equal to Application.identifier
        // hides it, and btn_link stays hidden in all these cases.
        foreach (var (text, shown, mark) in new[] { ("3*same*nolink*x", true, ""), ("3*same*see the store*x", true, ""), ("4*newer*see the store*x", true, "1"), ("2*older*nolink*x", false, ""), ("no", false, ""), ("4*ours*nolink*" + Application.identifier, false, "") })
        {
            News(text);
            Registered();
            Do("wait 0.05");
            Assert.Equal(shown, Shown("btn_alert_news"));
            Assert.Equal(mark, news().txt_nm_alert.text);
            Assert.False(news().btn_link.activeSelf);
        }
        // An offline request fails and is retried, so the alert appears once the proxy is back.
        News("4*later*nolink*x");
        Online(false);
        Registered();
        Do("wait 1");
        Online(true);
        Assert.False(Shown("btn_alert_news"));
        Do("wait 1.5");
        Assert.Equal(("1", "later"), (Text("txt_nm_alert"), news().txt.text));
    }

    [Fact]
    public void M11_links_out_start_activities()
    {
        Registered();
        // Five menu links and three game messages give eight activities: the second is a store
        // VIEW intent, the fifth opens Instagram, and the sixth (nazar) is an EDIT intent.
        Do("click dldefamoooshaki", "click dlhooshebartar", "click anothergame", "click opentelegram", "click openinstagram");
        Do("click play", "wait 0.1", "send zaminbuilder nazar", "send zaminbuilder updategame", "send zaminbuilder opentelegram");
        string[] started = Log.ToString().Split('\n').Where(l => l.StartsWith("startActivity")).ToArray();
        Assert.Equal(8, started.Length);
        Assert.Equal("startActivity action=android.intent.action.VIEW data=bazaar://details?id=com.dradebex.puzzle package=com.farsitel.bazaar", started[1]);
        Assert.Equal("startActivity action=android.intent.action.EDIT data=bazaar://details?id=com.dradebex.Missiledefense package=com.farsitel.bazaar", started[5]);
        Assert.Contains("package=com.instagram.android", started[4]);
    }

    [Fact]
    public void M12_exitgame_quits()
    {
        Registered();
        Do("click exitgame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void M13_fading_image_blinks_and_skips_while_hidden()
    {
        Registered();
        Image img = GameObject.Find("fade").GetComponent<Image>();
        // The alpha rises then falls, freezes for 3 s while panel 1 hides the image, and resumes
        // after going back.
        Do("wait 0.5");
        float a = img.color.a;
        Do("wait 0.3");
        Assert.True(img.color.a > a);
        Do("wait 1");
        a = img.color.a;
        Do("wait 0.3");
        Assert.True(img.color.a < a);
        Do("click chkpanel1");
        a = img.color.a;
        Do("wait 3");
        Assert.Equal(a, img.color.a);
        Do("click back", "wait 1.6");
        Assert.NotEqual(a, img.color.a);
    }

    [Fact]
    public void M14_right_to_left_text()
    {
        Open();
        RtlText rtl = GameObject.Find("rtltext").GetComponent<RtlText>();
        string[] lines = rtl.text.Split('\n');
        Assert.Equal(3, lines.Length);
        // Each line reads right to left yet has no character in the Arabic block U+0600 to U+06FF,
        // so the letters are held as other code points, while BaseText keeps the original.
        Assert.All(lines, l => Assert.True(l.IsRtl() && l.All(c => c < 0x600 || c > 0x6FF)));
        Assert.Equal("سلام بدون نیاز به تغییر متن!", rtl.BaseText);
        Assert.False("hello".IsRtl());
        // The scene logs the displayed text, the base text and its RtlFix on consecutive lines.
        Assert.Contains(rtl.text + "\n" + rtl.BaseText + "\n" + rtl.BaseText.RtlFix() + "\n", Log.ToString());
    }

    [Fact]
    public void Rtltext_breaks_at_line_ends_and_wraps_at_its_width()
    {
        Open();
        RtlText rtl = GameObject.Find("rtltext").GetComponent<RtlText>();
        // Explicit line breaks are kept; long text wraps every two words, and each line keeps its
        // trailing space.
        rtl.text = "ab\ncd";
        Assert.Equal("ab\ncd", rtl.text);
        rtl.text = "aaaa bbbb cccc dddd eeee";
        Assert.Equal("aaaa bbbb \ncccc dddd \neeee", rtl.text);
    }
}
