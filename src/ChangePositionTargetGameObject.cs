/*
 * Moves this UI element between two anchored positions depending on whether any watched GameObject
 * is active or any watched Image is enabled. Update polls that state every frame and writes
 * anchoredPosition only when it flips, using _isTopPosition as the remembered state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangePositionTargetGameObject : MonoBehaviour
{
    [SerializeField]
    private GameObject[] targets;

    [SerializeField]
    private Image[] targetsImages;

    [SerializeField]
    private float bottomPosition = 15;

    /// <summary>
    /// Starts false, so a first frame with nothing active writes nothing and the element keeps its
    /// authored position until a target turns on.
    /// </summary>
    private bool _isTopPosition;
    private RectTransform _myRectTransform;

    /// <summary>
    /// When true, the chosen position is reapplied every frame, so edits to the two test vectors in
    /// the Inspector show at once.
    /// </summary>
    public bool isDebug = false;
    public Vector3 test_anchoredPosition_up;
    public Vector3 test_anchoredPosition_down;

    private void Awake()
    {
        _myRectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        if (IsSomeObjectActive()) {
            if (!_isTopPosition || isDebug) {
                _isTopPosition = true;
                _myRectTransform.anchoredPosition = test_anchoredPosition_up;
            }
        }
        else {
            if (_isTopPosition || isDebug) {
                _isTopPosition = false;
                _myRectTransform.anchoredPosition = test_anchoredPosition_down;
            }
        }
    }

    private bool IsSomeObjectActive()
    {
        for (int i = 0; i < targets.Length; i++) {
            if (targets[i].activeSelf) {
                return true;
            }
        }
        for (int i = 0; i < targetsImages.Length; i++) {
            if (targetsImages[i].enabled) {
                return true;
            }
        }
        return false;
    }
}
