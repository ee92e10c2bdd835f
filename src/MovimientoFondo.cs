using UnityEngine;

public class MovimientoFondo : MonoBehaviour {
    GameObject paleta;
    public Sprite[] fondos;

    // Start is called before the first frame update
    void Start() {
        paleta = GameObject.FindGameObjectWithTag("Paleta");
        int i = PlayerPrefs.GetInt("FondoAnterior");
        // Picks one of 4 backgrounds, never the one used last time; fondos needs at least 4
        // entries.
        int j = Random.Range(0, 4);
        while(j == i) {
            j = Random.Range(0, 4);
        }
        gameObject.GetComponent<SpriteRenderer>().sprite = fondos[j];
        PlayerPrefs.SetInt("FondoAnterior", j);
    }

    // Update is called once per frame
    void Update() {
        if(GameObject.FindGameObjectWithTag("Paleta")){
            // Parallax: the background shifts x at 1/2.3 of the paddle's x, e.g. paddle at 2.3
            // gives 1.
            gameObject.transform.position = new Vector3(paleta.transform.position.x / 2.3f, 0, 0); 
        }
    }
}
