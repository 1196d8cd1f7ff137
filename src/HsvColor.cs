/*
 * Holds a colour as hue, saturation and value doubles, with no range checks, and prints as
 * {H,S,V}.
 */
using UnityEngine;
using UnityEngine.UI;

public struct HsvColor
{
    public double H;
    public double S;
    public double V;

    public HsvColor(double h, double s, double v)
    {
        H = h;
        S = s;
        V = v;
    }
    public override string ToString()
    {
        return "{" + H + "," + S + "," + V + "}";
    }
}
