// Stand-in for iTween, an engine add-on that no registry serves. A tween runs over its "time"
// (1 s by default) of simulated time, sets the target scale or rotation, then sends "oncomplete"
// with "oncompleteparams" to "oncompletetarget", by default the tweened object. Easing is not
// drawn, so every tween is linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutBounce,
    }

    private Vector3 from;
    private Vector3 to;
    private bool rotate;
    private float time;
    private float elapsed;
    private Hashtable args;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, (Vector3)args["scale"], false);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, (Vector3)args["rotation"], true);
    }

    private static void Launch(GameObject target, Hashtable args, Vector3 to, bool rotate)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.to = to;
        tween.rotate = rotate;
        tween.from = rotate ? target.transform.eulerAngles : target.transform.localScale;
        tween.time = args["time"] == null ? 1f : Convert.ToSingle(args["time"]);
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        Vector3 value = time <= 0 ? to : Vector3.Lerp(from, to, Math.Min(1f, elapsed / time));
        if (rotate)
        {
            transform.eulerAngles = value;
        }
        else
        {
            transform.localScale = value;
        }
        if (elapsed >= time - 1e-4f)
        {
            enabled = false;
            Destroy(this);
            if (args["oncomplete"] is string method)
            {
                (args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(method, args["oncompleteparams"]);
            }
        }
    }
}
