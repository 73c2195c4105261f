/*
 * Writes Version plus the integer read from the "buildVersion" text resource into the Text, so
 * "0.1" and 42 give "0.1.42". It also runs in edit mode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[ExecuteInEditMode]
public class BuildVersionLabel : MonoBehaviour
{
    public string Version = "0.1";

    void Start()
    {
        var txtFile = Resources.Load<TextAsset>("buildVersion");
        var buildNr = Convert.ToInt32(txtFile.ToString());
        GetComponent<Text>().text = Version + "." + buildNr;                   
    }
}
