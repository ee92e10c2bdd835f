using UnityEngine;

/// <summary>
/// The coin hides at once on contact but its parent lives until the particles finish.
/// </summary>
public class CoinController : MonoBehaviour {
    //Particulas que se sacan al llamarlo desde el perfab
    public GameObject particulas;
    private bool muerte;

    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        //Hasta que no acaben las particulas no borro el objeto
        if(muerte&&!particulas.GetComponent<ParticleSystem>().isPlaying) {
            // Destroys the parent, so this object must sit under a container holding the whole
            // coin.
            Destroy(transform.parent.gameObject);
        }
    }


    //Cuando sucede la collision se reproducen las particulas y se oculta el objeto.
    //Un if en Update mirando si las particulas se han acabado ya hace destroy.
    void OnTriggerEnter2D(Collider2D collision){
        particulas.GetComponent<ParticleSystem>().Play();
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        // Set last, so the next Update can see the particles already playing.
        muerte = true;
    }
}
