// Stand-in for iTween: ScaleTo and MoveTo apply the "x", "y", "z" of the hashtable at once, to the local
// scale or position; time, easing and loops are not played, and ShakePosition leaves the position as it was.
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum LoopType { none, loop, pingPong }

    public static void ScaleTo(GameObject target, Hashtable args) => target.transform.localScale = apply(target.transform.localScale, args);

    public static void MoveTo(GameObject target, Hashtable args) => target.transform.localPosition = apply(target.transform.localPosition, args);

    public static void ShakePosition(GameObject target, Hashtable args) { }

    static Vector3 apply(Vector3 v, Hashtable args)
    {
        if (args.ContainsKey("x")) v.x = System.Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) v.y = System.Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) v.z = System.Convert.ToSingle(args["z"]);
        return v;
    }
}
