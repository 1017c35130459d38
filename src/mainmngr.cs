/*
 * Drives the main menu: first-run name entry, panel switching, a carousel of player cards,
 * graphics and volume settings, online score and rank display, store buttons and scene loading.
 * Progress and unlock flags live in PlayerPrefs, and the "setting" key marks that first-run setup
 * is done. Network work runs as coroutines: chknet checks connectivity first, then starts
 * updatingscore and chkrotbe. Purchases go through CheckIABValidate, which receives a back
 * reference to this object. startgame checks the unlock flag for the shown card and loads the
 * scene asynchronously behind the loading screen.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class mainmngr : MonoBehaviour
{

    /// <summary>
    /// Rank backgrounds; panlerangi maps rank r to element r-1.
    /// </summary>
    public GameObject[] bgpanlesscor;
    /// <summary>
    /// Filled by setrotbe: element 0 holds the name, 1 the level and 2 the best score.
    /// </summary>
    public Text[] users;
    public Text txtmsgscore;
    public GameObject btnretryscore;
    /// <summary>
    /// Pieces of the last score response, split on '*'.
    /// </summary>
    public string[] tempscore;
    /// <summary>
    /// Indexes 1 to 24 receive response entries; element 0 is never written here.
    /// </summary>
    public Text[] scoretxt;
    public Text rotbetxt;
    /// <summary>
    /// Rank parsed from the server; values below 8 also highlight a background.
    /// </summary>
    public int rotb;
    public GameObject[] cards;
    public GameObject nextbtn;
    public GameObject olderbtn;
    /// <summary>
    /// Index of the shown card, copied into loader.player when a game starts.
    /// </summary>
    public int nmpanelactive;
    public GameObject loadingscreen;
    public Slider slider_loading;
    public Image splash;
    public Slider graphic;
    public Slider sndvolume;
    public AudioSource sndmng;

    //sabtename
    public GameObject[] panels;
    public GameObject panelname;
    public InputField janame;
    public GameObject btn_taed;
    public Text msg;
    public Text msg2;
    public GameObject[] ghofls;
    public GameObject[] ghofllvl;
    /// <summary>
    /// Index in panels of the visible panel; chkpanel and the Escape handling rely on it.
    /// </summary>
    public int crtpanel;
    public int nextpanel;

    //change name

    public InputField inpname;
    public Button btnchangename;
    public Text txtmsgforchangename;

    /// <summary>
    /// Found lazily by buy when it is not assigned.
    /// </summary>
    public CheckIABValidate bz;

    public Text txt_msg_store;
    public GameObject retry_btn;
    public Text[] txt_btn_kharid;
    public Button[] btns_buy;
    public GameObject[] ghofl_buy;

    // Use this for initialization
    void Start()
    {
        // GetInt returns 0 when the key is missing, so a fresh install shows the name panel.
        // taedname later runs the rest of the setup.
        if (PlayerPrefs.GetInt("setting") == 0)
        {
            panelname.SetActive(true);
        }
        else
        {
            starting();
            chknetforscore();
        }
        // Runs on every start, so store buttons reflect earlier purchases even before a name is
        // entered.
        check_buy();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Builds the menu state and opens panel 0. It runs after the first-run check or after a name
    /// is confirmed.
    /// </summary>
    public void starting()
    {
        nmpanelactive = 0;
        cardshowing(nmpanelactive);
        chkghofllevel();
        // Loads the slider from the audio source rather than the reverse, so the current volume is
        // kept.
        sndvolume.value = sndmng.volume;
        getgraphic();
        setname();
        panels[0].SetActive(true);
        crtpanel = 0;
        nextpanel = 0;
        chkghofl();
    }

    /// <summary>
    /// Restarts the animation by name, so a new message replaces one still shrinking.
    /// </summary>
    public void showmsg(string mymsg)
    {
        msg2.text = string.Empty;
        StopCoroutine("showmsgenum");
        StartCoroutine("showmsgenum", mymsg);
    }

    IEnumerator showmsgenum(string mysmg)
    {
        msg2.text = mysmg;
        msg2.fontSize = 120;
        // Starts at size 120 and loses 2 per step until it reaches 36, which takes 42 of the 60
        // steps. Each wait lasts at least one frame, so the total time depends on frame rate. The
        // text is cleared at the end.
        for (int a = 0; a < 60; a++)
        {
            yield return new WaitForSeconds(0.01f);
            if (msg2.fontSize > 36)
            { 
                msg2.fontSize = msg2.fontSize - 2;
            }
        }
        msg2.text = string.Empty;
    }

    

    public void currectingname()
    {
        janame.text = Fa.faConvert(janame.text);
    }

    public void taedname()
    {
        // Only an empty string, a single space or exactly three spaces are rejected. Other
        // whitespace-only names are accepted.
        if (janame.text != string.Empty && janame.text != " " && janame.text != "   ")
        {
            PlayerPrefs.SetString("name", janame.text);
            panelname.SetActive(false);
            // The order matters: the first-run keys and cleared unlock flags must exist before
            // starting reads them.
            initilizefirst();
            setplayer();
            starting();
        }
        else
        {
            // Shows an error message in the name panel.
            msg.text = "!k{IM Â²Ii kÄILº ³Iº";
        }
        
        
    }

    // Update is called once per frame
    void Update()
    {
        // Ignored until first-run setup is done. On panel 0 it quits; on any other panel it
        // returns to panel 0.
        if (Input.GetKeyDown(KeyCode.Escape) && PlayerPrefs.GetInt("setting") != 0)
        {
            if (crtpanel == 0 )
            {
                Application.Quit();
            }
            else
            {
                chkpanel(0);
            }
        }
    }

    /// <summary>
    /// Shows panels[next] and hides the current panel. Opening panel 2 clears the old store
    /// message.
    /// </summary>
    public void chkpanel(int next)
    {
        panels[next].SetActive(true);
        panels[crtpanel].SetActive(false);
        crtpanel = next;
        // Panel 2 is the store, as txt_msg_store and show_msg suggest.
        if (next ==2)
        {
            txt_msg_store.text = string.Empty;
        }
    }

    public void setname()
    {
       inpname.text = PlayerPrefs.GetString("name");
    }

    public void currectingnameforchangename()
    {
        inpname.text = Fa.faConvert(inpname.text);
    }


    public void changename()
    {
        if (inpname.text != string.Empty && inpname.text != " " && inpname.text != "   ")
        {
            // Started by name, like the other network coroutines.
            StartCoroutine("changenameie");
        }
        else
        {
            txtmsgforchangename.text = "!k{IM Â²Ii kÄILº ³Iº";
        }
    }

    IEnumerator changenameie()
    {
        txtmsgforchangename.text = "...kÃ¹¨ oL‚ Âµ¨ IŸ‰²";
        // The local time string is sent as both the registration time and the last-online time.
        string tarikh = System.DateTime.Now.ToString();
        string system = SystemInfo.deviceUniqueIdentifier;
        string name = inpname.text;
        // This sends the new name from the field. The stored name changes only after the request
        // succeeds.
        string url = "http://scores.example/drible.php?stuff=chkuser&system=" + system + "&name=" + WWW.EscapeURL(Fa.faConvert(name)) + "&tarikhsabt=" + WWW.EscapeURL(tarikh) + "&lastonline=" + WWW.EscapeURL(tarikh) + "&score=" + PlayerPrefs.GetInt("bestnmdribled") + "&level=" + PlayerPrefs.GetInt("level");
        WWW www = new WWW(url);
        yield return www;
        // Only a missing error counts as success; the response body is not read.
        if (www.error == null)
        {
            PlayerPrefs.SetString("name", inpname.text);
            txtmsgforchangename.text = "SÎIÄ oÃÃ™U SÃ£Î¼¶ IM ³Iº";
        }
        else
        {
            txtmsgforchangename.text = "n»ow IM ‡ILUnH ÁnHo¤oM nj I‰i";
        }
    }

    /// <summary>
    /// Maps quality levels 0, 3 and 5 to slider values 0, 0.5 and 1. Any other level leaves the
    /// slider unchanged.
    /// </summary>
    public void getgraphic()
    {
        switch (QualitySettings.GetQualityLevel())
        {
            case 0:
                graphic.value = 0f;
            break;
            case 3:
                graphic.value = 0.5f;
            break;
            case 5:
                graphic.value = 1f;
            break;

        }
    }

    /// <summary>
    /// nmlvl is a build index passed to LoadSceneAsync.
    /// </summary>
    public void startgame(int nmlvl)
    {
            // Looks up the persistent loader by object name before the scene changes, so the next
            // scene can read the chosen card.
            GameObject.Find("loader").GetComponent<loader>().player = nmpanelactive;
            // Card 0 needs no unlock. Cards 1 to 6 each require their own PlayerPrefs flag to
            // equal 1, and any other index does nothing.
            if (nmpanelactive < 1)
            {
                loadingscreen.SetActive(true);
                StartCoroutine(loadingprp(nmlvl));
            }
            else
            {
                switch(nmpanelactive)
                {
                    case 1:
                        if (PlayerPrefs.GetInt("dejagah")==1)
                        {
                            loadingscreen.SetActive(true);
                            StartCoroutine(loadingprp(nmlvl));
                        }
                        else
                        {
                            // Shows a locked-card message; cases 3 to 6 share another message.
                            showmsg("j¼zÃ¶ pIM 1 c‰w nj");
                        }
                    break;

                    case 2:
                        if (PlayerPrefs.GetInt("jahanbakhsh") == 1)
                        {
                            loadingscreen.SetActive(true);
                            StartCoroutine(loadingprp(nmlvl));
                        }
                        else
                        {
                            showmsg("j¼zÃ¶ pIM 2 c‰w nj");
                        }
                    break;

                    case 3:
                        if (PlayerPrefs.GetInt("majidi") == 1)
                        {
                            loadingscreen.SetActive(true);
                            StartCoroutine(loadingprp(nmlvl));
                        }
                        else
                        {
                            showmsg("½kzº ½kÄoi ¸§ÄpIM");
                        }
                    break;

                    case 4:
                       if (PlayerPrefs.GetInt("karimi") == 1)
                        {
                            loadingscreen.SetActive(true);
                            StartCoroutine(loadingprp(nmlvl));
                        }
                        else
                        {
                            showmsg("½kzº ½kÄoi ¸§ÄpIM");
                        }
                    break;

                    case 5:
                        if (PlayerPrefs.GetInt("messi") == 1)
                        {
                            loadingscreen.SetActive(true);
                            StartCoroutine(loadingprp(nmlvl));
                        }
                        else
                        {
                            showmsg("½kzº ½kÄoi ¸§ÄpIM");
                        }
                    break;

                    case 6:
                        if (PlayerPrefs.GetInt("ronaldo") == 1)
                        {
                            loadingscreen.SetActive(true);
                            StartCoroutine(loadingprp(nmlvl));
                        }
                        else
                        {
                            showmsg("½kzº ½kÄoi ¸§ÄpIM");
                        }
                    break;
                }
            }
        
    }

    IEnumerator loadingprp(int numlvl)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(numlvl);
        loadingscreen.SetActive(true);
        // Runs until the scene switch; this object is not marked to survive the load.
        while (!operation.isDone)
        {
            // Async progress stops at 0.9 while loading, so dividing by 0.9 stretches it to 0–1.
            // For example, 0.45 becomes 0.5.
            float darsad = Mathf.Clamp01(operation.progress / 0.9f);
            splash.fillAmount = darsad;
            slider_loading.value = darsad;
            yield return null;
        }
    }

    /// <summary>
    /// The parameter chooses the card shown, but the arrow visibility is decided from the
    /// nmpanelactive field.
    /// </summary>
    public void cardshowing(int nmpanle)
    {
        if (nmpanelactive > 0)
        {
            olderbtn.SetActive(true);
        }
        else
        {
            olderbtn.SetActive(false);
        }

        if (nmpanelactive >= cards.Length)
        {
            nextbtn.SetActive(false);
        }
        else
        {
            nextbtn.SetActive(true);
        }

        // Hides every card first, so exactly one stays visible.
        disabelallpanel();
        cards[nmpanle].SetActive(true);
    }

    public void disabelallpanel()
    {
        for (int a = 0; a < cards.Length; a++)
        {
            cards[a].SetActive(false);
        }
    }

    public void gotonextpanel()
    {
        // Wraps from the last card back to 0. For example, with 7 cards, index 6 goes to 0.
        if (nmpanelactive < cards.Length - 1)
        {
            nmpanelactive++;
        }
        else
        {
            nmpanelactive = 0;
        }
        cardshowing(nmpanelactive);
        Debug.Log(nmpanelactive);
    }

    public void backtoolderpanel()
    {
        if (nmpanelactive >0)
        {
            nmpanelactive--;
        }
        else
        {
            nmpanelactive = cards.Length;
        }
        cardshowing(nmpanelactive);
    }

    public void exitgame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Snaps the slider to three steps. Each branch resets the value, so only one later check can
    /// match. For example, 0.6 gives level 3 with 0.5, and 0.3 gives level 0.
    /// </summary>
    public void changegraphicsetting()
    {
        if (graphic.value <=0.3f)
        {
            QualitySettings.SetQualityLevel(0);
            graphic.value = 0f;
        }
        if (graphic.value > 0.3f && graphic.value < 0.7f)
        {
            QualitySettings.SetQualityLevel(3);
            graphic.value = 0.5f;
        }
        if (graphic.value >= 0.7f)
        {
            QualitySettings.SetQualityLevel(5);
            graphic.value = 1f;
        }
    }

    public void changesndvolume()
    {
        sndmng.volume = sndvolume.value;
    }

    /// <summary>
    /// Marks first-run setup as done and zeroes the score and level counters that are sent to the
    /// server.
    /// </summary>
    public void initilizefirst()
    {
        PlayerPrefs.SetInt("setting", 1);
        PlayerPrefs.SetInt("bestnmdribled", 0);
        PlayerPrefs.SetInt("nmdribled", 0);
        PlayerPrefs.SetInt("level", 0);
        PlayerPrefs.SetInt("alldribled", 0);

    }

    /// <summary>
    /// Clears four of the six unlock flags that startgame checks.
    /// </summary>
    void setplayer()
    {
        PlayerPrefs.SetInt("majidi", 0);
        PlayerPrefs.SetInt("karimi", 0);
        PlayerPrefs.SetInt("messi", 0);
        PlayerPrefs.SetInt("ronaldo", 0);
    }

    /// <summary>
    /// Hides the lock overlay for each of four flags that equals 1. Overlays are only hidden here,
    /// never shown again.
    /// </summary>
    public void chkghofl()
    {
        for (int a = 0; a < 4; a++)
        {
            switch (a)
            {
                case 0:
                    if (PlayerPrefs.GetInt("majidi") == 1)
                    {
                        ghofls[0].SetActive(false);
                    }
                    break;
                    
                case 1:
                    if (PlayerPrefs.GetInt("karimi") == 1)
                    {
                        ghofls[1].SetActive(false);
                    }
                    break;

                case 2:
                    if (PlayerPrefs.GetInt("messi") == 1)
                    {
                        ghofls[2].SetActive(false);
                    }
                    break;

                case 3:
                    if (PlayerPrefs.GetInt("ronaldo") == 1)
                    {
                        ghofls[3].SetActive(false);
                    }
                    break;

            }
        }
    }

    /// <summary>
    /// Builds an Android VIEW intent for a store details URI, restricts it to the store package and
    /// starts it from Unity's current activity. It relies on Android Java classes, so it works only
    /// on Android.
    /// </summary>
    public void dldefamoooshaki()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=com.dradebex.Missiledefense"));
        intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    public void dlhooshebartar()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=com.dradebex.puzzle"));
        intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// Sends the stored name, best score and level, then shows the leaderboard from the reply.
    /// </summary>
    IEnumerator updatingscore()
    {
        string mynow = System.DateTime.Now.ToString();
        
        string system = SystemInfo.deviceUniqueIdentifier;
        string name = PlayerPrefs.GetString("name");
        txtmsgscore.text = "....n»ow ¾M ÏI~UH ÏIe nj";

        string url = "http://scores.example/drible.php?stuff=chkuser&system=" + system + "&name=" + WWW.EscapeURL(Fa.faConvert(name)) + "&tarikhsabt=" + WWW.EscapeURL(mynow) + "&lastonline=" + WWW.EscapeURL(mynow) + "&score=" + PlayerPrefs.GetInt("bestnmdribled") + "&level=" + PlayerPrefs.GetInt("level");
        using WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            txtmsgscore.text = string.Empty;
            tempscore = www.text.Split('*');
            // The reply needs at least 25 pieces and scoretxt at least 25 elements. Piece 0,
            // before the first '*', is skipped.
            for (int a = 1; a < 25;a++)
            {
                scoretxt[a].text = Fa.faConvert(tempscore[a]);
            }
           
        }

    }

    /// <summary>
    /// Asks the server for this device's rank and shows the raw reply.
    /// </summary>
    IEnumerator chkrotbe()
    {
        string system = SystemInfo.deviceUniqueIdentifier;
        string url = "http://scores.example/drible.php?stuff=chkrotbe&system=" + system;
        using UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();

        if (www.error == null)
        {
            Debug.Log(www.downloadHandler.text);
            rotbetxt.text = www.downloadHandler.text;
            // int.Parse throws on a reply that is not a number. In that case the remaining steps,
            // including setrotbe, are skipped.
            rotb = int.Parse(www.downloadHandler.text);
            if (rotb<8)
            {
                panlerangi(rotb);
            }
            setrotbe();
        }
    }

    public void panlerangi(int rang)
    {
        // Rank 1 tints element 0. The color is red with alpha 100 of 255.
        bgpanlesscor[rang - 1].GetComponent<Image>().color = new Color32(193, 0, 0, 100);
    }

    public void setrotbe()
    {
        users[0].text = PlayerPrefs.GetString("name");
        users[2].text = PlayerPrefs.GetInt("bestnmdribled").ToString();
        users[1].text = PlayerPrefs.GetInt("level").ToString();
    }

    public void chknetforscore()
    {
        StartCoroutine("chknet");
    }

    /// <summary>
    /// Fetches a public page only to test connectivity. On success it starts the score and rank
    /// requests; on failure it shows an error and the retry button.
    /// </summary>
    IEnumerator chknet()
    {
        string url = "http://google.com";
        using UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();

        if (www.error == null)
        {
            txtmsgscore.text = "....n»ow ¾M ÏI~UH ÏIe nj";
            btnretryscore.SetActive(false);
            StartCoroutine("updatingscore");
            StartCoroutine("chkrotbe");
        }
        else
        {
            txtmsgscore.text = "SºoT¹ÄH IÄ n»ow ¾M ÏI~UH nj I‰i";
            btnretryscore.SetActive(true);
        }
        
    }

    

    /// <summary>
    /// Thresholds are level above 0, 1, 8 and 9; each sets an unlock flag and hides ghofllvl[0..3]
    /// in turn. For example, level 9 unlocks the first three. The nesting means a higher unlock
    /// always implies the lower ones, and flags are only ever set to 1 here.
    /// </summary>
    public void chkghofllevel()
    {
        if (PlayerPrefs.GetInt("level")>0)
        {
            PlayerPrefs.SetInt("dejagah", 1);
            ghofllvl[0].SetActive(false);
            if (PlayerPrefs.GetInt("level") > 1)
            {
                PlayerPrefs.SetInt("jahanbakhsh", 1);
                ghofllvl[1].SetActive(false);

                if (PlayerPrefs.GetInt("level") > 8)
                {
                    PlayerPrefs.SetInt("messi", 1);
                    ghofllvl[2].SetActive(false);
                    if (PlayerPrefs.GetInt("level") > 9)
                    {
                        PlayerPrefs.SetInt("ronaldo", 1);
                        ghofllvl[3].SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same intent pattern as dldefamoooshaki, but it opens a store collection page.
    /// </summary>
    public void anothergame()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://collection?slug=by_author&aid=YOUR_AUTHOR_ID"));
        intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// Each purchased flag relabels its buy button, disables it and hides its lock overlay. Flags
    /// that are not set leave the buttons unchanged.
    /// </summary>
    public void check_buy()
    {
        if (PlayerPrefs.GetInt("majidi") == 1)
        {
            txt_btn_kharid[0].text = "½k{ ½kÄoi";
            btns_buy[0].interactable = false;
            ghofl_buy[0].SetActive(false);
        }

        if (PlayerPrefs.GetInt("karimi") == 1)
        {
            txt_btn_kharid[1].text = "½k{ ½kÄoi";
            btns_buy[1].interactable = false;
            ghofl_buy[1].SetActive(false);
        }

        if (PlayerPrefs.GetInt("messi") == 1)
        {
            txt_btn_kharid[2].text = "½k{ ½kÄoi";
            btns_buy[2].interactable = false;
            ghofl_buy[2].SetActive(false);
        }

        if (PlayerPrefs.GetInt("ronaldo") == 1)
        {
            txt_btn_kharid[3].text = "½k{ ½kÄoi";
            btns_buy[3].interactable = false;
            ghofl_buy[3].SetActive(false);
        }
    }

    /// <summary>
    /// Finds the validator once, then gives it this menu and the retry button so it can report back
    /// through show_msg.
    /// </summary>
    public void buy(int nm)
    {
        if (bz == null)
        {
            bz = FindObjectOfType<CheckIABValidate>();
            bz.mymenu = this;
            bz.retry_btn = retry_btn;

        }
        bz.buy(nm);
    }

    /// <summary>
    /// Cleared again when chkpanel opens panel 2.
    /// </summary>
    public void show_msg(string msg)
    {
        txt_msg_store.text = msg;
    }

}
