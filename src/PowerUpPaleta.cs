/*
 * When anything touches this pickup, the Paleta-tagged paddle grows by 1.5. After 7.5 seconds it
 * shrinks back and the pickup's parent is destroyed.
 */
using UnityEngine;

public class PowerUpPaleta : MonoBehaviour {
    GameObject paleta;
    // Start is called before the first frame update
    void Start() {
        paleta = GameObject.FindGameObjectWithTag("Paleta");
    }

    private void encogerPaleta() {
        // Dividing undoes the earlier multiply, so scale 2 becomes 3 and then 2 again; z is set to
        // 0 in both steps.
        paleta.transform.localScale = new Vector3(paleta.transform.localScale.x/1.5f, paleta.transform.localScale.y/1.5f);
        Destroy(transform.parent.gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision) {
        paleta.transform.localScale = new Vector3(paleta.transform.localScale.x * 1.5f, paleta.transform.localScale.y * 1.5f);
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        Invoke("encogerPaleta", 7.5f);
    }
}
