// Small working replacement for the NGUI parts that AsWeAreController uses: labels, buttons, event
// delegates and the alpha tween, written from the game's calls. It draws nothing; example/Scene.cs
// prints what the labels hold.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour {
    public string text = "";
    public float alpha = 1f;
}

public class UIButton : MonoBehaviour {
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class EventDelegate {
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback callback) {
        this.callback = callback;
    }

    public static void Add(List<EventDelegate> list, Callback callback) {
        list.Add(new EventDelegate(callback));
    }

    // runs every delegate of the list: what a click or a finished tween does
    public static void Execute(List<EventDelegate> list) {
        foreach (EventDelegate eventDelegate in list) {
            eventDelegate.callback();
        }
    }
}

// Fades the alpha of the label on its own object from `from` to `to` over `duration` seconds of
// frames, then disables itself and executes onFinished.
public class TweenAlpha : MonoBehaviour {
    public float from = 1f;
    public float to = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;

    public void PlayForward() {
        enabled = true;
    }

    public void ResetToBeginning() {
        factor = 0f;
        Apply();
    }

    void Update() {
        factor = Math.Min(1f, factor + Time.deltaTime / duration);
        Apply();
        if (factor >= 1f) {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    private void Apply() {
        GetComponent<UILabel>().alpha = from + (to - from) * factor;
    }
}
