using UnityEngine;

/// <summary>
/// Despite its name, this drives the paddle; the ball is looked up by the "Player" tag and only
/// read for its morir flag.
/// </summary>
public class BallController : MonoBehaviour {
    //Variables para el movimiento
    private bool enabledGyro;
    private Gyroscope Gyro;
    //Variables para la paleta
    private GameObject paletaContainer;
    private GameObject ball;

    private void Start() {
        ball = GameObject.FindGameObjectWithTag("Player");
        //Metemos la paleta en un container para que se mueva como un pivote
        paletaContainer = new GameObject("Paleta Container");
        paletaContainer.transform.position = transform.position;
        // The paddle is reparented under a new container placed at its own position, so its world
        // position does not jump.
        transform.SetParent(paletaContainer.transform);
        //Intentamos activar el giroscopo y lo metemos en una variable
        enabledGyro = enableGyro();
    }

    private bool enableGyro() {
        if(SystemInfo.supportsGyroscope) {
            Gyro = Input.gyro;
            Gyro.enabled = true;
            return true;
        }
        return false;
    }

    private void FixedUpdate() {
        //Movimiento manjedo con Flechas y Gyroscope
        if((Input.GetKey("left"))&&!ball.GetComponent<TrueBallController>().morir) {
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(-50f, 0f));
        }else if((Input.GetKey("right"))&&!ball.GetComponent<TrueBallController>().morir) {
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(50f, 0f));
        }
        if(enabledGyro&&!ball.GetComponent<TrueBallController>().morir) {
            // Tilt adds its force on top of any arrow-key force in the same step; with no
            // gyroscope this is skipped.
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(Gyro.rotationRate.y * 125, 0f));
        }
        //Que caiga la paleta al morir
        if(ball.GetComponent<TrueBallController>().morir) {
            // Once morir is set, gravity is raised and the height lock below stops, so the paddle
            // drops off screen.
            gameObject.GetComponent<Rigidbody2D>().gravityScale = 8;
        }else {
            // Pins the paddle to y = -2.725 every physics step so forces only move it sideways.
            gameObject.transform.position = new Vector3(transform.position.x, -2.725f, 0);
        }
    }
}
