/*
 * Waits until FireSimulation reports its generation done. It then creates one water meter under
 * this object for each object tagged "Airplane" and hands the meter that object's WaterBomber.
 * This happens once, so planes tagged later get no meter.
 */
using fenladex.game;
using UnityEngine;
using System.Collections;

public class AirplaneGUIInstantionator : MonoBehaviour 
{
    public GameObject WaterMeterPrefab;
    IEnumerator Start()
    {
        FireSimulation fire = Dependencies.Get<FireSimulation>();

        while (fire.GenerationDone == false)
        {
            yield return null;
        }

        GameObject[] planes = GameObject.FindGameObjectsWithTag("Airplane");
        foreach (var item in planes)
        {
            var go = (GameObject)Instantiate(WaterMeterPrefab);
            go.transform.SetParent(transform);
            go.GetComponent<AirplaneGUI>().Airplane = item.GetComponent<WaterBomber>();
        }
    }
}
