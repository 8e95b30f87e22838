using UnityEngine;

/// <summary>
/// One tube and fog color pair of the ball arena.
/// </summary>
public class PoolTubeColor
{
    public Color tubeColor;
    public Color fogColor;
}
