/*
 * Switches the app between a menu, an AR mode and an I3D mode. The mode is stored in a static
 * field and six scene objects are toggled so that only the matching menu, UI and system remain
 * active. Start always opens the menu.
 */
using UnityEngine;

public class AppManager : MonoBehaviour {

	public enum eAppState
	{
		Menu,
		AR,
		I3D
	}

	/// <summary>
	/// Static, so other scripts can read the current mode without a reference to this component;
	/// Start resets it to Menu.
	/// </summary>
	public static eAppState appState = eAppState.Menu;

	public GameObject menuMaster, helpMaster, uiRA, uiI3D, systemRA, system3DI;

	// Use this for initialization
	void Start ( )
	{
        SwitchToMenu();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Quit ()
    {
        Application.Quit();
    }

    public void SwitchToModeRA ( )
	{
        appState = eAppState.AR;
		menuMaster.SetActive(false);
		helpMaster.SetActive(false);
		uiRA.SetActive(true);
		uiI3D.SetActive(false);
		systemRA.SetActive(true);
		system3DI.SetActive(false);
	}

	public void SwitchToModeI3D ( )
	{
        appState = eAppState.I3D;
        menuMaster.SetActive(false);
		helpMaster.SetActive(false);
		uiRA.SetActive(false);
		uiI3D.SetActive(true);
		systemRA.SetActive(false);
		system3DI.SetActive(true);
    }

	public void SwitchToMenu ( )
    {
        appState = eAppState.Menu;
		menuMaster.SetActive(true);
		helpMaster.SetActive(false);
		uiRA.SetActive(false);
		uiI3D.SetActive(false);
		systemRA.SetActive(false);
		system3DI.SetActive(false);
	}

}
