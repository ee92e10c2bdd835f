// A plain stand-in for Unity's engine, not the engine itself: the components that the game's
// scripts use, doing only what they rely on.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Forces change the velocity over the step, gravity pulls, the velocity moves the object.
    /// No collision detection: contacts come from the host.
    /// </summary>
    public class Rigidbody2D : Component {
        public float gravityScale = 1;
        private float vx, vy, fx, fy;

        public void AddForce(Vector2 force) {
            fx += force.x;
            fy += force.y;
        }

        internal void Paso(float dt) {
            vx += fx * dt;
            vy += (fy - 9.81f * gravityScale) * dt;
            fx = fy = 0;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + vx * dt, p.y + vy * dt, p.z);
        }
    }

    public class Collider2D : Behaviour {
    }

    public class BoxCollider2D : Collider2D {
    }

    public class Collision2D {
        public Collider2D collider;
    }

    public class SpriteRenderer : Behaviour {
        public Sprite sprite;
    }

    public class Sprite : Object {
    }

    public class AudioClip : Object {
    }

    public class ParticleSystem : Component {
        private double fin = double.MinValue;

        public bool isPlaying {
            get { return Motor.reloj < fin; }
        }

        /// <summary>
        /// Plays for one second of scaled time.
        /// </summary>
        public void Play() {
            fin = Motor.reloj + 1;
        }
    }

    /// <summary>
    /// A source set to play on awake plays from the scene's start until Stop.
    /// </summary>
    public class AudioSource : Behaviour {
        public bool playOnAwake;
        public float pitch = 1;
        public AudioClip ultimoClip;
        private bool parado;

        public bool isPlaying {
            get { return playOnAwake && !parado; }
        }

        public void Stop() {
            parado = true;
        }

        public void PlayOneShot(AudioClip clip) {
            ultimoClip = clip;
        }
    }

    public class Animator : Behaviour {
        public readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) {
            flags[name] = value;
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
    }
}
