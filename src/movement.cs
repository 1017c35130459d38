/*
 * Drives a runner that moves forward each frame along its local z axis, switches between two lanes
 * at x = -1.46 and x = 1.46, jumps, slides and falls. Outside callers invoke the public action
 * methods. Jumping, lane change and the slide each start the disble coroutine, which sets
 * disableaction for a fixed time so that further actions are ignored until it ends. Update reads
 * the goal and iwantmove values set by the lane methods and eases x toward goal. Falling halts
 * movement and reports the loss to the manager found in Start, and raycasts from viewver award
 * bonuses through that same manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class movement : MonoBehaviour
{
   /// <summary>
   /// Forward distance per second. backtopos also uses it to scale its Slerp rate.
   /// </summary>
   public float speed;
    public Animator myanim;
    public Animator topanim;
    /// <summary>
    /// Set by left_to_right and right_to_left, and cleared by Update once x equals goal.x exactly.
    /// </summary>
    public bool iwantmove;
    /// <summary>
    /// While true, Update neither moves forward nor eases toward goal. Nothing in this class sets
    /// it.
    /// </summary>
    public bool stoped;
    public bool falling;
    /// <summary>
    /// True while a disble coroutine is waiting. jumping, changepos and layi do nothing while it is
    /// set.
    /// </summary>
    public bool disableaction;
    public bool isjumped;
    public float smoothspeed;
    public GameObject cam;
    public GameObject viewver;
    public GameObject charbase;
    public GameObject basech;
    public GameObject chap;
    public GameObject rast;
    /// <summary>
    /// Captured in Start. Update pins the camera's x and y to it every frame and keeps the camera's
    /// own z.
    /// </summary>
    public Vector3 campos;
    /// <summary>
    /// Lane target. Only x matters, because y and z are replaced with the current position before
    /// each Lerp.
    /// </summary>
    public Vector3 goal; 
    /// <summary>
    /// Sideways amount passed to Translate on every moving frame. It is applied per frame and is
    /// not scaled by deltaTime.
    /// </summary>
    public float chaporast;
    /// <summary>
    /// Start sets this to true, so the first changepos moves to the right lane.
    /// </summary>
    public bool left;
    public bool iwantlayi;
    public GameObject mngr;
    public AudioClip[] sndefect; //0=>fall 1=>change 2=>jump
    public AudioSource sndmngr;

    // Start is called before the first frame update
    void Start()
    {
        // Looked up by name, so an object with this name carrying a zaminmngr must exist before
        // fall or the raycast methods run.
        mngr = GameObject.Find("zaminbuilder");
        campos = cam.transform.position;
        left = true;
    }

    // Update is called once per frame
    void Update()
    {float step = 1f * speed * Time.deltaTime; // calculate distance to move
        // Forward motion scales with deltaTime, for example speed 5 at 60 fps gives about 0.083
        // units a frame.
        if(!falling && !stoped)
        transform.Translate(chaporast, 0, step);
        if(iwantmove && !falling && !stoped)
        {
            // Each Lerp covers deltaTime*smoothspeed of the remaining gap, for example 0.016*10 =
            // 16%, and easing continues until x lands exactly on goal.x.
            if(transform.position.x != goal.x)
            {
                // Refreshing y and z makes the Lerp move only x, so it does not pull back the
                // forward motion from Translate.
                goal = new Vector3(goal.x, transform.position.y, transform.position.z);
                transform.position = Vector3.Lerp(transform.position, goal, Time.deltaTime* smoothspeed);
            }
            else
            {
                iwantmove=false;
            }
           
        }

        cam.transform.position = new Vector3(campos.x, campos.y, cam.transform.position.z);
    }
    public void jumping()
    {
        if(!disableaction)
        {
            sndmngr.clip = sndefect[2];
            sndmngr.Play();
            // Runs before the lock starts. When the manager's othertackle is set, it schedules the
            // delayed bonus in wtprizeparesh.
            chkotherrackler();
            StartCoroutine("disble",0.5f);
            myanim.SetTrigger("jump");
            // Cleared by disble when the 0.5 s lock ends.
            isjumped=true;
            topanim.SetTrigger("up");
        }
    }
    public void changepos()
    {
        if(!disableaction)
        {
            sndmngr.clip = sndefect[1];
            sndmngr.Play();
            StartCoroutine("disble",0.5f);
        // Toggling left and targeting the other lane makes repeated calls alternate right, left,
        // right.
        if(left)
        {
            left=false;
            left_to_right();
            myanim.SetTrigger("right");
        }
        else
        {
            left=true;
            right_to_left();
            myanim.SetTrigger("left");
        }
        }
    }
    public void left_to_right()
    {
        goal = new Vector3(1.46f, 0, 0);
                iwantmove=true;
    }
    public void right_to_left()
    {
        goal = new Vector3(-1.46f, 0, 0);
        iwantmove=true;
    }

    public void fall()
    {
        // The guard makes this run once. Afterwards Update stops moving the runner and layi is
        // refused.
        if(!falling)
        {
            sndmngr.clip = sndefect[0];
            sndmngr.Play();
           myanim.SetTrigger("fall");
           topanim.SetBool("play",false);
            falling = true;
            mngr.GetComponent<zaminmngr>().loosegame(true);
        }
    }
    public void layi()
    {
        if(!disableaction && !falling)
        {rayingforlayi();
            topanim.SetTrigger("layi");
        StartCoroutine("disble",1.2f);
        StartCoroutine("backtopos");
        }
    }
    /// <summary>
    /// Moves charbase toward chap in the left lane or rast in the right lane for 50 short waits,
    /// then back toward basech for 50 more. Each wait lasts at least one frame, so the slide takes
    /// 100 frames or more. iwantlayi is true during the first half.
    /// </summary>
    IEnumerator backtopos() 
{ if(left)
{
    int a=50;
   
    while (a >0)
    {iwantlayi=true;
        yield return new WaitForSeconds(0.01f);
 charbase.transform.localPosition=
 Vector3.Slerp(charbase.transform.localPosition, chap.transform.localPosition, Time.deltaTime * speed);
        a--;
    }

    a=50;
    while (a >0     )
    {iwantlayi=false;
        yield return new WaitForSeconds(0.01f);
        charbase.transform.localPosition=
        Vector3.Slerp(charbase.transform.localPosition, basech.transform.localPosition, Time.deltaTime * speed);
        a--;
    }          
}
else
{
    int a=50;
    while (a >0)
    {iwantlayi=true;
        yield return new WaitForSeconds(0.01f);
       charbase.transform.localPosition=
       Vector3.Slerp(charbase.transform.localPosition, rast.transform.localPosition, Time.deltaTime * speed);
        a--;
    }
     
     a=50;
    while (a >0)
    {iwantlayi=false;
        yield return new WaitForSeconds(0.01f);
       charbase.transform.localPosition=
       Vector3.Slerp(charbase.transform.localPosition, basech.transform.localPosition, Time.deltaTime * speed);
        a--;
    }     
}
             
   }
    /// <summary>
    /// Started by name with its duration as the argument. It clears isjumped together with the
    /// lock.
    /// </summary>
    IEnumerator disble(float time) 
    {
        disableaction = true;
        yield return new WaitForSeconds(time);
        isjumped=false;
        disableaction=false;
    }

    public void rayingforparesh()
    {
              RaycastHit hit;
        // Scaling the direction by 100 does not limit the range, because without a maxDistance the
        // ray is unbounded.
        if (Physics.Raycast(viewver.transform.position, viewver.transform.forward * 100, out hit))
        if((hit.collider.GetComponent<getself>()!= null)&& hit.collider.GetComponent<getself>().self.GetComponent<defender>().istackler && hit.collider.GetComponent<getself>().self.GetComponent<defender>().iwanttakl)
        {
            mngr.GetComponent<zaminmngr>().showmsg("oMHoM 2 ÁH ¾Îoe ®LÄnj");
              mngr.GetComponent<zaminmngr>().dribleplusdouble();
        }
    }
    public void chkotherrackler()
    {
        if(mngr.GetComponent<zaminmngr>().othertackle)
        {
            waithforprize();
        }
    }
    public void waithforprize()
    {
      StartCoroutine("wtprizeparesh"); 
    }
    /// <summary>
    /// Waits 0.5 s, the same span as the jump lock, and grants the bonus only if the runner has not
    /// fallen in the meantime.
    /// </summary>
    IEnumerator wtprizeparesh()
    {
        yield return new WaitForSeconds(0.5f);
          if(!falling)
          {
              mngr.GetComponent<zaminmngr>().dribleplusdouble();
            mngr.GetComponent<zaminmngr>().showmsg("oMHoM 2 ÁH ¾Îoe ®LÄnj");
          }
    }

     public void rayingforlayi()
    {
        RaycastHit hit;
        if (Physics.Raycast(viewver.transform.position, viewver.transform.forward * 100, out hit))
        if((hit.collider.GetComponent<getself>()!= null)&& hit.collider.GetComponent<getself>().self.GetComponent<defender>().layi && hit.collider.GetComponent<getself>().self.GetComponent<defender>().iwanttakl)
        {
            mngr.GetComponent<zaminmngr>().showmsg("oMHoM 4 ¸TiHkºH ÂÄ¯");
              mngr.GetComponent<zaminmngr>().driblepluschooble();   
        }
    }
}
