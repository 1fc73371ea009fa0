using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class StarScript : MonoBehaviour
{
    // whichStar is to determine what star is being animated, This was made so I can do a staggered animation by getting the next star and performing the same chained function
    public static int whichStar = 0;
    public static int[] starCount = new int[10];
    public TextMeshProUGUI txt;
    public StarScript nextStar;


    Animator anim;
    Animator parentAnim;

    system sys;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        parentAnim = transform.parent.GetComponent<Animator>();
        if (gameObject.tag == "Star")
        {
            sys = GameObject.Find("System").GetComponent<system>();

        }
        Debug.Log(gameObject.name);
        // For the object named "Star", the text shows the total number of stars collected
        if (gameObject.name == "Star")
        {
            Debug.Log("yes");
            int totalCountStar = 0;

            for (int x = 0; x < starCount.Length; x++)
            {
                totalCountStar = totalCountStar + starCount[x];
            }
            Debug.Log(totalCountStar);
            txt.text = totalCountStar.ToString();
        }

    }

    // Update is called once per frame
    void Update()
    {


        if (Input.GetKeyDown("q"))
        {
            Debug.Log("Checking");
            checkStars();
        }
    }

    // Used to check stars if you bypassed the animations and already done a level
    public void checkStars()
    {
        // Checks all times for silver and bronze if you beat the timer for gold
        for (int i = 1; i < 4; i++)
        {

            if (TimerScript.finalTime <= (sys.levels[system.currentLevel - 1].timeScores[i - 1].x * 6000) + (sys.levels[system.currentLevel - 1].timeScores[i - 1].y * 100) + sys.levels[system.currentLevel - 1].timeScores[i - 1].z)
            {
                if (starCount[system.currentLevel - 1] < i)
                {
                    starCount[system.currentLevel - 1] = starCount[system.currentLevel - 1] + 1;

                }
            }
        }

        // To see if they have enough stars to see the next level
        int totalCount = 0;

        for (int x = 0; x < starCount.Length; x++)
        {
            totalCount = totalCount + starCount[x];
        }

        if (system.currentLevel > 2)
        {
            if (totalCount < 8)
            {
                GameObject.Find("Next").GetComponent<Button>().interactable = false;
            }
        }

        if (system.currentLevel > 5)
        {
            if (totalCount < 16)
            {
                GameObject.Find("Next").GetComponent<Button>().interactable = false;
            }
        }
        if(system.currentLevel == 9)
        {
            if (totalCount < 27)
            {
                GameObject.Find("Next").GetComponent<Button>().interactable = false;
            }
        }
        Debug.Log(totalCount);
    }

    // Chains function for star animations and spawns content and receives the next star information to call and animate it after showing a certain pattern
    public IEnumerator FillStar()
    {

        if (whichStar == 0)
        {
            randomFact();
            whichStar = whichStar + 1;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(nextStar.FillStar());
        }
        else if (whichStar == 1 || whichStar == 3)
        {
            // Check timer to determine if it should be active or not
            if (TimerScript.finalTime <= (sys.levels[system.currentLevel - 1].timeScores[whichStar - 1].x * 6000) + (sys.levels[system.currentLevel - 1].timeScores[whichStar - 1].y * 100) + sys.levels[system.currentLevel - 1].timeScores[whichStar - 1].z)
            {
                anim.SetTrigger("Filled");

            }



            // If it was the first star, then it continues to the next one, if not, which it will be the 3rd one, then that would be the end of the star animation so it sets whichStar back to 0
            // Then if it was the last level to show "Thank you for playing" and bring us back to the title screen, otherwise it will continue with the next set of star
            // animations on the other set of stars if not at the limit
            if (whichStar == 1)
            {
                whichStar = whichStar + 1;
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(nextStar.FillStar());
            }
            else
            {
                whichStar = 0;
                if (system.currentLevel > 9)
                {
                    checkStars();
                    StartCoroutine(sys.final());
                }
                else
                {
                    parentAnim.SetTrigger("Buttons");
                    Debug.Log("hey");
                }

            }
        }

        else if (whichStar == 2)
        {
            // Check timer to determine if it should show or not
            if (TimerScript.finalTime <= (sys.levels[system.currentLevel - 1].timeScores[whichStar - 1].x * 6000) + (sys.levels[system.currentLevel - 1].timeScores[whichStar - 1].y * 100) + sys.levels[system.currentLevel - 1].timeScores[whichStar - 1].z)
            {
                anim.SetTrigger("Filled2");

            }
            whichStar = whichStar + 1;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(nextStar.FillStar());
        }

    }
    public void randomFact()
    {
        // Highly quoted text shown whenever a star animation is playing
        string[] factArr = new string[]
        {
            "Nine billion tons of litter end up in the ocean every year.",
            "Litter on the ground degrades natural areas and kills plants and animals.",
            "Fast food wrappers, including plastic, cardboard and paper are the most littered object.",
            "100 thousand sea animals are killed every year as a result of being trapped in or eating litter.",
            "There is currently 5.25 trillion pieces of plastics in the ocean.",
            "53 million masks are ending up in landfill every day in the UK.",
            "In Pennsylvania, if you are caught littering from a vehicle, you can be fined up to $300.",
            "$11.5 billion is spent every year to clean up litter in the US."
        };
        // Random function based on the randomised facts
        int r = Random.Range(0, factArr.Length);
        
        txt.text = "Fact: " + factArr[r];
    }


}
