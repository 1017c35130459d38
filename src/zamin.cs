using UnityEngine;

public class zamin : MonoBehaviour
{
   public GameObject zaminmngr;
    public bool run;
    // Start is called before the first frame update
    void Start()
    {
        zaminmngr = GameObject.Find("zaminbuilder");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other) {
        // run lets only the first entry by a fotbalist build the next tile.
        if(other.tag == "fotbalist" && !run)
        {
            run=true;
            zaminmngr.GetComponent<zaminmngr>().buildit(); 
            boom();
        }
    }
    public void boom()
    {
       // The tile is destroyed 7 seconds after that first entry.
       Destroy(gameObject, 7);
    }
}
