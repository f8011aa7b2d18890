/*
 * Plain data holder for two endpoints and a color, with no behavior.
 */
using UnityEngine;

public class Line
{
    public Vector3 start;
    public Vector3 end;
    public Color color;
}
