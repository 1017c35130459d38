using UnityEngine;

public class ghomghome : MonoBehaviour {
public bool run;
public GameObject mngr;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "fotbalist")
        {
            // run makes sure oxiadd is called only once, even if another trigger arrives before
            // Destroy takes effect.
            if (run ==false)
            {
                run = true;
                mngr.GetComponent<zaminmngr>().oxiadd();
                Destroy(gameObject);
            }
            
        }
    }
}
