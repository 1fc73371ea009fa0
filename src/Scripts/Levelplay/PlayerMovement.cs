using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    // Detection declartion
    Rigidbody2D rigbd;
    /// <summary>
    /// Static so system.returnTitle can read it; it is false only while Spin runs, and restart sets
    /// it back.
    /// </summary>
    public static bool canReset = true;
    Animator anim;
    bool canMove;

    // Movement + surroundings declaration
    public int speed;
    /// <summary>
    /// 0 means no last direction; 1 left, 2 right, 3 up, 4 down. A key for the direction just taken
    /// is ignored.
    /// </summary>
    int lastDir;
    bool detectCoolDown;
    public Vector2 detectionSize;
    public LayerMask layering;

    // For restarting the level, the collectable you pick up changes to a faded version of itself, so when you restart, they must return to full colour
    public static GameObject[] everyCollectable;

    // Walls and Goal
    bool isObstacle;
    bool isGoal;
    void Start()
    {
        // Initialising the rigidbody and animation component of the player
        rigbd = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        // Input stays blocked until Drop finishes, since canMove is only set true at its end.
        StartCoroutine(Drop());

    }

    public void restart()
    {
        // If the player is already active, then place it back at 0,0, if inactive, then set the player to appear and position it at 0,0
        gameObject.SetActive(true);
        transform.position = Vector3.zero;

        //We loop all the collectables that have been collected and set their animator back to off, which will activate their idle animation if they have one.
        for (int x = 0; x < everyCollectable.Length; x++)
        {
            everyCollectable[x].GetComponent<Animator>().SetBool("Collect", false);
        }

        // If using a door, when you restart, the door should be reset back to closed
        foreach (GameObject objs in GameObject.FindGameObjectsWithTag("Door"))
        {
            objs.GetComponent<DoorWallScript>().reset();
        }

        // Restarts the timer and resets animations
        TimerScript.restart = true;
        anim.SetBool("isWalking", false);
        anim.Play("PlayerIdle");
        // This also cancels pending doorActive coroutines, since they run on this component. It
        // must come before StartCoroutine(Drop()) below, or the new Drop would be stopped too.
        StopAllCoroutines();
        canMove = false;
        isObstacle = false;
        transform.rotation = Quaternion.Euler(0, 0, 0);
        system.currentScore = 0;
        // Cleared so any direction is accepted for the first move after a restart.
        lastDir = 0;
        rigbd.velocity = Vector2.zero;
        canReset = true;
        StartCoroutine(Drop());
    }

    // Update is called once per frame
    void Update()
    {
        // Likely not needed, but when it collides with the obstacle, it reacts weird by sliding coming at an angle. So sets velocity to 0 to stop sliding if it ever occurred.
        if (canMove == true && isObstacle == true)
        {
            rigbd.velocity = Vector2.zero;
            if (isObstacle == true)
            {
                restart();
            }
        }

        // If you can move, you press any of the movement keys and you aren't pressing the same direction, you will move towards that movement direction via the Moving function.
        if (Input.GetKeyDown("a") == true && lastDir != 1 && canMove == true)
        {
            // Rotation per direction: left 270, right 90, up 180, down 0 degrees.
            transform.rotation = Quaternion.Euler(0, 0, 270);
            StartCoroutine(Moving("left"));
            lastDir = 1;


        }
        else if (Input.GetKeyDown("d") == true && lastDir != 2 && canMove == true)
        {
            transform.rotation = Quaternion.Euler(0, 0, 90);
            StartCoroutine(Moving("right"));
            lastDir = 2;


        }
        else if (Input.GetKeyDown("w") == true && lastDir != 3 && canMove == true)
        {
            transform.rotation = Quaternion.Euler(0, 0, 180);
            StartCoroutine(Moving("up"));
            lastDir = 3;


        }
        else if (Input.GetKeyDown("s") == true && lastDir != 4 && canMove == true)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
            StartCoroutine(Moving("down"));
            lastDir = 4;


        }

        // If you can move, then the velocity will be set to 0 so it momentarily stop when it touches another pixel
        if (canMove == true)
        {
            // Holds the player still between moves; while Moving runs canMove is false, so its
            // velocity is not overwritten here.
            rigbd.velocity = Vector2.zero;
        }

        // Seperate function that has the character spin linearly when he touches the obstacle, once for each touch
        if (isObstacle == true)
        {
            StartCoroutine(Spin());
            isObstacle = false;
        }

    }



    // Function that takes in a direction for the player to move
    IEnumerator Moving(string dir)
    {
        // General Purpose: Sets velocity according to the direction given, a small overlap box is placed to check for when it touches the next pixel
        // to then make it canMove again to move, after it has moved, canMove is set to false

        canMove = false;
        anim.SetBool("isWalking", true);

        while (canMove == false)
        {

            // isObstacle is to check if he has made contact with an obstacle already
            if (dir == "up")
            {
                if (isObstacle == true) { break; }
                // Vertical moves swap detectionSize's x and y so the box lies across the direction
                // of travel, 0.4 units ahead of the centre. OnDrawGizmosSelected draws the same
                // boxes and must be kept matching.
                if (Physics2D.OverlapBox(new Vector3(transform.position.x, transform.position.y + 0.4f), new Vector2(detectionSize.y, detectionSize.x), 0, layering))
                {

                    canMove = true;

                }
                rigbd.velocity = new Vector2(0, speed);
            }
            else if (dir == "down")
            {


                if (isObstacle == true) { break; }
                if (Physics2D.OverlapBox(new Vector3(transform.position.x, transform.position.y - 0.4f), new Vector2(detectionSize.y, detectionSize.x), 0, layering))
                {

                    canMove = true;

                }
                rigbd.velocity = new Vector2(0, -speed);
            }
            else if (dir == "left")
            {

                if (isObstacle == true) { break; }
                if (Physics2D.OverlapBox(new Vector3(transform.position.x - 0.4f, transform.position.y), detectionSize, 0, layering))
                {
                    canMove = true;

                }
                rigbd.velocity = new Vector2(-speed, 0);
            }
            else if (dir == "right")
            {
                if (isObstacle == true) { break; }
                if (Physics2D.OverlapBox(new Vector3(transform.position.x + 0.4f, transform.position.y), detectionSize, 0, layering))
                {
                    canMove = true;
                }
                rigbd.velocity = new Vector2(speed, 0);

                Debug.Log("Still going");
            }


            // One overlap check and velocity update per frame.
            yield return null;
        }

        // To cancel out walking animation
        anim.SetBool("isWalking", false);

    }

    IEnumerator cooldown()
    {
        detectCoolDown = false;
        yield return new WaitForSeconds(0.1f);
        detectCoolDown = true;

    }
    /// <summary>
    /// Drop-in animation. Scale starts at 30 but is clamped to 8..15, so the first frame jumps to
    /// 15 and it then shrinks faster each frame until it reaches 8.
    /// </summary>
    IEnumerator Drop()
    {
        Debug.Log("size");
        transform.localScale = new Vector3(30, 30);
        float vel = 0;
        while (transform.localScale.x > 8f)
        {
            vel = vel + 0.01f;
            transform.localScale = new Vector3(Mathf.Clamp(transform.localScale.x - vel, 8f, 15f), Mathf.Clamp(transform.localScale.y - vel, 8f, 15f));
            Debug.Log("dropping");
            yield return null;
        }

        // 8.001 lets the loop run, since it needs the scale above 8. Starting vel at -0.1 makes
        // the scale grow first: it rises by 0.095, 0.09 ... 0.005, peaking near 8.95, then falls
        // back to 8.
        transform.localScale = new Vector3(8.001f, 8.001f);
        vel = -0.1f;
        while (transform.localScale.x > 8f)
        {
            vel = vel + 0.005f;
            transform.localScale = new Vector3(Mathf.Clamp(transform.localScale.x - vel, 8f, 15f), Mathf.Clamp(transform.localScale.y - vel, 8f, 15f));
            yield return null;
        }

        transform.localScale = new Vector3(8.001f, 8.001f);
        // A smaller bounce: growth of 0.045 down to 0.005 peaks near 8.23.
        vel = -0.05f;
        while (transform.localScale.x > 8f)
        {
            vel = vel + 0.005f;
            transform.localScale = new Vector3(Mathf.Clamp(transform.localScale.x - vel, 8f, 15f), Mathf.Clamp(transform.localScale.y - vel, 8f, 15f));
            yield return null;
        }

        canMove = true;


    }

    public IEnumerator Spin()
    {
        // Upon touching an obstacle, you cannot restart until the full animation is done so no bugs can appear
        canReset = false;
        
        anim.Play("PlayerFall");
        // Has it so he rotate linearly and gets smaller after each iteration/frame
        for (int i = 0; 36 > i; i++)
        {
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + 1);
            transform.localScale = new Vector2(transform.localScale.x - 0.01f, transform.localScale.y - 0.01f);
            yield return new WaitForSeconds(0.05f);

        }

        // After spin is done, then the restart function will be called
        restart();

    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        // If it touches an obstacle, then isObstacle is true and all movement will be canceled via StopAllCoroutines
        if (col.gameObject.tag == "Obstacle")
        {
            // To check if it already touched the wall so no repetition of restart functions will be called
            if (isObstacle == false)
            {
                Debug.Log("Touching obstacle");
                // Stops Moving so it no longer drives the velocity; Update then starts Spin.
                StopAllCoroutines();

                isObstacle = true;
            }


        }
        // Cannot go onto next level until all collectables have been collected
        else if (col.gameObject.tag == "Goal")
        {
            Debug.Log("Touching Goal");
            // Goal, and if the score isn't full 
            // Allows it to stay on level until everything is collected
            if (system.currentScore != system.totalScore)
            {
                // Reaching the goal early only lets the player move on; nothing ends the level.
                canMove = true;
            }
            // Otherwise you'll be on the nextlevel
            else
            {
                isGoal = true;
                system.goToNextLevel = true;
                // Disables this component so no further input or Update runs; system's Update
                // reacts to goToNextLevel.
                this.GetComponent<PlayerMovement>().enabled = false;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // If you touch a trigger tagged object then that layer has a horizontal collectable
        if (col.tag == "CollectMe")
        {
            // Set the collectable object to the faded look and add score
            col.transform.parent.gameObject.GetComponent<Animator>().SetBool("Collect", true);
            system.currentScore++;
            Debug.Log(system.currentScore);
        }
        // If you touch a trigger which has a door
        else if (col.tag == "trigger")
        {
            // Find all doors in the scene
            GameObject[] allDoors = GameObject.FindGameObjectsWithTag("Door");
            // The trigger's own DoorWallScript carries the sendClose code; every receiving door
            // with a matching recieveClose opens, so one trigger can open several doors.
            DoorWallScript sentVar = col.GetComponent<DoorWallScript>();

            foreach (GameObject doors in allDoors)
            {
                DoorWallScript doorScript = doors.GetComponent<DoorWallScript>();

                // If it the door corresponds to the triggers unique number (recieveClose) and it is the reciever (reciever), then we start the door opening and closing functions
                if (doorScript.recieveClose == sentVar.sendClose)
                {
                    if (doorScript.reciever == true)
                    {
                        StartCoroutine(doorScript.doorActive());
                    }


                }

            }

        }

    }

    /// <summary>
    /// Clears the flag when contact ends, so a later hit can set it again.
    /// </summary>
    void OnCollisionExit2D()
    {
        // Just re-initialises the boolean
        isObstacle = false;
    }
    void OnDrawGizmosSelected()
    {
        // Draws up-down-left-right guide to make the overlap boxes visible in the scene view
        Gizmos.DrawWireCube(new Vector3(transform.position.x - 0.4f, transform.position.y), detectionSize);
        Gizmos.DrawWireCube(new Vector3(transform.position.x + 0.4f, transform.position.y), detectionSize);
        Gizmos.DrawWireCube(new Vector3(transform.position.x, transform.position.y + 0.4f), new Vector2(detectionSize.y, detectionSize.x));
        Gizmos.DrawWireCube(new Vector3(transform.position.x, transform.position.y - 0.4f), new Vector2(detectionSize.y, detectionSize.x));
    }
}
