using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in holds one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the example's scene, after its first frame.
/// </summary>
public class ShowroomTests
{
	/// <summary>
	/// The order here sets the order of the digits in ActiveRoots.
	/// </summary>
	static readonly string[] roots = { "Menu", "Help", "UIRA", "UII3D", "SystemRA", "SystemI3D" };

	public ShowroomTests()
	{
		ShowroomScene.Build();
	}

	static GameObject Find(string name) => ShowroomScene.Find(name);
	static AppManager App => Find("App").GetComponent<AppManager>();
	static UIManager UI => Find("UII3D").GetComponent<UIManager>();
	static UIWindowRessource Window => Find("Window").GetComponent<UIWindowRessource>();
	static RectTransform Rect(Component c) => (RectTransform)c.transform;
	static float Yaw(string name) => Find(name).transform.rotation.eulerAngles.y;

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			PlayerLoop.RunFrame();
	}

	static void Mouse(float x, float y)
	{
		// The position and the held button stay set after this frame until a test changes them, so
		// back-to-back calls make a drag.
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseHeld = true;
		Frames(1);
	}

	/// <summary>
	/// One frame with these fingers down (x, y pairs); none lifts them all.
	/// </summary>
	static void Fingers(params float[] xy)
	{
		// Touches are matched to fingers by index. After an empty call, the next call's fingers
		// all Begin instead of Moving from the last ones.
		Input.fingers.Clear();
		for (int i = 0; i < xy.Length; i += 2)
			Input.fingers.Add(new Vector2(xy[i], xy[i + 1]));
		Frames(1);
	}

	static void AssertNear(float expected, float actual) => Assert.InRange(actual, expected - 0.01f, expected + 0.01f);

	static void AssertSameRotation(Quaternion expected, Quaternion actual)
	{
		// Compares where forward and up land instead of the four numbers, so q and -q, the same
		// rotation, count as equal.
		Assert.InRange(Vector3.Distance(expected * Vector3.forward, actual * Vector3.forward), 0, 1e-4f);
		Assert.InRange(Vector3.Distance(expected * Vector3.up, actual * Vector3.up), 0, 1e-4f);
	}

	/// <summary>
	/// One digit per root in roots order, 1 for active; "001010" means UIRA and SystemRA are on.
	/// </summary>
	static string ActiveRoots() => string.Concat(roots.Select(r => Find(r).activeSelf ? 1 : 0));

	static void AssertSwitch(System.Action switchTo, AppManager.eAppState state, string expected)
	{
		for (int i = 0; i < roots.Length; i++)
			Find(roots[i]).SetActive(expected[i] == '0');
		switchTo();
		Assert.Equal(state, AppManager.appState);
		Assert.Equal(expected, ActiveRoots());
	}

	[Fact]
	public void Modes_EachSwitchSetsAllSixRootsAndTheState()
	{
		// After Build, only Menu is on.
		Assert.Equal("100000", ActiveRoots());
		AssertSwitch(App.SwitchToModeRA, AppManager.eAppState.AR, "001010");
		AssertSwitch(App.SwitchToModeI3D, AppManager.eAppState.I3D, "000101");
		AssertSwitch(App.SwitchToMenu, AppManager.eAppState.Menu, "100000");

		bool quit = false;
		System.Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		App.Quit();
		// The event is static, so the handler is removed again before the next test builds its
		// scene.
		Application.quitting -= onQuit;
		Assert.True(quit);
	}

	[Fact]
	public void InfoWindow_BuildsOneRowPerEntryAndReplacesThem()
	{
		App.SwitchToModeI3D();
		// The key stays in the set, but GetKeyDown is true only on the first frame it is held.
		Input.keysHeld.Add(KeyCode.Alpha0);
		Frames(1);
		UIWindow w = UI.windowDB[0];
		Assert.True(Window.gameObject.activeSelf);
		Assert.Equal("Cuisine", Window.uiTitle.text);
		Assert.Equal(w.colorOn, Window.uiSubTitleLeft.color);
		Assert.Equal(w.colorLight, Window.uiSubtitleRight.color);
		Assert.Equal("Aménagements", Find("SubtitleLeftText").GetComponent<Text>().text);
		Assert.Equal("Niveau de travaux", Find("SubtitleRightText").GetComponent<Text>().text);

		var rows = Window.uiEntries;
		Assert.Equal(new[] { "Carrelage", "Meubles sur mesure", "Plomberie" }, rows.Select(r => r.uiDescription.text));
		Assert.All(rows, r => Assert.Same(r.transform, r.uiDescription.transform.parent));
		// Row backgrounds alternate between the two sprites, starting light.
		Assert.Equal(new[] { "light", "dark", "light" }, rows.Select(r => r.GetComponent<Image>().sprite.name));
		// No animation button: the rows start at its height, 40, and stack down by each lineHeight.
		Assert.Equal(new[] { 40f, 10f, -32f }, rows.Select(r => Rect(r).anchoredPosition.y));
		Assert.Equal(new[] { 30f, 42f, 30f }, rows.Select(r => Rect(r).sizeDelta.y));
		for (int i = 0; i < rows.Count; i++)
			Assert.Equal(Enumerable.Range(0, 5).Select(s => s < w.entries[i].workLoad ? w.colorOn : w.colorOff), rows[i].uiStars.Select(s => s.GetComponent<Image>().color));

		UI.SetWindow(1);
		// Destroy waits for the end of the frame. Right after the switch, the three old rows and
		// the two new ones all hang under Rows; one frame later only line0 and line1 remain.
		Assert.Equal(5, Window.entryMaster.transform.Cast<Transform>().Count());
		Frames(1);
		Assert.Equal(new[] { "line0", "line1" }, Window.entryMaster.transform.Cast<Transform>().Select(t => t.gameObject.name));
		Assert.False(Window.uiSubtitleRight.gameObject.activeSelf);
		// Window 1 shows no stars, and each star's Image is expected to be all zeros.
		Assert.All(Window.uiEntries.SelectMany(r => r.uiStars), s => Assert.Equal(new Color(0, 0, 0, 0), s.GetComponent<Image>().color));

		UI.SetWindow(3);
		Assert.Equal("Salon", Window.uiTitle.text);
		Assert.Equal(2, Window.uiEntries.Count);
	}

	[Fact]
	public void WindowAnimation_TriggersTheLinkedAnimatorAndShowsTheViewer()
	{
		// No frame runs first, so SetWindow alone has to set the button's state.
		UI.SetWindow(1);
		Assert.True(Window.uiAnimation.gameObject.activeSelf);
		UI.PlayActiveAnimation();
		Assert.Equal(new[] { "OpenRoof" }, Find("House").GetComponent<Animator>().triggers);
		Assert.True(Window.uiAnimationViewer.gameObject.activeSelf);
		Assert.True(Find("AnimationCamera").activeSelf);
		UI.EndActiveAnimation();
		Assert.False(Window.uiAnimationViewer.gameObject.activeSelf);
		Assert.False(Find("AnimationCamera").activeSelf);
		// Without a linked camera, showing another window still closes the viewer.
		UI.windowDB[1].linkedCamera = null;
		UI.SetWindow(1);
		UI.PlayActiveAnimation();
		UI.SetWindow(0);
		Assert.False(Window.uiAnimationViewer.gameObject.activeSelf);
	}

	[Fact]
	public void MoreInfo_SitsUnderTheLastRow()
	{
		UI.SetWindow(2);
		Assert.True(Window.uiMore.activeSelf);
		Assert.False(Window.uiInfo.activeSelf);
		// Rows at 40 and 10, 30 high: the last ends at -20, and the group goes 20 under it.
		Assert.Equal(-40f, Rect(Window.uiInfoGroup.transform).anchoredPosition.y);
		Assert.Equal(80f, Rect(Window.uiInfo.transform).sizeDelta.y);
		Assert.Equal(UI.windowDB[2].moreInfo, Window.uiMoreInfo.text);
	}

	[Fact]
	public void WindowData_SaveThenLoadGivesTheSameWindows()
	{
		string path = Path.Combine(Path.GetTempPath(), "showroom-windows-test.xml");
		UIWindowList list = UIWindowList.Load(Path.Combine(System.AppContext.BaseDirectory, "data", "windows.xml"));
		list.Save(path);
		// Each window is flattened to one string, so the two lists are compared field by field,
		// entries included.
		System.Func<UIWindow, string> describe = w => string.Join("|", w.title, w.colorOn, w.colorOff, w.colorLight, w.hasAnimation, w.triggerParameter, w.showStars, w.hasMoreInfo, w.moreInfo, w.infoLineHeight,
			string.Join(";", w.entries.Select(e => e.lineHeight + "," + e.description + "," + e.workLoad)));
		Assert.Equal(list.windowDB.Select(describe), UIWindowList.Load(path).windowDB.Select(describe));
		Assert.Equal(3, list.windowDB.Count);
		File.Delete(path);
	}

	[Fact]
	public void SlidingPanel_TogglesAtOnceOrEasesAndTurnsBack()
	{
		App.SwitchToModeI3D();
		Frames(1);
		BandeauAnim panel = Find("Bandeau").GetComponent<BandeauAnim>();
		Assert.Equal(-100f, panel.target.anchoredPosition.y);
		// ShowHide jumps straight to the end spot, 0 when shown and -100 when hidden.
		panel.ShowHide();
		Assert.True(panel.shown);
		Assert.Equal(0f, panel.target.anchoredPosition.y);
		panel.ShowHide();
		Assert.Equal(-100f, panel.target.anchoredPosition.y);

		// Each transition is turned back mid-way: the one before must stop, or the two settle between.
		panel.ShowHide();
		panel.ShowHideWithTransition();
		Frames(5);
		Assert.False(panel.shown);
		// Five frames into the turned-back close, the panel is expected to be between the two
		// ends.
		Assert.InRange(panel.target.anchoredPosition.y, -90f, -10f);
		panel.ShowHideWithTransition();
		// 100 frames are enough to settle within 0.1 of the open spot.
		Frames(100);
		Assert.True(panel.shown);
		Assert.InRange(panel.target.anchoredPosition.y, -0.1f, 0f);

		panel.ShowHide();
		panel.ShowHideWithTransition();
		Frames(5);
		panel.ShowHideWithTransition();
		Frames(100);
		Assert.False(panel.shown);
		Assert.InRange(panel.target.anchoredPosition.y, -100f, -99.9f);
	}

	[Fact]
	public void View3D_TurnsZoomsPansWithinItsLimitsAndResets()
	{
		App.SwitchToModeI3D();
		Frames(1);
		// This first frame is the press at x 100; the next one drags 40 px. From the starting yaw
		// of 30, the test expects 30 + 3.33.
		Mouse(100, 100);
		Mouse(140, 100);
		// 40 px at 5 degrees a second per pixel, over one 60th of a second.
		AssertNear(33.33f, Yaw("TargetX"));
		Mouse(140, 100);
		// A still frame later, Pivot has only partly caught up with TargetX, so its yaw lies
		// between 30 and 33.33.
		Assert.InRange(Yaw("Pivot"), 30.01f, 33.33f);
		Mouse(300, 100);
		// The test expects a 160 px jump within one frame to leave TargetX's yaw unchanged.
		AssertNear(33.33f, Yaw("TargetX"));

		Transform cam = Find("CameraI3D").transform;
		Fingers(100, 100, 200, 100);
		Fingers(0, 100, 300, 100);
		// The fingers go from 100 px apart to 300 px apart, and the camera is expected to move in
		// from z -6 to -5.4.
		AssertNear(-5.4f, cam.localPosition.z);
		Fingers(-2000, 100, 2000, 100);
		// A 4000 px spread hits the minimum distance 2, so z stops exactly at -2.
		Assert.Equal(-2f, cam.localPosition.z);

		Fingers();
		Input.keysHeld.Add(KeyCode.LeftAlt);
		// With LeftAlt held, a 10 px drag moves TargetX in x and z instead of turning it.
		Mouse(310, 100);
		Input.keysHeld.Clear();
		Vector3 pan = Find("TargetX").transform.localPosition;
		AssertNear(-0.0836f, pan.x);
		AssertNear(0.0549f, pan.z);

		// 90 px a frame pitches 7.5 degrees: from 20 it stops at 87.5, then back up at 5.
		Transform pitch = Find("TargetY").transform;
		for (int i = 1; i < 20; i++)
			Mouse(310, 100 - 90 * i);
		AssertNear(87.5f, pitch.localRotation.eulerAngles.x);
		for (int i = 20; i > 0; i--)
			Mouse(310, 100 - 90 * i);
		AssertNear(5f, pitch.localRotation.eulerAngles.x);

		// Reset is expected to restore the camera's z of -6 and TargetX's origin, and to bring
		// both the targets and the rig back to yaw 30 and pitch 20.
		cam.GetComponent<I3DInteractionManager>().Reset();
		Assert.Equal(-6f, cam.localPosition.z);
		Assert.Equal(Vector3.zero, Find("TargetX").transform.localPosition);
		AssertNear(30f, Yaw("TargetX"));
		AssertNear(30f, Yaw("Pivot"));
		AssertNear(20f, pitch.localRotation.eulerAngles.x);
		AssertNear(20f, Find("Pitch").transform.localRotation.eulerAngles.x);
	}

	[Fact]
	public void ViewAR_TurnsTheOtherWayZoomsAndPansByTheFactor()
	{
		App.SwitchToModeRA();
		Frames(1);
		Mouse(100, 100);
		Mouse(140, 100);
		// The same 40 px drag as in the 3D view turns the AR target the other way: 30 - 3.33.
		AssertNear(26.67f, Yaw("TargetXRA"));

		// The mouse is released so that the fingers are the only input.
		Input.mouseHeld = false;
		Fingers(0, 100, 2000, 100);
		Fingers(900, 100, 1100, 100);
		// Pinching from 2000 px apart to 200 px zooms out past the maximum distance 10, so z stops
		// at -10.
		Assert.Equal(-10f, Find("CameraRA").transform.localPosition.z);

		Transform target = Find("TargetXRA").transform;
		// Lifting the two fingers first makes the three fingers below Begin as a new gesture.
		Fingers();
		Fingers(100, 100, 120, 100, 140, 100);
		Fingers(120, 110, 120, 100, 140, 100);
		AssertNear(-0.2f, target.localPosition.x);
		AssertNear(-0.1f, target.localPosition.z);
		// PivotRA follows the target only partway in one frame, so its x lies between 0 and the
		// target's -0.2.
		Assert.InRange(Find("PivotRA").transform.localPosition.x, -0.2f, -0.001f);

		Find("CameraRA").GetComponent<FPInteractionManager>().panEnabled = false;
		Vector3 before = target.localPosition;
		Fingers();
		Fingers(100, 100, 120, 100, 140, 100);
		Fingers(120, 110, 120, 100, 140, 100);
		// With pan disabled, the same three-finger move has to leave the target where it was.
		Assert.Equal(before, target.localPosition);
	}

	[Fact]
	public void AppInfoText_FillsEveryPlaceholderFromThePlayerSettings()
	{
		Assert.Equal("Showroom (Showroom) v1.0 - Example Company " + System.DateTime.UtcNow.Year, Find("About").GetComponent<Text>().text);

		LinkUIToParameter link = Find("About").GetComponent<LinkUIToParameter>();
		link.codedTextTemplate = "<BundleID>|<BundleVersionCode>|<UnityVersion>|<PersistentDataPath>|<Platform>|<SystemLanguage>|<Unknown>";
		// The copy is a new behaviour that has had no Start. Parented under the active Menu, it
		// reads the new template on the next frame.
		GameObject copy = Object.Instantiate(link.gameObject);
		copy.transform.SetParent(Find("Menu").transform, false);
		Frames(1);
		// <BundleVersionCode> is expected to give an empty string, and an unknown placeholder is
		// left as written.
		Assert.Equal(string.Join("|", "com.example.showroom", "", Application.unityVersion, Application.persistentDataPath, Application.platform, Application.systemLanguage, "<Unknown>"),
			copy.GetComponent<Text>().text);
	}

	[Fact]
	public void Emission_IsWhiteTimesTheGammaValue()
	{
		App.SwitchToModeI3D();
		Find("House").GetComponent<AnimateMaterialValues>().emissionValue = 0.25f;
		Frames(1);
		Color c = Find("House").GetComponent<AnimateMaterialValues>().mat.GetColor("_EmissionColor");
		// For 0.25, the sRGB encoding is 1.055 * 0.25^(1/2.4) - 0.055 ≈ 0.537. Color * float also
		// scales alpha, so all four channels read 0.537.
		Assert.Equal(new[] { 0.537f, 0.537f, 0.537f, 0.537f }, new[] { c.r, c.g, c.b, c.a }.Select(v => (float)System.Math.Round(v, 3)));
	}

	[Fact]
	public void Billboard_FollowsTheMainCameraInBothModes()
	{
		App.SwitchToModeI3D();
		Frames(1);
		AssertSameRotation(Find("CameraI3D").transform.rotation, Find("Label").transform.rotation);

		// The label is moved under SystemRA so that it stays active in AR mode.
		Find("Label").transform.SetParent(Find("SystemRA").transform, false);
		App.SwitchToModeRA();
		Find("CameraRA").GetComponent<FPInteractionManager>().rotationEnabled = false;
		// A turn about a tilted axis makes the camera's rotation more than a plain yaw and pitch,
		// so the label has to match a full rotation.
		Find("PivotRA").transform.localRotation = Quaternion.AngleAxis(-70, new Vector3(0, 1, 1));
		Frames(1);
		AssertSameRotation(Find("CameraRA").transform.rotation, Find("Label").transform.rotation);
	}

	[Fact]
	public void Turntable_TurnsWithASwipeAndOrbitCoastsToAStop()
	{
		App.SwitchToModeRA();
		Fingers(100, 100);
		Fingers(120, 100);
		// A 20 px swipe is expected to set the target's yaw to 10, while the turntable has turned
		// only partway toward it.
		AssertNear(10f, Yaw("TurntableTarget"));
		Assert.InRange(Yaw("Turntable"), 0.1f, 1f);

		Transform orbit = Find("Orbit").transform;
		Fingers();
		Fingers(100, 100);
		Fingers(100, 120);
		// The finger lifts after a 20 px upward swipe. The orbit is expected to keep rising on the
		// next frame, while x stays 0 and the distance stays 2.
		Fingers();
		float height = orbit.localPosition.y;
		Assert.InRange(height, 0.001f, 1f);
		Frames(1);
		Assert.True(orbit.localPosition.y > height);
		AssertNear(0f, orbit.localPosition.x);
		AssertNear(2f, orbit.localPosition.magnitude);
		Frames(300);
		height = orbit.localPosition.y;
		Frames(1);
		// After 300 frames the coasting has stopped, so one more frame leaves the height where it
		// is.
		AssertNear(height, orbit.localPosition.y);

		// Build clears the loop, so the scene is rebuilt in the middle of the test without the
		// earlier turns.
		ShowroomScene.Build();
		Find("Turntable").GetComponent<mvt_centre>().invertMobile = true;
		App.SwitchToModeRA();
		Fingers(100, 100);
		Fingers(120, 100);
		// With invertMobile set, the same swipe turns the target the other way, to -10, shown as
		// 350.
		AssertNear(350f, Yaw("TurntableTarget"));
	}
}
