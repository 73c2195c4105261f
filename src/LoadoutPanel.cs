using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using fenladex.game;
using fenladex.gui;

public class LoadoutPanel : MonoBehaviour {
	
	public Text Label;

    IEnumerator Start()
    {
		Label.text = Localization.Get("generating_forest");
		
		while (Dependencies.Get<FireSimulation>().GenerationDone == false)
        {
			yield return null;
        }

		// Keeps the generating text on screen for at least one frame even when generation is
		// already done.
		yield return null; // wait 1 frame to let panel update again so that the text "generating forest is shown"
		
		Anim anim = GetComponent<Anim>();
		anim.StartAnim(Anim.InOut.Out);
		// Subscribed after StartAnim; this only works if Done is raised later and not during
		// StartAnim.
		anim.Done += DestroyThis;
        
    }
    
    void Update()
    { // make sure panel is on top
        GetComponent<RectTransform>().SetAsLastSibling();
    }
    
    void DestroyThis()
    {
        Destroy(gameObject);
    }
}
