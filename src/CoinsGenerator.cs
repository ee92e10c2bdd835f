/*
 * Spawns coins or a single power-up at random spots while the ball's morir flag is false. Update
 * rolls a number every frame but acts on it only when the timer passes two seconds. The roll picks
 * coins or one power-up type, and each Instanciar method rechecks its own limit before
 * instantiating.
 */
using UnityEngine;

public class CoinsGenerator : MonoBehaviour {
    public GameObject coin;
    public GameObject powerUpPlataforma;
    public GameObject powerUpPaleta;
    public GameObject powerUpPelota;
    private float timer;
    private GameObject ball;
    void Start(){
        ball = GameObject.FindGameObjectWithTag("Player");
    }

    private void InstanciarCoins(){
        ball = GameObject.FindGameObjectWithTag("Player");
        // Allows three coins at most, because spawning goes ahead only while two or fewer exist.
        if(GameObject.FindGameObjectsWithTag("Coin").Length <= 2 && !ball.GetComponent<TrueBallController>().morir) {
            // The spawn area is x in [-2.68, 2.34] and y in [-2.2, 0.4], shared by all four
            // spawners.
            float x = Random.Range(-2.68f, 2.34f);
            float y = Random.Range(-2.2f, 0.4f);
            Instantiate(coin, new Vector3(x, y), new Quaternion(0f, 0f, 0f, 0f));
        }
    }

    private void InstanciarPowerUpPlataforma() {
        if(!ball.GetComponent<TrueBallController>().morir && !GameObject.FindGameObjectWithTag("Plataformas")){
            float x = Random.Range(-2.68f, 2.34f);
            float y = Random.Range(-2.2f, 0.4f);
            Instantiate(powerUpPlataforma, new Vector3(x, y), new Quaternion(0f, 0f, 0f, 0f));
        }
    }

    private void InstanciarPowerUpPaleta() {
        if(!ball.GetComponent<TrueBallController>().morir) {
            // Spawns only while the paddle's scale equals this exact vector with z 0. Once
            // PowerUpPaleta multiplies that scale by 1.5 the check fails, so enlargements don't
            // stack.
            if(GameObject.FindGameObjectWithTag("Paleta").transform.localScale.Equals(new Vector3(6.935884f, 7.747148f))) {
                float x = Random.Range(-2.68f, 2.34f);
                float y = Random.Range(-2.2f, 0.4f);
                Instantiate(powerUpPaleta, new Vector3(x, y), new Quaternion(0f, 0f, 0f, 0f));
            }
        }
    }

    private void InstanciarPowerUpPelota() {
        // The timeScale test skips spawning while a PowerUpPelota slow-down is active.
        if(!ball.GetComponent<TrueBallController>().morir && Time.timeScale == 1) {
            float x = Random.Range(-2.68f, 2.34f);
            float y = Random.Range(-2.2f, 0.4f);
            Instantiate(powerUpPelota , new Vector3(x, y), new Quaternion(0f, 0f, 0f, 0f));
        }
    }

    // Update is called once per frame
    void Update() {
        ball = GameObject.FindGameObjectWithTag("Player");
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
        GameObject[] power = GameObject.FindGameObjectsWithTag("PowerUp");
        // Integer Range excludes its upper bound, so the roll is 0 to 10. Values 0–7 (8 of 11) go
        // to coins, and 8, 9 and 10 go to one power-up each.
        int randomNumber = Random.Range(0, 11);

        timer += Time.deltaTime;
        if(timer > 2) {
            if(coins.Length <= 2 && !ball.GetComponent<TrueBallController>().morir && randomNumber >= 0 && randomNumber <= 7) {
                InstanciarCoins();
            }
            // Power-ups spawn only when no PowerUp-tagged object exists.
            if(randomNumber == 8 && !ball.GetComponent<TrueBallController>().morir && power.Length < 1) {
                InstanciarPowerUpPlataforma();
            }
            if(randomNumber == 9 && !ball.GetComponent<TrueBallController>().morir && power.Length < 1) {
                InstanciarPowerUpPaleta();
            }
            if(randomNumber == 10 && !ball.GetComponent<TrueBallController>().morir && power.Length < 1) {
                InstanciarPowerUpPelota();
            }
            // The timer resets on every tick, whether or not anything spawned, so a failed check
            // waits another two seconds.
            timer = 0;
        }
    }
}
