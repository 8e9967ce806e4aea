// Working replacement of the iTween plug-in (only the calls X-Sketch makes): each call adds an
// iTween component to its GameObject that animates it frame by frame and ends at the exact target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private enum Kind { MoveBy, RotateBy, MoveTo, RotateTo, ColorTo }

    private Kind kind;
    private Vector3 amount;
    private Color color;
    private float duration = 1f, delay, startTime = -1f, eased;
    private string easeType = "easeOutExpo";
    private bool pingPong;
    private Vector3 fromVector;
    private Color fromColor;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, Amount(args, 1f), args); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, Amount(args, 360f), args); }

    public static void RotateAdd(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.RotateBy, amount, Hash("time", time));
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, Kind.RotateTo, rotation, Hash("time", time)); }
    public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, Kind.MoveTo, position, Hash("time", time)); }

    public static void ColorTo(GameObject target, Color color, float time)
    {
        Launch(target, Kind.ColorTo, Vector3.zero, Hash("time", time)).color = color;
    }

    private static Vector3 Amount(Hashtable args, float scale)
    {
        return new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f)) * scale;
    }

    private static float Number(Hashtable args, string key, float fallback)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    private static iTween Launch(GameObject target, Kind kind, Vector3 amount, Hashtable args)
    {
        // a new absolute tween stops the running one of the same kind
        if (kind == Kind.MoveTo || kind == Kind.RotateTo || kind == Kind.ColorTo)
            foreach (iTween running in target.GetComponents<iTween>())
                if (running.kind == kind) Destroy(running);
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.amount = amount;
        tween.duration = Number(args, "time", 1f);
        tween.delay = Number(args, "delay", 0f);
        // Read only as a string, while iTween also takes its EaseType enum here, which this cast
        // would reject with an exception.
        if (args.Contains("easeType")) tween.easeType = (string)args["easeType"];
        // Only the string "pingPong" loops; iTween's "loop" and its LoopType enum values end after
        // one pass here.
        tween.pingPong = "pingPong".Equals(args["loopType"]);
        return tween;
    }

    private void Start()
    {
        startTime = Time.time + delay;
        fromVector = kind == Kind.MoveTo ? transform.position : transform.eulerAngles;
        if (kind == Kind.ColorTo) fromColor = GetComponent<Renderer>().material.color;
    }

    private void Update()
    {
        if (Time.time < startTime) return;
        float t = (Time.time - startTime) / duration;
        bool finished = !pingPong && t >= 1f;
        if (pingPong)
        {
            // as in iTween, the delay is waited again before each leg
            float cycle = 1f + delay / duration;
            int leg = (int)(t / cycle);
            t = Mathf.PingPong(leg + Math.Min(t - leg * cycle, 1f), 1f);
        }
        float e = finished ? 1f : Ease(Mathf.Clamp01(t));
        switch (kind)
        {
            case Kind.MoveBy:
                transform.Translate(amount.x * (e - eased), amount.y * (e - eased), amount.z * (e - eased), Space.Self);
                break;
            case Kind.RotateBy:
                transform.Rotate(amount * (e - eased), Space.Self);
                break;
            case Kind.MoveTo:
                transform.position = finished ? amount : fromVector + (amount - fromVector) * e;
                break;
            case Kind.RotateTo:
                transform.eulerAngles = finished ? amount : new Vector3(Turn(fromVector.x, amount.x, e), Turn(fromVector.y, amount.y, e), Turn(fromVector.z, amount.z, e));
                break;
            case Kind.ColorTo:
                // Only this object's renderer is coloured, while iTween's ColorTo colours children
                // too by default.
                GetComponent<Renderer>().material.color = finished ? color : Color.Lerp(fromColor, color, e);
                break;
        }
        eased = e;
        if (finished) Destroy(this);
    }

    // the shortest way round from one angle to another
    private static float Turn(float from, float to, float e)
    {
        float difference = ((to - from) % 360f + 540f) % 360f - 180f;
        return from + difference * e;
    }

    private float Ease(float t)
    {
        switch (easeType)
        {
            case "easeInOutExpo":
                if (t <= 0f || t >= 1f) return t;
                return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
            case "easeInOutBack":
                const float c = 1.70158f * 1.525f;
                return t < 0.5f
                    ? (2 * t) * (2 * t) * ((c + 1) * 2 * t - c) / 2f
                    : ((2 * t - 2) * (2 * t - 2) * ((c + 1) * (t * 2 - 2) + c) + 2) / 2f;
            // Any other name, such as "linear", gets easeOutExpo here, unlike iTween, which shapes
            // each of its ease types.
            default: // easeOutExpo
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
        }
    }
}
