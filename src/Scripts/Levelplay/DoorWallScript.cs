using System.Collections;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Attached to both doors (tagged "Door") and to their triggers; behaviour splits on the tag.
/// </summary>
public class DoorWallScript : MonoBehaviour
    // Used for trigger zones to open and close corresponding doors

{
    HingeJoint2D HJ;
    JointAngleLimits2D jAngles;

    // Code to identify which switch to which door
    public int sendClose;
    public int recieveClose;
    public bool reciever;

    // Direction of the door, determines the closed and opened hinge limits
    public string dir;
    Vector2 originLimit;
    Vector2 newLimit;
    
    // Start is called before the first frame update
    void Start()
    {
        // If this script is used for a door and not the trigger, initialise neccessary components
        if (gameObject.tag == "Door")
        {
            HJ = GetComponent<HingeJoint2D>();
            // JointAngleLimits2D is a struct, so jAngles is a copy; every change must be written
            // back through HJ.limits to take effect.
            jAngles = HJ.limits;
        }
        
        // Sets the hinge joint limits used to simulate opening and closing of the door
        if (dir == "top")
        {
            originLimit = new Vector2(-90, -90);
            newLimit = new Vector2(-90, -2);
        }
        else if (dir == "bottom")
        {
            originLimit = new Vector2(-90, -90);
            newLimit = new Vector2(-180, -180);
        }
        else if (dir == "left")
        {
            originLimit = new Vector2(0, 0);
            newLimit = new Vector2(88, -90);
        }
        else if (dir == "right")
        {
            originLimit = new Vector2(0, 0);
            newLimit = new Vector2(-90, -90);
        }

        // Resets the door when called upon, a trigger has no hinge joint to reset
        if (gameObject.tag == "Door")
        {
            // Must run after the limits above are set, since reset reads originLimit. A trigger
            // has no HingeJoint2D, so calling reset on it would fail on the null HJ.
            reset();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // Used after each level as it stays open after each level change, needs to be called at the start of each level, if not done corectly, doors will remain open
    public void reset()
    {
        jAngles.min = originLimit.x;
        jAngles.max = originLimit.y;
        HJ.limits = jAngles;
    }

    // To activate a door for specific trigger area
    public IEnumerator doorActive()
    {
        Debug.Log("TRIGGERED");
        // The door only swings open a quarter second after the trigger is entered.
        yield return new WaitForSeconds(0.25f);

        jAngles.min = newLimit.x;
        jAngles.max = newLimit.y;
        HJ.limits = jAngles;

    }
}
