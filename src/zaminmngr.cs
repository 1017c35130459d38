/*
 * Runs one play session. Ground segments, ghomghome objects and defenders are spawned ahead of the
 * active footballer on two lanes, at x = -1.5 and x = 1.5. Start picks the footballer chosen in
 * the "loader" object and then calls crtdefender once a second. Each spawned object gets this
 * GameObject as its mngr. An oxygen bar drains every frame, and the run ends through loosegame.
 * The run's dribble count (nmdribled) and the lifetime count (alldribled) live in PlayerPrefs, and
 * lvlset turns the lifetime count into a level and a progress bar.
 */
using System;
using System.Collections;
using TapsellSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class zaminmngr : MonoBehaviour
{
    public GameObject maincam;
    public GameObject leran;
    public GameObject[] leranpanel;
    /// <summary>
    /// Index of the tutorial panel being shown, from 0 to 2.
    /// </summary>
    public int nmleranpanel;
    public bool othertackle;

    public GameObject loosemenu;
    public Text losetxtcountdribbled;
    public Text txtdb;
    public Text txtmsg;

    public GameObject puasemenu;
    public GameObject prefzamin;
    public GameObject starter;
    public GameObject loadingscreen;
    public Image splash;
    public Slider slider_loading;
    public bool loose;
    public bool stoped;
    public GameObject[] defenderpref;
    public GameObject ghomghomepref;
    public GameObject[] fotbalist;
    public int nmfootbalist;
    public Text count;
    public int i;
    /// <summary>
    /// Kept between crtdefender calls, because the lane of a follow-up defender is read from the
    /// previous call's value.
    /// </summary>
    public int j;
    public Image oxi;
    /// <summary>
    /// Oxygen in the range 0 to 100. oxi shows it as a fill of oxicnt / 100.
    /// </summary>
    public float oxicnt;
    /// <summary>
    /// Position of the latest ground segment. buildit moves it forward, and crtghomghome spawns
    /// relative to its z.
    /// </summary>
    public Vector3 pos;
    public bool icreatelayi;
    public int nmdefencer;
    public int pi;
    public float ppos;
    public Text lvlin;
    public Text nextlvl;
    public Text xp;
    public Text namelvl;
    public Image lvlimg;
    public Text msgfordrible;
    /// <summary>
    /// Z offsets used in turn by crtghomghome. Indices 0 to 5 are read, so it needs at least six
    /// entries.
    /// </summary>
    public float[] listppos;

    /// <summary>
    /// Handle of the running message animation, kept so that a new message can stop it.
    /// </summary>
    private Coroutine msgroutine;

    private void Start()
    {
        choose();

        nmdefencer = 0;

        maincam.SetActive(false);
        Time.timeScale = 1f;

        loose = false;

        pos = starter.transform.position;

        // seevid set means the scene was reloaded after watching a video. The flag is cleared and
        // the saved run count is shown again, so the run keeps its score and skips the tutorial.
        if (GameObject.Find("loader").GetComponent<loader>().seevid)
        {
            GameObject.Find("loader").GetComponent<loader>().seevid = false;
            count.text = PlayerPrefs.GetInt("nmdribled").ToString();
            losetxtcountdribbled.text = count.text;
        }
        else
        {
            // New run: the count restarts at 0, and the tutorial pauses time until it is closed.
            PlayerPrefs.SetInt("nmdribled", 0);
            startlearn();
        }

        // First spawn after 3 seconds, then one every second.
        InvokeRepeating("crtdefender", 3f, 1f);

        lvlset();
    }

    public void choose()
    {
        // The player index from "loader" must be a valid index into fotbalist. Only that entry is
        // activated here.
        nmfootbalist = GameObject.Find("loader").GetComponent<loader>().player;

        fotbalist[nmfootbalist].SetActive(true);

    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            resumegame();
        }

        // Drains 4 units per scaled second, so a full bar lasts 25 seconds. While Time.timeScale
        // is 0, deltaTime is 0 and the drain stops.
        oxicnt -= 4 * Time.deltaTime;
        oxi.fillAmount = oxicnt / 100;
        if (oxicnt <= 0)
        {
            loosegame(false);
        }

        // A and D both call changepos, so either key does the same thing.
        if (Input.GetKeyDown(KeyCode.A))
        {
            fotbalist[nmfootbalist].GetComponent<movement>().changepos();
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            fotbalist[nmfootbalist].GetComponent<movement>().changepos();
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            fotbalist[nmfootbalist].GetComponent<movement>().jumping();
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            fotbalist[nmfootbalist].GetComponent<movement>().layi();
        }
    }

    public void youlose()
    {
        // Keeps the highest run count in bestnmdribled. For example, a run of 30 over a best of 25
        // stores 30, and a tie leaves the best unchanged.
        if (PlayerPrefs.GetInt("nmdribled") > PlayerPrefs.GetInt("bestnmdribled"))
        {
            PlayerPrefs.SetInt("bestnmdribled", PlayerPrefs.GetInt("nmdribled"));
        }
        else
        {

        }

        lvlset();

        loosemenu.SetActive(true);
        txtdb.text = string.Empty;
        txtmsg.text = string.Empty;

        Time.timeScale = 0f;
    }

    /// <summary>
    /// Each call places a new ground prefab 36.21 units further along z than the previous one.
    /// </summary>
    public void buildit()
    {
        Debug.Log("build");
        pos = new Vector3(pos.x, pos.y, pos.z + 36.21f);
        GameObject zamin = Instantiate(prefzamin);
        zamin.transform.position = pos;
    }

    public void crtdefender()
    {
        crtghomghome();

        nmdefencer++;

        // On the 21st call since the last reset, both lanes get a defenderpref[2] 25 units ahead
        // of the player. icreatelayi is then set for the next call.
        if (nmdefencer > 20)
        {
            GameObject layidef = Instantiate(defenderpref[2]);
            layidef.GetComponent<defender>().mngr = gameObject;
            layidef.transform.position = new Vector3(1.5f, 0.13f, fotbalist[nmfootbalist].transform.position.z + 25f);
            GameObject layidef2 = Instantiate(defenderpref[2]);
            layidef2.GetComponent<defender>().mngr = gameObject;
            layidef2.transform.position = new Vector3(-1.5f, 0.13f, fotbalist[nmfootbalist].transform.position.z + 25f);
            icreatelayi = true;
            nmdefencer = 0;
        }
        else
        {

            // Random.Range with int bounds excludes the maximum. After a layi defender only types
            // 0 and 1 can come; otherwise any of 0 to 3 can. Every value is handled below, so def
            // is never left null.
            if (icreatelayi) i = UnityEngine.Random.Range(0, 2);
            else i = UnityEngine.Random.Range(0, 4);

            GameObject def = null;
            switch (i)
            {
                case 0:
                    def = Instantiate(defenderpref[0]);
                    def.GetComponent<defender>().mngr = gameObject;
                    break;
                case 1:
                    def = Instantiate(defenderpref[1]);
                    def.GetComponent<defender>().mngr = gameObject;
                    break;
                case 2:
                    def = Instantiate(defenderpref[2]);
                    def.GetComponent<defender>().mngr = gameObject;
                    break;
                case 3:
                    def = Instantiate(defenderpref[3]);
                    def.GetComponent<defender>().mngr = gameObject;
                    // Type 3 gets one of three behaviours, picked with equal chance.
                    switch (UnityEngine.Random.Range(0, 3))
                    {
                        case 0:
                            def.GetComponent<defender>().istackler = true;
                            break;
                        case 1:
                            def.GetComponent<defender>().stand = true;
                            break;
                        case 2:
                            def.GetComponent<defender>().layi = true;
                            break;
                    }
                    break;
            }

            // The follow-up to a layi defender uses the opposite mapping of j from the random
            // branch below. If j was 0, the earlier defender went to x = -1.5 and this one goes to
            // x = 1.5, the other lane.
            if (icreatelayi)
            {
                if (j == 0) def.transform.position = new Vector3(1.5f, 0.13f, fotbalist[nmfootbalist].transform.position.z + 25f);
                else def.transform.position = new Vector3(-1.5f, 0.13f, fotbalist[nmfootbalist].transform.position.z + 25f);
                icreatelayi = false;
            }
            else
            {
                // j is stored for the next call: 0 means the left lane at -1.5, and 1 means the
                // right lane at 1.5.
                j = UnityEngine.Random.Range(0, 2);
                switch (j)
                {
                    case 0:
                        def.transform.position = new Vector3(-1.5f, 0.13f, fotbalist[nmfootbalist].transform.position.z + 25f);
                        break;
                    case 1:
                        def.transform.position = new Vector3(1.5f, 0.13f, fotbalist[nmfootbalist].transform.position.z + 25f);
                        break;
                }
            }

            // A defender whose layi flag is set makes the next call restrict types and take the
            // opposite lane.
            if (def.GetComponent<defender>().layi)
            {
                icreatelayi = true;
            }
        }
    }

    public void crtghomghome()
    {
        GameObject a = Instantiate(ghomghomepref);
        a.GetComponent<ghomghome>().mngr = gameObject;

        // pi cycles through 0 to 5 and resets when it reaches 6.
        if (pi > 5) pi = 0;
        ppos = listppos[pi];
        int mi = 0;
        mi = UnityEngine.Random.Range(0, 2);
        // The lane is random, and the depth is the latest ground z plus the current listppos
        // offset.
        if (mi == 0) a.transform.position = new Vector3(-1.5f, 0.13f, pos.z + ppos);
        else a.transform.position = new Vector3(1.5f, 0.13f, pos.z + ppos);
        pi++;
    }

    public void layi()
    {
        fotbalist[nmfootbalist].GetComponent<movement>().layi();
    }
    public void jump()
    {
        fotbalist[nmfootbalist].GetComponent<movement>().jumping();
    }
    public void changepos()
    {
        fotbalist[nmfootbalist].GetComponent<movement>().changepos();
    }

    /// <summary>
    /// Adds 1 to both the run count and the lifetime count, then updates both score labels and the
    /// level display.
    /// </summary>
    public void dribleplus()
    {
        PlayerPrefs.SetInt("nmdribled", PlayerPrefs.GetInt("nmdribled") + 1);
        PlayerPrefs.SetInt("alldribled", PlayerPrefs.GetInt("alldribled") + 1);
        count.text = PlayerPrefs.GetInt("nmdribled").ToString();
        losetxtcountdribbled.text = count.text;
        lvlset();
    }
    /// <summary>
    /// Same as dribleplus but adds 2.
    /// </summary>
    public void dribleplusdouble()
    {
        //2
        PlayerPrefs.SetInt("nmdribled", PlayerPrefs.GetInt("nmdribled") + 2);
        PlayerPrefs.SetInt("alldribled", PlayerPrefs.GetInt("alldribled") + 2);
        count.text = PlayerPrefs.GetInt("nmdribled").ToString();
        losetxtcountdribbled.text = count.text;
        lvlset();
    }
    /// <summary>
    /// Same as dribleplus but adds 4.
    /// </summary>
    public void driblepluschooble()
    {
        //4
        PlayerPrefs.SetInt("nmdribled", PlayerPrefs.GetInt("nmdribled") + 4);
        PlayerPrefs.SetInt("alldribled", PlayerPrefs.GetInt("alldribled") + 4);
        count.text = PlayerPrefs.GetInt("nmdribled").ToString();
        losetxtcountdribbled.text = count.text;
        lvlset();
    }

    public void oxiadd()
    {
        // Adds 7 with a cap at 100. For example, 90 becomes 97, and 95 becomes 100 instead of 102.
        if (oxicnt <= 93f) oxicnt += 7f;
        else oxicnt = 100f;
        oxi.fillAmount = oxicnt / 100;
    }

    public void resetgame()
    {
        StartCoroutine(loadingprp(1));
    }

    public void gotomainmenu()
    {
        StartCoroutine(loadingprp(0));
    }

    /// <summary>
    /// Loads the scene with build index numlvl while a loading screen shows progress. resetgame
    /// uses index 1 and gotomainmenu uses index 0.
    /// </summary>
    IEnumerator loadingprp(int numlvl)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(numlvl);
        loadingscreen.SetActive(true);
        while (!operation.isDone)
        {
            // Unity reports loading progress only up to 0.9 before the scene activates, so
            // dividing by 0.9 maps that range to 0 to 1. For example, 0.45 shows as 0.5.
            float darsad = Mathf.Clamp01(operation.progress / .9f);
            splash.fillAmount = darsad;
            slider_loading.value = darsad;

            // Yielding null resumes every frame even when timeScale is 0, so the bar still moves
            // after a lose or pause.
            yield return null;
        }
    }

    public void watchvideo()
    {
        // Needs a tapseelwork component on this same GameObject.
        GetComponent<tapseelwork>().chknetforvideo();
    }

    /// <summary>
    /// Both paths call youlose, which saves the best score and refreshes the level; the fall path
    /// after a delay.
    /// </summary>
    public void loosegame(bool withfall)
    {
        if (withfall)
        {
            loose = true;
            // A fall shows the lose menu after a 1.2 second delay in scaled time. The coroutine is
            // started by name, so it must match looseand.
            StartCoroutine("looseand");
        }
        else
        {
            loose = true;
            loosemenu.SetActive(true);
            youlose();
            Time.timeScale = 0f;
        }
    }

    IEnumerator looseand()
    {
        yield return new WaitForSeconds(1.2f);
        loose = true;

        loosemenu.SetActive(true);
        youlose();
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Escape also comes here, so one key both pauses and resumes. Nothing happens while the lose
    /// menu is open, so a lost run cannot be resumed.
    /// </summary>
    public void resumegame()
    {
        if (!loosemenu.activeInHierarchy)
        {
            if (stoped)
            {
                Time.timeScale = 1f;
                puasemenu.SetActive(false);
                stoped = false;
            }
            else
            {
                puasemenu.SetActive(true);
                stoped = true;
                Time.timeScale = 0f;
            }
        }
    }

    public void lvlset()
    {

        // Levels go by the lifetime count, with bounds at 400, 800, 1800, 2800, 4000, 8000, 12000,
        // 14000, 16000 and 18000. Each branch stores the level in PlayerPrefs and fills the
        // labels.
        if (PlayerPrefs.GetInt("alldribled") < 400)
        {
            PlayerPrefs.SetInt("level", 0);
            lvlin.text = "0";
            nextlvl.text = "1";
            xp.text = PlayerPrefs.GetInt("alldribled").ToString() + "/400";
            float m = PlayerPrefs.GetInt("alldribled");
            float k = 400f;
            // The fill is the count over the current level's upper bound, not progress within the
            // level. For example, 1000 at level 2 gives 1000 / 1800, about 0.56.
            lvlimg.fillAmount = m / k;
            namelvl.text = "ÁkTL¶";
        }
        else if (PlayerPrefs.GetInt("alldribled") >= 400 && PlayerPrefs.GetInt("alldribled") < 800)
        {
            PlayerPrefs.SetInt("level", 1);
            lvlin.text = "1";
            nextlvl.text = "2";
            xp.text = PlayerPrefs.GetInt("alldribled").ToString() + "/800";
            float m = PlayerPrefs.GetInt("alldribled");
            float k = 800f;
            lvlimg.fillAmount = m / k;
            namelvl.text = "qÃU » k¹U";
        }
        else if (PlayerPrefs.GetInt("alldribled") >= 800 && PlayerPrefs.GetInt("alldribled") < 1800)
        {
            PlayerPrefs.SetInt("level", 2);
            lvlin.text = "2";
            nextlvl.text = "3";
            xp.text = PlayerPrefs.GetInt("alldribled").ToString() + "/1800";
            float m = PlayerPrefs.GetInt("alldribled");
            float k = 1800f;
            lvlimg.fillAmount = m / k;
            namelvl.text = "IQ qÃU ÏHqš";
        }
        else if (PlayerPrefs.GetInt("alldribled") >= 1800 && PlayerPrefs.GetInt("alldribled") < 2800)
        {
            PlayerPrefs.SetInt("level", 3);
            lvlin.text = "3";
            nextlvl.text = "4";
            xp.text = PlayerPrefs.GetInt("alldribled").ToString() + "/2800";
            float m = PlayerPrefs.GetInt("alldribled");
            float k = 2800f;
            lvlimg.fillAmount = m / k;
            namelvl.text = "Âºkzº nI¿¶";
        }
        else if (PlayerPrefs.GetInt("alldribled") >= 2800 && PlayerPrefs.GetInt("alldribled") < 4000)
        {
            PlayerPrefs.SetInt("level", 4);
            lvlin.text = "4";
            nextlvl.text = "5";
            xp.text = PlayerPrefs.GetInt("alldribled").ToString() + "/4000";
            float m = PlayerPrefs.GetInt("alldribled");
            float k = 4000f;
            lvlimg.fillAmount = m / k;
            namelvl.text = "¾M¼\\–H";
        }
        else if (PlayerPrefs.GetInt("alldribled") >= 4000 && PlayerPrefs.GetInt("alldribled") < 8000)
        {
            PlayerPrefs.SetInt("level", 5);
            lvlin.text = "5";
            nextlvl.text = "6";
            xp.text = PlayerPrefs.GetInt("alldribled").ToString() + "/8000";
            float m = PlayerPrefs.GetInt("alldribled");
            float k = 8000f;
            lvlimg.fillAmount = m / k;
            namelvl.text = "o¬»jI]";
        }
        else if (PlayerPrefs.GetInt("alldribled") >= 8000 && PlayerPrefs.GetInt("alldribled") < 12000)
        {
            PlayerPrefs.SetInt("level", 6);
            lvlin.text = "6";
            nextlvl.text = "7";
            xp.text = PlayerPrefs.GetInt("alldribled").ToString() + "/12000";
            float m = PlayerPrefs.GetInt("alldribled");
            float k = 12000f;
            lvlimg.fillAmount = m / k;
            namelvl.text = "½nITw ¡¼Î";
        }
        else if (PlayerPrefs.GetInt("alldribled") >= 12000 && PlayerPrefs.GetInt("alldribled") < 14000)
        {
            PlayerPrefs.SetInt("level", 7);
            lvlin.text = "7";
            nextlvl.text = "8";
            xp.text = PlayerPrefs.GetInt("alldribled").ToString() + "/14000";
            float m = PlayerPrefs.GetInt("alldribled");
            float k = 14000f;
            lvlimg.fillAmount = m / k;
            namelvl.text = "½nITw";
        }
        else if (PlayerPrefs.GetInt("alldribled") >= 14000 && PlayerPrefs.GetInt("alldribled") < 16000)
        {
            PlayerPrefs.SetInt("level", 8);
            lvlin.text = "8";
            nextlvl.text = "9";
            xp.text = PlayerPrefs.GetInt("alldribled").ToString() + "/16000";
            float m = PlayerPrefs.GetInt("alldribled");
            float k = 16000f;
            lvlimg.fillAmount = m / k;
            namelvl.text = "½nITw ¡¼Î";
        }
        else if (PlayerPrefs.GetInt("alldribled") >= 16000 && PlayerPrefs.GetInt("alldribled") < 18000)
        {
            PlayerPrefs.SetInt("level", 9);
            lvlin.text = "9";
            nextlvl.text = "10";
            xp.text = PlayerPrefs.GetInt("alldribled").ToString() + "/18000";
            float m = PlayerPrefs.GetInt("alldribled");
            float k = 18000f;
            lvlimg.fillAmount = m / k;
            namelvl.text = "½n¼‰wH";
            // At level 9 a PlayerPrefs flag is set to 1. Nothing here clears it.
            PlayerPrefs.SetInt("messi", 1);
        }
        else if (PlayerPrefs.GetInt("alldribled") >= 18000)
        {
            PlayerPrefs.SetInt("level", 10);
            lvlin.text = "10";
            nextlvl.text = "∞";
            xp.text = PlayerPrefs.GetInt("alldribled").ToString() + "/∞";
            float m = PlayerPrefs.GetInt("alldribled");
            // The last level has no upper bound, so the bar is shown full and a second flag is set
            // to 1.
            lvlimg.fillAmount = 1f;
            namelvl.text = "¾ºIvÎH";
            PlayerPrefs.SetInt("ronaldo", 1);
        }
    }

    public void showmsg(string mymsg)
    {

        msgfordrible.text = string.Empty;

        // Stopping the previous animation makes a new message restart from full size instead of
        // two animations fighting over the same label.
        if (msgroutine != null) StopCoroutine(msgroutine);
        msgroutine = StartCoroutine(showmsgenum(mymsg));
    }
    IEnumerator showmsgenum(string mysmg)
    {
        
        msgfordrible.text = mysmg;
        
        msgfordrible.fontSize = 56;
        
            // 60 waits of at least 0.01 scaled seconds each. The size drops by 1 per step from 56
            // to 13, which takes 43 steps, and then holds until the text is cleared.
            for (int i = 0; i < 60; i++)
            {
                yield return new WaitForSeconds(0.01f);
                if (msgfordrible.fontSize > 13) msgfordrible.fontSize--;
            }
        


        msgfordrible.text = string.Empty;

    }

    public void ihavetackler()
    {
        StartCoroutine("tackler");
    }

    /// <summary>
    /// Keeps othertackle true for 1.5 scaled seconds. Calls are not cancelled, so the first
    /// coroutine to finish clears the flag even if a later call started after it.
    /// </summary>
    IEnumerator tackler()
    {
        othertackle = true;
        yield return new WaitForSeconds(1.5f);
        othertackle = false;
    }

    /// <summary>
    /// The tutorial has exactly three panels and opens on the first. Time stays stopped until
    /// closeleran runs.
    /// </summary>
    public void startlearn()
    {
        nmleranpanel = 0;
        leran.SetActive(true);
        leranpanel[0].SetActive(true);
        leranpanel[1].SetActive(false);
        leranpanel[2].SetActive(false);
        Time.timeScale = 0f;
    }
    public void closeleran()
    {
        leran.SetActive(false);
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Moves on one panel at a time. On the third panel it closes the tutorial and restores time.
    /// </summary>
    public void gotonextlearnpanel()
    {
        if (nmleranpanel < 2)
        {
            leranpanel[nmleranpanel].SetActive(false);
            nmleranpanel++;
            leranpanel[nmleranpanel].SetActive(true);
        }
        else
        {
            closeleran();
        }
    }
}
