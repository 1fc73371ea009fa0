using UnityEngine;

public class CameraMovement : MonoBehaviour

  // Used as a camera that will follow the player within the bounds of the current level.

{
    Transform Target;

    // Min and Max of the camera so to not see what comes before and after each level
    public Vector2[] MinMaxX;
    public Vector2[] MinMaxY;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Follows the player, clamped to the current level's bounds
    void FixedUpdate()
    {

        Target = GameObject.Find("Player").GetComponent<Transform>();
        transform.position = Vector3.Lerp(transform.position, new Vector3(Mathf.Clamp(Target.transform.position.x, MinMaxX[system.currentLevel].x, MinMaxX[system.currentLevel].y), Mathf.Clamp(Target.transform.position.y, MinMaxY[system.currentLevel].x, MinMaxY[system.currentLevel].y), transform.position.z), 5 * Time.deltaTime);
    }
}
