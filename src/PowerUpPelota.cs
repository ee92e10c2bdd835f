/*
 * On pickup, slows the game to 0.6 speed and drops the music pitch to 0.75, then restores both and
 * removes the pickup's parent.
 */
using UnityEngine;

public class PowerUpPelota : MonoBehaviour {
    private GameObject pelota;
    private GameObject camara;
    void Start() {
        pelota = GameObject.FindGameObjectWithTag("Player");
        camara = GameObject.FindGameObjectWithTag("MainCamera");
    }

    private void pelotaNormal() {
        Time.timeScale = 1f;
        camara.GetComponent<AudioSource>().pitch = 1f;
        Destroy(transform.parent.gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision) {
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        camara.GetComponent<AudioSource>().pitch = 0.75f;
        Time.timeScale = 0.6f;
        // Invoke runs on scaled time, so at timeScale 0.6 this fires after about 8.3 real seconds.
        Invoke("pelotaNormal", 5f);
    }
}
