using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class loader : MonoBehaviour {
public GameObject mngr;
public int player;
public bool seevid;
public bool tapsellrun;
public int sc;
	// Use this for initialization
	void Start () {
        // Only one loader is kept across scenes. A new copy takes over tapsellrun from the old one
        // found by name, then destroys it.
        DontDestroyOnLoad(gameObject);
        if (GameObject.Find("loader") != gameObject)
        {
            if (GameObject.Find("loader").GetComponent<loader>().tapsellrun == true)
            {
                tapsellrun = true;
            }
            Destroy(GameObject.Find("loader"));
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    
}
