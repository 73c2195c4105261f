/*
 * Creates a localized speech bubble on the canvas tagged "Canvas" and keeps it over a world point
 * each frame. That point is CustomFollower plus Offset when set, otherwise this object plus
 * Offset. With a positive DestroyDelay, the bubble pops in after StartDelay, shrinks away
 * DestroyDelay seconds later and is then destroyed; otherwise it stays. UseFirstAvailableAirCraft
 * takes the first "Airplane"-tagged object as the follower one frame after Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class SpeechBubble : MonoBehaviour 
{

	public GameObject SpeechBubblePrefab;
	public float StartDelay;
	public float DestroyDelay;
	public string Text;
	
	//optional
	[Header("Optional")]
	public Transform CustomFollower;
	public bool UseFirstAvailableAirCraft;
	public Vector3 Offset;
	
	RectTransform canvasRectT;
    RectTransform rectForm;

	// Use this for initialization
	IEnumerator Start () 
	{
		canvasRectT = GameObject.FindGameObjectWithTag("Canvas").GetComponent<RectTransform>();

		GameObject go = (GameObject) Instantiate(SpeechBubblePrefab);
		go.transform.SetParent(canvasRectT, false);

		rectForm = go.GetComponent<RectTransform>();
		rectForm.GetComponentInChildren<Text>().text = Localization.Get(Text);
		
		if (DestroyDelay > 0)
		{
			TweenParams settings = new TweenParams();
			settings.SetEase(Ease.OutElastic);
			settings.SetDelay(StartDelay);
			rectForm.localScale = Vector3.zero;
			// The bubble grows for 1 s with an elastic ease, and the shrink starts StartDelay +
			// DestroyDelay in and lasts 0.3 s. Example: StartDelay 2 and DestroyDelay 5 grow it
			// from 2 s to 3 s and shrink it from 7 s to 7.3 s.
			rectForm.DOScale(Vector3.one, 1).SetAs(settings);
	
			settings = new TweenParams();
			settings.SetDelay(StartDelay + DestroyDelay);
			Tweener t = rectForm.DOScale(Vector3.zero, 0.3f).SetAs(settings);
			t.OnComplete(DestroyGUI);
		}

		yield return null;
		
		if (UseFirstAvailableAirCraft)
		{
			GameObject airCraft = GameObject.FindGameObjectWithTag("Airplane");
			CustomFollower = airCraft.transform;	
		}
		
		yield break;
	}
	
	void DestroyGUI()
	{
		Destroy(rectForm.gameObject);
		// Disabling stops Update from moving the destroyed bubble.
		enabled = false;
	}

	// Update is called once per frame
	void Update () 
	{
		if (Camera.main == null) return;

		Vector2 pos;
		
		if (CustomFollower != null)
		{
			pos = Camera.main.WorldToViewportPoint(CustomFollower.position + Offset);	
		}
		else 
		{
			pos = Camera.main.WorldToViewportPoint(transform.position + Offset);
		}
			
		
        pos.x -= 50.0f / 100;
        pos.y -= 50.0f / 100;

        pos.x *= canvasRectT.sizeDelta.x;
        pos.y *= canvasRectT.sizeDelta.y;

        rectForm.anchoredPosition = pos;
        // Moving the bubble to the last sibling each frame keeps it drawn above the other canvas
        // children.
        rectForm.SetAsLastSibling();

    }
}
