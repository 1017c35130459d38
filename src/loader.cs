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
        // found by type, as a lookup by name may return the new copy itself, then destroys it.
        DontDestroyOnLoad(gameObject);
        loader old = System.Array.Find(FindObjectsOfType<loader>(), l => l != this);
        if (old != null)
        {
            if (old.tapsellrun == true)
            {
                tapsellrun = true;
            }
            Destroy(old.gameObject);
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    
}
