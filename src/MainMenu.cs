/*
 * Menu button handlers that each load a scene by its name.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	public void PlayGame(){
		SceneManager.LoadScene("Niveau 1");
	}
	public void HowToplay(){
		SceneManager.LoadScene("Tuto");
	}

}
