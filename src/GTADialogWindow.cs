/*
 * Builds a modal reward dialog from a Resources prefab, fills in its title, description and gold
 * and experience figures, and pauses the game until a button closes it. Show wires each button to
 * run its optional handler and then Close, which removes the canvas from the UI manager, unpauses
 * the game and destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class GTADialogWindow : MonoBehaviour {
    public Button acceptButton;

    public Button discardButton;

    public Text expText;

    public Text goldText;

    public Text titleText;

    public Text descrText;

    public delegate void AcceptHadler();

    public delegate void DiscardHandler();

    public static GTADialogWindow Show(string title, string descr, int goldAward, int xpAward, AcceptHadler OnAccept = null, DiscardHandler OnDiscard = null)
    {
        var link = Resources.Load<GTADialogWindow>("GTADialogWindow");
        var dialog = Instantiate(link);
        UIManager.SetToFront(dialog.GetComponent<Canvas>());
        dialog.transform.localScale = Vector3.one;
        dialog.transform.SetAsLastSibling();
        // Each button is shown only when its handler was supplied.
        dialog.discardButton.gameObject.SetActive(OnDiscard != null);
        dialog.acceptButton.gameObject.SetActive(OnAccept != null);
        dialog.acceptButton.onClick.AddListener(() =>
        {
            if (OnAccept != null)
            {
                OnAccept();
            }
            dialog.Close();
        });
        dialog.discardButton.onClick.AddListener(() =>
        {
            if (OnDiscard != null)
            {
                OnDiscard();
            }
            dialog.Close();
        });
        dialog.descrText.text = descr;
        dialog.titleText.text = title;
        dialog.goldText.text = goldAward.ToString();
        dialog.expText.text = xpAward.ToString();
        AppInfo.Instance.Pause = true;
        return dialog;
    }

    private void Update()
    {
        // Pause is set again every frame, so any other code that clears it while the dialog is
        // open is overridden on the next frame.
        AppInfo.Instance.Pause = true;
    }

    private void Close()
    {
        // Destroy takes effect at the end of the frame; until then Update must not pause again.
        enabled = false;
        UIManager.Remove(GetComponent<Canvas>());
        AppInfo.Instance.Pause = false;
        Destroy(gameObject);
    }
}
