/*
 * On pickup, spawns the plataforma prefab at the origin and hides this pickup. Five seconds later
 * it destroys the Plataformas-tagged object and the pickup's parent.
 */
using UnityEngine;

public class PowerUpPlataforma : MonoBehaviour {
    public GameObject plataforma;

    // Start is called before the first frame update
    void Start() {
        
    }

    private void DestruirObjeto() {
        Destroy(GameObject.FindGameObjectWithTag("Plataformas"));
        Destroy(transform.parent.gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision) {
        Instantiate(plataforma, new Vector3(0f, 0f, 0f), new Quaternion(0f, 0f, 0f, 0f));
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        // Disabling the collider stops a second trigger from spawning another platform.
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        Invoke("DestruirObjeto", 5f);
    }
}
