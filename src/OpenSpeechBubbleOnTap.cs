/*
 * Each frame, watches for a single stationary tap on this object. On such a tap it adds a
 * SpeechBubble, copies the prefab, delays and text into it, and disables itself.
 */
using UnityEngine;
using fenladex.input;
using fenladex;

public class OpenSpeechBubbleOnTap : MonoBehaviour {

	public GameObject SpeechBubblePrefab;

	public float StartDelay;
	public float DestroyDelay;
	public string Text;

	TouchInput input;
	InputHelper inputHelper;

	// Use this for initialization
	void Start () {
	  input = Dependencies.Get<TouchInput>();
	  inputHelper = Dependencies.Get<InputHelper>();
	}
	
	// Update is called once per frame
	void Update () {
	    if(input.TouchCount == 1){
	      if(input.Touch.StationaryTapCount == 1 && inputHelper.ActiveObject == gameObject){
	        gameObject.AddComponent<SpeechBubble>();
	        var script = gameObject.GetComponent<SpeechBubble>();
	        script.SpeechBubblePrefab = SpeechBubblePrefab;
	        script.StartDelay = StartDelay;
	        script.DestroyDelay = DestroyDelay;
	        script.Text = Text;
	        // Disabling stops Update, so at most one bubble is added per enable.
	        enabled = false;
	      }
	    }
	}
}
