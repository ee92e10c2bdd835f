/*
 * Loads scenes by build index for the menu buttons and, on start, stops the camera's music when
 * the saved Music preference is off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Botones : MonoBehaviour{
    private bool musica;

    //nos llevamos a la escena que queramos
    private void Start(){
        // A missing key counts as on; any stored value other than 1 counts as off.
        if(PlayerPrefs.GetInt("Music", 1) == 1) {
            musica = true;
        }else {
            musica = false;
        }

        if(!musica) {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().Stop();
        }
    }

    public void Menu(){
        SceneManager.LoadScene(0);
    }
    
    public void Arcade(){
        SceneManager.LoadScene(1);
    }
    
    public void Settings(){
        SceneManager.LoadScene(2);
    }
}
