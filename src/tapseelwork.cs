/*
 * Wraps the Tapsell ad SDK to provide a bottom banner, a rewarded video, a native banner, and
 * store and profile links. Start initializes the SDK once per run using the loader's tapsellrun
 * flag, then checks connectivity and requests the banner. The reward flow runs chknetforvideo,
 * netvideo, loadad, requestAd and showingad in turn. The reward listener calls getreward, which
 * sets the loader's seevid flag and resets the game through a zaminmngr on this same object. The
 * prizevideo button is disabled while a video request runs and re-enabled on each failure path.
 * validateSuggestion posts an id to a validation service and also calls getreward when the reply
 * says it is valid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TapsellSDK;
using TapsellSimpleJSON;
using System.Text;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class tapseelwork : MonoBehaviour
{
    /// <summary>
    /// Static, so the latest loaded ad is shared by every instance. requestAd sets it and showingad
    /// shows it.
    /// </summary>
    public static TapsellSDK.TapsellAd ad;
    public static TapsellSDK.TapsellNativeBannerAd nativeAd;
    public static bool available = false;
    public Text mydb;
    public Text msgafter;
    /// <summary>
    /// Passed to starttapsel: true places the banner at the bottom right, false at the bottom
    /// center.
    /// </summary>
    public bool isleftorcenter;
    public Button prizevideo;
    /// <summary>
    /// Set after the first successful connectivity check, so this instance requests the banner at
    /// most once.
    /// </summary>
    public bool inter;

    void Start()
    {

        // Because the loader keeps tapsellrun, a later Start skips both initialization and the
        // banner request.
        if (!GameObject.Find("loader").GetComponent<loader>().tapsellrun)
        {
            Tapsell.initialize("YOUR_TAPSELL_APP_KEY");
            Tapsell.setPermissionHandlerConfig(1);

            // Started by name, so the coroutine method must keep the name internetdare.
            StartCoroutine("internetdare");
         GameObject.Find("loader").GetComponent<loader>().tapsellrun=true;
        }
        else
    {


    }

        

    }

    public void hidemyad()
    {
        Tapsell.hideBannerAd("YOUR_BANNER_ZONE_ID");
    }
    public void showmyad()
    {
        Tapsell.showBannerAd("YOUR_BANNER_ZONE_ID");

    }
    public void starttapsel(bool right)
    {
        if (right)
        {

            Tapsell.requestBannerAd("YOUR_BANNER_ZONE_ID", BannerType.BANNER_320x50, Gravity.BOTTOM, Gravity.RIGHT, null, null, null, null, null);
        }
        else
        {
            Tapsell.requestBannerAd("YOUR_BANNER_ZONE_ID", BannerType.BANNER_320x50, Gravity.BOTTOM, Gravity.CENTER, null, null, null, null, null);
        }
    }
    public void validateSuggestion(string suggestionId)
    {

        try
        {
            // The body is built by concatenation, then posted as ASCII bytes with a JSON content
            // type. WaitForRequest handles the reply.
            string data = "{\"suggestionId\":\"" + suggestionId + "\"}";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            byte[] body = Encoding.ASCII.GetBytes(data.ToCharArray());

            WWW www = new WWW("http://api.tapsell.ir/v2/suggestions/validate-suggestion", body, headers);
            StartCoroutine(WaitForRequest(www));
        }
        catch (UnityException ex)
        {
            Debug.Log(ex.Message);
        }
    }

    IEnumerator WaitForRequest(WWW data)
    {
        // Status text shown while waiting. Each outcome below replaces it and re-enables the
        // reward button.
        mydb.text="...¼ÄkÄ»#®¶I¨#yhQ#kÃÄIU#ÏIe#nj";
        yield return data;
        if (data.error != null)
        {
            mydb.text="n»ow pH kÃÄIU RI–°ŠH SÎIÄnj nj I‰i";
            prizevideo.interactable=true;
        }
        else
        {
            var N = JSON.Parse(data.text);
            bool valid = N["valid"].AsBool;
            if (valid)
            {  mydb.text="(:#k{#kÃÄIU#¼ÄkÄ»#yhQ";
                getreward();
                prizevideo.interactable=true;
            }
            else
            { mydb.text="): kzº kÃÄIU ¼ÄkÄ» yhQ";
            prizevideo.interactable=true;
            }

        }
    }


    public void loadad()
    {
        // Requests a fresh ad with cached set to false. On success requestAd shows the ad at once.
        requestAd("YOUR_REWARDED_ZONE_ID", false);
    }
    public void showingad()
    {
           mydb.text="....¼ÄkÄ» yhQ “»o{";
        TapsellShowOptions showOptions = new TapsellShowOptions();
        showOptions.backDisabled = false;
        showOptions.immersiveMode = false;
        showOptions.rotationMode = TapsellShowOptions.ROTATION_UNLOCKED;
        showOptions.showDialog = true;
        Tapsell.showAd(ad, showOptions);
        // The listener is set on every show. Only a result that is both completed and rewarded
        // grants the reward, and any other result re-enables the button.
        Tapsell.setRewardListener((result) =>
        {

            if (result.completed && result.rewarded)
            {
                 mydb.text="¼ÄkÄ» ¢Î¼¶ yhQ ·IÄIQ";
                getreward();

            }
            else
            {
                mydb.text="): kzº ½kÄj oiA IU ¼ÄkÄ»";
                prizevideo.interactable=true;

            }

        });
    }
   
    private void requestAd(string zone, bool cached)
    {
        // The callbacks are passed in this order: filled, no ad, error, no network, expiring.
        Tapsell.requestAd(zone, cached,
           (TapsellAd result) =>
           {
              
               // The ad is stored in the static field and shown immediately, without waiting for
               // another tap.
               ad = result;
                mydb.text=".SwH  yhQ  ½jI¶A  ¼ÄkÄ»";
               showingad();
           },
            (string zoneId) =>
            {
                Debug.Log("No Ad Available");
                mydb.text="):  SvÃº  yÄIµº  ÁHoM  ÁH  ¼ÄkÄ»  °•Î";
                prizevideo.interactable=true;
            },
            (TapsellError error) =>
            {
                Debug.Log(error.error);
                mydb.text="kÃ¹¨  Â•w  Hk•M.½jHj  fn  ÂÄI‰i";
                prizevideo.interactable=true;
            },
                (string zoneId) =>
                {
                    Debug.Log("No Network: " + zoneId);
                    mydb.text="SvÃº  SºoT¹ÄH  ¾M  ÂwoTwj";
                    prizevideo.interactable=true;
                },
                (TapsellAd result) =>
                {
                    Debug.Log("Expiring");
                   // Requests the same zone again, and a successful fill shows the new ad.
                   requestAd(result.zoneId, false);
                    prizevideo.interactable=true;
                });
    }




    public void native()
   {
        requestNativeBannerAd("YOUR_NATIVE_ZONE_ID");
   }



       /* Display a native ad and sets following callbacks:
     * result -> the ad that is available to display.
     * zoneId -> no ad is available in related zoneId to display.
     * error -> could not request ad to display.
     * zoneId -> the requested zone is not connected to internet.
     */
    private void requestNativeBannerAd(string zone)
    {
        // Passes this component as the host. On fill, the ad is stored statically and onShown
        // reports it as shown. Failures are only logged.
        Tapsell.requestNativeBannerAd(this, zone,
            (TapsellNativeBannerAd result) =>
            {
                Debug.Log("Action: onNativeRequestFilled");
                nativeAd = result;
                nativeAd.onShown();
            },
            (string zoneId) =>
            {
                Debug.Log("No Ad Available");
            },
            (TapsellError error) =>
            {
                Debug.Log(error.error);
            },
            (string zoneId) =>
            {
                Debug.Log("No Network: " + zoneId);
            });
    }
    
    /// <summary>
    /// Fetches a fixed web page only to test connectivity. On success, and only if not already
    /// done, it requests the banner on the side set by isleftorcenter. A failed check is not
    /// retried.
    /// </summary>
    IEnumerator internetdare()
    {
        string url = "http://www.google.com";
        using WWW www = new WWW(url);
        yield return www;
        if (www.error == null&& !inter)
        {
    starttapsel(isleftorcenter);
    inter=true;
        }
    }



    public void chknetforvideo()
    {
        StartCoroutine("netvideo");
    }
     
        IEnumerator netvideo()
    {
        string url = "http://www.google.com";
        using WWW www = new WWW(url);
        // The button stays off while the check runs. A failed check re-enables it here, while on
        // success the ad callbacks re-enable it.
        prizevideo.interactable=false;
        yield return www;
        if (www.error == null)
        {
            msgafter.text="...RI–°ŠH SÎIÄnj ÏIe nj";
            loadad();


        }
        else 
        {msgafter.text="): .SvÃº j¼]¼¶ SºoT¹ÄH";
        prizevideo.interactable = true;

        }
    }
    /// <summary>
    /// Opens this game's store page in one store app using an EDIT action. updategame opens the
    /// same page with a VIEW action.
    /// </summary>
    public void nazar()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));

        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=com.dradebex.Missiledefense"));
        intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }

    public void updategame()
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

    public void opentelegram()
    { // open frofile
        // Same intent pattern as nazar, using a VIEW action, a profile address and another app
        // package.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));

        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "http://telegram.me/example_channel"));
        intentObject.Call<AndroidJavaObject>("setPackage", "org.telegram.messenger");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }
    public void getreward()
    {
        GameObject loader = GameObject.Find("loader");
        loader.GetComponent<loader>().seevid=true;

        // Requires a zaminmngr on the same GameObject as this component.
        gameObject.GetComponent<zaminmngr>().resetgame();
    }

}
