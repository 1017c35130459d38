using UnityEngine;

public class defender : MonoBehaviour
{
    public GameObject mngr;
    public bool istackler;
    public bool stand;
    public bool layi;
    public bool iwanttakl;
    bool passed;

    // Update is called once per frame
    void Update()
    {
        zaminmngr zm = mngr.GetComponent<zaminmngr>();
        GameObject player = zm.fotbalist[zm.nmfootbalist];
        float gap = transform.position.z - player.transform.position.z;
        // Within reach in front of it, the defender goes for the ball; a tackler tells the manager
        // once, which opens the jump reward.
        if (!iwanttakl && gap > 0 && gap < 5f)
        {
            iwanttakl = true;
            if (istackler)
            {
                zm.ihavetackler();
            }
        }
        // A character that has run past it without falling has dribbled it, once.
        if (!passed && gap < 0 && !player.GetComponent<movement>().falling)
        {
            passed = true;
            zm.dribleplus();
        }
    }
}
