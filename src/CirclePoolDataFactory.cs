/*
 * Holds fixed pin layouts and chooses one for the current level. Each layout is a table of x, y, z
 * rows with y fixed at 0.95. Until any level is completed, layout 0, a six-pin triangle, is
 * returned. After that, a layout from 1 to 9 is rolled, but a seed already stored in PlayerPrefs
 * takes precedence and is written back, so the same layout keeps returning while that seed is
 * stored. The arrays are public static and returned by reference, so every caller shares the same
 * data.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class CirclePoolDataFactory
{
    public CirclePoolDataFactory()
    {
        
    }

    /// <summary>
    /// Six pins in rows of one, two and three, stepping along +z.
    /// </summary>
    public static float[,] pins_arr0 =
    {
        { -0.04f, 0.95f, 2.35f},
        { -0.7f, 0.95f, 3.65f},
        { 0.7f, 0.95f, 3.65f},
        
        { -1.65f, 0.95f, 5.32f},
        { 0f, 0.95f, 5.32f},
        { 1.65f, 0.95f, 5.32f}
    };

    public static float[,] pins_arr1 =
    {
        { -4.51f, 0.95f, 5.07f},
        { -0.66f, 0.95f, 7.6f},
        { 2.26f, 0.95f, 2.58f},
        { 5.86f, 0.95f, 4.58f},
        { -2.8f, 0.95f, -1.22f},
        { -4.6f, 0.95f, -3.85f},
        { -6.75f, 0.95f, -1.12f},
        { 3.76f, 0.95f, -6.03f},
        { 7.7f, 0.95f, -2.82f}       
    };
    
    public static float[,] pins_arr2 =
    {
        { -4.49f, 0.95f, 2.95f},
        { -1.25f, 0.95f, 6.91f},
        { 3.19f, 0.95f, 5.34f},
        { 7.29f, 0.95f, 3.43f},
        { 4.09f, 0.95f, 0.42f},
        { 6.71f, 0.95f, -3.49f},
        { 5.08f, 0.95f, -5.3f},
        { -6.32f, 0.95f, -1.25f},
        { -4.17f, 0.95f, -4.92f},
        { -5.51f, 0.95f, 6.1f},
        { 5.32f, 0.95f, 2.9f}
    };
    
    public static float[,] pins_arr3 =
    {
        { -2.4f, 0.95f, 6.54f},
        { -0.79f, 0.95f, 6.49f},
        { -2.45f, 0.95f, 5.15f},
        { -0.84f, 0.95f, 5.04f},
        { -6.25f, 0.95f, 1.18f},
        { -3.68f, 0.95f, -2.14f},
        { -6.68f, 0.95f, -2.14f},
        { 4.1f, 0.95f, 3.7f},
        { 2.55f, 0.95f, 1.45f},
        { 7.38f, 0.95f, 2.79f},
        { 5.29f, 0.95f, -1.15f}
    };
    
    public static float[,] pins_arr4 =
    {
        { -1.77f, 0.95f, 4.92f},
        { -4.59f, 0.95f, 4.85f},
        { -3.11f, 0.95f, 2.81f},
        { -5.79f, 0.95f, -2.33f},
        { -3.04f, 0.95f, -2.33f},
        { -4.52f, 0.95f, -4.44f},
        { 2.95f, 0.95f, 1.19f},
        { 5.56f, 0.95f, 1.12f},
        { 4.15f, 0.95f, -0.78f}
    };
    
    public static float[,] pins_arr5 =
    {
        { 0.07f, 0.95f, 6.07f},
        { -3.74f, 0.95f, 3.87f},
        { 3.71f, 0.95f, 3.87f},
        { -1.45f, 0.95f, 1.4f},
        { -4.01f, 0.95f, -1.62f},
        { 3.58f, 0.95f, -2.03f},
        { -7.66f, 0.95f, 0.55f},
        { 7.87f, 0.95f, 0.46f},
    };
    
    public static float[,] pins_arr6 =
    {
        { 1.63f, 0.95f, 6.21f},
        { 5.22f, 0.95f, 4.59f},
        { 3.19f, 0.95f, 2.70f},
        { 7.52f, 0.95f, 1.01f},
        { 5.49f, 0.95f, -5.76f},
        { -5.94f, 0.95f, -0.55f},
        { -3.71f, 0.95f, 3.37f},
        { -2.49f, 0.95f, -1.57f},
        { -4.18f, 0.95f, -5.63f},
        { -4.72f, 0.95f, 7.23f}
    };
    
    /// <summary>
    /// The last row puts one pin at the center of the platform.
    /// </summary>
    public static float[,] pins_arr7 =
    {
        { -3.77f, 0.95f, 4.93f},
        { -1.44f, 0.95f, 4.86f},
        { 1.36f, 0.95f, 4.79f},
        { 3.96f, 0.95f, 4.79f},
        { 3.89f, 0.95f, 2.86f},
        { 3.82f, 0.95f, 0.66f},
        { 3.75f, 0.95f, -1.94f},
        { -3.92f, 0.95f, 2.73f},
        { -4.19f, 0.95f, 0.53f},
        { -4.26f, 0.95f, -2.09f},
        { 0, 0.95f, 0}
    };
    
    /// <summary>
    /// Pins lie on two diagonals crossing at the center, forming an X shape.
    /// </summary>
    public static float[,] pins_arr8 =
    {
        { -4.51f, 0.95f, 5.07f},
        { -2.44f, 0.95f, 2.85f},
        { 0, 0.95f, 0    },
        { 4.73f, 0.95f, 5.07f},
        { 2.55f, 0.95f, 2.85f},
        { -2.44f, 0.95f, -2.37f},
        { -4.51f, 0.95f, -4.69f},
        { 2.55f, 0.95f, -2.37f},
        { 4.73f, 0.95f, -4.86f}
    };
    
    public static float[,] pins_arr9 =
    {
        { -4.51f, 0.95f, 5.07f },
        { -6.68f, 0.95f, 2.76f},
        { -7.43f, 0.95f, -0.26f},
        { -2.96f, 0.95f, -3.42f},
        { -5.13f, 0.95f, -5.63f},
        { -2.21f, 0.95f, -0.73f},
        { 2.27f, 0.95f, 0.68f  },
        { 3.73f, 0.95f, -1.96f},
        { 6.18f, 0.95f, -3.61f},
        { -0.28f, 0.95f, 6.71f},
        { 2.22f, 0.95f, 5.63f},
        { 5.14f, 0.95f, 4.17f}
    };


    public static float[,] CreatePinsData()
    {
        // A missing key reads as 0 and selects the starting layout, in which case the stored seed
        // is neither read nor written.
        var completedLevel = PlayerPrefs.GetInt(CirclePoolCanvas.LEVEL_COMPLETED, 0);

        if (completedLevel == 0)
        {
            return pins_arr0;
        }

        // The int overload excludes the upper bound, so the roll is 1 to 9.
        var mapSeed = Random.Range(1, 10);
        var lastMapSeed = PlayerPrefs.GetInt(CirclePoolCanvas.LAST_MAP_SEED, -1);

        // A stored seed overrides the fresh roll. For example, the first call after level 0 rolls
        // 4 and stores it, and later calls return pins_arr4 for as long as 4 stays stored.
        if (lastMapSeed != -1)
        {
            mapSeed = lastMapSeed;
        } 
        
       
        // The seed is written on every call, even when it is unchanged.
        PlayerPrefs.SetInt(CirclePoolCanvas.LAST_MAP_SEED, mapSeed);
        

        Debug.Log("CreatePinsData : pins_arr" + mapSeed);

        if (mapSeed == 1) return pins_arr1;
        if (mapSeed == 2) return pins_arr2;
        if (mapSeed == 3) return pins_arr3;
        if (mapSeed == 4) return pins_arr4;
        if (mapSeed == 5) return pins_arr5;
        if (mapSeed == 6) return pins_arr6;
        if (mapSeed == 7) return pins_arr7;
        if (mapSeed == 8) return pins_arr8;
        if (mapSeed == 9) return pins_arr9;
        
        // Reached only when the stored seed lies outside 1 to 9; such values fall back to layout
        // 1.
        return pins_arr1;
    }

}
