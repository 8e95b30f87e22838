/*
 * Picks one of sixteen fixed colour pairs at random and returns it as a PoolTubeColor. Each hex
 * string is converted with ColorTools.HexToColor: the first entry of a pair becomes tubeColor and
 * the second becomes fogColor. The chosen pair is logged by its field name.
 */
using System;
using UnityEngine;

public class CirclePoolColorData
{
    /// <summary>
    /// Each pair is two six-digit hex strings with no leading sign, tube first and fog second.
    /// color_10 and color_11 share their first entry.
    /// </summary>
    private static string[] color_0 = new string[] { "FFFFFF", "000000" };
    private static string[] color_1 = new string[] { "3BC6FF", "305BA7" };
    private static string[] color_2 = new string[] { "CBE100", "DE0046" };
    private static string[] color_3 = new string[] { "E5E866", "B7C900" };
    private static string[] color_4 = new string[] { "F19C9F", "E7242E" };
    private static string[] color_5 = new string[] { "005DAC", "F39700" };
    private static string[] color_6 = new string[] { "EA5504", "88D4EF" };
    private static string[] color_7 = new string[] { "F7AB00", "97A7D5" };
    private static string[] color_8 = new string[] { "52AAC1", "6B2589" };
    private static string[] color_9 = new string[] { "009A53", "D84091" };
    private static string[] color_10 = new string[] { "6F186E", "CB67A4" };
    private static string[] color_11 = new string[] { "6F186E", "DAE122" };
    private static string[] color_12 = new string[] { "4DBBAA", "D9AACD" };
    private static string[] color_13 = new string[] { "7DC163", "42912C" };
    private static string[] color_14 = new string[] { "00AFEC", "EEEC72" };
    private static string[] color_15 = new string[] { "FABF2C", "3FB370" };

    public static PoolTubeColor GetTubeFogColor()
    {
        // The int overload of Random.Range excludes its maximum, so index runs from 0 to 15 and
        // every pair has an equal chance.
        var index = UnityEngine.Random.Range(0, 16);
        Debug.Log("PoolTubeColor : color_" + index);
        string[] arr = new string[] { string.Empty, string.Empty };

        // The chain maps index n to color_n. Adding a pair needs a new field, a new branch and a
        // higher Range bound.
        if (index == 0)
        {
            arr = color_0;
        }
        else if (index == 1)
        {
            arr = color_1;
        }
        else if (index == 2)
        {
            arr = color_2;
        }
        else if (index == 3)
        {
            arr = color_3;
        }
        else if (index == 4)
        {
            arr = color_4;
        }
        else if (index == 5)
        {
            arr = color_5;
        }
        else if (index == 6)
        {
            arr = color_6;
        }
        else if (index == 7)
        {
            arr = color_7;
        }
        else if (index == 8)
        {
            arr = color_8;
        }
        else if (index == 9)
        {
            arr = color_9;
        }
        else if (index == 10)
        {
            arr = color_10;
        }
        else if (index == 11)
        {
            arr = color_11;
        }
        else if (index == 12)
        {
            arr = color_12;
        }
        else if (index == 13)
        {
            arr = color_13;
        }
        else if (index == 14)
        {
            arr = color_14;
        }
        else if (index == 15)
        {
            arr = color_15;
        }

        // A new PoolTubeColor is built on each call from the chosen pair.
        return new PoolTubeColor()
        {
            tubeColor = ColorTools.HexToColor(arr[0]),
            fogColor = ColorTools.HexToColor(arr[1]),
        };
    }
}
