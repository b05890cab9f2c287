/*
 * Builds a modal reward dialog from the "GTADialogWindow" prefab in Resources, fills its title,
 * description, gold and XP texts, and wires the buttons to the caller's handlers. While the window
 * exists the game is held paused: Show sets AppInfo's Pause, Update sets it again each frame, and
 * Close clears it, removes the canvas from UIManager and destroys the window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GTADialogWindow : MonoBehaviour {

    public delegate void AcceptHadler();
    public delegate void DiscardHandler();

    public Button acceptButton;
    public Button discardButton;

    public Text expText;
    public Text goldText;

    public Text titleText;
    public Text descrText;

    public static GTADialogWindow Show(string title, string descr, int goldAward, int xpAward, AcceptHadler OnAccept = null, DiscardHandler OnDiscard = null)
    {
        GTADialogWindow prefab = Resources.Load<GTADialogWindow>("GTADialogWindow");
        GTADialogWindow obj = Instantiate<GTADialogWindow>(prefab);

        UIManager.SetToFront(obj.GetComponent<Canvas>());

        obj.transform.localScale = Vector3.one;
        obj.transform.SetAsLastSibling();

        // A button is shown only when its handler is given; a click runs the handler first and
        // then closes the window.
        obj.discardButton.gameObject.SetActive(OnDiscard != null);
        obj.acceptButton.gameObject.SetActive(OnAccept != null);

        obj.acceptButton.onClick.AddListener(() =>
        {
            if (OnAccept != null) OnAccept();
            obj.Close();
        });
        obj.discardButton.onClick.AddListener(() =>
        {
            if (OnDiscard != null) OnDiscard();
            obj.Close();
        });

        obj.descrText.text = descr;
        obj.titleText.text = title;

        obj.goldText.text = goldAward.ToString();
        obj.expText.text = xpAward.ToString();

        AppInfo.Instance.Pause = true;

        return obj;
    }

    void Update()
    {
        // Set again every frame so that if other code clears Pause while the dialog is open, it is
        // turned back on.
        AppInfo.Instance.Pause = true;
    }

    void Close()
    {
        UIManager.Remove(this.GetComponent<Canvas>());
        AppInfo.Instance.Pause = false;

        Destroy(this.gameObject);
    }
}
