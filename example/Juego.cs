// The start: plays the engine's part on the stand-in of stubs/UnityEngine. It builds the three
// scenes' objects in code, runs the frames and takes the player's commands, one a line.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Juego {
    const string ayuda = "commands: a button (Arcade, Settings, Menu, retry, Vibracion, Fx, Music), hold left|right S, tilt R S, wait S, hit TAG, touch TAG";

    public static void Main() {
        // Pantalla formats its numbers with the current culture, so this keeps a decimal point in
        // the screen output whatever the machine's settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Iniciar();
        Console.Write(Pantalla());
        string linea;
        while((linea = Console.ReadLine()) != null) {
            Console.WriteLine("> " + linea);
            Orden(linea);
            Console.Write(Pantalla());
        }
    }

    /// <summary>
    /// A fresh device with a gyroscope at rest; the scenes under Botones' indices; the menu shown.
    /// </summary>
    public static void Iniciar() {
        Motor.Reiniciar();
        SystemInfo.supportsGyroscope = true;
        Input.gyro.rotationRate = new Vector3(0, 0);
        // Comunes returns the camera, so it is wrapped in a lambda to fit the Action that the
        // scene table holds; scene 0, the menu, has only the common objects.
        Motor.escenas[0] = () => Comunes();
        Motor.escenas[1] = Arcade;
        Motor.escenas[2] = Ajustes;
        // Called outside a frame, the load happens at once, and the next frame runs the menu
        // scripts' Start.
        SceneManager.LoadScene(0);
        Motor.Frame();
    }

    public static void Orden(string linea) {
        string[] p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float s = 0;
        float r = 0;
        // segundos is true only when there are at least two words and the last one parses as a
        // number, which lands in s; "wait x" fails here and falls through to the help line.
        bool segundos = p.Length > 1 && float.TryParse(p[p.Length - 1], CultureInfo.InvariantCulture, out s);
        if(p.Length == 3 && p[0] == "hold" && (p[1] == "left" || p[1] == "right") && segundos) {
            Input.teclas.Add(p[1]);
            Frames(s);
            Input.teclas.Clear();
        }else if(p.Length == 3 && p[0] == "tilt" && segundos && float.TryParse(p[1], CultureInfo.InvariantCulture, out r)) {
            Input.gyro.rotationRate = new Vector3(0, r);
            Frames(s);
            Input.gyro.rotationRate = new Vector3(0, 0);
        }else if(p.Length == 2 && p[0] == "wait" && segundos) {
            Frames(s);
        }else if(p.Length == 2 && (p[0] == "hit" || p[0] == "touch")) {
            Contacto(p[0] == "touch", p[1]);
        }else if(p.Length != 1 || !Boton(p[0])) {
            Console.WriteLine(ayuda);
        }
    }

    static void Frames(float segundos) {
        // Seconds are counted in frames, not game time: "wait 0.5" runs Math.Round(0.5 / 0.02) =
        // 25 frames, and under a time scale of 0.6 those frames advance the game only 0.3 seconds.
        for(int i = 0; i < Math.Round(segundos / Motor.paso); i++) {
            Motor.Frame();
        }
    }

    /// <summary>
    /// A button: the public method of that name of a script in the scene, then a frame.
    /// </summary>
    static bool Boton(string nombre) {
        // Objects are tried in scene order and only their first script counts; DeclaredOnly and
        // Type.EmptyTypes limit the match to a public parameterless method that the script's own
        // class declares.
        foreach(GameObject g in Motor.escena.FindAll(g => g.activeInHierarchy)) {
            MonoBehaviour m = g.GetComponent<MonoBehaviour>();
            MethodInfo f = m?.GetType().GetMethod(nombre, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if(f != null) {
                f.Invoke(m, null);
                // Called from here, outside any frame, a scene load happens inside the button's
                // own method; this frame then runs the new scene's Start, so the screen shows its
                // first state.
                Motor.Frame();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The ball hits the first object tagged so, or enters the trigger of the first one whose
    /// collider is enabled; both are told, then a frame runs.
    /// </summary>
    static void Contacto(bool trigger, string tag) {
        GameObject pelota = GameObject.FindGameObjectWithTag("Player");
        // For touch, only an object whose collider exists and is enabled qualifies; hit takes the
        // first active object with the tag.
        GameObject otro = Array.Find(GameObject.FindGameObjectsWithTag(tag), g => !trigger || g.GetComponent<Collider2D>()?.enabled == true);
        if(!pelota || !otro) {
            Console.WriteLine("no ball, or nothing tagged " + tag);
            return;
        }
        Collider2D a = pelota.GetComponent<Collider2D>();
        Collider2D b = otro.GetComponent<Collider2D>();
        string metodo = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
        // The ball is told first, then the other object, and each receives the other's collider:
        // bare for a trigger, wrapped in a Collision2D for a hit; Enviar first runs Start on any
        // script that has not started yet.
        Motor.Enviar(pelota, metodo, trigger ? b : new Collision2D { collider = b });
        Motor.Enviar(otro, metodo, trigger ? a : new Collision2D { collider = a });
        Motor.Frame();
    }

    static GameObject Nuevo(string nombre, string tag = "Untagged", float x = 0, float y = 0, GameObject padre = null) {
        GameObject g = new GameObject(nombre) { tag = tag };
        g.transform.position = new Vector3(x, y);
        g.transform.SetParent(padre?.transform);
        return g;
    }

    /// <summary>
    /// The camera with its music, and the buttons' script.
    /// </summary>
    static GameObject Comunes() {
        GameObject camara = Nuevo("Main Camera", "MainCamera");
        camara.AddComponent<AudioSource>().playOnAwake = true;
        Nuevo("Botones").AddComponent<Botones>();
        return camara;
    }

    static void Ajustes() {
        Comunes();
        float y = 1;
        foreach(string boton in new[] { "Vibration", "FX", "Music" }) {
            // Named arguments are evaluated in written order, so a label and its button share one
            // y before the decrement: Vibration at 1, FX at 0, Music at -1, with each label a
            // child of its button.
            Nuevo("Text", y: y, padre: Nuevo(boton, y: y--)).AddComponent<Text>();
        }
        Nuevo("Settings").AddComponent<Settings>();
    }

    static void Arcade() {
        Comunes().AddComponent<Animator>();
        GameObject pelota = Nuevo("Pelota", "Player", 0, 2);
        pelota.AddComponent<Rigidbody2D>();
        pelota.AddComponent<BoxCollider2D>();
        TrueBallController t = pelota.AddComponent<TrueBallController>();
        t.canvas = Nuevo("Game Over");
        // The game-over object starts inactive, so it is off screen and out of GameObject.Find
        // until shown.
        t.canvas.SetActive(false);
        t.scoreText = Nuevo("Score", y: 4.5f).AddComponent<Text>();
        t.highscoreText = Nuevo("Highscore", y: 4).AddComponent<Text>();
        t.tennis = new AudioClip { name = "tennis" };
        t.lost = new AudioClip { name = "lost" };
        t.coinSound = new AudioClip { name = "coin" };
        GameObject paleta = Nuevo("Paleta", "Paleta", 0, -2.725f);
        paleta.AddComponent<Rigidbody2D>().gravityScale = 0;
        paleta.AddComponent<BoxCollider2D>();
        paleta.AddComponent<BallController>();
        paleta.transform.localScale = new Vector3(6.935884f, 7.747148f, 0);
        GameObject fondo = Nuevo("Fondo");
        fondo.AddComponent<SpriteRenderer>();
        fondo.AddComponent<MovimientoFondo>().fondos = Array.ConvertAll(new[] { 0, 1, 2, 3 }, i => new Sprite { name = "fondo" + i });
        Nuevo("Pared1", "Pared1", -3, 0).AddComponent<BoxCollider2D>();
        Nuevo("Pared2", "Pared2", 3, 0).AddComponent<BoxCollider2D>();
        Nuevo("Morir", "Morir", 0, -5).AddComponent<BoxCollider2D>();
        CoinsGenerator generador = Nuevo("CoinsGenerator").AddComponent<CoinsGenerator>();
        generador.coin = Recogible<CoinController>("Coin", "Coin");
        // generador.coin is the container, so the search goes down to the coin under it; the
        // particle object is parented to the coin and is copied with it.
        CoinController moneda = generador.coin.GetComponentInChildren<CoinController>();
        moneda.particulas = Nuevo("Particulas", padre: moneda.gameObject);
        moneda.particulas.AddComponent<ParticleSystem>();
        generador.powerUpPaleta = Recogible<PowerUpPaleta>("PowerUpPaleta", "PowerUp");
        generador.powerUpPelota = Recogible<PowerUpPelota>("PowerUpPelota", "PowerUp");
        generador.powerUpPlataforma = Recogible<PowerUpPlataforma>("PowerUpPlataforma", "PowerUp");
        GameObject plataforma = Nuevo("Plataforma", "Plataformas");
        Nuevo("PlataformaL", "PlataformaL", -0.5f, 0, plataforma).AddComponent<BoxCollider2D>();
        Nuevo("PlataformaR", "PlataformaR", 0.5f, 0, plataforma).AddComponent<BoxCollider2D>();
        // The platform becomes a prefab of its own below, outside this pickup's hierarchy, so
        // Instantiate does not remap this field, and every copy keeps pointing at the platform
        // prefab.
        generador.powerUpPlataforma.GetComponentInChildren<PowerUpPlataforma>().plataforma = plataforma;
        foreach(GameObject prefab in new[] { generador.coin, generador.powerUpPaleta, generador.powerUpPelota, generador.powerUpPlataforma, plataforma }) {
            // These objects are taken out of the scene only after all their links are set; they
            // then no longer show, run or match a search, yet stay undestroyed for Instantiate to
            // copy.
            Motor.Prefab(prefab);
        }
    }

    /// <summary>
    /// A pickup's prefab: a container holding the tagged object with its sprite, collider and script.
    /// </summary>
    static GameObject Recogible<T>(string nombre, string tag) where T : MonoBehaviour, new() {
        GameObject contenedor = Nuevo(nombre + " Container");
        GameObject g = Nuevo(nombre, tag, padre: contenedor);
        g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = nombre };
        g.AddComponent<BoxCollider2D>();
        g.AddComponent<T>();
        return contenedor;
    }

    /// <summary>
    /// What a player sees and hears: the scene, then a line for each active object.
    /// </summary>
    static string Pantalla() {
        StringBuilder s = new StringBuilder($"scene {Motor.actual}, time scale {Time.timeScale:0.##}, vibrations {Handheld.vibraciones}\n");
        // Only active objects in the scene list appear, in creation order, so prefabs and inactive
        // objects are left out.
        foreach(GameObject g in Motor.escena.FindAll(g => g.activeInHierarchy)) {
            Vector3 p = g.transform.position;
            Text t = g.GetComponent<Text>();
            SpriteRenderer r = g.GetComponent<SpriteRenderer>();
            AudioSource a = g.GetComponent<AudioSource>();
            s.Append($"  {g.name} ({p.x:0.##}, {p.y:0.##})");
            s.Append(g.transform.localScale.x != 1 ? $" scale {g.transform.localScale.x:0.##}" : "");
            s.Append(t ? $" \"{t.text}\"" : "");
            s.Append(r ? (r.enabled ? " sprite " + r.sprite?.name : " hidden") : "");
            s.Append(a ? $" music {(a.isPlaying ? "on" : "off")}, pitch {a.pitch:0.##}" + (a.ultimoClip ? ", played " + a.ultimoClip.name : "") : "");
            // Objects without an Animator fall back to an empty dictionary and add nothing.
            foreach(var flag in g.GetComponent<Animator>()?.flags ?? new()) {
                s.Append($" {flag.Key} {flag.Value}");
            }
            // AppendLine ends every object's line, adding the particles mark only while its
            // ParticleSystem is playing.
            s.AppendLine(g.GetComponent<ParticleSystem>()?.isPlaying == true ? " particles" : "");
        }
        return s.ToString();
    }
}
