/*
 * Shows messages one at a time in dialogs and returns a promise per message that resolves with the
 * message text when its button is clicked. Messages wait in a queue, and only the head is on
 * screen. Clicking a dialog removes it and opens the next one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Promises;

public class GenericDialogManager : MonoBehaviour 
{
	class Dialog
	{
		public Deferred<string> Deffered;
		public GameObject GameObj;
		public string Message;
	}
	
	public GameObject DialogPrefab;
	List<Dialog> queue = new List<Dialog>();
	
	void Awake()
	{
		Dependencies.Set(this);
	}
	
	public Promise<string> AddMessage(string message)
	{
		Deferred<string> deffered = new Deferred<string>();
		Promise<string> promise = deffered.Promise();
		
		Dialog dialog = new Dialog();
		dialog.Message = message;
		dialog.Deffered = deffered;
		
		queue.Add(dialog);
		
		// A count of one means no other dialog was showing, so this one opens at once. Otherwise
		// it waits its turn.
		if (queue.Count == 1)
		{
			OpenDialog(dialog);
		}
		
		return promise;
	}
	
	void OpenDialog(Dialog dialog)
	{
		GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
		GameObject dialogInstance = (GameObject) Instantiate(DialogPrefab);
		dialogInstance.transform.SetParent(canvas.transform, false);

		dialogInstance.transform.FindChild("Message").GetComponent<Text>().text = dialog.Message;
		
		// The lambda captures this dialog, so the button resolves and removes exactly the entry it
		// was built for.
		dialogInstance.GetComponentInChildren<Button>().onClick.AddListener(() => OnButton(dialog) );

		dialog.GameObj = dialogInstance;
	}
	
	void OnButton(Dialog dialog)
	{
		dialog.Deffered.Resolve(dialog.Message);
		Destroy(dialog.GameObj);
		
		if (queue.Contains(dialog))
		{
			queue.Remove(dialog);
		}
		
		// The new head, if any, is opened now that the old one is gone.
		if (queue.Count > 0)
		{
			OpenDialog(queue[0]);
		}
	}
}
