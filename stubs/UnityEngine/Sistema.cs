// A plain stand-in for Unity's engine, not the engine itself: values, settings, input, time and
// scenes, plus Motor, the handle through which the host runs the frames and reports contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>
    /// Rotations are not drawn, so none is kept.
    /// </summary>
    public struct Quaternion {
        public Quaternion(float x, float y, float z, float w) {
        }
    }

    /// <summary>
    /// Ints by key, kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs {
        internal static readonly Dictionary<string, int> valores = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) {
            return valores.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) {
            valores[key] = value;
        }
    }

    public class Gyroscope {
        public bool enabled;
        public Vector3 rotationRate;
    }

    public static class Input {
        public static readonly Gyroscope gyro = new Gyroscope();
        public static readonly HashSet<string> teclas = new HashSet<string>();

        public static bool GetKey(string name) {
            return teclas.Contains(name);
        }
    }

    public static class SystemInfo {
        public static bool supportsGyroscope;
    }

    public static class Random {
        private static readonly System.Random azar = new System.Random();

        /// <summary>
        /// Both ends included.
        /// </summary>
        public static float Range(float min, float max) {
            return min + (max - min) * (azar.Next(16777217) / 16777216f);
        }

        /// <summary>
        /// Never returns max.
        /// </summary>
        public static int Range(int min, int max) {
            return azar.Next(min, max);
        }
    }

    public static class Time {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public enum ScreenOrientation {
        Portrait
    }

    public static class Screen {
        public static ScreenOrientation orientation;
    }

    public static class Handheld {
        public static int vibraciones;

        public static void Vibrate() {
            vibraciones++;
        }
    }

    /// <summary>
    /// The host's handle on the engine: the scenes it registers, the frames and the contacts.
    /// </summary>
    public static class Motor {
        public const float paso = 0.02f;
        public static readonly List<GameObject> escena = new List<GameObject>();
        public static readonly Dictionary<int, Action> escenas = new Dictionary<int, Action>();
        public static int actual;
        internal static double reloj;
        internal static readonly List<(double cuando, MonoBehaviour script, string metodo)> invocaciones = new List<(double, MonoBehaviour, string)>();
        private static int pendiente = -1;
        private static bool enFrame;

        /// <summary>
        /// A fresh device: nothing stored, nothing held, normal time.
        /// </summary>
        public static void Reiniciar() {
            PlayerPrefs.valores.Clear();
            Input.teclas.Clear();
            Time.timeScale = 1;
            Handheld.vibraciones = 0;
        }

        /// <summary>
        /// Takes an object and its children out of the scene, as a prefab for Instantiate.
        /// </summary>
        public static void Prefab(GameObject g) {
            g.Quitar(false);
        }

        internal static void Cargar(int indice) {
            pendiente = indice;
            if(!enFrame) {
                CargarPendiente();
            }
        }

        private static void CargarPendiente() {
            if(pendiente >= 0) {
                foreach(GameObject g in escena.ToArray()) {
                    Object.Destroy(g);
                }
                invocaciones.Clear();
                actual = pendiente;
                pendiente = -1;
                escenas[actual]();
            }
        }

        /// <summary>
        /// One fixed frame: Start where due, FixedUpdate, physics, Update, due Invokes, then a
        /// pending scene load.
        /// </summary>
        public static void Frame() {
            enFrame = true;
            Time.deltaTime = paso * Time.timeScale;
            List<MonoBehaviour> scripts = escena.SelectMany(g => g.componentes).OfType<MonoBehaviour>().ToList();
            scripts.ForEach(Iniciar);
            scripts.ForEach(m => Llamar(m, "FixedUpdate"));
            escena.SelectMany(g => g.componentes).OfType<Rigidbody2D>().ToList().ForEach(r => r.Paso(Time.deltaTime));
            scripts.ForEach(m => Llamar(m, "Update"));
            reloj += Time.deltaTime;
            foreach(var i in invocaciones.FindAll(i => i.cuando <= reloj)) {
                invocaciones.Remove(i);
                Llamar(i.script, i.metodo);
            }
            enFrame = false;
            CargarPendiente();
        }

        /// <summary>
        /// Sends a message to the object's scripts, as a contact does: each method found by name,
        /// after Start, which comes before any physics.
        /// </summary>
        public static void Enviar(GameObject g, string metodo, object arg) {
            foreach(MonoBehaviour m in g.componentes.OfType<MonoBehaviour>().ToList()) {
                Iniciar(m);
                Llamar(m, metodo, arg);
            }
        }

        private static void Iniciar(MonoBehaviour m) {
            if(!m.iniciado && Vivo(m)) {
                m.iniciado = true;
                Llamar(m, "Start");
            }
        }

        private static bool Vivo(MonoBehaviour m) {
            return m.enabled && m.gameObject && m.gameObject.activeInHierarchy;
        }

        private static void Llamar(MonoBehaviour m, string metodo, params object[] args) {
            MethodInfo f = m.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if(f != null && Vivo(m)) {
                f.Invoke(m, args);
            }
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>
        /// Asked for during a frame, the load happens when the frame ends.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) {
            Motor.Cargar(sceneBuildIndex);
        }
    }
}
