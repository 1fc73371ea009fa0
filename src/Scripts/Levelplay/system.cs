using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public class system : MonoBehaviour
{

    // totalScore is the target score they have to collect for that level
    // currentScore is the score it has at the moment
    public static int totalScore;
    public static int currentScore;

    // levels array appends info about the level and time scores for gold, silver, and bronze
    public LevelClass[] levels;

    // To determine proper level number so timers are accurate for the right level
    public static int currentLevel;
    public static int levelNum;


    public static bool goToNextLevel;

    // Different collectibles
    public GameObject[] trashPieces;
    public GameObject endPanel;
    public GameObject fadePanel;
    Tilemap tilemap;


    // If you come from the map selection screen, then this will call the proper level associated with it
    public static int startLvl;
    void Start()
    {

        // If you start from level 1, then this will be zero and activate the first level and total score, and have the collectables in the correct spot
        if (startLvl == 0)
        {
            currentLevel = 0;
            levels[0].level.SetActive(true);

            totalScore = levels[0].setScore;
            placeCollects();
        }
        // Essentially the same thing as level 1, but just activates different level and total score from 1
        else
        {
            currentLevel = startLvl;
            // nextLevel first hides levels[currentLevel - 1], so it is only reached with startLvl
            // at 1 or above.
            nextLevel();


        }

    }

    public void nextLevel()
    {
        // To get current level, you need to first disable that current level's gameObject and then enable the next level's gameObject.
        currentLevel = currentLevel - 1;
        levels[currentLevel].level.SetActive(false);

        currentLevel = currentLevel + 1;


        levels[currentLevel].level.SetActive(true);
        totalScore = 0;
        totalScore = levels[currentLevel].setScore;
        placeCollects();

        endPanel.SetActive(false);

    }

    // If you press the MapSelectionButton, it will show the fade panel, and then call the start level according to what the gameObjects name is
    public void returnTitle()
    {

        // If you are able to restart(so no on collision with an enemy), then it will not allow it in case there are any weird bugs. Overall optional, but for safety
        if (PlayerMovement.canReset == true)
        {

            // Blocks player input during the fade.
            GameObject.FindWithTag("Player").GetComponent<PlayerMovement>().enabled = false;

            startLvl = 0;

            fadePanel.SetActive(true);
            StartCoroutine(toTitle());
        }

    }

    // Used for the ending screen, so it lasts for a bit and then goes back to title screen.
    public IEnumerator final()
    {
        yield return new WaitForSeconds(5);
        fadePanel.SetActive(true);
        yield return new WaitForSeconds(1);

        // Scene index 0 is loaded as the title screen.
        SceneManager.LoadSceneAsync(0);
    }

    public IEnumerator toTitle()
    {
        yield return new WaitForSeconds(1);



        SceneManager.LoadSceneAsync(0);
    }

    // This used to have the tilemap affect the collectables rather than manually doing it inside the scene, which would be a lot more time consuming
    // Tile maps has get a tile from coordinate, so it grabs width and length and doesn't load the tiles inside so can work out how many tiles are not emptyh without
    // needing to manually count.
    void placeCollects()
    {

        if (PlayerMovement.everyCollectable != null)
        {
            for (int i = 0; i < PlayerMovement.everyCollectable.Length; i++)
            {
                Destroy(PlayerMovement.everyCollectable[i]);
            }
        }

        // Only active objects are found, so deactivating each level's tilemap below makes this
        // return the current level's one.
        tilemap = GameObject.FindGameObjectWithTag("Trash").GetComponent<Tilemap>();


        for (int x = tilemap.cellBounds.xMin; x < tilemap.cellBounds.xMax; x++)
        {
            for (int y = tilemap.cellBounds.yMin; y < tilemap.cellBounds.yMax; y++)
            {
                // Only the zMin layer of the tilemap is read.
                Vector3Int localPlace = new Vector3Int(x, y, tilemap.cellBounds.zMin);
                Vector3 tileLocation = tilemap.CellToWorld(localPlace);

                if (tilemap.HasTile(localPlace))
                {
                    // The upper bound is exclusive, so this picks 0 to 3 and trashPieces needs at
                    // least four entries.
                    int rand = Random.Range(0, 4);
                    // Parented to the level so the pieces are hidden with it.
                    Instantiate(trashPieces[rand], tileLocation, transform.rotation).transform.parent = levels[currentLevel].level.transform;
                    Debug.Log("placing");
                }
            }
        }

        tilemap.gameObject.SetActive(false);


        PlayerMovement.everyCollectable = GameObject.FindGameObjectsWithTag("Holder");

    }


    void Update()
    {
        // When the goal is reached, stops the timer, unlocks the next level and shows the end panel
        if (goToNextLevel == true)
        {
            TimerScript.lvlEnd = true;
            // levelNum only rises when the finished level is the furthest reached, so replaying an
            // earlier level does not raise it.
            if (levelNum <= currentLevel)
            {
                levelNum = levelNum + 1;
            }
            currentLevel = currentLevel + 1;

            // Resetting back to 0 as well when calling the next level, as new ones need to be collected as well.
            currentScore = 0;
            endPanel.SetActive(true);
            // Cleared so the goal is handled once.
            goToNextLevel = false;

        }
    }
}
