/*
 * Maps plane types to model prefabs through the ObjectMap base and adds no members.
 */
using UnityEngine;

public class AirplaneGraphicsMap : fenladex.ObjectMap<AirplaneData.PlaneType, GameObject>
{
}
