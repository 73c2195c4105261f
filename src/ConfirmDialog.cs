/*
 * A modal question with either Yes and No buttons or a lone Close button, whose answer comes back
 * through a promise. Init must be called right after the dialog is created, because it makes the
 * deferred that the button handlers added in Start resolve. Each handler resolves the answer and
 * then destroys the dialog.
 */
using Promises;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmDialog : MonoBehaviour
{
    public enum Responses
    {
        Yes,
        No,
        Close
    }
    public Text QuestionText;
    public Button YesBtn;
    public Button NoBtn;
    public Button CloseBtn;
    private Deferred<Responses> deferred;

    void Start()
    {
        YesBtn.onClick.AddListener(delegate
        {
            deferred.Resolve(Responses.Yes);
            Destroy(gameObject);
        });
        NoBtn.onClick.AddListener(delegate
        {
            deferred.Resolve(Responses.No);
            Destroy(gameObject);
        });
        CloseBtn.onClick.AddListener(delegate
        {
            deferred.Resolve(Responses.Close);
            Destroy(gameObject);
        });
    }

    public Promise<Responses> Init(string questionText, bool showCloseOnly)
    {
        YesBtn.gameObject.SetActive(!showCloseOnly);
        NoBtn.gameObject.SetActive(!showCloseOnly);
        CloseBtn.gameObject.SetActive(showCloseOnly);

        QuestionText.text = questionText;
        deferred = new Deferred<Responses>();
        return deferred.Promise();
    }
}
