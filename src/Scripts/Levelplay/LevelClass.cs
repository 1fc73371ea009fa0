using UnityEngine;

[System.Serializable]
public class LevelClass 
{
    // Represents a class that can have the level be stored in here, along with the target score, and the timers for gold, silver, and bronze.
    public GameObject level;
    public int setScore;
    public Vector3[] timeScores;
}
