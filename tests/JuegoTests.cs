using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Juego;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JuegoTests {
    static GameObject Tag(string tag) {
        return GameObject.FindGameObjectWithTag(tag);
    }

    static string Texto(string nombre) {
        // GetComponentInChildren checks the named object before its children, so this reads
        // Score's own Text and a settings button's label alike.
        return GameObject.Find(nombre).GetComponentInChildren<Text>().text;
    }

    static AudioSource Camara() {
        return Tag("MainCamera").GetComponent<AudioSource>();
    }

    /// <summary>
    /// A fresh device with these keys stored, then the arcade.
    /// </summary>
    static void Arcade(params (string clave, int valor)[] prefs) {
        // Stored values go in after Iniciar has cleared them and before the arcade loads, since
        // its scripts start on the frame that follows the button.
        Iniciar();
        foreach(var p in prefs) {
            PlayerPrefs.SetInt(p.clave, p.valor);
        }
        Orden("Arcade");
    }

    /// <summary>
    /// Frames until something tagged so can be touched.
    /// </summary>
    static void Esperar(string tag) {
        // Touchable means an enabled collider, the same test that touch applies; 5000 rounds of
        // one frame cap the wait at 100 seconds.
        for(int i = 0; i < 5000 && !Array.Exists(GameObject.FindGameObjectsWithTag(tag), g => g.GetComponent<Collider2D>().enabled); i++) {
            Orden("wait 0.02");
        }
    }

    /// <summary>
    /// Frames until a power-up of kind T is on screen; another kind blocks the rest, so the
    /// arcade is reloaded.
    /// </summary>
    static GameObject PowerUp<T>() where T : MonoBehaviour {
        for(int i = 0; i < 100000; i++) {
            GameObject p = Tag("PowerUp");
            if(p && p.GetComponent<T>()) {
                return p;
            }
            // A power-up of another kind restarts the arcade; with none on screen, this waits five
            // frames.
            Orden(p ? "Arcade" : "wait 0.1");
        }
        throw new Exception("no " + typeof(T).Name);
    }

    [Fact]
    public void MenuLoadsScenesAndMusicFollowsSetting() {
        Iniciar();
        Assert.True(Camara().isPlaying);
        Orden("Arcade");
        Assert.Equal(1, Motor.actual);
        Orden("Settings");
        Assert.Equal(2, Motor.actual);
        // The value is stored while in Settings and read by the menu's scripts when the menu
        // loads, after which its camera no longer plays.
        PlayerPrefs.SetInt("Music", 0);
        Orden("Menu");
        Assert.Equal(0, Motor.actual);
        Assert.False(Camara().isPlaying);
    }

    [Fact]
    public void SettingsShowFlipAndStore() {
        Iniciar();
        PlayerPrefs.SetInt("Fx", 0);
        Orden("Settings");
        Assert.Equal("Vibration: on", Texto("Vibration"));
        Assert.Equal("FX: off", Texto("FX"));
        Assert.Equal("Music: on", Texto("Music"));
        Orden("Vibracion");
        Orden("Fx");
        Orden("Music");
        Assert.Equal("Vibration: off", Texto("Vibration"));
        Assert.Equal("FX: on", Texto("FX"));
        Assert.Equal("Music: off", Texto("Music"));
        Assert.Equal((0, 1, 0), (PlayerPrefs.GetInt("Vibration"), PlayerPrefs.GetInt("Fx"), PlayerPrefs.GetInt("Music")));
    }

    [Fact]
    public void PaddleFollowsKeysAndTiltThenFalls() {
        Arcade();
        Transform paleta = Tag("Paleta").transform;
        Assert.Equal("Paleta Container", paleta.parent.gameObject.name);
        // A rate of 1 held for 25 frames carries the paddle past x = 1 while a gyroscope is
        // supported.
        Orden("tilt 1 0.5");
        Assert.True(paleta.position.x > 1);
        SystemInfo.supportsGyroscope = false;
        // The arcade is reloaded so that it reads the new setting; the old paddle was destroyed
        // with its scene, so it is fetched again.
        Orden("Arcade");
        paleta = Tag("Paleta").transform;
        Orden("tilt 1 0.5");
        Assert.Equal(0, paleta.position.x);
        Orden("hold left 0.5");
        Assert.True(paleta.position.x < -1);
        Assert.Equal(-2.725f, paleta.position.y);
        Orden("touch Morir");
        Orden("wait 1");
        Assert.Equal(8, paleta.gameObject.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(paleta.position.y < -5);
    }

    [Theory]
    [InlineData("Paleta", 0, true, 1)]
    [InlineData("Pared1", 1, false, 0)]
    [InlineData("Pared2", -1, false, 1)]
    [InlineData("PlataformaL", 1, true, 1)]
    [InlineData("PlataformaR", -1, true, 1)]
    public void BallBouncesOff(string tag, int haciaX, bool arriba, int fx) {
        Arcade(("Fx", fx));
        if(tag.StartsWith("Plataforma")) {
            PowerUp<PowerUpPlataforma>();
            Orden("touch PowerUp");
        }
        Transform pelota = Tag("Player").transform;
        Vector3 a = pelota.position;
        Orden("wait 0.02");
        Vector3 b = pelota.position;
        Orden("hit " + tag);
        Vector3 c = pelota.position;
        // The change of the step's displacement is the push, less gravity.
        Assert.Equal(haciaX, Math.Sign((c.x - b.x) - (b.x - a.x)));
        Assert.Equal(arriba, (c.y - b.y) - (b.y - a.y) > 0);
        Assert.Equal(fx == 1 ? "tennis" : null, Camara().ultimoClip?.name);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void CoinsScoreAndPassTheHighscore(int fx) {
        // With 1 stored, the first coin ties the highscore and the second raises it to 2, which is
        // then stored.
        Arcade(("Highscore", 1), ("Fx", fx));
        Esperar("Coin");
        Orden("touch Coin");
        Assert.Equal("1", Texto("Score"));
        Assert.Equal("Highscore: 1", Texto("Highscore"));
        Assert.Equal(fx == 1 ? "coin" : null, Camara().ultimoClip?.name);
        Esperar("Coin");
        Orden("touch Coin");
        Assert.Equal("2", Texto("Score"));
        Assert.Equal("Highscore: 2", Texto("Highscore"));
        Assert.Equal(2, PlayerPrefs.GetInt("Highscore"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void DeathEndsTheGame(int ajustes) {
        Arcade(("Vibration", ajustes), ("Music", ajustes));
        for(int i = 0; i < 20000 && !(Tag("Coin") && Tag("PowerUp")); i++) {
            Orden("wait 0.02");
        }
        Orden("touch Morir");
        Assert.True(Tag("Player").GetComponent<TrueBallController>().morir);
        Assert.True(GameObject.Find("Game Over"));
        Assert.True(Tag("MainCamera").GetComponent<Animator>().flags["Shake"]);
        Assert.Equal(ajustes, Handheld.vibraciones);
        Assert.Equal(ajustes == 1 ? "lost" : null, Camara().ultimoClip?.name);
        Assert.False(Tag("Coin").GetComponent<SpriteRenderer>().enabled);
        Assert.False(Tag("PowerUp").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void RetryStartsAgainKeepingTheHighscore() {
        Arcade();
        Esperar("Coin");
        Orden("touch Coin");
        Orden("touch Morir");
        // Loading a scene keeps PlayerPrefs, since only Iniciar clears them, so the highscore of 1
        // survives while the score starts again.
        Orden("retry");
        Assert.Equal(1, Motor.actual);
        Assert.False(GameObject.Find("Game Over"));
        Assert.Equal("0", Texto("Score"));
        Assert.Equal("Highscore: 1", Texto("Highscore"));
    }

    [Fact]
    public void PickedCoinGoesWhenItsParticlesEnd() {
        Arcade();
        Esperar("Coin");
        GameObject moneda = Tag("Coin");
        GameObject contenedor = moneda.transform.parent.gameObject;
        Orden("touch Coin");
        Assert.True(moneda.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.False(moneda.GetComponent<SpriteRenderer>().enabled);
        Assert.True(contenedor);
        // Particles play for one second of game time, about 50 frames at time scale 1; 1.1 seconds
        // runs 55 more, and by then the coin's container is destroyed.
        Orden("wait 1.1");
        Assert.False(contenedor);
    }

    [Fact]
    public void SpawnerKeepsItsLimits() {
        Arcade();
        int monedas = 0;
        int powerUps = 0;
        // Over 3000 frames, 60 seconds, at most 3 coins and 1 power-up are present at once.
        for(int i = 0; i < 3000; i++) {
            Orden("wait 0.02");
            monedas = Math.Max(monedas, GameObject.FindGameObjectsWithTag("Coin").Length);
            powerUps = Math.Max(powerUps, GameObject.FindGameObjectsWithTag("PowerUp").Length);
        }
        Assert.Equal((3, 1), (monedas, powerUps));
        Orden("Arcade");
        Orden("touch Morir");
        Orden("wait 20");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Coin"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("PowerUp"));
    }

    [Fact]
    public void BackgroundChangesAndFollowsThePaddle() {
        Arcade();
        for(int i = 0; i < 40; i++) {
            // Each round stores a previous background; the loaded one must differ from it and be
            // stored in its place.
            PlayerPrefs.SetInt("FondoAnterior", i % 4);
            Orden("Arcade");
            string fondo = GameObject.Find("Fondo").GetComponent<SpriteRenderer>().sprite.name;
            Assert.NotEqual("fondo" + i % 4, fondo);
            Assert.Equal("fondo" + PlayerPrefs.GetInt("FondoAnterior"), fondo);
        }
        Orden("hold right 0.5");
        Assert.Equal(Tag("Paleta").transform.position.x / 2.3f, GameObject.Find("Fondo").transform.position.x, 4);
    }

    [Fact]
    public void PaddlePowerUpGrowsItForAWhile() {
        Arcade();
        GameObject contenedor = PowerUp<PowerUpPaleta>().transform.parent.gameObject;
        Transform paleta = Tag("Paleta").transform;
        Orden("touch PowerUp");
        Assert.Equal(6.935884f * 1.5f, paleta.localScale.x, 4);
        Orden("wait 7.4");
        Assert.Equal(6.935884f * 1.5f, paleta.localScale.x, 4);
        Orden("wait 0.2");
        Assert.Equal(6.935884f, paleta.localScale.x, 4);
        Assert.False(contenedor);
        // With the paddle forced to scale 10, no paddle power-up appears in 300 seconds; each
        // other power-up is destroyed through its container so it blocks nothing.
        paleta.localScale = new Vector3(10, 10);
        for(int i = 0; i < 150; i++) {
            Orden("wait 2");
            GameObject p = Tag("PowerUp");
            if(p) {
                Assert.Null(p.GetComponent<PowerUpPaleta>());
                UnityEngine.Object.Destroy(p.transform.parent.gameObject);
            }
        }
    }

    [Fact]
    public void SlowMotionPowerUpLastsFiveScaledSeconds() {
        Arcade();
        PowerUp<PowerUpPelota>();
        Orden("touch PowerUp");
        Assert.Equal((0.6f, 0.75f), (Time.timeScale, Camara().pitch));
        // At time scale 0.6 each frame is 0.012 game seconds: 8.2 s is 410 frames, about 4.9 game
        // seconds, still slow; 0.3 s more carries it past 5.
        Orden("wait 8.2");
        Assert.Equal(0.6f, Time.timeScale);
        Orden("wait 0.3");
        Assert.Equal((1f, 1f), (Time.timeScale, Camara().pitch));
    }

    [Fact]
    public void PlatformPowerUpDropsAPlatformForAWhile() {
        Arcade();
        GameObject contenedor = PowerUp<PowerUpPlataforma>().transform.parent.gameObject;
        Orden("touch PowerUp");
        GameObject plataforma = Tag("Plataformas");
        Assert.Equal(new Vector3(0, 0, 0), plataforma.transform.position);
        Orden("wait 4.9");
        Assert.True(plataforma);
        Orden("wait 0.2");
        Assert.False(plataforma);
        Assert.False(contenedor);
    }
}
