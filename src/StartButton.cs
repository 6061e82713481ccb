/*
 * Loads the scene at build index 0 when startButton is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartButton : MonoBehaviour {
    public Button startButton;

    void Start() {
        startButton.onClick.AddListener(() => SceneManager.LoadScene(0));
    }
   
    void Update() {
        
    }
}
