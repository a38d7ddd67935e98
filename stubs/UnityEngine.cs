// Plain stand-in for the Unity engine, which is not here: only what AsWeAreController, stubs/NGUI.cs
// and example/Scene.cs call. There is no sound device and no renderer: an AudioSource keeps what it
// was told to play and a ParticleSystem whether its burst plays, so a player and a test can see it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class GameObject {
        public bool activeSelf = true;
        private readonly List<Component> components = new List<Component>();

        public void SetActive(bool value) {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component {
        public GameObject gameObject;

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
    }

    public class AudioClip {
        public string name;
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        // in order, until the host clears it
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip oneShot) {
            played.Add(oneShot);
        }

        public void Play() {
            played.Add(clip);
        }
    }

    public class ParticleSystem : Component {
        public bool isPlaying;

        public void Play() {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }
    }

    public static class Random {
        private static readonly System.Random generator = new System.Random();

        // from 0 to 1
        public static float value {
            get { return (float)generator.NextDouble(); }
        }

        // max is exclusive
        public static int Range(int min, int max) {
            return generator.Next(min, max);
        }
    }

    public static class Application {
        // set by whoever plays the scenes (example/Scene.cs)
        public static Action<int> levelLoader;

        public static void LoadLevel(int index) {
            levelLoader(index);
        }
    }

    public static class Time {
        public static float deltaTime;
    }
}
