/*
 * Fills one reusable window from the UIWindow data in windowDB. It sets the title and coloured
 * subtitles, shows or hides an animation button, and builds one row per entry with optional stars.
 * It then places an optional "more info" block below the rows. Rows are laid out by hand, with
 * currHeight tracking the offset downwards. Static fields hold the chosen window's animator,
 * trigger and camera so PlayActiveAnimation and EndActiveAnimation can drive them. Keys 0, 1 and 2
 * open the first three windows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	public UIWindowRessource windowRsc;
	public List<UIWindow> windowDB;
	/// <summary>
	/// The row most recently built by SetWindow; SetStars colours this row's stars, so it must be
	/// assigned before SetStars is called.
	/// </summary>
	UIWindowEntryRessource entryRsc;

	public static Animator activeAnimation;
	public static string activeTrigger;
	public static Camera animationCamera;

	public void Start ( )
	{
	}

	public void Update ( )
	{
		if ( Input.GetKeyDown(KeyCode.Alpha0) )
			SetWindow(0);
		
		if ( Input.GetKeyDown(KeyCode.Alpha1) )
			SetWindow(1);
		
		if ( Input.GetKeyDown(KeyCode.Alpha2) )
			SetWindow(2);
	}

	/// <summary>
	/// Expects SetWindow to have picked a window whose hasAnimation is true, which sets
	/// activeAnimation and activeTrigger.
	/// </summary>
	public void PlayActiveAnimation ( )
	{
		activeAnimation.SetTrigger(activeTrigger);
		windowRsc.uiAnimationViewer.gameObject.SetActive(true);
		if ( animationCamera )
			animationCamera.gameObject.SetActive(true);
	}

	public void EndActiveAnimation ( )
	{
		windowRsc.uiAnimationViewer.gameObject.SetActive(false);
		if ( animationCamera )
			animationCamera.gameObject.SetActive(false);
	}

	/// <summary>
	/// An nr of -1 hides every star; otherwise the first nr stars get colorOn and the rest
	/// colorOff. With 5 stars and nr 3, indices 0 to 2 are lit and 3 to 4 are dimmed. winID only
	/// selects the colours.
	/// </summary>
	public void SetStars(int winID, int nr)
	{
	    
		for ( int i = 0; i < entryRsc.uiStars.Length; i++ )
		{
		    Image _image = entryRsc.uiStars[i].GetComponent<Image>();
   	        if (_image != null)
               {
                 if (nr == -1)
					_image.color = Color.clear;
	   		     else
	   		     {
				   if ( i < nr )	
					   _image.color = windowDB[winID].colorOn;
				   else
				      _image.color = windowDB[winID].colorOff;
					}
				}
		}
	}

	public void SetWindow(int id)
	{
		// Ids at or beyond the list size are ignored.
		if ( id >= windowDB.Count )
			return;

        float currHeight = 0;
        
		windowRsc.gameObject.SetActive(true);
		// Closes the previous window's animation viewer before rebuilding.
		if ( activeAnimation )
			EndActiveAnimation();
		
		// Destroys the old rows before clearing the list; Unity defers Destroy until the end of
		// the frame.
		for ( int i = windowRsc.uiEntries.Count - 1; i > -1; i-- )
		{
			Destroy(windowRsc.uiEntries[i].gameObject);
		}
		windowRsc.uiEntries.Clear();
		
		windowRsc.uiTitle.text = windowDB[id].title;
		windowRsc.uiSubTitleLeft.color = windowDB[id].colorOn;
		windowRsc.uiSubTitleLeft.GetComponentInChildren<Text>().text = windowDB[id].subtitleLeft;
		windowRsc.uiSubtitleRight.color = windowDB[id].colorLight;

        if(windowRsc.uiSubtitleRight.GetComponentInChildren<Text>() != null)
		    windowRsc.uiSubtitleRight.GetComponentInChildren<Text>().text = windowDB[id].subtitleRight;

        windowRsc.uiSubtitleRight.gameObject.SetActive(windowDB[id].showStars);
		windowRsc.uiAnimation.gameObject.SetActive(windowDB[id].hasAnimation);

		if ( !windowDB[id].hasAnimation )
		{
            // Without the animation button, the first row moves up by that button's height to take
            // its place.
            currHeight = Mathf.CeilToInt(windowRsc.uiAnimation.GetComponent<RectTransform>().rect.height);
            
			activeAnimation = null;
			animationCamera = null;
		}
		else
		{
			activeAnimation = windowDB[id].linkedAnimator;
			activeTrigger = windowDB[id].triggerParameter;
			animationCamera = windowDB[id].linkedCamera;
		}

		GameObject tempEntryRess;
		Vector2 temp;
		Vector2 temp2;

		for ( int i = 0; i < windowDB[id].entries.Count; i++ )
		{
			tempEntryRess = Instantiate(windowRsc.uiEntryRsc.gameObject);
			tempEntryRess.name = "line" + i.ToString();
			tempEntryRess.transform.SetParent(this.windowRsc.entryMaster.transform, false);

			temp = tempEntryRess.GetComponent<RectTransform>().anchoredPosition;

			// Worked case: with the button hidden at a height of 40 and rows of 30 and 50, the
			// rows sit at template y plus 40 and plus 10, and currHeight ends at -40.
			temp.y += currHeight;
			tempEntryRess.GetComponent<RectTransform>().anchoredPosition = temp;
			temp2 = tempEntryRess.GetComponent<RectTransform>().sizeDelta;
			temp2.y = windowDB[id].entries[i].lineHeight;
			tempEntryRess.GetComponent<RectTransform>().sizeDelta = temp2;
			
			Image _image = tempEntryRess.GetComponent<Image>();
			// Even rows use the light background and odd rows the dark one.
			_image.sprite = i % 2 != 0 ? windowRsc.listBGdark : windowRsc.listBGlight;
			
			tempEntryRess.SetActive(true);

			entryRsc = tempEntryRess.GetComponent<UIWindowEntryRessource>();
			windowRsc.uiEntries.Add(entryRsc);
			entryRsc.uiDescription.text = windowDB[id].entries[i].description;
			if ( windowDB[id].showStars )
			{
				this.SetStars(id,windowDB[id].entries[i].workLoad);
				temp2 = entryRsc.uiDescription.GetComponent<RectTransform>().sizeDelta;
				// The description is narrower, 255 instead of 390, when stars share the row.
				temp2.x = 255;
				entryRsc.uiDescription.GetComponent<RectTransform>().sizeDelta = temp2;
			}
			else
			{
				this.SetStars(id,-1);
				temp2 = entryRsc.uiDescription.GetComponent<RectTransform>().sizeDelta;
				temp2.x = 390;
				entryRsc.uiDescription.GetComponent<RectTransform>().sizeDelta = temp2;
			}

            currHeight -= Mathf.CeilToInt(tempEntryRess.GetComponent<RectTransform>().rect.height);

		}

		windowRsc.uiMore.gameObject.SetActive(windowDB[id].hasMoreInfo);
		windowRsc.uiInfo.gameObject.SetActive(false);

		if ( windowDB[id].hasMoreInfo )
		{
			temp = windowRsc.uiInfoGroup.GetComponent<RectTransform>().anchoredPosition;
			// The info block sits 20 units below the last row.
			temp.y = currHeight - 20;
			windowRsc.uiInfoGroup.GetComponent<RectTransform>().anchoredPosition = temp;

            temp2 = windowRsc.uiInfo.GetComponent<RectTransform>().sizeDelta;
			temp2.y = windowDB[id].infoLineHeight;
			windowRsc.uiInfo.GetComponent<RectTransform>().sizeDelta = temp2;

			windowRsc.uiMoreInfo.text = windowDB[id].moreInfo;
		}
	}

}
