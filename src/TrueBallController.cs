/*
 * Runs the ball: bounce forces by collider tag, hit and coin sounds, score and highscore, and the
 * loss sequence. Setting morir true on touching the Morir trigger is the game-over signal that the
 * paddle and spawner scripts read each frame. Audio goes through the main camera's AudioSource and
 * follows the Fx, Music and Vibration preferences loaded once in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TrueBallController : MonoBehaviour{
    public bool morir;
    public GameObject canvas;
    public Text scoreText;
    public Text highscoreText;
    private GameObject camara;

    public AudioClip tennis;
    public AudioClip lost;
    public AudioClip coinSound;

    int score;
    int highscore;
    bool vibracion;
    bool musica;
    bool fx;

    void Start(){
        Screen.orientation = ScreenOrientation.Portrait;
        camara = GameObject.FindGameObjectWithTag("MainCamera");
        // Resetting time scale and pitch here undoes a PowerUpPelota slow-down that was still
        // active when the scene reloaded.
        Time.timeScale = 1;
        camara.GetComponent<AudioSource>().pitch = 1;
        highscore = PlayerPrefs.GetInt("Highscore", 0);
        // Writing the value back stores the default 0 when no highscore exists yet.
        PlayerPrefs.SetInt("Highscore", highscore);
        highscoreText.text = "Highscore: " + highscore;
        int vibraciona = PlayerPrefs.GetInt("Vibration", 1);
        int fxa = PlayerPrefs.GetInt("Fx", 1);
        int musica = PlayerPrefs.GetInt("Music", 1);
        if(vibraciona == 1) {
            vibracion = true;
        }else {
            vibracion = false;
        }

        if(fxa == 1) {
            fx = true;
        }else {
            fx = false;
        }

        if(musica == 1) {
            this.musica = true;
        }else {
            this.musica = false;
        }

        if(!this.musica) {
            camara.GetComponent<AudioSource>().Stop();
        }
    }

    void Update(){
        scoreText.text = "" + score;
        // The highscore is saved as soon as the score passes it, not only when the game ends.
        if(score > highscore) {
            highscore = score;
            PlayerPrefs.SetInt("Highscore", highscore);
            highscoreText.text = "Highscore: " + highscore;
        }
    }

    //Impulso al chocar: hacia arriba con la paleta, hacia dentro con las paredes
    //y en diagonal con las plataformas.
    void OnCollisionEnter2D(Collision2D collision) {
        if(collision.collider.tag == "Paleta") {
            // These forces are added on top of the physics bounce: the paddle gives 700 upward,
            // the walls 50 sideways, and the platforms 50 sideways plus 350 up.
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 700));
        }

        if(collision.collider.tag == "Pared1") {
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(50, 0));
        }

        if(collision.collider.tag == "Pared2") {
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(-50, 0));
        }

        if(collision.collider.tag == "PlataformaL") {
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(50, 350));
        }

        if(collision.collider.tag == "PlataformaR") {
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(-50, 350));
        }

        // The hit sound plays on every collision, tagged or not, whenever FX is on.
        if(fx) {
            camara.GetComponent<AudioSource>().PlayOneShot(tennis);
        }
    }

    public void retry() {
        // Reloading scene 1 builds fresh objects, so score and morir start over.
        SceneManager.LoadScene(1);
    }

    //Temblor y texto de fin de partida cuando la pelota se sale de la pantalla por abajo.
    //Ocultamos las coins y los power ups que habia en pantalla, y reproducimos las particulas de las coins.
    void OnTriggerEnter2D(Collider2D collision) {
        // Vibration and music each follow their preference. The lost clip plays only when music is
        // on, after the background track is stopped.
        if(collision.tag == "Morir") {
            camara.GetComponent<Animator>().SetBool("Shake", true);
            morir = true;
            canvas.SetActive(true);
            if(vibracion) {
                Handheld.Vibrate();
            }
            if(musica) {
                camara.GetComponent<AudioSource>().Stop();
                camara.GetComponent<AudioSource>().PlayOneShot(lost);
            }
            GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
            for(int i = 0; i < coins.Length; i++) {
                // Coins are hidden and their particles played but not destroyed here; spawning
                // already stops because morir is true.
                coins[i].GetComponentInChildren<ParticleSystem>().Play();
                coins[i].GetComponent<SpriteRenderer>().enabled = false;
            }
            GameObject[] powers = GameObject.FindGameObjectsWithTag("PowerUp");
            foreach(GameObject power in powers) {
                power.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
        //Cuando nos comemos una coin subimos el contador de monedas cogidas en una.
        if(collision.tag == "Coin") {
            // Each coin touched adds one point; CoinController hides and destroys the coin itself.
            score+=1;
            if(fx) {
                camara.GetComponent<AudioSource>().PlayOneShot(coinSound);
            }              
        }
    }
}
