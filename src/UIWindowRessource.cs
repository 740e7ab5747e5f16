/*
 * Inspector references to the parts of the shared window that UIManager fills, plus the row
 * template and the rows it has built.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIWindowRessource : MonoBehaviour {

    public Text uiTitle;
    public Image uiSubTitleLeft;
    public Image uiSubtitleRight;
    public Button uiAnimation;
    public Button uiAnimationViewer;

    public Image uiListElement;
    public Sprite listBGlight;
    public Sprite listBGdark;
    public UIWindowEntryRessource uiEntryRsc;
    public GameObject entryMaster;

    public GameObject uiMore, uiInfo, uiInfoGroup;
    public Button uiShowMore;
    public Text uiMoreInfo;
    public Button uiShowLess;

    /// <summary>
    /// SetWindow destroys and clears these before adding new rows.
    /// </summary>
    public List<UIWindowEntryRessource> uiEntries = new List<UIWindowEntryRessource>();
}
