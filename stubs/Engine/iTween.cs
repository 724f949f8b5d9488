// Stand-in for the iTween script (Bob Berkebile's tweening library for Unity, class iTween in the
// global namespace), with the calls the game's scripts make: Hash; MoveTo, MoveFrom, ScaleTo,
// ScaleFrom, RotateTo, RotateFrom, FadeTo, FadeFrom, ShakePosition, ShakeScale, ShakeRotation in
// their Hash and short forms; Stop. Each call adds an iTween component to its target that waits
// its delay in game time, then changes the value linearly over its time (every ease type runs
// linear) and ends exactly on the end value; then it is removed.
// Hash keys (any case, as iTween): position, scale, rotation, alpha, amount, time (1 s when
// absent, iTween's default), delay, easetype.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        spring
    }

    enum Kind { Move, Scale, Rotate, Fade, ShakePosition, ShakeScale, ShakeRotation }

    // Leeway for the sums of frame times, so a tween of T seconds ends on the frame where a wait
    // of T seconds started with it ends, never one frame later.
    const double Leeway = 1e-5;

    static readonly System.Random shakeRandom = new System.Random(0);

    Kind kind;
    Hashtable args;
    float delay, time;
    double elapsed;
    bool running, done;

    Vector3 from, to;
    Quaternion startRotation;
    bool hasEndRotation;
    Quaternion endRotation;
    Renderer[] renderers;
    float[] alphaFrom, alphaTo;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2) table.Add(args[i], args[i + 1]);
        return table;
    }

    // ---- move ----

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Clean(args), Kind.Move);
    }

    public static void MoveFrom(GameObject target, Vector3 position, float time)
    {
        MoveFrom(target, Hash("position", position, "time", time));
    }

    // Jumps to the given position now and moves back to where the target was.
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        if (!target) return;
        args = Clean(args);
        Transform t = target.transform;
        Vector3 current = t.position;
        if (args.Contains("position")) t.position = (Vector3)args["position"];
        args["position"] = current;
        Launch(target, args, Kind.Move);
    }

    // ---- scale ----

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Clean(args), Kind.Scale);
    }

    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        ScaleFrom(target, Hash("scale", scale, "time", time));
    }

    // Jumps to the given scale now and grows or shrinks back to the target's scale.
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        if (!target) return;
        args = Clean(args);
        Transform t = target.transform;
        Vector3 current = t.localScale;
        if (args.Contains("scale")) t.localScale = (Vector3)args["scale"];
        args["scale"] = current;
        Launch(target, args, Kind.Scale);
    }

    // ---- rotate ----

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, Clean(args), Kind.Rotate);
    }

    // Jumps to the given euler angles now and turns back to the target's rotation.
    public static void RotateFrom(GameObject target, Vector3 rotation, float time)
    {
        if (!target) return;
        Hashtable args = Clean(Hash("rotation", rotation, "time", time));
        Transform t = target.transform;
        Vector3 current = t.eulerAngles;
        Quaternion currentRotation = t.rotation;
        t.eulerAngles = rotation;
        args["rotation"] = current;
        iTween tween = Launch(target, args, Kind.Rotate);
        if (tween != null)
        {
            tween.hasEndRotation = true;
            tween.endRotation = currentRotation;
        }
    }

    // ---- fade: the alpha of the renderers' material colour, the target's and its children's ----

    public static void FadeTo(GameObject target, float alpha, float time)
    {
        FadeTo(target, Hash("alpha", alpha, "time", time));
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        Launch(target, Clean(args), Kind.Fade);
    }

    public static void FadeFrom(GameObject target, float alpha, float time)
    {
        FadeFrom(target, Hash("alpha", alpha, "time", time));
    }

    // Sets the given alpha now and fades back to the alpha each renderer had.
    public static void FadeFrom(GameObject target, Hashtable args)
    {
        if (!target) return;
        args = Clean(args);
        Renderer[] found = RenderersOf(target);
        var ends = new float[found.Length];
        for (int i = 0; i < found.Length; i++)
        {
            ends[i] = found[i].material.color.a;
            if (args.Contains("alpha")) SetAlpha(found[i], (float)args["alpha"]);
        }
        iTween tween = Launch(target, args, Kind.Fade);
        if (tween != null)
        {
            tween.renderers = found;
            tween.alphaTo = ends;
        }
    }

    // ---- shake: a random offset shrinking to nothing, ending where it began ----

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        ShakePosition(target, Hash("amount", amount, "time", time));
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, Clean(args), Kind.ShakePosition);
    }

    public static void ShakeScale(GameObject target, Hashtable args)
    {
        Launch(target, Clean(args), Kind.ShakeScale);
    }

    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        Launch(target, Clean(args), Kind.ShakeRotation);
    }

    // ---- stop: the tweens end where they are ----

    public static void Stop(GameObject target)
    {
        if (!target) return;
        foreach (iTween tween in target.GetComponents<iTween>()) tween.Dispose();
    }

    // ---- the tween ----

    // Keys in lower case and numbers as floats, as iTween cleans its arguments.
    static Hashtable Clean(Hashtable args)
    {
        var clean = new Hashtable();
        if (args == null) return clean;
        foreach (DictionaryEntry e in args)
        {
            object value = e.Value;
            if (value is int || value is double || value is long || value is decimal) value = Convert.ToSingle(value);
            clean[e.Key.ToString().ToLowerInvariant()] = value;
        }
        return clean;
    }

    static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (!target) return null;
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.time = args.Contains("time") ? (float)args["time"] : 1f;
        tween.delay = args.Contains("delay") ? (float)args["delay"] : 0f;
        return tween;
    }

    void Update()
    {
        if (done || args == null) return;
        elapsed += Time.deltaTime;
        if (!running)
        {
            if (elapsed < delay - Leeway) return;
            Begin();
            if (done) return;
        }
        double t = elapsed - delay;
        if (t >= time - Leeway) Complete();
        else Apply((float)(t / time));
    }

    // After the delay: as iTween, a running tween of the same kind on the object gives way to this
    // one (unless the two are the same, when this one is dropped); then the start values are read.
    void Begin()
    {
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other == this || !other.running || other.done || other.kind != kind) continue;
            if (SameArgs(other.args, args))
            {
                Dispose();
                return;
            }
            other.Dispose();
        }
        running = true;

        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
                from = tr.position;
                to = args.Contains("position") ? (Vector3)args["position"] : from;
                break;
            case Kind.Scale:
                from = tr.localScale;
                to = args.Contains("scale") ? (Vector3)args["scale"] : from;
                break;
            case Kind.Rotate:
                from = tr.eulerAngles;
                to = args.Contains("rotation") ? (Vector3)args["rotation"] : from;
                break;
            case Kind.Fade:
                if (renderers == null) renderers = RenderersOf(gameObject);
                alphaFrom = new float[renderers.Length];
                for (int i = 0; i < renderers.Length; i++) alphaFrom[i] = renderers[i].material.color.a;
                if (alphaTo == null)
                {
                    alphaTo = new float[renderers.Length];
                    for (int i = 0; i < renderers.Length; i++)
                        alphaTo[i] = args.Contains("alpha") ? (float)args["alpha"] : alphaFrom[i];
                }
                break;
            case Kind.ShakePosition:
                from = tr.position;
                to = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
                break;
            case Kind.ShakeScale:
                from = tr.localScale;
                to = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
                break;
            case Kind.ShakeRotation:
                startRotation = tr.rotation;
                to = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
                break;
        }
    }

    static bool SameArgs(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count) return false;
        foreach (DictionaryEntry e in a)
            if (!b.Contains(e.Key) || !Equals(e.Value, b[e.Key])) return false;
        return true;
    }

    // The value at p (0 to 1) of the way.
    void Apply(float p)
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
                tr.position = from + (to - from) * p;
                break;
            case Kind.Scale:
                tr.localScale = from + (to - from) * p;
                break;
            case Kind.Rotate:
                tr.eulerAngles = from + (to - from) * p;
                break;
            case Kind.Fade:
                for (int i = 0; i < renderers.Length; i++)
                    if (renderers[i] != null) SetAlpha(renderers[i], alphaFrom[i] + (alphaTo[i] - alphaFrom[i]) * p);
                break;
            case Kind.ShakePosition:
                tr.position = from + Shake(to * (1 - p));
                break;
            case Kind.ShakeScale:
                tr.localScale = from + Shake(to * (1 - p));
                break;
            case Kind.ShakeRotation:
                tr.rotation = startRotation * Quaternion.Euler(Shake(to * (1 - p)));
                break;
        }
    }

    // The exact end value, then the component goes.
    void Complete()
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
            case Kind.ShakePosition:
                tr.position = kind == Kind.Move ? to : from;
                break;
            case Kind.Scale:
                tr.localScale = to;
                break;
            case Kind.ShakeScale:
                tr.localScale = from;
                break;
            case Kind.Rotate:
                if (hasEndRotation) tr.rotation = endRotation;
                else tr.eulerAngles = to;
                break;
            case Kind.ShakeRotation:
                tr.rotation = startRotation;
                break;
            case Kind.Fade:
                for (int i = 0; i < renderers.Length; i++)
                    if (renderers[i] != null) SetAlpha(renderers[i], alphaTo[i]);
                break;
        }
        Dispose();
    }

    void Dispose()
    {
        done = true;
        running = false;
        Destroy(this);
    }

    static Vector3 Shake(Vector3 amount)
    {
        return new Vector3(Spread(amount.x), Spread(amount.y), Spread(amount.z));
    }

    static float Spread(float amount) => (float)((shakeRandom.NextDouble() * 2 - 1) * amount);

    // The object and its descendants that have a renderer (on a placeholder, as if the prefab had
    // held one: see the engine's rule).
    static Renderer[] RenderersOf(GameObject go)
    {
        var found = new List<Renderer>();
        Collect(go.transform, found);
        return found.ToArray();
    }

    static void Collect(Transform t, List<Renderer> found)
    {
        Renderer r = t.gameObject.renderer;
        if (r != null) found.Add(r);
        foreach (Transform child in t) Collect(child, found);
    }

    static void SetAlpha(Renderer r, float alpha)
    {
        Color c = r.material.color;
        c.a = alpha;
        r.material.color = c;
    }
}
