/*
 * Slides a UI panel between an open and a closed anchored position, either at once or by easing
 * over several frames in a coroutine. The shown flag records the intended state, and ShowHide and
 * ShowHideWithTransition both choose their direction from it.
 */
using UnityEngine;
using System.Collections;

public class BandeauAnim : MonoBehaviour {

    public bool shown;

    public RectTransform target;
    public Vector3 posOpen, posClosed;

    void Start () {

        // Flipping first makes the inspector value the starting state: with shown set to true it
        // becomes false, so ShowHide calls Show.
        shown = !shown;
        ShowHide();
    }
	
	public void ShowHide ()
    {
        if(shown)
            Hide();
        else
            Show();
    }

    public void ShowHideWithTransition()
    {
        if (shown)
        {
            // The opposite transition is stopped by name so two coroutines do not pull the
            // position in turn; StopCoroutine with a string only finds coroutines started with a
            // string.
            StopCoroutine("ShowTransition");
            StartCoroutine("HideTransition");
        }
        else
        {
            StopCoroutine("HideTransition");
            StartCoroutine("ShowTransition");
        }
    }

    public void Hide()
    {
        target.anchoredPosition3D = posClosed;
        shown = false;
    }

    public IEnumerator HideTransition()
    {
        Vector3 position = target.anchoredPosition3D;
        // Each frame moves 10% of the remaining distance, for example 100 units away goes to 90,
        // then 81, until within 0.1; if the panel already starts within 0.1, the loop body never
        // runs and shown is left as it was.
        while (Vector3.Distance(position, posClosed) > 0.1f)
        {
            // Re-reads the live position each frame, so moves made elsewhere during the transition
            // are picked up.
            position = target.anchoredPosition3D;
            position = Vector3.Lerp(position, posClosed, 0.1f);
            target.anchoredPosition3D = position;
            shown = false;
            yield return null;
        }
    }

    public void Show()
    {
        target.anchoredPosition3D = posOpen;
        shown = true;
    }

    public IEnumerator ShowTransition()
    {
        Vector3 position = target.anchoredPosition3D;
        while (Vector3.Distance(position, posOpen) > 0.1f)
        {
            position = target.anchoredPosition3D;
            position = Vector3.Lerp(position, posOpen, 0.1f);
            target.anchoredPosition3D = position;
            shown = true;
            yield return null;
        }
    }
}
