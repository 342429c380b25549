/*
 * Builds the one scene from the game's own types: each MonoBehaviour type gets a single object,
 * cached in holders, and Fill walks the public fields of every component, giving each the holder
 * its name points at, a cached object, or a new child placed by Home. Build puts the start objects
 * under an active Splash and the rest under main, which starts inactive, then fills the fields,
 * adds the pools and returns main. The caches are static and replaced at each Build.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's one scene in code, as its scene file did: the start objects, and SplashScreen.main holding
/// one object per other component of the game, the enum-indexed lists, and the public fields filled with the
/// objects they name (a field named like a component points at the object carrying it; any other field gets a
/// child object of its kind). Panels start inactive and slide in and out.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// Fields declared outside this assembly are skipped, only its components are filled in turn,
	/// and ObjectFor looks type names up in it.
	/// </summary>
	static readonly Assembly game = typeof(MenuController).Assembly;

	// Active at scene start, outside SplashScreen.main.
	static readonly Type[] startObjects = { typeof(GeneralManager), typeof(GPGSManager), typeof(AnalyticsManager), typeof(SoundManager),
		typeof(OneSignalManager), typeof(RateUsManager), typeof(AdsManager), typeof(F3DFXController), typeof(F3DMissileLauncher),
		typeof(F3DAudioController), typeof(StoryManager), typeof(LocalNotificationsIOS), typeof(SplashScreen) };

	// Under main, made first so that their Awake runs before the others'.
	static readonly Type[] firstObjects = { typeof(GameManager), typeof(Player), typeof(SlotManager), typeof(LeftSideButtonsManager),
		typeof(RightSideButtonsManager), typeof(FTUEManager), typeof(Leader), typeof(GenericNotification) };

	// Components that stand many times, or on other objects, and so get no object of their own.
	static readonly Type[] parts = { typeof(Robot), typeof(Soldier), typeof(Slot), typeof(SoldierHiringMenuItem), typeof(Achievement),
		typeof(AnimationCoin), typeof(AnimationCoinsParent), typeof(NotificationAnim), typeof(IronEarnTextAnim), typeof(TapDamageTextOnTap),
		typeof(ButtonPositionAssigner), typeof(PanelMoveInMoveOutAnimation), typeof(CheckTapLock), typeof(F3DDespawn), typeof(F3DFlameThrower),
		typeof(F3DProjectile), typeof(ScrollSnapRect), typeof(SoldierData), typeof(Constants), typeof(SoldierUpgradeEffect),
		typeof(IronInAnimation), typeof(CustomScroll) };

	// GameObject fields that name the object carrying a component under another name.
	static readonly Dictionary<string, Type> carriers = new Dictionary<string, Type> {
		{ "imgamePanel", typeof(InGamePanel) }, { "settingsMenu", typeof(SettingsManager) }, { "soldierHiringMenu", typeof(SoldierHiringScreen) },
		{ "cutCoolDownTimePopUp", typeof(CutCoolDownTimePanel) }, { "exitScreen", typeof(ExitMenuScreen) }, { "storeScreen", typeof(StorePanel) },
		{ "questScreen", typeof(QuestMenuScreen) }, { "boostFor3HoursPanel", typeof(ClaimBoostFor2HrsPanel) },
		{ "boostFor3HrsPanel", typeof(ClaimBoostFor2HrsPanel) }, { "toughGuyText", typeof(TweenForFTUEBoxes) },
		{ "soldierHealthBoostButton", typeof(SoldiersHealthBoostButton) } };

	// Components whose objects are panels: inactive at start, sliding in and out, locking taps while open.
	static readonly Regex panelName = new Regex("Panel$|(?<!Info)Screen$|Menu$|PopUp$|ValuePack$|Box$|^warningOfDataLost$|^rewardScreen_");

	// The same UI element, named alike in several managers.
	static readonly string[] sharedNames = { "dismissConfirmPopup", "gameLikedPanel", "rateUsPanel", "lightValuePack", "mediumValuePack",
		"heavyValuePack", "currentPlayerLevelText", "nextPlayerLevelText", "previousPlayerLevelText" };

	// Elements that sit in another of the component's objects: a panel it shows, or its own panel.
	static readonly Dictionary<string, string> containers = new Dictionary<string, string> {
		{ "SplashScreen.versionUpgradeForcedText", "versionUpgradeForcedPanel" }, { "SplashScreen.versionUpgradeOptionalText", "versionUpgradeOptionalPanel" },
		{ "MenuController.enteredName", "enterNameScreen" }, { "MenuController.inputField", "enterNameScreen" },
		{ "RateUsManager.description", "rateUsPanel" }, { "RateUsManager.totalRewardAmountText", "rateUsPanel" }, { "RateUsManager.rateUsRewardObj", "rateUsPanel" },
		{ "RateUsManager.question", "gameLikedPanel" }, { "RateUsManager.gameLikedScreen_YesText", "gameLikedPanel" }, { "RateUsManager.gameLikedScreen_NoText", "gameLikedPanel" },
		{ "Ability_ArtillaryStrike.tapCounter", "artillaryStrikeUIObject" }, { "Ability_ArtillaryStrike.percentTimeText", "artillaryStrikeUIObject" },
		{ "Ability_SpaceRidge.spaceRidgeTimerText", "spaceRidgeTimerGO" }, { "Ability_SpaceRidge.spaceRidgeTimerFillbar", "spaceRidgeTimerGO" },
		{ "Ability_EMPBolt.empBoltCurrentCost", "empBoltCurrentCostGO" }, { "AchievementsManager.unRewardedAchCount", "unRewardedAchCountBG" },
		{ "SoldierHiringMenuItem.hireCostText", "hireButton" }, { "SoldierHiringMenuItem.upgradeCostText", "UpgradeButton" },
		{ "SoldierHiringMenuItem.reviveCost", "reviveButton" } };

	/// <summary>
	/// One component per game type, so a type asked for twice by Holder, ObjectFor or ComponentFor
	/// gets the same object.
	/// </summary>
	static Dictionary<Type, Component> holders;
	/// <summary>
	/// Objects made from a field name, keyed by owner and name; the owner is null for sharedNames,
	/// so every manager naming one of them gets the same object.
	/// </summary>
	static Dictionary<Tuple<Component, string>, GameObject> made;
	static GameObject main, soldiers;

	/// <summary>Builds the scene and returns SplashScreen.main; EngineLoop.LoadScene starts it.</summary>
	public static GameObject Build()
	{
		holders = new Dictionary<Type, Component>();
		made = new Dictionary<Tuple<Component, string>, GameObject>();
		new GameObject("Main Camera").AddComponent<Camera>();
		var splash = new GameObject("Splash");
		foreach (Type t in startObjects)
			Holder(t, splash.transform);
		// Holder makes ApplyDownloadedSaveBox a panel, but its parent is not main, so it slides
		// without locking taps; Game's splash loop stops when it shows.
		Holder(typeof(ApplyDownloadedSaveBox), holders[typeof(GPGSManager)].transform);
		main = new GameObject("main");
		// Inactive from the start; Game runs the splash until main is active.
		main.SetActive(false);
		foreach (Type t in firstObjects)
			Holder(t, main.transform);
		// SoldiersManager.Awake re-hires the saved squad, which reads the keys each Soldier.Awake names.
		soldiers = Child("Soldiers", main.transform);
		// Made before the sweep so its object also carries LeaderUpgradeScreen; the sweep runs in
		// name order and would otherwise reach LeaderUpgradeScreen first and give it an object of
		// its own.
		Holder(typeof(SoldierHiringScreen), main.transform);
		// Types already made above are returned from Holder's cache, and parts are left to the
		// places that build them.
		foreach (Type t in game.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !parts.Contains(t)
			&& t.Namespace == null && !t.IsNested && !t.Name.StartsWith("iTween")).OrderBy(t => t.Name))
			Holder(t, main.transform);
		// Holder keeps InGamePanel out of MakePanel, so it only starts hidden, with no sliding
		// content or tap lock.
		holders[typeof(InGamePanel)].gameObject.SetActive(false);
		// A snapshot, since Fill can add holders through ObjectFor and changing a Dictionary while
		// enumerating it throws.
		foreach (Component c in holders.Values.ToList())
			Fill(c);
		// Three notification items, and for each coin parent two bursts of eight coins, each coin
		// with an Image.
		Items(holders[typeof(GenericNotification)].transform, 3, typeof(NotificationAnim));
		foreach (Type t in new[] { typeof(IngameCoinAnimationMainParent), typeof(AchievementsCoinAnimationMainParent) })
			foreach (GameObject burst in Items(holders[t].transform, 2, typeof(AnimationCoinsParent)))
			{
				// A burst is active and hides its coins itself (AnimationCoinsParent.Start)
				burst.SetActive(true);
				foreach (GameObject coin in Items(burst.transform, 8, typeof(AnimationCoin)))
					coin.AddComponent<Image>();
			}
		var menu = (MenuController)holders[typeof(MenuController)];
		// The input field shows its text through enteredName, which Home placed in
		// enterNameScreen.
		menu.inputField.textComponent = menu.enteredName;
		return main;
	}

	/// <summary>The one object carrying a component of type t.</summary>
	static Component Holder(Type t, Transform parent)
	{
		Component c;
		if (holders.TryGetValue(t, out c))
			return c;
		var go = new GameObject(t.Name);
		go.transform.parent = parent;
		// Example: SettingsManager's own name matches nothing, but the carriers key settingsMenu
		// ends in Menu, so it is a panel. The lookbehind keeps a name ending in InfoScreen from
		// counting as a screen.
		bool panel = panelName.IsMatch(t.Name) || carriers.Any(p => p.Value == t && panelName.IsMatch(p.Key)) || typeof(QuestRewardScreen) == t
			|| typeof(ClaimBoostFor2HrsPanel) == t || typeof(ApplyDownloadedSaveBox) == t;
		// Only panels made directly under main lock taps; these three types are kept out of
		// MakePanel.
		if (panel && t != typeof(InGamePanel) && t != typeof(SplashScreen) && t != typeof(LeaderUpgradeScreen))
			MakePanel(go, parent != null && parent.gameObject == main);
		// Cached under its own type before the screen component is added, so later lookups for
		// LeaderUpgradeScreen find this object.
		if (t == typeof(SoldierHiringScreen))
			holders[typeof(LeaderUpgradeScreen)] = go.AddComponent<LeaderUpgradeScreen>();
		// NoticeAnimation shakes the Image on its own object.
		if (t == typeof(NoticeAnimation))
			go.AddComponent<Image>();
		if (t == typeof(Drone))
			go.AddComponent<Animation>();
		c = go.AddComponent(t);
		holders[t] = c;
		return c;
	}

	/// <summary>A panel: its content first (PanelMoveInMoveOutAnimation slides child 0), a fading Image, inactive.</summary>
	static void MakePanel(GameObject go, bool locksTaps)
	{
		// Made before anything else goes under the panel, so it stays child 0;
		// AchievementsManager's entries are put under it.
		new GameObject("Content").transform.parent = go.transform;
		go.AddComponent<Image>();
		go.AddComponent<PanelMoveInMoveOutAnimation>().startPosObject = (RectTransform)new GameObject("startPos").transform;
		if (locksTaps)
			go.AddComponent<CheckTapLock>();
		go.SetActive(false);
	}

	/// <summary>Fills a component's public fields as the scene file did.</summary>
	static void Fill(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Worked out before the skips, so a container listed in containers is made even when
			// the field itself is then skipped.
			Transform home = Home(c, f.Name);
			// Special runs before the null check, so its fields are set or left alone even if they
			// already hold a value.
			if (f.DeclaringType.Assembly != game || Special(c, f))
				continue;
			// Unity's serializer gives a public field of a serializable class an instance.
			if (f.GetValue(c) == null && f.FieldType.GetCustomAttribute<SerializableAttribute>() != null && f.FieldType.Assembly == game && f.FieldType.IsClass)
				f.SetValue(c, Activator.CreateInstance(f.FieldType));
			if (f.GetCustomAttribute<HideInInspector>() != null)
				continue;
			// A value already there, from an initializer or an earlier step such as Special or
			// Home, is kept.
			if (f.GetValue(c) != null)
				continue;
			// Strings become empty, GameObject and component fields are resolved by name, lists
			// start empty; numbers, enums and arrays keep their defaults.
			Type t = f.FieldType;
			if (t == typeof(string))
				f.SetValue(c, "");
			else if (t == typeof(GameObject))
				f.SetValue(c, ObjectFor(c, f.Name, home));
			else if (typeof(Component).IsAssignableFrom(t))
				f.SetValue(c, ComponentFor(c, t, f.Name, home));
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				f.SetValue(c, Activator.CreateInstance(t));
		}
	}

	/// <summary>Where a component's own UI elements go.</summary>
	static Transform Home(Component c, string field)
	{
		string container;
		// Example: MenuController.inputField is listed with enterNameScreen, so it is made under
		// the object ObjectFor gives for that name, a panel since the name ends in Screen.
		if (containers.TryGetValue(c.GetType().Name + "." + field, out container))
			return ObjectFor(c, container, c.transform).transform;
		// A field whose name contains light, medium or heavy in any case goes under that pack's
		// shared object, e.g. a name containing Heavy lands under heavyValuePack; the pack's own
		// field is excluded so it is not put inside itself.
		if (c is OffersManager)
			foreach (string pack in new[] { "light", "medium", "heavy" })
				if (field.ToLower().Contains(pack) && field != pack + "ValuePack")
					return ObjectFor(c, pack + "ValuePack", c.transform).transform;
		if (c is StoreManager)
			return holders[typeof(StorePanel)].transform;
		// These put their elements beside themselves, under main, not under their own object.
		if (c is IngameCoinAnimationMainParent || c is AchievementsCoinAnimationMainParent || c is GenericNotification)
			return c.transform.parent;
		if (c is LeaderUpgradeScreen)
		{
			var s = (SoldierHiringScreen)holders[typeof(SoldierHiringScreen)];
			// Made and stored on the hiring screen if still null, so Special's AbilityPages end up
			// under the same object.
			return (s.upgradeAbilitiesList ?? (s.upgradeAbilitiesList = ObjectFor(s, "upgradeAbilitiesList", s.transform))).transform;
		}
		return c.transform;
	}

	static GameObject ObjectFor(Component owner, string name, Transform home)
	{
		if (name == "main")
			return main;
		Type t;
		// A carriers key, or a name that is a game MonoBehaviour type once its first letter is
		// capitalized, resolves to that type's single holder under main; storeScreen, for example,
		// gives StorePanel's object.
		if (carriers.TryGetValue(name, out t) || (t = game.GetType(char.ToUpper(name[0]) + name.Substring(1))) != null && typeof(MonoBehaviour).IsAssignableFrom(t))
		{
			return Holder(t, main.transform).gameObject;
		}
		GameObject go;
		// Two managers with a rateUsPanel field share one object, while a name not in sharedNames
		// gives each owner its own.
		var key = Tuple.Create(sharedNames.Contains(name) ? null : owner, name);
		if (made.TryGetValue(key, out go))
			return go;
		go = new GameObject(name);
		go.transform.parent = home;
		if (panelName.IsMatch(name))
			MakePanel(go, home.gameObject.activeSelf && home.GetComponent<SplashScreen>() == null && home.GetComponent<GPGSManager>() == null);
		if (name == "drone" || name == "attachedBox")
			go.AddComponent<Animation>();
		if (name == "upgradeEffect")
			go.AddComponent<SoldierUpgradeEffect>();
		// Shown by the code when its time comes
		if (name == "maxedOutText" || name == "leaveBattleButton")
			go.SetActive(false);
		made[key] = go;
		return go;
	}

	static Component ComponentFor(Component owner, Type t, string name, Transform home)
	{
		// A field typed as a game component that already has a holder points at that holder,
		// whatever the field is called.
		if (t.Assembly == game && holders.ContainsKey(t))
			return holders[t];
		if (sharedNames.Contains(name))
			return ObjectFor(owner, name, home).GetComponent(t) ?? ObjectFor(owner, name, home).AddComponent(t);
		// This path is not cached, so each call makes another object named for the field.
		var go = new GameObject(name);
		go.transform.parent = home;
		if (t == typeof(Transform) || t == typeof(RectTransform))
			return go.transform;
		Component c = go.AddComponent(t);
		// Game components made here are filled in turn, so nested references resolve down to
		// engine components.
		if (t.Assembly == game)
			Fill(c);
		return c;
	}

	/// <summary>The fields that stand for the scene's lists and pools; true when handled here.</summary>
	static bool Special(Component c, FieldInfo f)
	{
		string key = c.GetType().Name + "." + f.Name;
		switch (key)
		{
		case "RobotsManager.robotsList":
			f.SetValue(c, Enum.GetValues(typeof(RobotsManager.ROBOT_ID)).Cast<RobotsManager.ROBOT_ID>().Where(id => id != RobotsManager.ROBOT_ID.NONE)
				.Select(id => MakeRobot(id, c.transform)).ToList());
			return true;
		case "SoldiersManager.soldiersList":
			// Soldiers go under the Soldiers object made in Build, not under SoldiersManager.
			f.SetValue(c, Enum.GetValues(typeof(SoldiersManager.SOLDIER_ID)).Cast<SoldiersManager.SOLDIER_ID>()
				.Where(id => id != SoldiersManager.SOLDIER_ID.NONE).Select(id => MakeSoldier(id, soldiers.transform)).ToList());
			return true;
		case "SlotManager.slotList":
			f.SetValue(c, Enumerable.Range(0, 8).Select(i => MakeSlot(i, c.transform)).ToList());
			return true;
		case "SoldierHiringScreen.items":
			// hireSoldiersList is shared with scrollSnapRect_Soldiers; whichever field is reached
			// first makes it.
			var list = ((SoldierHiringScreen)c).hireSoldiersList ?? (((SoldierHiringScreen)c).hireSoldiersList = ObjectFor(c, "hireSoldiersList", c.transform));
			// NONE sorts to -1, so the leader card comes first whatever NONE's value; the other
			// ids follow in numeric order.
			f.SetValue(c, Enum.GetValues(typeof(SoldiersManager.SOLDIER_ID)).Cast<SoldiersManager.SOLDIER_ID>().OrderBy(id => id == SoldiersManager.SOLDIER_ID.NONE ? -1 : (int)id)
				.Select(id => MakeCard(id, list.transform, (SoldierHiringScreen)c)).ToList());
			return true;
		case "SoldierHiringScreen.itemsOfAbilities":
			var screen = (SoldierHiringScreen)c;
			// May already be set by Home for LeaderUpgradeScreen; either way the ability pages go
			// under it.
			if (screen.upgradeAbilitiesList == null)
				screen.upgradeAbilitiesList = ObjectFor(c, "upgradeAbilitiesList", c.transform);
			var pages = new GameObject("AbilityPages");
			pages.transform.parent = screen.upgradeAbilitiesList.transform;
			f.SetValue(c, new[] { "GoldRush", "Artillary", "EMPBolt", "SpaceRidge", "GodMode" }.Select(n => Child(n, pages.transform)).ToList());
			screen.scrollSnapRect_Abilities = Child("scrollSnapRect_Abilities", c.transform).AddComponent<ScrollSnapRect>();
			screen.scrollSnapRect_Abilities.content = pages.transform;
			return true;
		case "SoldierHiringScreen.scrollSnapRect_Soldiers":
			var s = (SoldierHiringScreen)c;
			s.scrollSnapRect_Soldiers = Child(f.Name, c.transform).AddComponent<ScrollSnapRect>();
			s.scrollSnapRect_Soldiers.content = (s.hireSoldiersList ?? (s.hireSoldiersList = ObjectFor(c, "hireSoldiersList", c.transform))).transform;
			return true;
		case "SoldierHiringScreen.scrollSnapRect_Abilities":
			// Already set by itemsOfAbilities; returning true keeps Fill from building a second
			// one whichever field it reaches first.
			return true;
		case "AbilityManager.cutDownCoolDownButtonPosAssigner":
		case "DroneManager.tapDamageIncrese50GOPositionAssigner":
			// The button flies in from where it is earned: hidden until its manager shows it
			GameObject shown = ObjectFor(c, c is AbilityManager ? "cutDownCoolDownTimeButton" : "tapDamageIncrese50GO", c.transform);
			shown.SetActive(false);
			f.SetValue(c, shown.AddComponent<ButtonPositionAssigner>());
			return true;
		case "SoldiersManager.soldierHealthBoostButtonAssigner":
			// The heal button flies in from its place: hidden until SoldiersManager shows it
			GameObject button = Holder(typeof(SoldiersHealthBoostButton), main.transform).gameObject;
			button.SetActive(false);
			f.SetValue(c, button.AddComponent<ButtonPositionAssigner>());
			return true;
		case "LeftSideButtonsManager.leftButtonsList":
		case "RightSideButtonsManager.rightButtonsList":
			f.SetValue(c, Enumerable.Range(0, 6).Select(i => Child("buttonPlace" + i, c.transform).AddComponent<Image>()).ToList());
			return true;
		case "RobotsManager.tapTextsParent":
			f.SetValue(c, Pool(f.Name, c.transform, 10, typeof(TapDamageTextOnTap)));
			return true;
		case "RobotsManager.ironEarnTextsParent":
			f.SetValue(c, Pool(f.Name, c.transform, 5, typeof(IronEarnTextAnim)));
			return true;
		}
		if (c is AchievementsManager && f.FieldType == typeof(Achievement))
		{
			var panel = holders[typeof(AchievementsPanel)].transform.GetChild(0);
			var a = Child(f.Name, panel).AddComponent<Achievement>();
			// The field's index among AchievementsManager's public Achievement fields as GetFields
			// lists them: the first gets the ACHIEVEMENT_ID with value 0, the third value 2.
			a.achId = (AchievementsManager.ACHIEVEMENT_ID)Array.IndexOf(typeof(AchievementsManager).GetFields().Where(x => x.FieldType == typeof(Achievement)).ToArray(), f);
			Fill(a);
			f.SetValue(c, a);
			return true;
		}
		return false;
	}

	static GameObject Child(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>Inactive pooled children, each carrying the given component.</summary>
	static List<GameObject> Items(Transform parent, int count, Type t)
	{
		var items = new List<GameObject>();
		for (int i = 0; i < count; i++)
		{
			GameObject item = Child(t.Name + i, parent);
			// Inactive before the component is added, so each pooled item starts hidden.
			item.SetActive(false);
			Fill(item.AddComponent(t));
			items.Add(item);
		}
		return items;
	}

	/// <summary>A parent of inactive pooled children, each carrying the given component.</summary>
	static GameObject Pool(string name, Transform parent, int count, Type t)
	{
		GameObject pool = Child(name, parent);
		Items(pool.transform, count, t);
		return pool;
	}

	static Robot MakeRobot(RobotsManager.ROBOT_ID id, Transform parent)
	{
		GameObject go = Child(id.ToString(), parent);
		GameObject model = Child("Model", go.transform);
		model.AddComponent<Animator>();
		model.SetActive(false);
		Robot r = go.AddComponent<Robot>();
		r.id = id;
		// A name starting with MINION gives MINION, one starting with BOSS gives BOSS, and any
		// other, including one starting with MEGA, gives MEGA_BOSS.
		r.robotType = id.ToString().StartsWith("MINION") ? RobotsManager.ROBOT_TYPE.MINION
			: id.ToString().StartsWith("BOSS") ? RobotsManager.ROBOT_TYPE.BOSS : RobotsManager.ROBOT_TYPE.MEGA_BOSS;
		Fill(r);
		return r;
	}

	static Soldier MakeSoldier(SoldiersManager.SOLDIER_ID id, Transform parent)
	{
		GameObject go = Child("Soldier_" + id, parent);
		// Model is child 0, the point Game's tap command aims at for a soldier; the renderer sits
		// on it.
		GameObject model = Child("Model", go.transform);
		model.AddComponent<Animation>();
		model.SetActive(false);
		Soldier s = go.AddComponent<Soldier>();
		s.UniqueId = id;
		s.soldierRenderer = model.AddComponent<SkinnedMeshRenderer>();
		Fill(s);
		return s;
	}

	static Slot MakeSlot(int i, Transform parent)
	{
		GameObject go = Child("SLOT_" + i, parent);
		// x runs from -3.5 for slot 0 to 3.5 for slot 7, one unit apart and centred on 0, at y =
		// -5.
		go.transform.position = new Vector3(-3.5f + i, -5f, 0f);
		Slot s = go.AddComponent<Slot>();
		Fill(s);
		return s;
	}

	static SoldierHiringMenuItem MakeCard(SoldiersManager.SOLDIER_ID id, Transform parent, SoldierHiringScreen screen)
	{
		GameObject go = Child(id == SoldiersManager.SOLDIER_ID.NONE ? "Card_Leader" : "Card_" + id, parent);
		go.SetActive(false);
		SoldierHiringMenuItem item = go.AddComponent<SoldierHiringMenuItem>();
		item.soldierId = id;
		item.isThisLeader = id == SoldiersManager.SOLDIER_ID.NONE;
		item.soldierHiringScreen = screen;
		Fill(item);
		return item;
	}
}
