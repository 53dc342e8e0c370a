// Stand-in for the Unity engine, which can't run here: bodies, colliders, animator, particles and
// audio, written from what src/ and the example call. There is no art: clips are blank, with a length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse, VelocityChange }

    // Mass 1; gravity pulls each physics step and the floor at y = 0 stops the body.
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Force ? force * Time.fixedDeltaTime : force;

        internal void Move(float dt)
        {
            velocity.y -= 9.81f * dt;
            Vector3 p = transform.position + velocity * dt;
            if (p.y < 0)
            {
                p.y = 0;
                velocity = new Vector3();
            }
            transform.position = p;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Camera : Component { }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        public bool GetBool(string name) => values.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value)
        {
            if (GetBool(name) != value)
                Engine.Print($"{this.name} animator {name} = {value}");
            values[name] = value;
        }

        public void SetTrigger(string name)
        {
            values[name] = true;
            Engine.Print($"{this.name} animator trigger {name}");
        }
    }

    public class ParticleSystem : Component
    {
        bool emission = true;

        public bool enableEmission
        {
            get => emission;
            set
            {
                if (emission != value)
                    Engine.Print($"{name} particles {(value ? "on" : "off")}");
                emission = value;
            }
        }

        public void Play() => Engine.Print($"{name} particles play");

        public void Emit(int count) => Engine.Print($"{name} particles burst {count}");
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        double startedAt = double.NaN;

        public bool isPlaying => !double.IsNaN(startedAt) && (loop || Engine.time < startedAt + clip.length);

        public void Play()
        {
            startedAt = Engine.time;
            Engine.Print(FormattableString.Invariant($"{name} plays {clip.name} pitch {pitch:0.00}"));
        }

        public void Stop()
        {
            if (!double.IsNaN(startedAt))
                Engine.Print($"{name} stops {clip.name}");
            startedAt = double.NaN;
        }
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string value;

        public string text
        {
            get => value;
            set
            {
                if (this.value != value)
                    Engine.Print($"{name} text \"{value}\"");
                this.value = value;
            }
        }
    }

    public class Image : Component
    {
        public Color color;
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }
}
