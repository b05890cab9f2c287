using UnityEngine;
using UnityEngine.UI;

public enum UINotificationParameters
{
	TopSmall
}

/// <summary>
/// A notification on its own canvas showing an icon and a text for some seconds; a click calls the
/// handler and, with closeOnClick, closes it.
/// </summary>
public class UINotification : MonoBehaviour
{
	public delegate void UINotificationClickHandler();

	public Image icon;
	public Text text;
	public Button button;
	public UINotificationParameters parameters;

	public static UINotification ShowNotification(Sprite icon, string text, float seconds, bool closeOnClick, UINotificationClickHandler onClick, UINotificationParameters parameters)
	{
		GameObject go = new GameObject("UINotification", typeof(Canvas));
		UINotification n = go.AddComponent<UINotification>();
		n.icon = go.AddComponent<Image>();
		n.icon.sprite = icon;
		n.text = new GameObject("Text").AddComponent<Text>();
		n.text.transform.SetParent(go.transform);
		n.text.text = text;
		n.button = go.AddComponent<Button>();
		n.parameters = parameters;
		n.button.onClick.AddListener(() =>
		{
			if (onClick != null) onClick();
			if (closeOnClick) Destroy(go);
		});
		UIManager.SetToFront(go.GetComponent<Canvas>());
		Destroy(go, seconds);
		return n;
	}

	void OnDestroy()
	{
		UIManager.Remove(GetComponent<Canvas>());
	}
}
