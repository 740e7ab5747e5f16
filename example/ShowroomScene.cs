/*
 * Sets up in code what a scene load would hold: the player settings, an AppManager with six root
 * objects, two camera rigs, a turntable, the info window with its row template, and a sliding
 * panel. Clear runs first, so a second Build, as the tests do, starts from an empty loop with no
 * old objects, coroutines or input. The last step runs one frame, so every script on an active
 * object has had Start. Scripts on inactive objects, such as the window, row template and
 * animation camera, get Start only once they are shown.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of a scene load: the player settings, the objects that the scene file would hold
/// with their inspector fields, then the first frame, so that every Start has run.
/// </summary>
public static class ShowroomScene
{
	/// <summary>
	/// Objects are searched in creation order, so a duplicate name gives the earliest one; a
	/// missing name throws.
	/// </summary>
	public static GameObject Find(string name) => PlayerLoop.objects.First(g => g.name == name);

	public static void Build()
	{
		PlayerLoop.Clear();
		Application.companyName = "Example Company";
		Application.productName = "Showroom";
		Application.bundleIdentifier = "com.example.showroom";
		Application.version = "1.0";

		// The six roots are created with no parent, so "show" with no name lists them at top
		// level.
		AppManager app = Add("App", null).AddComponent<AppManager>();
		app.menuMaster = Add("Menu", null);
		app.helpMaster = Add("Help", null);
		app.uiRA = Add("UIRA", null);
		app.uiI3D = Add("UII3D", null);
		app.systemRA = Add("SystemRA", null);
		app.system3DI = Add("SystemI3D", null);

		GameObject about = Add("About", app.menuMaster, true);
		LinkUIToParameter link = about.AddComponent<LinkUIToParameter>();
		link.outputField = about.AddComponent<Text>();
		// The tests expect this template to give "Showroom (Showroom) v1.0 - Example Company"
		// followed by the year.
		link.codedTextTemplate = "<ProductName> (<AppName>) <Version> - <CompanyName> <Year>";

		// The interaction manager sits on the camera itself. TargetX and TargetY are handed to it
		// beside the Pivot and Pitch that carry the camera. The tests expect zoom to stop at z -2
		// and -10, from the limits 2 and 10.
		I3DInteractionManager i3d = Rig(app.system3DI, "CameraI3D", "", out GameObject targetX, out GameObject targetY).AddComponent<I3DInteractionManager>();
		i3d.targetReferenceX = targetX;
		i3d.targetReferenceY = targetY;
		i3d.minDistance = 2;
		i3d.maxDistance = 10;
		Add("Label", app.system3DI).AddComponent<align_to_camera>();
		GameObject house = Add("House", app.system3DI);
		AnimateMaterialValues emission = house.AddComponent<AnimateMaterialValues>();
		emission.mat = new Material { name = "HouseMaterial" };
		emission.emissionValue = 0.5f;
		Animator animator = house.AddComponent<Animator>();
		Camera animationCamera = Add("AnimationCamera", app.system3DI).AddComponent<Camera>();
		// Starts hidden; only windows with hasAnimation are linked to it below.
		animationCamera.gameObject.SetActive(false);

		FPInteractionManager fp = Rig(app.systemRA, "CameraRA", "RA", out targetX, out targetY).AddComponent<FPInteractionManager>();
		fp.targetReferenceX = targetX;
		fp.targetReferenceY = targetY;
		fp.minDistance = 2;
		fp.maxDistance = 10;
		// The chained assignment turns all three on.
		fp.rotationEnabled = fp.panEnabled = fp.zoomEnabled = true;
		GameObject turntable = Add("Turntable", app.systemRA);
		mvt_centre centre = turntable.AddComponent<mvt_centre>();
		centre.target = Add("TurntableTarget", app.systemRA);
		centre.speed = 0.5f;
		GameObject orbit = Add("Orbit", turntable);
		// Two units behind the turntable; the tests expect the orbit to stay at distance 2 as it
		// rises.
		orbit.transform.localPosition = new Vector3(0, 0, -2);
		orbit.AddComponent<mvt_hauteur>().speed = 0.5f;

		UIManager ui = app.uiI3D.AddComponent<UIManager>();
		// The path is taken from the executable's folder, not the working directory.
		ui.windowDB = UIWindowList.Load(Path.Combine(AppContext.BaseDirectory, "data", "windows.xml")).windowDB;
		foreach (UIWindow w in ui.windowDB.Where(w => w.hasAnimation))
		{
			w.linkedAnimator = animator;
			w.linkedCamera = animationCamera;
		}
		// Every UI object is made with ui set, so its RectTransform replaces the Transform before
		// it is parented, as AddComponent requires.
		GameObject window = Add("Window", app.uiI3D, true);
		UIWindowRessource rsc = ui.windowRsc = window.AddComponent<UIWindowRessource>();
		rsc.uiTitle = Add("Title", window, true).AddComponent<Text>();
		rsc.uiSubTitleLeft = Subtitle("SubtitleLeft", window);
		rsc.uiSubtitleRight = Subtitle("SubtitleRight", window);
		rsc.uiAnimation = Add("AnimationButton", window, true, 200, 40).AddComponent<Button>();
		rsc.uiAnimationViewer = Add("AnimationViewer", window, true).AddComponent<Button>();
		rsc.uiAnimationViewer.gameObject.SetActive(false);
		rsc.listBGlight = new Sprite { name = "light" };
		rsc.listBGdark = new Sprite { name = "dark" };
		GameObject row = Add("RowTemplate", window, true, 390, 30);
		rsc.uiEntryRsc = row.AddComponent<UIWindowEntryRessource>();
		rsc.uiEntryRsc.uiBackground = row.AddComponent<Image>();
		rsc.uiEntryRsc.uiDescription = Add("Description", row, true, 390, 30).AddComponent<Text>();
		rsc.uiEntryRsc.uiStars = Enumerable.Range(0, 5).Select(i => Add("Star" + i, row, true, 20, 20)).ToArray();
		foreach (GameObject star in rsc.uiEntryRsc.uiStars)
			star.AddComponent<Image>();
		// The template is made inactive, so it gets no Start or Update and is not among the rows
		// shown.
		row.SetActive(false);
		rsc.entryMaster = Add("Rows", window, true);
		rsc.uiInfoGroup = Add("InfoGroup", window, true);
		rsc.uiMore = Add("More", rsc.uiInfoGroup, true);
		rsc.uiInfo = Add("Info", rsc.uiInfoGroup, true, 390, 40);
		rsc.uiMoreInfo = Add("MoreInfo", rsc.uiInfo, true).AddComponent<Text>();
		window.SetActive(false);

		GameObject bandeau = Add("Bandeau", app.uiI3D, true, 800, 100);
		BandeauAnim panel = bandeau.AddComponent<BandeauAnim>();
		// This cast holds only because Add was called with ui set.
		panel.target = (RectTransform)bandeau.transform;
		// Closed is 100 below its open spot at 0; the tests expect it to start at -100.
		panel.posClosed = new Vector3(0, -100, 0);

		PlayerLoop.RunFrame();
	}

	/// <summary>
	/// Takes a RectTransform of width by height when ui is set. `if (parent)` goes through Object's
	/// bool conversion, so a null parent leaves a root. The false keeps the local values as given.
	/// </summary>
	static GameObject Add(string name, GameObject parent, bool ui = false, float width = 0, float height = 0)
	{
		GameObject g = new GameObject(name);
		if (ui)
			g.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
		if (parent)
			g.transform.SetParent(parent.transform, false);
		return g;
	}

	static Image Subtitle(string name, GameObject window)
	{
		// The caller gets the Image on the subtitle, while its text sits on a child named after it
		// plus "Text".
		GameObject subtitle = Add(name, window, true);
		Add(name + "Text", subtitle, true).AddComponent<Text>();
		return subtitle.AddComponent<Image>();
	}

	/// <summary>
	/// Pivot &gt; Pitch &gt; camera, with the targets TargetX &gt; TargetY beside it, all yawed 30 and
	/// pitched 20 degrees.
	/// </summary>
	static GameObject Rig(GameObject system, string camera, string suffix, out GameObject targetX, out GameObject targetY)
	{
		GameObject pivot = Add("Pivot" + suffix, system), pitch = Add("Pitch" + suffix, pivot), cam = Add(camera, pitch);
		targetX = Add("TargetX" + suffix, system);
		targetY = Add("TargetY" + suffix, targetX);
		// The chained assignments give Pivot and TargetX the same yaw, 30, and Pitch and TargetY
		// the same pitch, 20, so each rig starts where its targets are.
		pivot.transform.localRotation = targetX.transform.localRotation = Quaternion.AngleAxis(30, Vector3.up);
		pitch.transform.localRotation = targetY.transform.localRotation = Quaternion.AngleAxis(20, Vector3.right);
		// Six units back along local -z; the tests expect Reset to bring the camera back here.
		cam.transform.localPosition = new Vector3(0, 0, -6);
		// Both rigs' cameras get this tag. Camera.main takes the first tagged camera that is
		// active in the hierarchy, so whichever system root is active decides which camera is
		// main.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}
}
