/*
 * Holds the score, the game-over state and their UI. Hits call AddScore, and the player calls
 * PlayerDied. RestartLevel reloads the active scene by its build index. Each frame, the score is
 * checked against a threshold that speeds up enemy spawning.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public Text scoreText;
    public Text gameOverText;
    public bool gameOver;
    public SpawnEnemies spawnEnemies;
    public Button myButton;
    public int playerScore;
    public int fasterEnemies = 20;

     void Start(){

        gameOverText.enabled = false; 
        myButton.gameObject.SetActive(false);
    }

    void Update(){

         // Each time the threshold is reached, it rises by 20 and the spawn interval shrinks once;
         // at 20 points, the next step waits for 40.
         if(fasterEnemies <= playerScore){
            fasterEnemies += 20;
            spawnEnemies.IncreaseSpawnRate();
        }
    
    }

    public void AddScore(){
        playerScore ++;
        scoreText.text = ("Score: " + playerScore);
        

       
    }
    public void PlayerDied(){

        gameOverText.enabled = true; 
        myButton.gameObject.SetActive(true);
        gameOver = true;

    }

    public void RestartLevel(){
        Scene currentScene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(currentScene.buildIndex);
    }

}
