using System.Linq;
using System.Globalization;

/// <summary>
/// An aircraft type's upgradable stats. Each stat grows by its increment per upgrade; its Perc is
/// the stat as a fraction of its maximum, and at 1 it cannot be upgraded further.
/// </summary>
public class AirplaneData
{
    public enum PlaneType
    {
        Plane,
        BigPlane,
        FastPlane
    }

    const float MaxWaterCapacity = 3f;
    const float MaxMoveSpeed = 5f;
    const float MaxRadiusOfEffect = 3f;
    const float MaxWaterRefillRate = 2f;

    public PlaneType Type;
    public float WaterCapacity = 1f;
    public float MoveSpeed = 2f;
    public float RadiusOfEffect = 1.5f;
    public float WaterRefillRate = 0.5f;

    public float WaterCapacityIncrement = 0.25f;
    public float MoveSpeedIncrement = 0.25f;
    public float RadiusOfEffectIncrement = 0.25f;
    public float WaterRefillRateIncrement = 0.25f;

    public float WaterCapacityPerc { get { return WaterCapacity / MaxWaterCapacity; } }
    public float MoveSpeedPerc { get { return MoveSpeed / MaxMoveSpeed; } }
    public float RadiusOfEffectPerc { get { return RadiusOfEffect / MaxRadiusOfEffect; } }
    public float WaterRefillRatePerc { get { return WaterRefillRate / MaxWaterRefillRate; } }

    /// <summary>
    /// The big plane carries more and flies slower; the fast one flies faster and carries less.
    /// </summary>
    public static AirplaneData GetBaseStats(PlaneType type)
    {
        var data = new AirplaneData();
        data.Type = type;
        if (type == PlaneType.BigPlane)
        {
            data.WaterCapacity = 2f;
            data.MoveSpeed = 1.5f;
            data.RadiusOfEffect = 2f;
        }
        else if (type == PlaneType.FastPlane)
        {
            data.WaterCapacity = 0.75f;
            data.MoveSpeed = 3f;
            data.RadiusOfEffect = 1.25f;
            data.WaterRefillRate = 0.75f;
        }
        return data;
    }

    public override string ToString()
    {
        return string.Join("|", new[] { WaterCapacity, MoveSpeed, RadiusOfEffect, WaterRefillRate }.Select(f => f.ToString(CultureInfo.InvariantCulture)));
    }

    public void FromString(string str)
    {
        var parts = str.Split('|');
        WaterCapacity = float.Parse(parts[0], CultureInfo.InvariantCulture);
        MoveSpeed = float.Parse(parts[1], CultureInfo.InvariantCulture);
        RadiusOfEffect = float.Parse(parts[2], CultureInfo.InvariantCulture);
        WaterRefillRate = float.Parse(parts[3], CultureInfo.InvariantCulture);
    }
}
