// Stand-in for the LeanTween tweening library (LeanTween), written for this project from its callers.
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static int lastId;

    private void Update()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.cancelled)
            {
                continue;
            }
            if (d.Step(dt))
            {
                tweens.Remove(d);
                if (!d.cancelled && d.onComplete != null)
                {
                    d.onComplete();
                }
            }
        }
    }

    private static LTDescr Add(GameObject gameObject, float time)
    {
        if (runner == null)
        {
            // A missing runner means a fresh world: tweens of the old one are dropped.
            tweens.Clear();
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        LTDescr d = new LTDescr();
        d.id = ++lastId;
        d.gameObject = gameObject;
        d.hasGameObject = gameObject != null;
        d.time = time;
        // The list has no cap, unlike LeanTween's fixed pool of tweens, which refuses new ones
        // when full.
        tweens.Add(d);
        return d;
    }

    public static LTDescr value(float from, float to, float time)
    {
        return value((GameObject)null, from, to, time);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.apply = r =>
        {
            if (d.onUpdateFloat != null)
            {
                d.onUpdateFloat(r == 1f ? to : from + (to - from) * r);
            }
        };
        return d;
    }

    public static LTDescr value(GameObject gameObject, Vector2 from, Vector2 to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.apply = r =>
        {
            if (d.onUpdateVector2 != null)
            {
                d.onUpdateVector2(r == 1f ? to : from + (to - from) * r);
            }
        };
        return d;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = Vector3.zero;
        LTDescr d = Add(gameObject, time);
        d.start = () => from = t.localScale;
        d.apply = r => t.localScale = r == 1f ? to : from + (to - from) * r;
        return d;
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = 0f;
        LTDescr d = Add(gameObject, time);
        d.start = () => from = t.localScale.x;
        d.apply = r =>
        {
            Vector3 s = t.localScale;
            t.localScale = new Vector3(r == 1f ? to : from + (to - from) * r, s.y, s.z);
        };
        return d;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = Vector3.zero;
        LTDescr d = Add(gameObject, time);
        d.start = () => from = t.position;
        d.apply = r => t.position = r == 1f ? to : from + (to - from) * r;
        return d;
    }

    // A 4-point bezier path in LeanTween's order: start, end control, start control, end.
    public static LTDescr move(GameObject gameObject, Vector3[] path, float time)
    {
        Transform t = gameObject.transform;
        Vector3 p0 = path[0], c1 = path[2], c2 = path[1], p3 = path[3];
        LTDescr d = Add(gameObject, time);
        d.apply = r =>
        {
            float u = 1f - r;
            t.position = r == 1f ? p3 : p0 * (u * u * u) + c1 * (3f * u * u * r) + c2 * (3f * u * r * r) + p3 * (r * r * r);
        };
        return d;
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = 0f;
        LTDescr d = Add(gameObject, time);
        d.start = () => from = t.localPosition.x;
        d.apply = r =>
        {
            Vector3 p = t.localPosition;
            t.localPosition = new Vector3(r == 1f ? to : from + (to - from) * r, p.y, p.z);
        };
        return d;
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = 0f;
        LTDescr d = Add(gameObject, time);
        d.start = () => from = t.localPosition.y;
        d.apply = r =>
        {
            Vector3 p = t.localPosition;
            t.localPosition = new Vector3(p.x, r == 1f ? to : from + (to - from) * r, p.z);
        };
        return d;
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = 0f;
        LTDescr d = Add(gameObject, time);
        d.start = () => from = t.eulerAngles.z;
        d.apply = r =>
        {
            Vector3 e = t.eulerAngles;
            t.eulerAngles = new Vector3(e.x, e.y, from + (to - from) * r);
        };
        return d;
    }

    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = Vector3.zero;
        LTDescr d = Add(gameObject, time);
        d.start = () => from = t.eulerAngles;
        d.apply = r => t.eulerAngles = from + axis * (add * r);
        return d;
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = Vector3.zero;
        LTDescr d = Add(gameObject, time);
        d.start = () => from = t.localEulerAngles;
        d.apply = r => t.localEulerAngles = from + axis * (add * r);
        return d;
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.hasGameObject && ReferenceEquals(d.gameObject, gameObject))
            {
                d.cancelled = true;
                tweens.Remove(d);
            }
        }
    }

    public static void cancel(int id)
    {
        LTDescr d = tweens.Find(x => x.id == id);
        if (d != null)
        {
            d.cancelled = true;
            tweens.Remove(d);
        }
    }
}
