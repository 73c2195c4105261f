using UnityEngine;

/// <summary>
/// A box between two corners, such as the one ViewScroll keeps the camera in.
/// </summary>
[System.Serializable]
public class Volume
{
    public Vector3 Min;
    public Vector3 Max;
}
