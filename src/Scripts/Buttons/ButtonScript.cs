using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;


// Attached to the Button of every Menu Scene and the Music Object

public class ButtonScript : MonoBehaviour
{
    int stars;
    public GameObject starReq;
    // To check all the requirements needed to unlock the level and whether the button should be unlocked or not
    void Start()
    {
        // Determines whether this is a level button or the music object
        if (gameObject.tag == "lvlButton")
        {
            stars = 0;
            for (int x = 0; x < StarScript.starCount.Length; x++)
            {
                stars = stars + StarScript.starCount[x];
            }

            // If the associated level is unlocked
            if (int.Parse(gameObject.name) <= system.levelNum + 1)
            {
                // If it is level 4 to 6, then player must have at least 8 stars to unlock
                if (int.Parse(gameObject.name) >= 4 && int.Parse(gameObject.name) <= 6)
                {
                    if (stars >= 8)
                    {
                        GetComponent<Animator>().SetBool("unlock", true);
                    }
                }
                // If it is level 7 to 9, then player must have at least 16 stars to unlock
                else if (int.Parse(gameObject.name) >= 7 && int.Parse(gameObject.name) <= 9)
                {
                    if (stars >= 16)
                    {
                        GetComponent<Animator>().SetBool("unlock", true);
                    }
                }
                // If it is level 10, then player must have at least 27 stars to unlock
                else if (int.Parse(gameObject.name) == 10)
                {
                    if (stars >= 27)
                    {
                        GetComponent<Animator>().SetBool("unlock", true);
                    }
                }
                // Otherwise it is unlocked already
                else
                {
                    GetComponent<Animator>().SetBool("unlock", true);
                }
                
                
            }
            // Button must be locked
            else
            {
                GetComponent<Button>().interactable = false;
            }
            
            GameObject text;
            // Spawn the star requirment below if they haven't met the quota
            if (int.Parse(gameObject.name) >= 4 && int.Parse(gameObject.name) <= 6 && stars < 8)
            {
                text = Instantiate(starReq, new Vector3(transform.position.x + 8, transform.position.y, transform.position.z), transform.rotation);
                text.transform.parent = gameObject.transform;
                text.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = "8";
                text.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                gameObject.GetComponent<Button>().interactable = false;
            }
            else if (int.Parse(gameObject.name) >= 7 && int.Parse(gameObject.name) <= 9 && stars < 16)
            {
                text = Instantiate(starReq, new Vector3(transform.position.x + 8, transform.position.y, transform.position.z), transform.rotation);
                text.transform.parent = gameObject.transform;
                text.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = "16";
                text.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                gameObject.GetComponent<Button>().interactable = false;
            }
            else if (int.Parse(gameObject.name) == 10 && stars < 27)
            {
                text = Instantiate(starReq, new Vector3(transform.position.x + 8, transform.position.y, transform.position.z), transform.rotation);
                text.transform.parent = gameObject.transform;
                text.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = "27";
                text.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                gameObject.GetComponent<Button>().interactable = false;
            }
        }
        else if (gameObject.tag == "Music")
        {
            // Only 1 music object, then the current one destroyed
            if (GameObject.FindGameObjectsWithTag("Music").Length > 1)
            {
                Destroy(this.gameObject);
            }
            // Makes the music object stay until the end of the game
            else
            {
                DontDestroyOnLoad(this.gameObject);
                
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    // Plays fade out upon transitioniton
    public void Play(GameObject fadePanel)
    {
        fadePanel.SetActive(true);
        StartCoroutine(switchScene());
    }

    // Resets the level if you can
    public void reset()
    {
        if(PlayerMovement.canReset == true)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().restart();
        }
        
    }

    // In charge of the scene switching
    public IEnumerator switchScene()
    {
        yield return new WaitForSeconds(1);
        system.startLvl = int.Parse(this.gameObject.name) - 1;
        SceneManager.LoadSceneAsync(1);
    }

}
