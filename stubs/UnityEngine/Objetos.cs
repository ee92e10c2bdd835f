// A plain stand-in for Unity's engine, not the engine itself: objects, components and the scene
// they live in, with only the members that the game's scripts and the start call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destruido;

        public static implicit operator bool(Object o) {
            return o is not null && !o.destruido;
        }

        /// <summary>
        /// This stub destroys at once and handles only a GameObject, so a component passed here
        /// stays in place; Unity also removes components and delays destruction until after the
        /// current update loop.
        /// </summary>
        public static void Destroy(Object o) {
            if(o is GameObject g) {
                g.transform.SetParent(null);
                g.Quitar(true);
            }
        }

        /// <summary>
        /// Copies a prefab's hierarchy into the scene; fields that pointed inside it point at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            Dictionary<Object, Object> copias = new Dictionary<Object, Object>();
            GameObject copia = original.Copiar(null, copias);
            foreach(Object o in copias.Values) {
                if(o is Component c) {
                    c.Reenlazar(copias);
                }
            }
            copia.transform.position = position;
            return copia;
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public readonly Transform transform;
        private bool activo = true;
        internal readonly List<Component> componentes = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            Motor.escena.Add(this);
        }

        public bool activeInHierarchy {
            get { return activo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            activo = value;
        }

        /// <summary>
        /// No Awake is called here, unlike Unity, which runs Awake on a script added to an active
        /// object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            T c = new T { gameObject = this };
            componentes.Add(c);
            return c;
        }

        public T GetComponent<T>() {
            return componentes.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() {
            T t = GetComponent<T>();
            for(int i = 0; t == null && i < transform.hijos.Count; i++) {
                t = transform.hijos[i].gameObject.GetComponentInChildren<T>();
            }
            return t;
        }

        public static GameObject Find(string name) {
            return Motor.escena.Find(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag) {
            return Motor.escena.Find(g => g.activeInHierarchy && g.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Motor.escena.FindAll(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        /// <summary>
        /// Takes the object and its children out of the scene: destroyed, or kept as a prefab.
        /// </summary>
        internal void Quitar(bool destruir) {
            Motor.escena.Remove(this);
            destruido |= destruir;
            foreach(Transform h in transform.hijos) {
                h.gameObject.Quitar(destruir);
            }
        }

        internal GameObject Copiar(Transform padre, Dictionary<Object, Object> copias) {
            GameObject g = new GameObject(name) { tag = tag, activo = activo };
            copias[this] = g;
            g.transform.SetParent(padre);
            g.transform.position = transform.position;
            g.transform.localScale = transform.localScale;
            foreach(Component c in componentes) {
                Component k = c.Clonar();
                copias[c] = k;
                g.componentes.Add(k);
            }
            foreach(Transform h in transform.hijos) {
                h.gameObject.Copiar(g.transform, copias);
            }
            return g;
        }
    }

    public class Component : Object {
        public GameObject gameObject;

        public Transform transform {
            get { return gameObject.transform; }
        }

        public string tag {
            get { return gameObject.tag; }
        }

        internal Component Clonar() {
            return (Component)MemberwiseClone();
        }

        internal void Reenlazar(Dictionary<Object, Object> copias) {
            for(System.Type t = GetType(); t != typeof(Object); t = t.BaseType) {
                foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if(f.GetValue(this) is Object o && copias.TryGetValue(o, out Object copia)) {
                        f.SetValue(this, copia);
                    }
                }
            }
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool iniciado;

        public void Invoke(string methodName, float time) {
            Motor.invocaciones.Add((Motor.reloj + time, this, methodName));
        }
    }

    public class Transform : Component {
        private Vector3 posicion;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Assigning parent directly leaves the child lists untouched in this stub, unlike Unity,
        /// where setting parent reparents as SetParent does.
        /// </summary>
        public Transform parent;
        internal readonly List<Transform> hijos = new List<Transform>();

        /// <summary>
        /// The world position; children move with it.
        /// </summary>
        public Vector3 position {
            get { return posicion; }
            set {
                foreach(Transform h in hijos) {
                    h.position = new Vector3(h.posicion.x + value.x - posicion.x, h.posicion.y + value.y - posicion.y, h.posicion.z + value.z - posicion.z);
                }
                posicion = value;
            }
        }

        public void SetParent(Transform p) {
            parent?.hijos.Remove(this);
            parent = p;
            p?.hijos.Add(this);
        }
    }
}
