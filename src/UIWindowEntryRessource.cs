using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// References to one list row's description, background and star objects.
/// </summary>
public class UIWindowEntryRessource : MonoBehaviour {

	 public Text uiDescription;
	 public Image uiBackground;
	 public GameObject[] uiStars;
}
