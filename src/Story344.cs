/*
 * Runs a scripted scene as a step machine keyed on the integer check. Start raises the time scale
 * and runs DelayStart, whose branch for the current step plays a timed run of animator, turning
 * and physics calls and sometimes sets the next step itself. Update polls character positions
 * against the target transforms and, when one is crossed, raises check and restarts DelayStart or
 * DelayPlay. DelayStart handles steps 0 to 7 and ends with the UI completion call; the public Play
 * then starts DelayPlay, which covers steps 7 to 13 and ends with boyMain knocked down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Story344 : MonoBehaviour {

    /// <summary>
    /// Static handle assigned in Awake; a Story344 that awakes later replaces it.
    /// </summary>
    public static Story344 instance;
    public Playerlv3 boyMain;
    public Playerlv3 boyEnamy;
    public Playerlv3 enamy1, enamy2, enamy3, enamy4;

    public Material mtBlue;

    public Transform tagetStopWalk, tagetRunUp, tagetFight;
    public Transform tayNem;


    /// <summary>
    /// Current step of the scene, from 0 to 13. DelayStart sets 1 and 5, DelayPlay sets 8, 10 and
    /// 12, and Update sets the rest when a position threshold is crossed.
    /// </summary>
    public int check;
    public int checkNem;

    /// <summary>
    /// Filled at step 0 with enamy1, enamy2 and enamy3, then used to recolor them and to freeze
    /// their animators at step 2.
    /// </summary>
    public List<Playerlv3> listEnmay = new List<Playerlv3>();

    public GameObject sound;
    private void Awake()
    {
        instance = this;
    }

    void Start () {
        // Scaled time also stretches every WaitForSeconds below. At 1.5, a 1.5 s wait takes 1 s of
        // real time, until step 7 sets the scale back to 1.
        Time.timeScale = 1.5f;
         StartCoroutine(DelayStart());
    }



    public IEnumerator DelayStart()
    {
      

        // Setup: after 0.1 s, call OnWaking(false) on boyEnamy and the three enemies, and give
        // each enemy mtBlue on the SkinnedMeshRenderer two children down. Then hand control to
        // Update by moving to step 1.
        if (check==0)
        {
            yield return new WaitForSeconds(0.1f);
            boyEnamy.OnWaking(false);

            listEnmay.Add(enamy1);
            listEnmay.Add(enamy2);
            listEnmay.Add(enamy3);

            for(int a=0;a<listEnmay.Count;a++)
            {
                listEnmay[a].OnWaking(false);
                listEnmay[a].transform.GetChild(0).GetChild(0).gameObject.GetComponent<SkinnedMeshRenderer>().material = mtBlue;

            }


            check = 1;
        }

        // Reached when boyEnamy passes tagetStopWalk. Plays the idie and nem triggers on boyEnamy
        // with turns of 180 and -90, then sets enamy1 running. Its arrival at tagetRunUp moves the
        // scene to step 3.
        if (check == 2)
        {


            boyEnamy.amin.SetTrigger("idie");
            boyEnamy.amin.SetFloat("Blend", 1);
            boyMain.amin.SetFloat("Blend", 0.14f);
            boyEnamy.Turning(180);
            // Enemy animators are frozen here. Each one is re-enabled just before its own run (steps
            // 2, 4 and 7).
            for(int a=0;a<listEnmay.Count;a++)
            {
                listEnmay[a].amin.enabled = false;
            }
            yield return new WaitForSeconds(1.5f);

            boyEnamy.Turning(-90);
            boyEnamy.amin.SetFloat("Blend", 0);
            boyEnamy.amin.SetTrigger("nem");

            yield return new WaitForSeconds(0.5f);
            enamy1.amin.enabled = true;
            enamy1.Run(false);
            yield return new WaitForSeconds(1f);

            boyEnamy.amin.SetFloat("Blend", 1);
            boyEnamy.Turning(180);
        }
        // Step 3 only changes enamy1's Blend to 2. Update then waits for enamy1 to rise to within
        // 0.1 of tagetFight's height.
        if (check == 3)
        {
            enamy1.amin.SetFloat("Blend", 2);
        }

        // Step 4: boyMain jumps at enamy1, and 0.35 s later the hit sound plays and enamy1 is
        // knocked away with force (20, 10). After the icon and the pause, enamy2 gets the same run
        // enamy1 had at step 2. check becomes 5 before DelayEnd starts, so Update begins watching
        // enamy2.
        if (check == 4)
        {
            enamy1.OnWaking(false);
            yield return new WaitForSeconds(0.2f);
            boyMain.Turning(0);
            boyMain.amin.SetFloat("Blend", 7);
            boyMain.amin.transform.Translate(0, 0.2f, 0);
            boyMain.amin.SetTrigger("jump");
            yield return new WaitForSeconds(0.35f);
            SoundManager.instance.hitFight.Play();
            // The collider is switched off before the death force is applied. This order is
            // repeated for enamy2 (step 7) and boyMain (step 13).
            enamy1.GetComponent<CapsuleCollider2D>().enabled = false;
            enamy1.BackPlayerToPosAminXY();
            enamy1.Ondie();
            enamy1.transform.GetChild(2).transform.localPosition = new Vector3(0.15f, 0.87f, 0);
            enamy1.OnDieFocore2D(new Vector2(20, 10));
            yield return new WaitForSeconds(2f);
            boyEnamy.CreateIcon();
            yield return new WaitForSeconds(0.1f);
            boyEnamy.icon.GetComponent<Icon>().Loadicon("het");
            enamy2.amin.enabled = true;
            enamy3.amin.enabled = true;
            enamy2.amin.SetTrigger("idie");
            enamy3.amin.SetTrigger("idie");
            yield return new WaitForSeconds(1.5f);
            boyEnamy.Turning(-90);
            boyEnamy.amin.SetFloat("Blend", 0);
            boyEnamy.amin.SetTrigger("nem");

            yield return new WaitForSeconds(0.5f);
            enamy2.amin.enabled = true;
            enamy2.Run(false);



            check = 5;
            StartCoroutine(DelayEnd());
        }

        // Step 6 mirrors step 3 for enamy2, and also moves its animator's x to tagetRunUp.x + 0.4
        // while keeping y and z.
        if (check == 6)
        {
            enamy2.amin.SetFloat("Blend", 2);
            enamy2.amin.transform.position = new Vector3(tagetRunUp.position.x+0.4f, enamy2.amin.transform.position.y, enamy2.amin.transform.position.z);
            Debug.Log("cccc");
        }
        // Last DelayStart step: enamy2 jumps and boyMain kicks, with the time scale reset to 1
        // before the impact, and the colliders of both are turned off. Then enamy3 gets an icon
        // and runs with Run(true), the UI is told the opening is complete, and the sound object is
        // hidden. check stays 7, the value DelayPlay starts from.
        if (check == 7)
        {
            enamy2.OnWaking(false);
            yield return new WaitForSeconds(0.2f);

           
            enamy2.amin.SetFloat("Blend", 8);
            enamy2.amin.SetTrigger("jump");
            yield return new WaitForSeconds(0.5f);

            boyMain.amin.SetFloat("Blend", 0.25f);
            boyMain.amin.SetTrigger("kick");
            yield return new WaitForSeconds(0.45f);
            // From here on, waits are in real seconds because the time scale is 1.
            Time.timeScale = 1;

            yield return new WaitForSeconds(0.16f);
            CameraManager.instance.Vibrate();
            SoundManager.instance.hitFight.Play();
            enamy2.GetComponent<CapsuleCollider2D>().enabled = false;
            boyMain.GetComponent<CapsuleCollider2D>().enabled = false;
            enamy2.BackPlayerToPosAminXY();
            enamy2.Ondie();
            enamy2.transform.GetChild(2).transform.localPosition = new Vector3(0.074f, 0.706f, 0);
            enamy2.transform.GetChild(2).transform.eulerAngles = new Vector3(0, 0, 4);
            enamy2.OnDieFocore2D(new Vector2(30, 15));
            yield return new WaitForSeconds(1.5f);
            enamy3.CreateIcon();
            yield return new WaitForSeconds(0.1f);
            enamy3.icon.GetComponent<Icon>().Loadicon("het");

            yield return new WaitForSeconds(2f);
            boyEnamy.Turning(-90);
            boyEnamy.amin.SetFloat("Blend", 0);
            boyEnamy.amin.SetTrigger("nem");
            yield return new WaitForSeconds(1f);

            enamy3.amin.enabled = true;
            enamy3.amin.SetFloat("Blend", 1);
            enamy3.Run(true);

            yield return new WaitForSeconds(1.5f);
            boyEnamy.amin.SetFloat("Blend", 1);
            boyEnamy.icon.GetComponent<Icon>().Loadicon("tucgian");
            Uimanager.instance.OnOnCompleteStartStory();
            sound.SetActive(false);
        }

    }

    /// <summary>
    /// Started at the end of step 4 and runs while Update watches step 5. It turns boyEnamy back to
    /// 180 and, after 2.3 s, sets boyMain to idie facing 90.
    /// </summary>
    IEnumerator DelayEnd()
    {
        boyMain.amin.transform.Translate(0, 0.1f, 0);
        yield return new WaitForSeconds(0.5f);
        boyEnamy.amin.SetFloat("Blend", 1);
        boyEnamy.Turning(180);
        boyMain.amin.SetFloat("Blend", 0);
        boyMain.OnWaking(false);
        yield return new WaitForSeconds(2.3f);
        boyMain.amin.SetTrigger("idie");
        boyMain.Turning(90);

    }





    /// <summary>
    /// Does nothing unless check is 7, 9, 11 or 13, since DelayPlay has no other branch.
    /// </summary>
    public void Play()
    {
        StartCoroutine(DelayPlay());
    }
    public IEnumerator DelayPlay()
    {
        // Step 7 to 8: after 1 s, boyMain runs with Run(true), boyEnamy turns and triggers nem,
        // and the first child of enamy1's third child gets a velocity of (-30, 30). Update then
        // waits for boyMain to reach tagetFight.x - 0.1.
        if (check == 7)
        {
            yield return new WaitForSeconds(1f);
            boyMain.Run(true);
            check = 8;
            checkNem = 1;
            yield return new WaitForSeconds(0.2f);
            boyEnamy.Turning(-90);
            boyEnamy.amin.SetFloat("Blend", 0);
            boyEnamy.amin.SetTrigger("nem");
            yield return new WaitForSeconds(0.3f);
            checkNem = 2;
            enamy1.transform.GetChild(2).GetChild(0).GetComponent<Rigidbody2D>().velocity =  new Vector2(-30, 30);
        }



        if (check==9)
        {
            boyMain.amin.SetFloat("Blend", 9);
            boyMain.amin.SetTrigger("jump");
            boyMain.Turning(90);
            yield return new WaitForSeconds(0.4f);
            // Twenty moves of (0.11, -0.161), each 0.01 s apart, shift boyMain by (2.2, -3.22) in
            // its local frame. Each wait lasts at least one frame, so the pace follows the frame
            // rate.
            for (int a=0;a<20;a++)
            {
                yield return new WaitForSeconds(0.01f);
                boyMain.transform.Translate(0.11f, -0.161f, 0);
            }
            check = 10;
        }
        // Step 11: boyEnamy and boyMain exchange jumps with Blend values 10, 8, 1 and 3, each
        // lifted by Translate before its jump. It ends with boyMain facing 0 and running, and
        // Update moves to step 13 once the two are less than 3 units apart.
        if (check==11)
        {
            boyEnamy.icon.GetComponent<Icon>().Loadicon("0");
            boyEnamy.amin.SetFloat("Blend", 10);
            boyEnamy.Turning(90);
            boyEnamy.amin.SetTrigger("jump");
            yield return new WaitForSeconds(0.1f);
            boyEnamy.transform.Translate(0, 0.4f, 0);
            yield return new WaitForSeconds(0.7f);
            boyEnamy.amin.SetFloat("Blend", 0);
            boyEnamy.Turning(-90);
            boyEnamy.amin.SetFloat("Blend", 8);
            boyEnamy.amin.SetTrigger("jump");
            yield return new WaitForSeconds(0.2f);
        
            yield return new WaitForSeconds(0.6f);
            boyMain.amin.SetFloat("Blend", 10);
            boyMain.Turning(-90);
            boyMain.transform.Translate(0, 0.4f, 0);
            boyMain.amin.SetTrigger("jump");
            yield return new WaitForSeconds(1f);
            boyMain.transform.Translate(0, 0.2f, 0);
            boyMain.amin.SetFloat("Blend",1);
            boyMain.Turning(90);
            boyMain.amin.SetTrigger("jump");
            yield return new WaitForSeconds(0.5f);
            boyEnamy.transform.Translate(0, 0.4f, 0);
            boyEnamy.Turning(90);
            boyEnamy.amin.SetFloat("Blend", 3);
            boyEnamy.amin.SetTrigger("jump");
            yield return new WaitForSeconds(1f);
            boyMain.OnWaking(true);
            yield return new WaitForSeconds(1f);
            yield return new WaitForSeconds(0.5f);
            boyEnamy.Turning(180);
            boyMain.Turning(0);
            boyMain.amin.SetFloat("Blend", 0);
            boyMain.Run(true);
            check = 12;
        }

        // Final step: boyEnamy does the same Blend 7 jump that boyMain used at step 4, and 0.32 s
        // later boyMain falls with force (-40, 0). Nothing sets check past 13.
        if(check==13)
        {
            boyEnamy.amin.SetFloat("Blend", 7);
            boyEnamy.amin.transform.Translate(0, 0.2f, 0);
            boyEnamy.amin.SetTrigger("jump");
            yield return new WaitForSeconds(0.32f);
            SoundManager.instance.hitFight.Play();
            boyMain.GetComponent<CapsuleCollider2D>().enabled = false;
            boyMain.BackPlayerToPosAminXY();
            boyMain.transform.GetChild(2).transform.localPosition = new Vector3(0, 1, 0);
      
            boyMain.Ondie();
            boyMain.OnDieFocore2D(new Vector2(-40, 0));
        }




    }

    IEnumerator Nem()
    {

      


        yield return 0;
    }

    private void FixedUpdate()
    {
        if(checkNem==1)
        {
     
        }
    }

    // Update is called once per frame
    void Update () {


        // These ifs are not chained with else, so one frame can pass several steps. For example,
        // setting check to 2 here lets the check == 2 test below run in the same frame.
        if (check==1)
        {
            // Positions are read from each animator's transform, not from the character root.
            if(boyEnamy.amin.transform.position.x<=tagetStopWalk.position.x)
            {
                check = 2;
                StartCoroutine(DelayStart());
            }
        }
        if (check == 2)
        {
            if (enamy1.amin.transform.position.x <= tagetRunUp.position.x)
            {
                check = 3;
                StartCoroutine(DelayStart());
            }
        }
        if (check == 3)
        {
            if (enamy1.amin.transform.position.y >= tagetFight.position.y-0.1f)
            {
                check = 4;
                StartCoroutine(DelayStart());
            }
        }




        if (check == 5)
        {
            if (enamy2.amin.transform.position.x <= tagetRunUp.position.x)
            {
                check = 6;
                StartCoroutine(DelayStart());
            }
        }
        if (check == 6)
        {
            if (enamy2.amin.transform.position.y >= tagetFight.position.y - 0.1f)
            {
                check = 7;
                StartCoroutine(DelayStart());
            }
        }



        if (check==8)
        {
            if (boyMain.amin.transform.position.x >= tagetFight.position.x - 0.1f)
            {
                check = 9;
                StartCoroutine(DelayPlay());
            }
        }
        if(check==10)
        {

            // Met once boyMain, coming down from the step 9 slide, is no more than 1 above
            // boyEnamy. For example, with boyEnamy at y 0 this fires when boyMain reaches y 1.
            if (boyMain.amin.transform.position.y <= boyEnamy.amin.transform.position.y + 1)
            {
                check = 11;
               StartCoroutine( DelayPlay());

            }
        }
        if (check == 12)
        {
            // Distance is measured in 2D between the animator transforms; the Vector2 conversion
            // drops any z difference.
            if(Vector2.Distance(boyMain.amin.transform.position,boyEnamy.amin.transform.position)< 3)
            {
                check = 13;
                StartCoroutine(DelayPlay());
            }

        }


    }
}
