/*
 * Builds each scene in code as a builder that Host.Load runs after clearing the scene before it.
 * Register maps scene indexes and names to those builders, and the three levels share one Level
 * builder that differs only by game mode and by twin-stick or single-stick control. Builders
 * create objects through Make and small helpers for HUD text, pictures, buttons, pickups, weapons,
 * enemies and guns, then fill inspector fields directly or by name through Set. The Damage,
 * FireRate and ReloadSpeed tables are shared: SavedGame copies them into a new player's saved game
 * and Weapon copies them onto each weapon by id, so one edit reaches both.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GoogleMobileAds;
using UnityEngine;

/// <summary>
/// The scenes the scripts load, built in code from the game's components with their inspector
/// values, as Unity would load them from its scene files.
/// </summary>
public static class Scenes
{
	public const int Menu = 4;

	// The weapons' damage, fire rate and reload speed by id, as the levels give them and the saved game holds them.
	static readonly int[] Damage = { 20, 30, 15 };
	/// <summary>
	/// Each table is indexed by weapon id 0 to 2, the order of the Blaster, Rifle and Shotgun built
	/// in Level and of the shop's price arrays; all three must keep the same length, since
	/// SavedGame loops to Damage.Length and indexes the other two with the same id.
	/// </summary>
	static readonly float[] FireRate = { 0.2f, 0.5f, 0.1f }, ReloadSpeed = { 1.5f, 2.5f, 2.5f };

	/// <summary>
	/// Scene indexes 0 to 6 must be distinct, since AddScene overwrites an index given twice. The
	/// shop lambda captures advancedShop, so every later load of scene 6 builds the same kind of
	/// shop. Levels 1 and 3 get the twin-stick control, level 2 the single stick.
	/// </summary>
	public static void Register(bool advancedShop)
	{
		Host.AddScene(0, "Intro", () => new GameObject("Intro").AddComponent<StartingGame>());
		Host.AddScene(1, "Level1", () => Level(GameModes.Cleaning, true));
		Host.AddScene(2, "Level2", () => Level(GameModes.Survival, false));
		Host.AddScene(3, "Level3", () => Level(GameModes.RunorDie, true));
		Host.AddScene(Menu, "Menu", MainMenu);
		// AddComponent returns the component, so .gameObject steps back to the object to add the
		// empty GUIText beside StageClearScene.
		Host.AddScene(5, "StageClear", () => Make("StageClear", Vector3.zero).AddComponent<StageClearScene>().gameObject.AddComponent<GUIText>());
		Host.AddScene(6, "Shop", () => Shop(advancedShop));
	}

	// The saved game a new player starts from: the first two weapons owned, some clips and money.
	public static void SavedGame()
	{
		// Seeds only once: if the first weapon's ownership key already exists, the saved game is
		// left as it is, so calling this on every start keeps progress and money.
		if (PreviewLabs.PlayerPrefs.HasKey("Weapon0IsOwned")) return;
		PreviewLabs.PlayerPrefs.SetBool("Weapon0IsOwned", true);
		PreviewLabs.PlayerPrefs.SetInt("Weapon0Clips", 3);
		PreviewLabs.PlayerPrefs.SetBool("Weapon1IsOwned", true);
		PreviewLabs.PlayerPrefs.SetInt("Weapon1Clips", 2);
		PreviewLabs.PlayerPrefs.SetInt("GlobalScore", 1000);
		// Stats are written for all three ids, including weapon 2, which is not owned yet; for id
		// 2 that stores Weapon2Damage 15, Weapon2FireRate 0.1 and Weapon2ReloadSpeed 2.5.
		for (int id = 0; id < Damage.Length; id++)
		{
			PreviewLabs.PlayerPrefs.SetInt("Weapon" + id + "Damage", Damage[id]);
			PreviewLabs.PlayerPrefs.SetFloat("Weapon" + id + "FireRate", FireRate[id]);
			PreviewLabs.PlayerPrefs.SetFloat("Weapon" + id + "ReloadSpeed", ReloadSpeed[id]);
		}
		PreviewLabs.PlayerPrefs.Flush();
	}

	static void MainMenu()
	{
		LevelProgress progress = Make("LevelProgress", Vector3.zero).AddComponent<LevelProgress>();
		progress.emptyProgressBar = new Texture2D { name = "empty bar" };
		progress.fullProgressBar = new Texture2D { name = "full bar" };
		progress.MenuCamera = Make("MenuCamera", Vector3.zero);
		progress.MenuCamera.AddComponent<Camera>();
		progress.LoadingCamera = Make("LoadingCamera", Vector3.zero);
		progress.LoadingCamera.AddComponent<Camera>();

		GameObject sound = Make("Sound", Vector3.zero);
		sound.AddComponent<AudioSource>();
		sounds soundSwitch = sound.AddComponent<sounds>();
		// Both switch buttons get the same rectangle, so they sit on one spot of the screen, each
		// with its own picture and EasyButton.
		soundSwitch.on = ScreenButton("on", new Rect(700, 500, 80, 80));
		soundSwitch.off = ScreenButton("off", new Rect(700, 500, 80, 80));

		Make("Music", Vector3.zero).AddComponent<AudioSource>().gameObject.AddComponent<soundManagerItself>();
		Make("Playstore", Vector3.zero).AddComponent<Playstore>();
		Make("CallAirpush", Vector3.zero).AddComponent<CallAirpush>();
		Make("SmartWall", Vector3.zero).AddComponent<SmartWall>();
		// The ads plugin's banner view asks the factory for its client.
		GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient(null);

		InvDatabase database = Make("ItemDatabase", Vector3.zero).AddComponent<InvDatabase>();
		database.items.Add(new InvBaseItem { name = "Sword", minItemLevel = 1, maxItemLevel = 10 });
		database.items.Add(new InvBaseItem { name = "Shield", minItemLevel = 5, maxItemLevel = 15 });
		database.items.Add(new InvBaseItem { name = "Helmet", minItemLevel = 2, maxItemLevel = 8 });
		GameObject character = Make("Character", Vector3.zero);
		InvEquipment equipment = character.AddComponent<InvEquipment>();
		// Ids 0 and 2 are the first and third entries added to database.items above, Sword and
		// Helmet.
		character.AddComponent<EquipItems>().itemIDs = new[] { 0, 2 };
		// The random-item button gets the very InvEquipment instance the character carries, so
		// what it equips lands on the character.
		Make("RandomItemButton", Vector3.zero).AddComponent<EquipRandomItem>().equipment = equipment;
	}

	static void Level(GameModes mode, bool twinStick)
	{
		GameObject game = Make("GameManager", Vector3.zero);
		game.AddComponent<GameManager>();
		// The time record is 5 for Survival and 120 for the other two modes, so Level2 gets 5 and
		// Level1 and Level3 get 120.
		Set(game.AddComponent<GameRules>(), "_gameMode", mode, "_enemiesToKill", 5, "_overTimeDuration", 10, "_deadDuration", 5, "_timeRecord", mode == GameModes.Survival ? 5 : 120);

		GameObject cameras = Make("Cameras", Vector3.zero);
		cameras.AddComponent<SoundManagerChildern>();
		// Both cameras are children of Cameras at height 20, the menu one 5 units further back
		// along z, and each carries its own AudioListener.
		GameObject weaponCam = Make("WeaponCam", new Vector3(0, 20, 0), cameras);
		weaponCam.AddComponent<Camera>();
		weaponCam.AddComponent<AudioListener>();
		GameObject menuCam = Make("MenuCam", new Vector3(0, 20, -5), cameras);
		menuCam.AddComponent<Camera>();
		menuCam.AddComponent<AudioListener>();
		Make("Music", Vector3.zero).AddComponent<AudioSource>().gameObject.AddComponent<soundManagerItself>();

		// The HUD and the phone controls.
		GameObject gui = Make("Gui", Vector3.zero);
		Text("Timer", gui).gameObject.AddComponent<Timer>();
		Text("EnemiesLeft", gui).gameObject.AddComponent<EnemiesLeft>();
		Text("Life", gui).gameObject.AddComponent<ShowLife>().gameObject.AddComponent<HUDCOLOR>();
		// The weapon image sits at x 370 with the previous and next arrows 10 pixels to either
		// side (300 to 360 and 440 to 500), all 40 pixels tall on the y = 0 edge.
		WeaponSelection selection = Picture("WeaponImage", new Rect(370, 0, 60, 40), gui).gameObject.AddComponent<WeaponSelection>();
		selection._previousButton = Picture("PreviousWeapon", new Rect(300, 0, 60, 40), gui);
		selection._nextButton = Picture("NextWeapon", new Rect(440, 0, 60, 40), gui);
		selection._ammoText = Text("Ammo", gui);
		// The images are in weapon id order, the same order as the stat tables and the weapon list
		// built below.
		selection._weaponImages = new Texture[] { new Texture2D { name = "blaster" }, new Texture2D { name = "rifle" }, new Texture2D { name = "shotgun" } };
		PauseButton pause = Picture("PauseButton", new Rect(740, 540, 60, 60), gui).gameObject.AddComponent<PauseButton>();
		pause._pauseUnpressed = new Texture2D { name = "pause" };
		pause._pausePressed = new Texture2D { name = "paused" };
		Set(Make("PauseMenuButton", Vector3.zero, gui).AddComponent<EasyButton>(), "buttonName", "pause", "area", new Rect(670, 540, 60, 60));
		// The sticks take 200-pixel squares in the two corners of the y = 0 edge; with the host's
		// 800-pixel-wide screen, the aim stick's x of 600 puts its right side at 800.
		Joystick moveStick = Make("MoveJoystick", Vector3.zero, gui).AddComponent<Joystick>();
		moveStick.area = new Rect(0, 0, 200, 200);
		Joystick aimStick = Make("AimJoystick", Vector3.zero, gui).AddComponent<Joystick>();
		aimStick.area = new Rect(600, 0, 200, 200);
		GUITexture shootButton = Picture("ShootButton", new Rect(650, 220, 100, 60), gui);
		shootButton.gameObject.AddComponent<DissapearMobileButtons>();
		GUITexture meleeButton = Picture("MeleeButton", new Rect(650, 300, 100, 60), gui);
		meleeButton.gameObject.AddComponent<DissapearMobileButtons>();

		GameObject controller = Make("GameController", Vector3.zero);
		GameController menus = controller.AddComponent<GameController>();
		controller.AddComponent<MenuController>();
		menus.MenuCam = menuCam;
		menus.WeaponCam = weaponCam;
		menus.Gui = gui;
		// The three end menus are made at the root rather than under gui, so deactivating gui
		// leaves them active.
		menus.LooseMenu = Text("LooseMenu", null, "Game over").gameObject;
		menus.WinMenu = Text("WinMenu", null, "You win").gameObject;
		menus.PauseMenu = Text("PauseMenu", null, "Paused").gameObject;

		// Prefabs.
		GameObject bullet = Host.Prefab("Bullet");
		// Host.Prefab objects stay out of the scene, and only their clones are updated, so these
		// components run only on bullets that have been spawned.
		bullet.AddComponent<SphereCollider>().isTrigger = true;
		bullet.GetComponent<SphereCollider>().radius = 0.1f;
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<Proyectile>();
		// Pickup adds the trigger zone and returns the same object, so the pickup's own component
		// goes on the prefab it was given.
		GameObject ammo = Pickup(Host.Prefab("AmmoPickup"));
		Set(ammo.AddComponent<WeaponItem>(), "_weaponID", 0, "_clipsAmount", 2);
		GameObject health = Pickup(Host.Prefab("HealthPickup"));
		Set(health.AddComponent<HealthArmorItem>(), "_healthUp", 25, "_armorUp", 25);
		// Every enemy built below shares this drop list and the corpse and gib prefabs.
		GameObject[] drops = { ammo, health };
		GameObject corpse = Host.Prefab("EnemyCorpse");
		GameObject gibs = Host.Prefab("EnemyGibs");

		Vector3[] points = { new Vector3(8, 0, 0), new Vector3(0, 0, 8), new Vector3(-8, 0, 0), new Vector3(0, 0, -8) };
		// Waypoints lie 8 units out on the four axes, and spawn points lie twice as far along the
		// same lines, so (8,0,0) gives a spawn point at (16,0,0); ConvertAll keeps the points'
		// order, the order the guard later receives.
		GameObject[] waypoints = Array.ConvertAll(points, p => Make("Waypoint", p, null, "Waypoint"));
		foreach (Vector3 p in points) Make("Spawnpoint", p * 2, null, "Spawnpoint");

		// The player, its weapons and its melee.
		GameObject player = Make("Player", Vector3.zero, null, "Player");
		// Layer 9 keeps the player apart from the enemies, which all go on layer 8.
		player.layer = 9;
		CharacterController body = player.AddComponent<CharacterController>();
		body.radius = 1;
		body.center = new Vector3(0, 1, 0);
		player.AddComponent<Animation>();
		player.AddComponent<AudioSource>();
		// Either control class is assigned to this PlayerStatus, so the shared status fields below
		// are set once, whichever control was added.
		PlayerStatus status;
		if (twinStick)
		{
			TopDownControl2 control = player.AddComponent<TopDownControl2>();
			control._moveJoystick = moveStick;
			control._aimJoystick = aimStick;
			control._movementAnimationNames = new[] { "idle", "walk forward", "walk backwards", "strafe left", "strafe right", "walk front left", "walk front right", "walk back left", "walk back right" };
			status = control;
		}
		else
		{
			TopDownControl1 control = player.AddComponent<TopDownControl1>();
			control._moveJoystick = moveStick;
			control._movementAnimationNames = new[] { "idle", "walk forward" };
			status = control;
		}
		status._actionAnimationNames = new[] { "die", "hit" };
		status._woundClip = new AudioClip { name = "player hurt" };
		status._deadClip = new AudioClip { name = "player death" };
		status._cadavreReplacement = Host.Prefab("DeadPlayer");
		status._hasArmor = true;
		status._armor = 50;

		GameObject weapons = Make("Weapons", new Vector3(0, 1, 1.5f), player);
		weapons.transform.rotation = Quaternion.Euler(90, 0, 0);
		PlayerWeapons sack = weapons.AddComponent<PlayerWeapons>();
		// The scheme must agree with the control added above: topdown2 with the aim joystick for
		// twin stick, topdown1 otherwise.
		sack._controlSheme = twinStick ? ControlType.topdown2 : ControlType.topdown1;
		sack._aimJoystick = aimStick;
		sack._shootButton = shootButton;
		sack._meleeButton = meleeButton;
		// List order is weapon id order 0, 1, 2, the ids used by the stat tables and the HUD
		// images.
		sack._weaponsEquipped = new List<WeaponProperties>
		{
			Weapon("Blaster", 0, weapons, player, "_projectile", bullet, "_projectileVelocity", 20, "_bulletsPerClip", 10),
			Weapon("Rifle", 1, weapons, player, "_isRaycastBased", true, "_bulletsPerClip", 5),
			Weapon("Shotgun", 2, weapons, player, "_projectile", bullet, "_projectileVelocity", 15, "_bulletsPerClip", 4, "_shells", 3, "_weaponAccuracy", new Vector3(3, 0, 0)),
		};
		// The flash sits at the holder's position and starts hidden with its renderer disabled.
		GameObject flash = Make("MuzzleFlash", weapons.transform.position, weapons, "Muzzleflash");
		flash.AddComponent<Renderer>().enabled = false;
		flash.AddComponent<MuzzleFlash>();
		GameObject melee = Make("Melee", new Vector3(0, 1, 1.2f), player);
		SphereCollider meleeZone = melee.AddComponent<SphereCollider>();
		meleeZone.isTrigger = true;
		meleeZone.radius = 1;
		melee.AddComponent<MeleeDamage>()._meleeDamage = 25;
		sack._meleeCollider = meleeZone;

		Pickup(Make("AmmoPickup", new Vector3(4, 0, -4))).AddComponent<WeaponItem>()._clipsAmount = 2;
		Set(Pickup(Make("HealthPickup", new Vector3(-4, 0, -4))).AddComponent<HealthArmorItem>(), "_healthUp", 25, "_armorUp", 25);

		// The enemies.
		DumbAI dumb = Enemy<DumbAI>(Host.Prefab("DumbAI"), corpse, gibs, drops);
		Set(dumb, "_attackDistance", 2f, "_attackDamage", 10f, "_speed", 3f, "_rotateVelocity", 5f);
		HandyAI handy = Enemy<HandyAI>(Host.Prefab("HandyAI"), corpse, gibs, drops);
		// Gun runs while the argument list is being built, before Set, and adds the gun and muzzle
		// as children of this prefab, so each clone carries its own.
		Set(handy, "_enemyBehaviour", EnemyBehaviours.walk, "_attackDistance", 2f, "_attackDamage", 10f, "_speed", 2.5f, "_rotateVelocity", 5f, "_rangedAttackDistance", 10f, "_firingTime", 1f, "_enemyWeapon", Gun(handy.gameObject, bullet));
		HordeAI horde = Enemy<HordeAI>(Host.Prefab("HordeAI"), corpse, gibs, drops);
		Set(horde, "_attackDistance", 2f, "_attackDamage", 10f, "_speed", 3f, "_rotateVelocity", 5f, "_chaseDistance", 12f, "_patrolType", PatrolTypes.random);
		HordeAIold hordeOld = Enemy<HordeAIold>(Host.Prefab("HordeAIold"), corpse, gibs, drops);
		Set(hordeOld, "_attackDistance", 2f, "_attackDamage", 10f, "_speed", 3f, "_rotateVelocity", 5f, "_chaseDistance", 12f);
		SmartAI smart = Enemy<SmartAI>(Host.Prefab("SmartAI"), corpse, gibs, drops);
		Set(smart, "_attackDistance", 2f, "_attackDamage", 10f, "_speed", 3f, "_rotateVelocity", 5f, "_chaseDistance", 12f, "_rangedAttackDistance", 10f, "_firingTime", 1f, "_patrolType", PatrolTypes.randomRelax, "_enemyWeapon", Gun(smart.gameObject, bullet));
		SmartAIold smartOld = Enemy<SmartAIold>(Host.Prefab("SmartAIold"), corpse, gibs, drops);
		Set(smartOld, "_attackDistance", 2f, "_attackDamage", 10f, "_speed", 3f, "_rotateVelocity", 5f, "_chaseDistance", 12f, "_rangedAttackDistance", 10f, "_firingTime", 1f, "_enemyWeapon", Gun(smartOld.gameObject, bullet));
		Set(Make("Spawner", Vector3.zero).AddComponent<EnemySpawner>(), "_isSpawning", true, "_maxEnemiesInScene", 4, "_enemyPrefabs", new[] { dumb.gameObject, handy.gameObject, horde.gameObject, hordeOld.gameObject, smart.gameObject, smartOld.gameObject });

		// A guard that walks its round, resting at each point of it.
		HordeAI guard = Enemy<HordeAI>(Make("Guard", new Vector3(-10, 0, 10)), corpse, gibs, drops);
		// Unlike the spawned enemies, the guard is a scene object rather than a prefab, and its
		// patrol goes through the waypoints in the order built above: +x, +z, -x, -z.
		Set(guard, "_attackDistance", 2f, "_attackDamage", 10f, "_speed", 3f, "_rotateVelocity", 5f, "_chaseDistance", 12f, "_patrolType", PatrolTypes.premadeRelax, "_patrolSecuence", waypoints);

		// The zombie is set up with EnemyController and SoundController instead of Enemy's setup,
		// but it shares the enemies' layer 8.
		GameObject zombie = Make("Zombie", new Vector3(12, 0, -12));
		zombie.layer = 8;
		zombie.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		zombie.AddComponent<Rigidbody>();
		zombie.AddComponent<Animation>();
		zombie.AddComponent<AudioSource>();
		SoundController zombieSounds = zombie.AddComponent<SoundController>();
		zombieSounds.EnemyHurt = new AudioClip { name = "zombie hurt" };
		zombieSounds.Victory = new AudioClip { name = "victory" };
		// The sc field links the controller to the SoundController added just above.
		Set(zombie.AddComponent<EnemyController>(), "SeekDistance", 15f, "AttackDistance", 2f, "RunSpeed", 2f, "AttackSpeed", 1f, "AttackDuration", 1.5f,
			"AttackHitDamage", 10f, "attackSound", new AudioClip { name = "zombie attack" }, "Attack1", true, "sc", zombieSounds);

		// Only Run or Die levels get the finish trigger, a 4-unit box 20 units out along +z.
		if (mode == GameModes.RunorDie)
		{
			GameObject finish = Make("FinishArea", new Vector3(0, 0, 20));
			BoxCollider area = finish.AddComponent<BoxCollider>();
			area.isTrigger = true;
			area.size = new Vector3(4, 4, 4);
			finish.AddComponent<FinishArea>();
		}
	}

	static void Shop(bool advanced)
	{
		Make("GameManager", Vector3.zero).AddComponent<GameManager>();
		// AdvancedShop is held in a NormalShop variable, so it must derive from NormalShop, and
		// the prices below go on whichever one was added. The arrays are indexed by weapon id;
		// weapon 0 costs 0, and SavedGame already marks it as owned.
		NormalShop prices = advanced ? Make("Shop", Vector3.zero).AddComponent<AdvancedShop>() : Make("Shop", Vector3.zero).AddComponent<NormalShop>();
		prices._weaponPrices = new[] { 0, 400, 800 };
		prices._clipPrices = new[] { 50, 80, 100 };
		prices._upgradeBasePrices = new[] { 100, 150, 200 };
		prices._UpgradePercentages = new[] { new Vector3(10, 10, 10), new Vector3(10, 10, 10), new Vector3(20, 10, 10) };

		GameObject camera = Make("ShopCamera", new Vector3(0, 0, -10));
		camera.AddComponent<Camera>();
		OpenShop shop = camera.AddComponent<OpenShop>();
		shop._isAdvancedShop = advanced;
		shop._notificationDuration = 2;
		shop._notificationText = Text("Notice", null);
		shop._totalCurrencyText = Text("Money", null);
		shop._priceText1 = Text("Price", null);
		shop._priceText2 = Text("ClipPrice", null);
		// Buttons are laid out in rows by world y (500 for the menu, 400 for weapons, 300 for
		// buying, 200 for upgrades) and in columns at x 100, 250 and 400; the upgrade row leaves
		// the middle column empty.
		shop._mainMenuShopButtons = new[] { ShopButton("BuyButton", 100, 500, "BuyMenu"), ShopButton("UpgradeButton", 250, 500, "UpgradeMenu"), ShopButton("ExitButton", 400, 500, "ExitShop") };
		// Weapon buttons carry an empty action and weapon ids 0 to 2; every other button keeps the
		// default id of -1.
		shop._weaponButtons = new[] { ShopButton("Weapon0Button", 100, 400, "", 0), ShopButton("Weapon1Button", 250, 400, "", 1), ShopButton("Weapon2Button", 400, 400, "", 2) };
		shop._buyShopButtons = new[] { ShopButton("BuyWeaponButton", 100, 300, "BuyingWeapon"), ShopButton("BuyClipButton", 250, 300, "BuyingClip"), ShopButton("BuyBackButton", 400, 300, "Menu") };
		shop._upgradeButtons = new[] { ShopButton("UpgradeWeaponButton", 100, 200, "UpgradingWeapon"), ShopButton("UpgradeBackButton", 400, 200, "Menu") };
	}

	static GameObject Make(string name, Vector3 position, GameObject parent = null, string tag = "Untagged")
	{
		// The tag is set in the object initializer, and the position is set before the parent is
		// attached; Untagged is the tag Unity gives objects that have none.
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.position = position;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static GUIText Text(string name, GameObject parent, string text = "")
	{
		GUIText guiText = Make(name, Vector3.zero, parent).AddComponent<GUIText>();
		guiText.text = text;
		return guiText;
	}

	static GUITexture Picture(string name, Rect area, GameObject parent)
	{
		GUITexture picture = Make(name, Vector3.zero, parent).AddComponent<GUITexture>();
		picture.pixelInset = area;
		return picture;
	}

	static GameObject ScreenButton(string name, Rect area)
	{
		GameObject button = Picture(name, area, null).gameObject;
		// The EasyButton's area repeats the picture's pixelInset, so the touch zone and the image
		// cover the same pixels.
		Set(button.AddComponent<EasyButton>(), "buttonName", name, "area", area);
		return button;
	}

	// A button in the shop's world, under the camera: a touch's ray hits its collider.
	static GameObject ShopButton(string name, float x, float y, string action, int weaponID = -1)
	{
		GameObject button = Make(name, new Vector3(x, y, 0));
		// Each box is 100 by 40; with columns 150 apart and rows 100 apart, neighbouring buttons
		// leave gaps of 50 and 60 units, so a ray hits at most one of them.
		button.AddComponent<BoxCollider>().size = new Vector3(100, 40, 1);
		button.AddComponent<Renderer>();
		// AddComponent<ShopButton> names the component type, not this method that shares its name.
		Set(button.AddComponent<ShopButton>(), "_action", action, "_weaponID", weaponID);
		return button;
	}

	static GameObject Pickup(GameObject pickup)
	{
		SphereCollider zone = pickup.AddComponent<SphereCollider>();
		zone.isTrigger = true;
		zone.radius = 0.5f;
		return pickup;
	}

	static WeaponProperties Weapon(string name, int id, GameObject weapons, GameObject player, params object[] fields)
	{
		GameObject weapon = Make(name, weapons.transform.position, weapons);
		weapon.AddComponent<Renderer>();
		weapon.AddComponent<AudioSource>();
		// Set runs first and the id-driven stats after, so a _damage, _fireRate or _reloadVelocity
		// passed in fields is overwritten by the tables; id 2 always ends with damage 15, fire
		// rate 0.1 and reload 2.5.
		WeaponProperties properties = Set(weapon.AddComponent<WeaponProperties>(), fields);
		properties._weaponID = id;
		properties._damage = Damage[id];
		properties._fireRate = FireRate[id];
		properties._reloadVelocity = ReloadSpeed[id];
		properties._player = player;
		properties._isReloadable = true;
		properties._fireShotClip = new AudioClip { name = name + " shot" };
		properties._shootAnimationName = "shoot";
		properties._reloadAnimationName = "reload";
		return properties;
	}

	static T Enemy<T>(GameObject enemy, GameObject corpse, GameObject gibs, GameObject[] drops) where T : CharacterLife, new()
	{
		enemy.layer = 8;
		SphereCollider body = enemy.AddComponent<SphereCollider>();
		body.radius = 0.6f;
		body.center = new Vector3(0, 1, 0);
		// The attack clip is imported looping.
		enemy.AddComponent<Animation>()["attack"].wrapMode = WrapMode.Loop;
		enemy.AddComponent<AudioSource>();
		// Every enemy type gets the same life of 50, score of 100, animation names, corpse and gib
		// replacements, and at most one item from the shared drop list; callers add each type's
		// own stats afterwards.
		return Set(enemy.AddComponent<T>(), "_life", 50, "_killScore", 100, "_hitAnimation", "hit", "_deathAnimation", "die", "_idleAnimation", "idle",
			"_walkAnimation", "walk", "_attackAnimation", "attack", "_replacement", corpse, "_fragReplacement", gibs, "_itemsToDrop", drops, "_maxItemstoDrop", 1,
			"_woundClip", new AudioClip { name = "enemy hurt" }, "_deadClip", new AudioClip { name = "enemy death" });
	}

	// An enemy's gun, its muzzle out in front of the body.
	static EnemyWeaponProperties Gun(GameObject enemy, GameObject bullet)
	{
		// The muzzle is made as a child of the enemy, not of the gun, 1 unit up and 1 ahead, while
		// the gun itself is only 1 unit up.
		GameObject gun = Make("Gun", new Vector3(0, 1, 0), enemy);
		EnemyWeaponProperties weapon = gun.AddComponent<EnemyWeaponProperties>();
		weapon._shootPosition = Make("Muzzle", new Vector3(0, 1, 1), enemy);
		weapon._projectile = bullet;
		weapon._player = enemy;
		// Whole numbers such as 15 and 2 go through Set so they are converted when the field is a
		// float.
		return Set(weapon, "_projectileVelocity", 15, "_isReloadable", true, "_bulletsPerClip", 3, "_numberClips", 2, "_damage", 2, "_fireRate", 0.3f, "_reloadVelocity", 2);
	}

	// Sets inspector fields by name, as a scene file does.
	static T Set<T>(T component, params object[] fields) where T : Component
	{
		// Arguments must come as name and value pairs, with the name at even positions and its
		// value right after it.
		for (int i = 0; i < fields.Length; i += 2)
		{
			// GetField with only a name finds public fields alone; any other name gives null, and
			// SetValue then throws.
			FieldInfo field = component.GetType().GetField((string)fields[i]);
			object value = fields[i + 1];
			// Primitive fields get the value converted, so 20 passed for a float field becomes
			// 20f; enums, vectors, arrays and objects must already have the field's type.
			field.SetValue(component, field.FieldType.IsPrimitive ? Convert.ChangeType(value, field.FieldType) : value);
		}
		return component;
	}
}
