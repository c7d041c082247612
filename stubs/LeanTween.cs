// Stand-in for the LeanTween library (not its code), written from its one caller, which passes a
// time of 0: the scale is set at once.
using UnityEngine;

public static class LeanTween
{
    public static void scale(GameObject gameObject, Vector3 to, float time)
    {
        gameObject.transform.localScale = to;
    }
}
