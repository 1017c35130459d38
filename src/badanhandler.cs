/*
 * When a collider tagged "badan" enters, makes the player fall and destroys that collider's
 * getself.self after 0.5 seconds, unless movement.iwantlayi is set.
 */
using UnityEngine;

public class badanhandler : MonoBehaviour
{
public GameObject player;
public bool run;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnTriggerEnter(Collider other)
    {
         

        if (other.tag == "badan")
        {
            // run latches after the first fall, so later contacts are ignored. A contact while
            // iwantlayi is set leaves run false.
            if (run == false)
            {
                if (!player.GetComponent<movement>().iwantlayi)
                {
                    run = true;
                    player.GetComponent<movement>().fall();
                    Destroy(other.GetComponent<getself>().self,0.5f);
                }

            }
           
        }
    }
}
