/*
 * From the context menu, sets every active Text under this object, itself included, to colorText.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetTextColor : MonoBehaviour {

    public Color colorText = Color.black;

    [ContextMenu("SetColorAnyText")]
    public void SetColorAnyText() {
		var alltext = GetComponentsInChildren<Text> ();
		foreach (var a in alltext) {
            a.color = colorText;
        }
    }
}
