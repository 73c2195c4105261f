/*
 * Deactivates its GameObject at start when running on Platform, or on any other platform when
 * IfNot is set.
 */
using UnityEngine;

public class DisableForPlatform : MonoBehaviour
{
    public RuntimePlatform Platform;
    public bool IfNot;

    void Start()
    {
        if (IfNot)
        {
            if (Application.platform != Platform)
            {
                gameObject.SetActive(false);
            }    
        }
        else
        {
            if (Application.platform == Platform)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
