using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class fade : MonoBehaviour {
public Image img;
public bool irun;

	// Use this for initialization
	void Start () {
        // With timeScale at 0, Time.deltaTime is 0 and the fade loops would never end.
        Time.timeScale = 1;
        // A fade starts every 1.5 seconds, and each one lasts about one second of frame time.
        InvokeRepeating("fadest",0f,1.5f);
	}

    public void fadest()
    {
        // Coroutines cannot start on an inactive object, so ticks are skipped while it is hidden.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(FadeImage(irun));

        }
    }

	IEnumerator FadeImage (bool fadeAway) {
		// fade from opaque to transparent
		if (fadeAway)
        {
            
            // loop over 1 second backwards
            for (float i = 1; i >= 0; i -= Time.deltaTime)
            {
                // set color with i as alpha
                img.color = new Color(1, 1, 1, i);
                yield return null;
            }
           
		}
		// fade from transparent to opaque
		else {
            
            // loop over 1 second
            for (float i = 0; i <= 1; i += Time.deltaTime)
            {
                // set color with i as alpha
                img.color = new Color(1, 1, 1, i);
                yield return null;
            }
           
		}
        // The direction flips after each fade, so the next tick fades the other way.
        if (!irun)
        {
            irun = true;
        }
        else
        {
            irun = false;
        }
	}
}
