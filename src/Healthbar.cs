/*
 * Health bar bound to the CharLife found under this object's root. Each OnHealthChanged event sets
 * the fill to current/max and restarts a coroutine. The coroutine makes every cached child Image
 * opaque, holds for showTime, then fades them over disappearingTime. The images start transparent.
 * An in-world bar turns to face the main camera every physics step.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Healthbar : MonoBehaviour
{
    public Image healthbar;
    public bool inWorld;
    public float showTime;
    public float disappearingTime;
    private CharLife dObj;
    IEnumerator coroutine;
    Image[] healthImages;

    private void Awake()
    {
        // Only images present at Awake are faded; images added later keep their own alpha.
        healthImages = gameObject.GetComponentsInChildren<Image>();
        
        if (dObj == null)
        {
            dObj = transform.root.GetComponentInChildren<CharLife>();
        }
    }

    private void Start()
    {
        if (dObj != null)
        {
            // OnEnable runs before Start and has attached the handler already; it is taken off
            // first so that it is attached once.
            dObj.OnHealthChanged -= UpdateHealthBar;
            dObj.OnHealthChanged += UpdateHealthBar;
        }

        foreach (var healthImage in healthImages)
        {
            healthImage.color = new Color(healthImage.color.r, healthImage.color.g, healthImage.color.b, 0);
        }
    }

    private void FixedUpdate()
    {
        if (inWorld)
        {
            transform.LookAt(UnityEngine.Camera.main.transform.position);
        }
    }

    private void OnEnable()
    {
        if (dObj != null)
        {
            dObj.OnHealthChanged += UpdateHealthBar;
        }
    }

    private void OnDisable()
    {
        if (dObj != null)
        {
            dObj.OnHealthChanged -= UpdateHealthBar;
        }
    }

    private void OnDestroy()
    {
        if (dObj != null)
        {
            dObj.OnHealthChanged -= UpdateHealthBar;
        }
    }

    public void UpdateHealthBar(float currentHP, float maxHP)
    {
        // A hit leaving 30 of 120 HP gives a fill of 0.25.
        float ratio = currentHP/maxHP;
        healthbar.fillAmount = ratio;

        // Stopping the running fade lets every change restart at full opacity. It works because
        // the same IEnumerator instance that was started is passed back.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }

        coroutine = HealthDisappearer();
        StartCoroutine(coroutine);
    }

    public IEnumerator HealthDisappearer()
    {
        foreach (var healthImage in healthImages)
        {
            healthImage.color = new Color(healthImage.color.r, healthImage.color.g, healthImage.color.b, 1);
        }

        yield return new WaitForSeconds(showTime);
        float t = 0;
        while (t < disappearingTime)
        {
            foreach (var healthImage in healthImages)
            {
                healthImage.color = new Color(healthImage.color.r, healthImage.color.g, healthImage.color.b,
                    Mathf.Lerp(1, 0, t/disappearingTime));
            }
            // Steps about one frame at a time. At t halfway through disappearingTime the alpha is
            // 0.5.
            yield return new WaitForSeconds(Time.deltaTime);
            t += Time.deltaTime;
        }
    }
}
