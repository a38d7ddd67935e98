// Host example: does the part that Unity and the scene would play for AsWeAreController. It builds the
// scene's objects and fills the controller's fields as the inspector would, calls Awake and Start, then
// Update on every enabled behaviour each frame, and turns a team's key (Z or M) into a click of its button.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

public class Scene {
    public const string KEYS = "ZM";
    public const int FRAME_MILLISECONDS = 20;

    public AsWeAreController game;
    public AudioSource audioSource;

    private List<Behaviour> behaviours;
    private bool loadPending;

    public Scene() {
        // As in Unity, the level loads once the current frame or click is done.
        Application.levelLoader = level => loadPending = true;
        Load();
    }

    private void Load() {
        loadPending = false;
        GameObject controller = new GameObject();
        audioSource = controller.AddComponent<AudioSource>();
        game = controller.AddComponent<AsWeAreController>();

        game.buttons = new UIButton[KEYS.Length];
        game.buttonLabels = new UILabel[KEYS.Length];
        game.scoreLabels = new UILabel[KEYS.Length];
        game.particles = new ParticleSystem[KEYS.Length];
        for (int i = 0; i < KEYS.Length; i++) {
            GameObject button = new GameObject();
            game.buttons[i] = button.AddComponent<UIButton>();
            game.buttonLabels[i] = button.AddComponent<UILabel>();
            game.buttonLabels[i].text = "Team " + (i+1) + " (" + KEYS[i] + ")";
            game.scoreLabels[i] = new GameObject().AddComponent<UILabel>();
            game.particles[i] = new GameObject().AddComponent<ParticleSystem>();
        }

        GameObject instructions = new GameObject();
        game.instructions = instructions.AddComponent<UILabel>();
        game.instructionsTween = instructions.AddComponent<TweenAlpha>();
        game.instructionsTween.enabled = false;
        game.roundLabel = new GameObject().AddComponent<UILabel>();

        // blank placeholders for the sounds
        game.selectSound = new AudioClip { name = "select" };
        game.scoreSound = new AudioClip { name = "score" };
        game.gameOverMusic = new AudioClip { name = "game over music" };

        // Unity leaves the order between scripts open; the tween goes first, so that the labels the
        // controller sets in the same frame match the round that the tween's end moved to.
        behaviours = new List<Behaviour> { game.instructionsTween, game };
        foreach (Behaviour behaviour in behaviours) {
            Call(behaviour, "Awake");
        }
        foreach (Behaviour behaviour in behaviours) {
            Call(behaviour, "Start");
        }
    }

    // Unity finds its messages by name, private ones too.
    private static void Call(Behaviour behaviour, string message) {
        MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method != null) {
            method.Invoke(behaviour, null);
        }
    }

    public void Frame(float deltaTime) {
        if (loadPending) {
            Load();
        }
        Time.deltaTime = deltaTime;
        foreach (Behaviour behaviour in behaviours) {
            if (behaviour.enabled) {
                Call(behaviour, "Update");
            }
        }
    }

    public void Press(char key) {
        int team = KEYS.IndexOf(char.ToUpperInvariant(key));
        audioSource.played.Clear();
        if (team >= 0) {
            EventDelegate.Execute(game.buttons[team].onClick);
        }
    }

    // what the labels show, NGUI's colour codes left out, and what the stand-ins were told
    public string Screen() {
        List<string> sounds = audioSource.played.ConvertAll(clip => clip.name);
        string bursts = "";
        for (int i = 0; i < KEYS.Length; i++) {
            if (game.particles[i].isPlaying) {
                bursts += " team " + (i+1);
            }
        }
        string screen = "Round " + game.roundLabel.text + "    Team 1: " + game.scoreLabels[0].text + "    Team 2: " + game.scoreLabels[1].text
            + "\n" + game.instructions.text
            + "\n[" + game.buttonLabels[0].text + "]    [" + game.buttonLabels[1].text + "]"
            + "\nsounds: " + (sounds.Count == 0 ? "none" : string.Join(", ", sounds)) + "    burst:" + (bursts == "" ? " none" : bursts) + "\n";
        return Regex.Replace(screen, @"\[[0-9a-fA-F]{6}\]|\[-\]", "");
    }

    static void Main() {
        Scene scene = new Scene();
        bool inputEnded = false;
        // Keys are read while the frames run; the end of piped input ends the program.
        new Thread(() => {
            int key;
            while ((key = Console.IsInputRedirected ? Console.In.Read() : Console.ReadKey(true).KeyChar) >= 0) {
                lock (scene) {
                    scene.Press((char)key);
                }
            }
            lock (scene) {
                inputEnded = true;
            }
        }) { IsBackground = true }.Start();

        string shown = null;
        while (true) {
            lock (scene) {
                scene.Frame(FRAME_MILLISECONDS / 1000f);
                string screen = scene.Screen();
                if (screen != shown) {
                    Console.WriteLine(shown = screen);
                }
                // the last press's fade is seen to its end
                if (inputEnded && !scene.game.instructionsTween.enabled) {
                    return;
                }
            }
            Thread.Sleep(FRAME_MILLISECONDS);
        }
    }
}
