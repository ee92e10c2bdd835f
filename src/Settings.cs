/*
 * Shows and toggles the vibration, FX and music preferences. Start reads each PlayerPrefs key,
 * defaulting to 1 (on), and labels the buttons it finds by name. Each public toggle flips its
 * flag, stores 1 or 0 and relabels its button. TrueBallController and Botones read these same keys
 * when their scenes start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour{
    public bool vibracion;
    public bool fx;
    public bool music;

    GameObject vg;
    GameObject fg;
    GameObject mg;

    private void Start() {
        int vibra = PlayerPrefs.GetInt("Vibration", 1);
        // This local shadows the fx field, which is why the field is written as this.fx below.
        int fx = PlayerPrefs.GetInt("Fx", 1);
        int musica = PlayerPrefs.GetInt("Music", 1);

        // GameObject.Find matches by name, and each button's label is the first Text component on
        // it or its children.
        vg = GameObject.Find("Vibration");
        fg = GameObject.Find("FX");
        mg = GameObject.Find("Music");

        // Only a stored 1 means on; any other value reads as off.
        if(vibra == 1) {
            vibracion = true;
        }else {
            vibracion = false;
        }

        if(fx == 1) {
            this.fx = true;
        }else {
            this.fx = false;
        }

        if(musica == 1) {
            music = true;
        }else {
            music = false;
        }

        if(vibracion) {
            vg.GetComponentInChildren<Text>().text = "Vibration: on";
        }else {
            vg.GetComponentInChildren<Text>().text = "Vibration: off";
        }

        if(music) {
            mg.GetComponentInChildren<Text>().text = "Music: on";
        }else {
            mg.GetComponentInChildren<Text>().text = "Music: off";
        }

        if(this.fx) {
            fg.GetComponentInChildren<Text>().text = "FX: on";
        }else {
            fg.GetComponentInChildren<Text>().text = "FX: off";
        }
    }

    public void Vibracion() {
        // Flips the in-memory flag first, then saves and relabels from the new value.
        vibracion = !vibracion;
        if(vibracion) {
            PlayerPrefs.SetInt("Vibration", 1);
            vg.GetComponentInChildren<Text>().text = "Vibration: on";
        }else {
            PlayerPrefs.SetInt("Vibration", 0);
            vg.GetComponentInChildren<Text>().text = "Vibration: off";
        }
    }

    public void Fx() {
        fx = !fx;
        if(fx) {
            PlayerPrefs.SetInt("Fx", 1);
            fg.GetComponentInChildren<Text>().text = "FX: on";
        }else {
            PlayerPrefs.SetInt("Fx", 0);
            fg.GetComponentInChildren<Text>().text = "FX: off";
        }
    }

    public void Music() {
        music = !music;
        if(music) {
            PlayerPrefs.SetInt("Music", 1);
            mg.GetComponentInChildren<Text>().text = "Music: on";
        }else {
            PlayerPrefs.SetInt("Music", 0);
            mg.GetComponentInChildren<Text>().text = "Music: off";
        }
    }
}
