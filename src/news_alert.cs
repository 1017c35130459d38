/*
 * Fetches a news notice from a web service at start and shows an alert button with its text, plus
 * an optional link button. The reply is a string of fields separated by '*': a count, the text, a
 * link or "nolink", and an app identifier. Replies whose identifier matches this app are ignored.
 * The count is compared with the value saved in PlayerPrefs under nmnewsalert, and open_panel_news
 * saves it once the panel is opened. After a network error the request is retried every 2 seconds.
 * The remaining methods open external pages or apps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class news_alert : MonoBehaviour
{ 
    public GameObject btn_alert_news;
    public GameObject panel_news;
    public GameObject btn_link;
    public Text txt;
    public Text txt_nm_alert;
    /// <summary>
    /// Count from the latest reply. open_panel_news stores it as the seen count.
    /// </summary>
    public int nmalert;
    /// <summary>
    /// Sent as the sckey query value.
    /// </summary>
    public string keyc;
    /// <summary>
    /// Default target for open_url. It is replaced by the reply's link when that link passes
    /// weblink.
    /// </summary>
    public string link="http://www.drarovan.example";
    void Start()
    {
        chk_msg();
    }
    public void chk_msg()
    {
        StartCoroutine(havemsg());
    }
    IEnumerator havemsg()
    {
         string deviceID = SystemInfo.deviceUniqueIdentifier;
        // The query carries the key and this device's unique identifier.
        string up = "http://drarovan.example/news.php?stuff=havenews&sckey=" + keyc + "&system=" + deviceID;

        using WWW w = new WWW(up);
        // Yielding a WWW resumes the coroutine once the download finishes.
        yield return w;
        if (w.error == null)
        {
            // A reply of exactly "no" means there is no news, and nothing is shown.
            if (w.text == "no")
            {
            }
            else
            {
                string mg = w.text;
                // Splits on '*', for example "3*Hello*nolink*x" gives count 3, text Hello and no
                // link.
                string[] richand = mg.Split("*"[0]);
                int nmalerts = 0;
                // If the first field is not a number, the whole reply is skipped.
                if(int.TryParse(richand[0], out nmalerts))
                {
                if (richand[3] != Application.identifier)
                {
                // For example, with a saved count of 2: a reply count of 3 shows the button with
                // badge "1", a count of 2 shows it with an empty badge, and a count of 1 shows
                // nothing.
                if(nmalerts > PlayerPrefs.GetInt("nmnewsalert")){
                    this.nmalert=nmalerts;
                    txt_nm_alert.text ="1";
                    btn_alert_news.SetActive(true);
                    txt.text = richand[1];
                    if (richand[2] != "nolink" && weblink(richand[2]))
                    {
                    link=richand[2];
                        btn_link.SetActive(true);
                    }
                }
                else if (nmalerts== PlayerPrefs.GetInt("nmnewsalert"))
                {
                    this.nmalert=nmalerts;
                    txt_nm_alert.text =string.Empty;
                    btn_alert_news.SetActive(true);
                        txt.text=richand[1];
                        if (richand[2] != "nolink" && weblink(richand[2]))
                    {
                         link=richand[2];
                            btn_link.SetActive(true);
                    }
                }
                }

                }
                
            }
        }
        else
        {

            // Retries through chk_msg, which starts a fresh coroutine. This repeats for as long as
            // errors continue.
            yield return new WaitForSeconds(2f);
            chk_msg();
        }

    }


   
    // Only a web link from the news reply is kept and opened.
    static bool weblink(string s)
    {
        return s.StartsWith("https://", System.StringComparison.Ordinal) || s.StartsWith("http://", System.StringComparison.Ordinal);
    }

    public void open_url()
    {   
        Application.OpenURL(link);
       
    }

    /// <summary>
    /// Toggles the panel. Only opening it clears the badge and records the count as seen, so a
    /// later reply with the same count shows no badge.
    /// </summary>
    public void open_panel_news()
    {
        if (panel_news.activeInHierarchy)
        {
            panel_news.SetActive(false);
        }
        else
        {
            panel_news.SetActive(true);
            txt_nm_alert.text = string.Empty;
            PlayerPrefs.SetInt("nmnewsalert", nmalert);
            PlayerPrefs.Save();
        }
    }

    public void opentelegram()
    { // open frofile
        // Builds an Android VIEW intent for a profile address, limited to one app package, and
        // starts it from Unity's current activity through the Java bridge.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));

        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "https://telegram.me/example_channel"));
        intentObject.Call<AndroidJavaObject>("setPackage", "org.telegram.messenger");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }
    public void openinstagram()
    { // open frofile
        // Same intent pattern as opentelegram, with another address and package.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));

        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "https://www.instagram.com/example_profile"));
        intentObject.Call<AndroidJavaObject>("setPackage", "com.instagram.android");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }
    public void open_website()
    {
         Application.OpenURL("https://www.drarovan.example");
    }


}
