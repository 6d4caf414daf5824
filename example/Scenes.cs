/*
 * Builds each scene when Engine asks for it by index, and registers every object by name in
 * objects so the host can read and click it. Each add creates its object inactive, fills its
 * fields, then activates it. Awake and OnEnable therefore run at once, in build order, and an
 * object made inside another's setup wakes before that one. launch, run and click are the host's
 * controls: a fresh start, a span of frames, and a button press followed by one frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds each of the game's scenes from its classes on stand-in GameObjects, with
/// blank placeholder art, and sets their inspector fields before they wake, as a loaded scene does.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Build indices. Engine.launch loads start, and the garage's Select and level selection's Play
	/// request the next two.
	/// </summary>
	public const int start = 0, garage = 1, levelSelection = 2, driving = 3;
	/// <summary>
	/// Maps a name to its object and is filled by hidden. A later object with the same name
	/// replaces the entry. Nothing removes entries on a scene load, so a name from an unloaded
	/// scene still gives its destroyed object until it is rebuilt.
	/// </summary>
	public static Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	// A new start of the game on what PlayerPrefs kept: the SDKs start afresh too.
	public static void launch(){
		// These resets come before Engine.launch because that call builds scene 0 at once and its
		// scripts wake inside it; resetting afterwards would wipe what they set.
		ConsoliAds.Instance = new ConsoliAds();
		GameAnalyticsSDK.GameAnalytics.initialized = false;
		Engine.launch(build);
	}

	/// <summary>
	/// 1/16 is exact in binary floating point, so summing it in run and in Time.time gives exact
	/// multiples with no drift.
	/// </summary>
	public const float frameTime = 1 / 16f;

	public static void run(float seconds){
		// Rounds up to whole frames: 0.1 s loops at t = 0 and 0.0625, so 2 frames, and 0.3 s gives
		// 5 frames. The 0.001 margin keeps a duration a hair over a multiple of 1/16 from adding a
		// frame.
		for(float t = 0; t < seconds - 0.001f; t += frameTime){
			Engine.frame(frameTime);
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException for a name never built, and gives null when the object has no T
	/// component.
	/// </summary>
	public static T get<T>(string name) where T : Component {
		return objects[name].GetComponent<T>();
	}

	/// <summary>
	/// The listeners run straight away, then one frame whose end performs any scene load they
	/// requested, so the new scene is built when click returns.
	/// </summary>
	public static void click(string name){
		get<Button>(name).onClick.Invoke();
		Engine.frame(frameTime);
	}

	/// <summary>
	/// An unknown index builds nothing, leaving an empty scene.
	/// </summary>
	static void build(int index){
		switch(index){
		case start: buildStart(); break;
		case garage: buildGarage(); break;
		case levelSelection: buildLevelSelection(); break;
		case driving: buildDriving(); break;
		}
	}

	/// <summary>
	/// An inactive object doesn't wake a component added to it. So setup fills the fields first,
	/// and SetActive(true) then calls Awake and OnEnable on every MonoBehaviour on the object,
	/// including any that setup added.
	/// </summary>
	static T add<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component, new() {
		GameObject go = hidden(name, parent);
		T component = go.AddComponent<T>();
		setup?.Invoke(component);
		go.SetActive(true);
		return component;
	}

	/// <summary>
	/// Used on its own for objects that must stay inactive until shown, such as the popups and the
	/// loading screen.
	/// </summary>
	static GameObject hidden(string name, Transform parent){
		var go = new GameObject(name);
		objects[name] = go;
		go.SetActive(false);
		go.transform.parent = parent;
		return go;
	}

	static void buildStart(){
		// Item 0 is free and owned, and items 1 and 2 cost 500 and 1500. Level i gets total 60 +
		// 15i and best 45 + 10i, so level 2 has 90 and 65.
		add<UHInGameItemsManager>("InGameItemsManager", m => m.items = new[] {
			new UHInGameItem { itemPrice = 0, purchased = true }, new UHInGameItem { itemPrice = 500 }, new UHInGameItem { itemPrice = 1500 } });
		add<UHLevelManager>("LevelManager", m => m.levels = Enumerable.Range(0, 10)
			.Select(i => new UHLevel { totalTime = 60 + 15 * i, bestTime = 45 + 10 * i }).ToArray());
		add<UHGlobalCanvasManager>("GlobalCanvas", c => {
			// These are children of the global canvas. Its DontDestroyOnLoad marks only the root,
			// and Engine.kept follows a child up to that root, so they survive scene loads too.
			// Popup 0 is the not-enough-coins popup.
			c.popups = new[] { hidden("NotEnoughCoinsPopup", c.transform) };
			c.loadingScreen = hidden("LoadingScreen", c.transform);
		});
		add<UHAudioManager>("AudioManager", a => {
			a.musicSource = a.gameObject.AddComponent<AudioSource>();
			a.sfxSource = a.gameObject.AddComponent<AudioSource>();
			// Index 0 of bgmClips is MenuMusic and index 1 is GarageMusic, for playBGM.
			a.bgmClips = new[] { new AudioClip { name = "MenuMusic" }, new AudioClip { name = "GarageMusic" } };
			a.buttonSFX = new AudioClip { name = "ButtonClick" };
		});
		add<PluginsInitialization>("PluginsInitialization");
		var consent = add<UserConsent>("UserConsent", u => u.Policy = StudioPrivacyPolicy.AlbeVio_Policy);
		add<Button>("Ok", null, consent.transform).onClick.AddListener(consent.Ok);
		add<Button>("No", null, consent.transform).onClick.AddListener(consent.No);
		add<Button>("PrivacyPolicy", null, consent.transform).onClick.AddListener(consent.PrivacyPolicy);
	}

	static void buildGarage(){
		string[] cars = { "Hatchback", "Pickup", "Coupe" };
		add<UHItemShowcaseManager>("ShowcaseManager", m => m.showcaseItems = cars.Select(car => new UHItemShowcase3D { showcasePrefab = model(car) }).ToArray());
		var displays = Enumerable.Range(0, cars.Length).Select(i => showcaseItem("Display" + i, UHShowcaseItemType.Display, h => {
			h.itemIndex = i;
			h.displayOnlyIfSelected = true;
			h.transform.position = new Vector3(i * 10, 0, 0);
		}).gameObject).ToArray();
		var cam = add<newVehicleSelectionCam>("Camera", c => {
			c.speed = 30;
			c.targets = displays;
			// Display i sits at x = 10i, and its camera spot is 2 up and 6 back, so display 1 at
			// (10, 0, 0) gives (10, 2, -6).
			c.camVehiclePosIndex = displays.Select(d => d.transform.position + new Vector3(0, 2, -6)).ToArray();
			// These four bars are made inside the camera's setup, so they are awake before the
			// camera is.
			c.filler = Enumerable.Range(0, 4).Select(i => add<Image>("SpecBar" + i)).ToArray();
			// One spec set per car, in the same order as cars.
			c.car_specs = new[] { specs(0.4f, 0.5f, 0.3f, 0.6f), specs(0.6f, 0.6f, 0.5f, 0.9f), specs(0.9f, 0.8f, 1f, 0.5f) };
			c.transform.position = new Vector3(0, 8, -20);
		});
		showcaseItem("Price", UHShowcaseItemType.PriceText, h => h.gameObject.AddComponent<Text>());
		showcaseItem("LockedMark", UHShowcaseItemType.UnlockedStatus);
		showcaseItem("OwnedMark", UHShowcaseItemType.UnlockedStatus, h => h.showIfLocked = false);
		showcaseItem("Next", UHShowcaseItemType.NextButton, h => {
			h.wrapAround = true;
			// The listener is added before the handler wakes, so cam.right runs ahead of any
			// listener the handler adds; UnityEvent calls listeners in the order they were added.
			h.gameObject.AddComponent<Button>().onClick.AddListener(cam.right);
		});
		showcaseItem("Prev", UHShowcaseItemType.PrevButton, h => {
			h.wrapAround = true;
			h.gameObject.AddComponent<Button>().onClick.AddListener(cam.left);
		});
		showcaseItem("Buy", UHShowcaseItemType.BuyButton, h => h.gameObject.AddComponent<Button>());
		showcaseItem("Select", UHShowcaseItemType.SelectItemButton, h => {
			h.gotoSceneIndex = levelSelection;
			h.gameObject.AddComponent<Button>();
		});
		add<UserStatsItemHandler>("Coins", h => h.gameObject.AddComponent<Text>());
		add<UserStatsManger>("UserStats");
	}

	static UHShowcaseItemHandler showcaseItem(string name, UHShowcaseItemType type, Action<UHShowcaseItemHandler> setup = null){
		return add<UHShowcaseItemHandler>(name, h => {
			h.type = type;
			// -1 is the default, and setup runs afterwards and may override it, as each display
			// does.
			h.itemIndex = -1;
			setup?.Invoke(h);
		});
	}

	/// <summary>
	/// A small car hierarchy that is active, not registered in objects, and not kept by anything
	/// here, so the next scene load destroys it.
	/// </summary>
	static GameObject model(string name){
		var root = new GameObject(name);
		var body = new GameObject("Body");
		body.transform.parent = root.transform;
		new GameObject("Wheel").transform.parent = body.transform;
		new GameObject("Glass").transform.parent = root.transform;
		return root;
	}

	static carSpecs specs(float acceleration, float braking, float speed, float suspension){
		return new carSpecs { acceleration = acceleration, braking = braking, speed = speed, suspension = suspension };
	}

	static void buildLevelSelection(){
		add<UHLevelSelectionManager>("LevelSelectionManager", m => {
			// Ten items whose sprites are named Level0 to Level9, one for each of LevelManager's
			// ten levels.
			m.levelSelectionItem = Enumerable.Range(0, 10).Select(i => new LevelSelectionItem { displaySprite = new Sprite { name = "Level" + i } }).ToArray();
			m.rt = add<RectTransform>("LevelStrip");
		});
		add<UHScrollRectPagination>("LevelList", p => p.gameObject.AddComponent<ScrollRect>().content =
			add<RectTransform>("LevelListContent", r => r.sizeDelta = new Vector2(480, 2200)));
		add<DC_LevelSelectionBar>("LevelBar", b => {
			// The bar's RectTransform is an extra component; the object's own Transform isn't in
			// its component list, so get<RectTransform>("LevelBar") finds this one. It starts open
			// at 120, and with foldTime 0.5 it moves 240 units/s, or 15 per frame, so folding
			// takes 8 frames.
			b.rt = b.gameObject.AddComponent<RectTransform>();
			b.foldedSize = new Vector2(480, 0);
			b.openSize = b.rt.sizeDelta = new Vector2(480, 120);
		});
		for(int i = 0; i < 10; i++){
			// A display and a lock for level i, each updated once.
			levelItem("Level" + i + "Display", UHLevelSelectionItemType.display, i, UHActionType.once);
			levelItem("Level" + i + "Lock", UHLevelSelectionItemType.Locked, i, UHActionType.once);
		}
		// These four are tied to no level (-1) and update continuously.
		levelItem("SelectedDisplay", UHLevelSelectionItemType.display, -1, UHActionType.continuous);
		levelItem("SelectedLock", UHLevelSelectionItemType.Locked, -1, UHActionType.continuous);
		levelItem("TotalTime", UHLevelSelectionItemType.totalTimeText, -1, UHActionType.continuous);
		levelItem("BestTime", UHLevelSelectionItemType.bestTimeText, -1, UHActionType.continuous);
		levelItem("Play", UHLevelSelectionItemType.gotoNextScene, -1, UHActionType.button).sceneIndex = driving;
	}

	static UHLevelSelectionItemHandler levelItem(string name, UHLevelSelectionItemType type, int itemIndex, UHActionType updateType){
		// Type is checked first, so a display gets an Image even with button updates, and a Locked
		// item that isn't a button gets no extra component.
		return add<UHLevelSelectionItemHandler>(name, h => {
			h.type = type;
			h.itemIndex = itemIndex;
			h.updateType = updateType;
			if(type == UHLevelSelectionItemType.display){
				h.gameObject.AddComponent<Image>();
			}else if(updateType == UHActionType.button){
				h.gameObject.AddComponent<Button>();
			}else if(type != UHLevelSelectionItemType.Locked){
				h.gameObject.AddComponent<Text>();
			}
		});
	}

	static void buildDriving(){
		// The wheels are added inside the car's setup, so they already exist as its children when
		// it wakes.
		add<UHVehiclePhysics>("Car", v => v.wheels = Enumerable.Range(0, 4).Select(i => add<WheelCollider>("Wheel" + i, null, v.transform)).ToArray());
	}
}
