/*
 * Extension and static helpers that parse a date under the current culture, turn a hex string into
 * a Unity Color, and set a particle system's stop action through its main module.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Utilities
{
    /// <summary>
    /// Parses a date written by DateTime.ToString().
    /// </summary>
    public static DateTime ToDateTime(string dateString)
    {
        return DateTime.Parse(dateString);
    }

    /// <summary>
    /// "#RRGGBB" or "#RRGGBBAA"; without alpha the colour is opaque.
    /// </summary>
    public static Color ToColor(this string hex)
    {
        hex = hex.TrimStart('#');
        float r = int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / 255f;
        float g = int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / 255f;
        float b = int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / 255f;
        // A fourth hex pair is alpha: "#FF800080" gives r 1, g 0.502, b 0, a 0.502, while six
        // digits give an opaque colour.
        float a = hex.Length >= 8 ? int.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / 255f : 1f;
        return new Color(r, g, b, a);
    }

    public static void SetStopAction(this ParticleSystem particleSystem, ParticleSystemStopAction stopAction)
    {
        var main = particleSystem.main;
        main.stopAction = stopAction;
    }
}
