// A small working replacement of the iTween tweening library, written from its callers in src/:
// Hash, MoveTo, MoveBy, ScaleAdd and RotateBy. Each tween is a component on its target that moves
// one Vector3 of its transform with each frame's deltaTime.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        spring,
        easeInOutExpo,
        easeInOutBack,
        easeInQuad
    }

    public enum LoopType
    {
        none,
        pingPong
    }

    Hashtable args;
    string type;
    bool begun;
    float elapsed, time, delay;
    Vector3 from, to;
    EaseType easeType;
    LoopType loopType;

    /// <summary>
    /// Keys are matched without regard to case, so "Delay" and "delay" are one key.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "MoveTo");
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "MoveBy");
    }

    public static void ScaleAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, "ScaleAdd");
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "RotateBy");
    }

    /// <summary>
    /// Tweens of one type on a target all run side by side here, unlike iTween, which stops an
    /// earlier tween of the same type.
    /// </summary>
    static void Launch(GameObject target, Hashtable args, string type)
    {
        var tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.type = type;
        tween.time = tween.Number("time", 1);
        tween.delay = tween.Number("delay", 0);
        // A missing easeType gives linear here, unlike iTween, whose default is easeOutExpo; only
        // the five names above parse.
        tween.easeType = (EaseType)Enum.Parse(typeof(EaseType), (args["easeType"] ?? "linear").ToString());
        tween.loopType = (LoopType)Enum.Parse(typeof(LoopType), (args["loopType"] ?? "none").ToString());
    }

    float Number(string key, float fallback)
    {
        // Keys other than time, delay, easeType, loopType, x, y and z are ignored here, such as
        // iTween's speed or oncomplete.
        return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    Vector3 Value
    {
        get { return type == "ScaleAdd" ? transform.localScale : type == "RotateBy" ? transform.eulerAngles : transform.position; }
        set
        {
            if (type == "ScaleAdd")
            {
                transform.localScale = value;
            }
            else if (type == "RotateBy")
            {
                transform.eulerAngles = value;
            }
            else
            {
                transform.position = value;
            }
        }
    }

    void Update()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!begun)
        {
            begun = true;
            from = Value;
            if (type == "MoveTo")
            {
                to = new Vector3(Number("x", from.x), Number("y", from.y), Number("z", from.z));
            }
            else
            {
                // RotateBy counts in whole turns.
                to = from + new Vector3(Number("x", 0), Number("y", 0), Number("z", 0)) * (type == "RotateBy" ? 360 : 1);
            }
        }
        elapsed += Time.deltaTime;
        if (elapsed < time)
        {
            var eased = Ease(elapsed / time);
            Value = from * (1 - eased) + to * eased;
            return;
        }
        Value = to;
        if (loopType == LoopType.none)
        {
            Destroy(this);
            return;
        }
        // pingPong: back the other way, forever.
        elapsed = 0;
        var end = to;
        to = from;
        from = end;
    }

    float Ease(float t)
    {
        double c = 1.70158 * 1.525, u = 2 * t;
        switch (easeType)
        {
            case EaseType.spring:
                // Overshoots the end and settles on it.
                return (float)(1 - (1 - t) * (1 - t) * Math.Cos(3 * Math.PI * t));
            case EaseType.easeInOutExpo:
                return (float)(t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : 1 - Math.Pow(2, 10 - 20 * t) / 2);
            case EaseType.easeInOutBack:
                return (float)(t < 0.5 ? u * u * ((c + 1) * u - c) / 2 : ((u - 2) * (u - 2) * ((c + 1) * (u - 2) + c) + 2) / 2);
            case EaseType.easeInQuad:
                return t * t;
        }
        return t;
    }
}
