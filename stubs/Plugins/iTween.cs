// Stands in for the iTween plug-in: moves and turns an object over game time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public bool isRunning;

    bool rotate, local, started;
    float delay, time, clock;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        // An odd last argument is dropped here; iTween logs an error and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false, "position"); }
    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveToLocal(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time, "islocal", true)); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, true, "rotation"); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) tween.Finish();
    }

    /// <summary>
    /// Only time, delay and islocal are read here; iTween also runs oncomplete callbacks and loop
    /// types.
    /// </summary>
    static void Launch(GameObject target, Hashtable args, bool rotate, string key)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.rotate = rotate;
        tween.to = (Vector3)args[key];
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.local = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
    }

    void Update()
    {
        clock += Time.deltaTime;
        if (!started)
        {
            if (clock < delay) return;
            started = isRunning = true;
            foreach (iTween other in GetComponents<iTween>())
                if (other != this && other.isRunning && other.rotate == rotate) other.Finish();
            from = rotate ? transform.rotation.eulerAngles : local ? transform.localPosition : transform.position;
        }
        if (!isRunning) return;
        // Progress is linear and no easetype key is read; iTween eases with easeOutExpo by
        // default.
        float t = time > 0f ? Math.Min((clock - delay) / time, 1f) : 1f;
        if (rotate) transform.rotation = Quaternion.Euler(t < 1f ? new Vector3(Turn(from.x, to.x, t), Turn(from.y, to.y, t), Turn(from.z, to.z, t)) : to);
        else
        {
            Vector3 p = t < 1f ? from + (to - from) * t : to;
            if (local) transform.localPosition = p;
            else transform.position = p;
        }
        if (t >= 1f) Finish();
    }

    // The angle a fraction t of the way from a to b, going the short way round.
    static float Turn(float a, float b, float t)
    {
        float d = (b - a) % 360f;
        if (d > 180f) d -= 360f;
        else if (d < -180f) d += 360f;
        return a + d * t;
    }

    // Stops for good, even before the delay is over; the component goes at the end of the frame.
    void Finish()
    {
        started = true;
        isRunning = false;
        Destroy(this);
    }
}
