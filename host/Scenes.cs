// The two scenes of the game, built in code from the project's own classes with the objects and field
// values a scene would hold. There is no art: images are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Components;

public static class Scenes
{
    /// <summary>
    /// Only the builder methods are stored, under the indices that Engine.Load is given; no object
    /// is made here.
    /// </summary>
    public static void Register()
    {
        Engine.scenes[0] = Menu;
        Engine.scenes[1] = Game;
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each call makes a fresh object with the given name that carries just one new T.
    /// </summary>
    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent) => Add<Image>(name, parent);

    /// <summary>
    /// The Action is wrapped in a lambda because a delegate of one type can't be passed where
    /// onClick expects its own delegate type.
    /// </summary>
    static Button Btn(string name, GameObject parent, Action click, bool active = true)
    {
        Button b = Add<Button>(name, parent, active);
        b.onClick.AddListener(() => click());
        return b;
    }

    /// <summary>
    /// The index is appended to each name, so Many("cards", 7, ...) makes cards0 to cards6, and
    /// make also receives that index.
    /// </summary>
    static T[] Many<T>(string name, int count, Func<string, int, T> make) =>
        Enumerable.Range(0, count).Select(i => make(name + i, i)).ToArray();

    // Scene 0: the main menu.
    static void Menu()
    {
        Add<loader>("loader", null);
        GameObject canvas = Obj("canvas");
        mainmngr m = Add<mainmngr>("mainmngr", null);
        CheckIABValidate bazaar = m.gameObject.AddComponent<CheckIABValidate>();
        m.sndmng = m.gameObject.AddComponent<AudioSource>();

        m.panelname = Obj("panelname", canvas, false);
        m.janame = Add<InputField>("janame", m.panelname);
        // The typed value is dropped; the handler is called without it on each change.
        m.janame.onValueChanged.AddListener(_ => m.currectingname());
        m.btn_taed = Btn("btn_taed", m.panelname, m.taedname).gameObject;
        m.msg = Label("msg", m.panelname);
        m.msg2 = Label("msg2", canvas);

        // All four panels start inactive; index 0 is the menu, then settings, store and board as
        // named below.
        m.panels = Many("panels", 4, (n, i) => Obj(n, canvas, false));
        GameObject menu = m.panels[0], settings = m.panels[1], store = m.panels[2], board = m.panels[3];
        for (int i = 1; i < 4; i++)
        {
            // The loop variable is copied because the lambdas would otherwise share the one i,
            // which is 4 once the loop ends, so chkpanel1 to chkpanel3 would all ask for panel 4.
            int next = i;
            Btn("chkpanel" + i, menu, () => m.chkpanel(next));
            Btn("back", m.panels[i], () => m.chkpanel(0));
        }

        string[] characters = { "free", "dejagah", "jahanbakhsh", "majidi", "karimi", "messi", "ronaldo" };
        m.cards = Many("cards", 7, (n, i) => Label(n, menu, characters[i]).gameObject);
        // Select gives each card index c with its position i: ghofllvl0 to ghofllvl3 go under
        // cards1, 2, 5 and 6, and ghofls0 to ghofls3 under cards3 to cards6, the majidi, karimi,
        // messi and ronaldo cards.
        m.ghofllvl = new[] { 1, 2, 5, 6 }.Select((c, i) => Img("ghofllvl" + i, m.cards[c]).gameObject).ToArray();
        m.ghofls = new[] { 3, 4, 5, 6 }.Select((c, i) => Img("ghofls" + i, m.cards[c]).gameObject).ToArray();
        m.nextbtn = Btn("nextbtn", menu, m.gotonextpanel).gameObject;
        m.olderbtn = Btn("olderbtn", menu, m.backtoolderpanel).gameObject;
        Btn("play", menu, () => m.startgame(1));
        Btn("exitgame", menu, m.exitgame);
        Btn("dldefamoooshaki", menu, m.dldefamoooshaki);
        Btn("dlhooshebartar", menu, m.dlhooshebartar);
        Btn("anothergame", menu, m.anothergame);
        fade blink = Add<fade>("fade", menu);
        blink.img = blink.gameObject.AddComponent<Image>();

        m.loadingscreen = Obj("loadingscreen", canvas, false);
        m.slider_loading = Add<Slider>("slider_loading", m.loadingscreen);
        m.splash = Img("splash", m.loadingscreen);

        m.graphic = Add<Slider>("graphic", settings);
        m.graphic.onValueChanged.AddListener(_ => m.changegraphicsetting());
        m.sndvolume = Add<Slider>("sndvolume", settings);
        m.sndvolume.onValueChanged.AddListener(_ => m.changesndvolume());
        m.inpname = Add<InputField>("inpname", settings);
        m.inpname.onValueChanged.AddListener(_ => m.currectingnameforchangename());
        m.btnchangename = Btn("btnchangename", settings, m.changename);
        m.txtmsgforchangename = Label("txtmsgforchangename", settings);

        // Here i is the lambda's own parameter, fixed for each call, so each buy button passes its
        // index 0 to 3 without the copy that the menu loop needs.
        m.btns_buy = Many("btns_buy", 4, (n, i) => Btn(n, store, () => m.buy(i)));
        m.txt_btn_kharid = Many("txt_btn_kharid", 4, (n, i) => Label(n, m.btns_buy[i].gameObject, "buy"));
        m.ghofl_buy = Many("ghofl_buy", 4, (n, i) => Img(n, store).gameObject);
        m.txt_msg_store = Label("txt_msg_store", store);
        // The retry button starts hidden and calls the same CheckIABValidate that sits on the
        // mainmngr object.
        m.retry_btn = Btn("retry_btn", store, bazaar.retry, false).gameObject;

        m.scoretxt = Many("scoretxt", 25, (n, i) => Label(n, board));
        m.bgpanlesscor = Many("bgpanlesscor", 7, (n, i) => Img(n, board).gameObject);
        m.users = Many("users", 3, (n, i) => Label(n, board));
        m.rotbetxt = Label("rotbetxt", board);
        m.txtmsgscore = Label("txtmsgscore", board);
        m.btnretryscore = Btn("btnretryscore", board, m.chknetforscore, false).gameObject;

        news_alert news = Add<news_alert>("news_alert", null);
        // The alert button sits on the menu but starts hidden; its text label is its child.
        news.btn_alert_news = Btn("btn_alert_news", menu, news.open_panel_news, false).gameObject;
        news.txt_nm_alert = Label("txt_nm_alert", news.btn_alert_news);
        news.panel_news = Obj("panel_news", canvas, false);
        news.txt = Label("txt", news.panel_news);
        news.btn_link = Btn("btn_link", news.panel_news, news.open_url, false).gameObject;
        Btn("opentelegram", menu, news.opentelegram);
        Btn("openinstagram", menu, news.openinstagram);
        Btn("open_website", menu, news.open_website);

        RtlText rtl = Add<RtlText>("rtltext", canvas);
        // The rect is given a size of 160 by 60 before the example component is added.
        rtl.rectTransform.rect = new Rect(0, 0, 160, 60);
        // upText is non-public, so reflection sets it to the RtlText on the same object; if no
        // such field existed, GetField would give null and SetValue would throw.
        typeof(UPersianTextExample).GetField("upText", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(rtl.gameObject.AddComponent<UPersianTextExample>(), rtl);
    }

    // Scene 1: the game.
    static void Game()
    {
        GameObject canvas = Obj("canvas");
        zaminmngr z = Add<zaminmngr>("zaminbuilder", null);
        tapseelwork ads = z.gameObject.AddComponent<tapseelwork>();
        z.maincam = Obj("maincam");
        z.starter = Obj("starter");
        z.oxicnt = 100f;
        z.listppos = new[] { 6f, 12f, 18f, 24f, 30f, 36f };

        z.count = Label("count", canvas, "0");
        z.oxi = Img("oxi", canvas);
        z.lvlin = Label("lvlin", canvas);
        z.nextlvl = Label("nextlvl", canvas);
        z.xp = Label("xp", canvas);
        z.namelvl = Label("namelvl", canvas);
        z.lvlimg = Img("lvlimg", canvas);
        z.msgfordrible = Label("msgfordrible", canvas);
        z.txtdb = Label("txtdb", canvas);
        z.txtmsg = Label("txtmsg", canvas);
        Btn("changepos", canvas, z.changepos);
        Btn("jump", canvas, z.jump);
        Btn("layi", canvas, z.layi);

        z.leran = Obj("leran", canvas, false);
        // Three labels, tutorial 1 to tutorial 3 (i + 1), under the hidden leran panel.
        z.leranpanel = Many("leranpanel", 3, (n, i) => Label(n, z.leran, "tutorial " + (i + 1)).gameObject);
        Btn("gotonextlearnpanel", z.leran, z.gotonextlearnpanel);
        Btn("pause", canvas, z.resumegame);
        z.puasemenu = Obj("puasemenu", canvas, false);
        Btn("resume", z.puasemenu, z.resumegame);

        z.loosemenu = Obj("loosemenu", canvas, false);
        z.losetxtcountdribbled = Label("losetxtcountdribbled", z.loosemenu, "0");
        Btn("resetgame", z.loosemenu, z.resetgame);
        Btn("gotomainmenu", z.loosemenu, z.gotomainmenu);
        // The ad component gets the Button itself, and its two labels also go under the lose menu.
        ads.prizevideo = Btn("watchvideo", z.loosemenu, z.watchvideo);
        ads.mydb = Label("mydb", z.loosemenu);
        ads.msgafter = Label("msgafter", z.loosemenu);

        z.loadingscreen = Obj("loadingscreen", canvas, false);
        z.splash = Img("splash", z.loadingscreen);
        z.slider_loading = Add<Slider>("slider_loading", z.loadingscreen);
        Add<fps>("fps", null);

        // Seven characters are made, each inactive and in the left lane at x = -1.46.
        z.fotbalist = Many("fotbalist", 7, (n, i) => Character(n));
        Segment("zamin");
        // Two segments are built: the first stays in the scene, and the second is handed to
        // Engine.Prefab and kept as prefzamin.
        z.prefzamin = Engine.Prefab(Segment("zamin"));
        // Four defenders, defender0 to defender3; only index 2 is the lying one.
        z.defenderpref = Many("defender", 4, (n, i) => Engine.Prefab(Defender(n, i == 2)));
        GameObject flask = Obj("ghomghome");
        flask.AddComponent<ghomghome>();
        // A centre of 0.2 with a height of 0.4 puts the collider from y = 0 to 0.4 above the
        // object's origin.
        Box(flask, new Vector3(0, 0.2f, 0), new Vector3(0.8f, 0.4f, 0.8f));
        z.ghomghomepref = Engine.Prefab(flask);
    }

    static Collider Box(GameObject go, Vector3 center, Vector3 size)
    {
        // The collider is returned so a caller can set more on it, as Segment sets isTrigger.
        Collider c = go.AddComponent<Collider>();
        c.center = center;
        c.size = size;
        return c;
    }

    // A runner in the left lane, with the parts that movement names.
    static GameObject Character(string name)
    {
        GameObject c = Obj(name, null, false);
        c.tag = "fotbalist";
        c.transform.position = new Vector3(-1.46f, 0, 0);
        // With centre y 1 and height 2, the body box spans y 0 to 2 and is 0.8 wide and deep.
        Box(c, new Vector3(0, 1, 0), new Vector3(0.8f, 2, 0.8f));
        movement mv = c.AddComponent<movement>();
        mv.speed = 8f;
        mv.smoothspeed = 10f;
        mv.myanim = mv.topanim = c.AddComponent<Animator>();
        mv.sndmngr = c.AddComponent<AudioSource>();
        // Three clips named fall, change and jump, in that order; they carry only a name and no
        // sound.
        mv.sndefect = new[] { new AudioClip { name = "fall" }, new AudioClip { name = "change" }, new AudioClip { name = "jump" } };
        mv.cam = Obj("camera", c);
        // The camera is a child placed 3 up and 6 behind the runner, so it moves with it.
        mv.cam.transform.localPosition = new Vector3(0, 3, -6);
        mv.viewver = Obj("viewver", c);
        mv.viewver.transform.localPosition = new Vector3(0, 0.6f, 0.5f);
        mv.charbase = Obj("charbase", c);
        mv.basech = Obj("basech", c);
        mv.chap = Obj("chap", c);
        // chap and rast sit 0.5 to the left and right of the runner.
        mv.chap.transform.localPosition = new Vector3(-0.5f, 0, 0);
        mv.rast = Obj("rast", c);
        mv.rast.transform.localPosition = new Vector3(0.5f, 0, 0);
        c.AddComponent<badanhandler>().player = c;
        return c;
    }

    // A ground segment whose low trigger, across both lanes, builds the next one.
    static GameObject Segment(string name)
    {
        GameObject g = Obj(name);
        g.AddComponent<zamin>();
        // Centre (0, -0.35, 3) and size (6, 1.3, 1) give x from -3 to 3, spanning both lanes at
        // ±1.46, y from -1 to 0.3 and z from 2.5 to 3.5.
        Box(g, new Vector3(0, -0.35f, 3), new Vector3(6, 1.3f, 1)).isTrigger = true;
        return g;
    }

    // A defender whose body collider points back at it; the lying one is low and long.
    static GameObject Defender(string name, bool lying)
    {
        GameObject d = Obj(name);
        d.AddComponent<defender>().layi = lying;
        GameObject body = Obj("body", d);
        // The badan tag is set on the child body, not on the defender's root.
        body.tag = "badan";
        // Lying: centre 0.4 and size 0.8 high by 2 long, so y 0 to 0.8 and z -1 to 1; standing: y
        // 0 to 2.
        Box(body, new Vector3(0, lying ? 0.4f : 1f, 0), lying ? new Vector3(0.8f, 0.8f, 2) : new Vector3(0.8f, 2, 0.8f));
        body.AddComponent<getself>().self = d;
        return d;
    }
}
