/*
 * Feeds inputs to levels 1 and 2 and checks the player's movement, aiming, shooting, reloading,
 * melee, weapon switching, damage, death and pickups. Level 2 plays single-stick and level 1
 * twin-stick, so the level a test loads decides whether facing follows movement or the mouse and
 * aim stick. Weapons sit in _weaponsEquipped by index, 0 the Blaster, 1 the Rifle and 2 the
 * shotgun, and many counts below follow from the Blaster's 10-round clip and an enemy that starts
 * with 50 life.
 */
using UnityEngine;
using Xunit;

// The player.
public class PlayerTests : Play
{
	/// <summary>
	/// Found again on every use, so these still point at the current player after a later Level
	/// call.
	/// </summary>
	PlayerStatus Player { get { return Find<PlayerStatus>(); } }
	PlayerWeapons Weapons { get { return Find<PlayerWeapons>(); } }

	[Fact]
	public void SingleStickWalksFacingItsWayByKeysOrJoystickAndFalls()
	{
		Level(2);
		Transform player = Player.transform;
		player.position = new Vector3(0, 1, 0);
		Input.SetAxis("Horizontal", 1);
		Run(0.5f);
		// Half a second at full Horizontal input covers about 3 units, near 6 a second, while the
		// starting height of 1 drops to the ground at 0.
		Assert.Equal(3f, player.position.x, 1);
		Assert.Equal(0f, player.position.y);
		Assert.Equal(1f, player.forward.x, 2);
		Assert.True(Player.animation.IsPlaying("walk forward"));
		Input.SetAxis("Horizontal", 0);
		Frame();
		Assert.True(Player.animation.IsPlaying("idle"));

		Application.platform = RuntimePlatform.Android;
		// On Android a touch at (100, 190) works as the movement stick, and this one pushes the
		// player along +z.
		Input.SetTouch(0, new Vector2(100, 190));
		Run(0.5f);
		Assert.True(player.position.z > 2.5f);
	}

	[Fact]
	public void TwinStickAimsByMouseOrJoystickAndStrafes()
	{
		Level(1);
		Input.mousePosition = new Vector3(600, 300, 0);
		Input.SetAxis("Vertical", 1);
		Run(0.2f);
		Assert.Equal(1f, Player.transform.forward.x, 2);
		// Facing +x while moving toward +z is a step to the player's left, which is why the strafe
		// left clip plays.
		Assert.True(Player.animation.IsPlaying("strafe left"));
		Assert.True(Player.transform.position.z > 1f);

		Application.platform = RuntimePlatform.Android;
		Input.SetTouch(0, new Vector2(700, 190));
		Run(0.2f);
		Assert.Equal(1f, Player.transform.forward.z, 2);
	}

	[Fact]
	public void FireShootsTheSelectedWeaponWithItsFlashAndSavedStats()
	{
		// The stats are saved before Level(1) so that the level reads them, and the bullet then
		// carries the saved damage of 40.
		PreviewLabs.PlayerPrefs.SetInt("Weapon0UpgradeLevel", 1);
		PreviewLabs.PlayerPrefs.SetInt("Weapon0Damage", 40);
		Level(1);
		Input.SetButton("Fire1", true);
		Frame();
		Assert.Equal(9, Weapons._weaponSelected._numberBullets);
		Assert.Equal(40, Obj("Bullet(Clone)").GetComponent<Proyectile>()._damage);
		Assert.True(Obj("MuzzleFlash").renderer.enabled);
		Assert.Equal("Blaster shot", Obj("Blaster").GetComponent<AudioSource>().lastPlayed.name);
		Input.SetButton("Fire1", false);
		Run(0.3f);
		Assert.False(Obj("MuzzleFlash").renderer.enabled);
	}

	[Fact]
	public void ProjectilesAndRaycastsDamageWhatTheyHit()
	{
		Level(1);
		DumbAI enemy = Spawn<DumbAI>(new Vector3(0, 0, 8));
		enemy._speed = 0;
		Input.mousePosition = new Vector3(400, 500, 0);
		Input.SetButton("Fire1", true);
		Frame();
		Input.SetButton("Fire1", false);
		Run(0.5f);
		// The Blaster's 20 damage takes the enemy from 50 to 30.
		Assert.Equal(30, enemy._life);

		Weapons.SelectWeapon(true);
		Input.SetButton("Fire1", true);
		Frame();
		// The Rifle hits in the same frame the trigger goes down, enough to finish the 30 life
		// left.
		Assert.Equal(1, Find<GameManager>()._enemiesKilled);

		// The shotgun's shells, made on one spot, pass through each other to the enemy.
		Input.SetButton("Fire1", false);
		enemy = Spawn<DumbAI>(new Vector3(0, 0, 8));
		enemy._speed = 0;
		WeaponProperties shotgun = Weapons._weaponsEquipped[2];
		shotgun._owned = true;
		shotgun._weaponAccuracy = Vector3.zero;
		Weapons.SelectWeapon(true);
		Input.SetButton("Fire1", true);
		Frame();
		Input.SetButton("Fire1", false);
		Run(0.5f);
		// Zero accuracy keeps every shell on one line, and 45 damage, three shells of 15, takes
		// the fresh 50-life enemy to 5.
		Assert.Equal(5, enemy._life);

		// A single-stick player's Rifle shoots where the player faces.
		Level(2);
		enemy = Spawn<DumbAI>(new Vector3(8, 0, 0));
		enemy._speed = 0;
		Input.SetAxis("Horizontal", 1);
		Frame();
		Input.SetAxis("Horizontal", 0);
		Weapons.SelectWeapon(true);
		Input.SetButton("Fire1", true);
		Frame();
		// The Rifle's 30 damage takes this enemy from 50 to 20.
		Assert.Equal(20, enemy._life);
	}

	[Fact]
	public void PhoneSchemesShootFromTheirButtonsOrTheAimStick()
	{
		Application.platform = RuntimePlatform.Android;
		foreach (ControlType scheme in new[] { ControlType.topdown1, ControlType.tps1, ControlType.tps2, ControlType.fps })
		{
			Level(2);
			Weapons._controlSheme = scheme;
			// Every phone scheme fires from a touch at (700, 250) and swings the melee from (700,
			// 330).
			Input.SetTouch(0, new Vector2(700, 250));
			Frame();
			Assert.Equal(9, Weapons._weaponSelected._numberBullets);
			Input.ReleaseTouch(0);
			Frame();
			Input.SetTouch(0, new Vector2(700, 330));
			Run(0.3f);
			Assert.True(Weapons._meleeCollider.enabled);
			Input.ReleaseTouch(0);
		}

		Level(1);
		Input.SetTouch(0, new Vector2(790, 100));
		Frame();
		Assert.Equal(9, Weapons._weaponSelected._numberBullets);
	}

	[Fact]
	public void FireRateReloadEmptyAndPrematureReload()
	{
		Level(1);
		WeaponProperties blaster = Weapons._weaponSelected;
		blaster._numberClips = 1;
		Input.SetButton("Fire1", true);
		Run(0.1f);
		// At 0.1 s one round has gone; by 2 s all ten are spent, about one shot every 0.2 s, and
		// the reload has begun.
		Assert.Equal(9, blaster._numberBullets);
		Run(1.9f);
		Assert.Equal(0, blaster._numberBullets);
		Assert.Equal(WeaponStatus.reloading, blaster._status);
		Run(1.5f);
		Assert.Equal(WeaponStatus.normal, blaster._status);
		// The 1.5 s reload refills the clip and spends the only spare clip, so the next time it
		// runs dry there is nothing to reload and the status becomes empty.
		Assert.Equal(0, blaster._numberClips);
		Run(2.1f);
		Assert.Equal(WeaponStatus.empty, blaster._status);

		blaster._numberClips = 1;
		Input.SetButton("Fire1", false);
		Run(1.6f);
		Assert.Equal(WeaponStatus.normal, blaster._status);
		Assert.Equal(10, blaster._numberBullets);
		Obj("Blaster").SendMessage("PrematureReload", true);
		// The reload above used the last clip, so a premature reload is refused; once a clip is
		// given, the same call starts one.
		Assert.Equal(WeaponStatus.normal, blaster._status);
		blaster._numberClips = 1;
		Obj("Blaster").SendMessage("PrematureReload", true);
		Assert.Equal(WeaponStatus.reloading, blaster._status);

		// Without clips each shot spends one of _numberClips at the fire rate, and at none it empties.
		Level(1);
		blaster = Weapons._weaponSelected;
		blaster._isReloadable = false;
		blaster._numberClips = 2;
		Input.SetButton("Fire1", true);
		Run(0.1f);
		Assert.Equal(1, blaster._numberClips);
		blaster._numberClips = 0;
		Run(0.3f);
		Assert.Equal(WeaponStatus.empty, blaster._status);

		// A particle weapon stops emitting once its clip runs out.
		Input.SetButton("Fire1", false);
		Level(1);
		blaster = Weapons._weaponSelected;
		blaster._isParticleOriented = true;
		Obj("Blaster").AddComponent<ParticleEmitter>();
		blaster._numberBullets = 1;
		Input.SetButton("Fire1", true);
		Frame();
		// Firing a particle weapon's last round starts the reload, and the emitter stops only on
		// the next frame.
		Assert.Equal(WeaponStatus.reloading, blaster._status);
		Frame();
		Assert.False(blaster.particleEmitter.emit);
	}

	[Fact]
	public void MeleeSwingsItsColliderThatDamagesWhatEntersIt()
	{
		Level(1);
		DumbAI enemy = Spawn<DumbAI>(new Vector3(0, 0, 2));
		enemy._speed = 0;
		Input.mousePosition = new Vector3(400, 500, 0);
		Input.SetButton("Fire2", true);
		Frame();
		Frame();
		Assert.True(Player.animation.IsPlaying("Melee Attack"));
		Assert.True(Weapons._meleeCollider.enabled);
		// One swing deals 25, half the enemy's 50 life.
		Assert.Equal(25, enemy._life);
		Run(1);
		Assert.False(Weapons._meleeCollider.enabled);
		// A later swing starts its clip over and hurts again.
		Input.SetButton("Fire2", false);
		Run(1);
		Input.SetButton("Fire2", true);
		Frame();
		Frame();
		// The second swing, started well after the first has ended, deals another 25 and leaves 0.
		Assert.Equal(0, enemy._life);

		// In zone mode the collider is on only while the clip is inside the zone.
		Run(1);
		Weapons._isTimeAnimationBasedOrZoneBased = false;
		Weapons._activateColliderTimeOnAnimation = new Vector2(0.2f, 0.5f);
		Input.SetButton("Fire2", false);
		Input.SetButton("Fire2", true);
		Frame();
		Assert.False(Weapons._meleeCollider.enabled);
		// Off at the swing's start, on at 0.25 s inside the 0.2 to 0.5 zone, and off again by 0.75
		// s.
		Run(0.25f);
		Assert.True(Weapons._meleeCollider.enabled);
		Run(0.5f);
		Assert.False(Weapons._meleeCollider.enabled);
	}

	[Fact]
	public void WheelAndArrowsSwitchToTheNextOwnedWeaponWithItsAmmoAndImage()
	{
		Level(1);
		Input.SetAxis("Mouse ScrollWheel", 1);
		Run(0.1f);
		Assert.Equal(1, Weapons._weaponSelectedIndex);
		// The HUD shows the Rifle's 5 rounds and 2 spare clips, along with its image, as soon as
		// it is selected.
		Assert.Equal("5 / 2", Obj("Ammo").GetComponent<GUIText>().text);
		Assert.Equal("rifle", Obj("WeaponImage").GetComponent<GUITexture>().texture.name);
		Assert.Null(Obj("NextWeapon").GetComponent<GUITexture>());

		Input.SetAxis("Mouse ScrollWheel", 1);
		Frame();
		// The shotgun is not owned, so a second step up wraps back to the Blaster.
		Assert.Equal(0, Weapons._weaponSelectedIndex);

		Weapons._weaponsEquipped[1]._status = WeaponStatus.empty;
		Weapons._weaponsEquipped[1]._numberClips = 0;
		Input.SetAxis("Mouse ScrollWheel", -1);
		Frame();
		// An empty Rifle with no clips is skipped, so the wheel stays on the Blaster.
		Assert.Equal(0, Weapons._weaponSelectedIndex);
		// With every owned weapon empty the wheel leaves the selection where it was.
		WeaponProperties blaster = Weapons._weaponsEquipped[0];
		blaster._status = WeaponStatus.empty;
		blaster._numberClips = 0;
		Input.SetAxis("Mouse ScrollWheel", 1);
		Frame();
		Assert.Equal(0, Weapons._weaponSelectedIndex);

		// An empty Blaster given clips while the Rifle is held comes back on the wheel and reloads.
		Weapons._weaponsEquipped[1]._status = WeaponStatus.normal;
		Weapons._weaponsEquipped[1]._numberClips = 2;
		Input.SetAxis("Mouse ScrollWheel", 1);
		Frame();
		Assert.Equal(1, Weapons._weaponSelectedIndex);
		blaster._numberClips = 2;
		Input.SetAxis("Mouse ScrollWheel", -1);
		Run(1.6f);
		Assert.Equal(0, Weapons._weaponSelectedIndex);
		// The 1.5 s reload spends one of the two new clips, leaving 10 rounds and 1 clip.
		Assert.Equal("10 / 1", Obj("Ammo").GetComponent<GUIText>().text);

		Application.platform = RuntimePlatform.Android;
		Level(1);
		Tap(300, 10);
		Assert.Equal(1, Weapons._weaponSelectedIndex);
	}

	[Fact]
	public void ArmourTakesTheHitBeforeLifeAndDeathLeavesACadavreOrGibs()
	{
		Level(1);
		PlayerStatus player = Player;
		player.ApplyDamage(70);
		// The 50 armour takes the whole 70 hit and life stays at 100; the next 30 goes to life and
		// leaves 70.
		Assert.Equal(0, player._armor);
		Assert.Equal(100, player._life);
		player.ApplyDamage(30);
		Assert.Equal(70, player._life);
		Assert.True(player.animation.IsPlaying("hit"));

		player.ApplyDamage(80);
		Frame();
		Assert.NotNull(Obj("DeadPlayer(Clone)"));
		Assert.Null(Obj("Player"));
		Assert.True(Find<GameManager>()._isPlayerDead);
		// Death saves the weapon stats, which is how the shotgun's damage of 15 can be read back
		// here.
		Assert.Equal(15, PreviewLabs.PlayerPrefs.GetInt("Weapon2Damage"));
		Assert.True(Logged("die"));

		Level(1);
		Player._hasArmor = false;
		Player._gibsReplacement = Host.Prefab("Gibs");
		Player.ApplyDamage(125);
		Frame();
		Assert.NotNull(Obj("Gibs(Clone)"));
	}

	[Fact]
	public void KillingWithoutAReplacementPlaysTheDeathClip()
	{
		Level(1);
		PlayerStatus player = Player;
		player._cadavreReplacement = null;
		player._hasArmor = false;
		player.ApplyDamage(100);
		Frame();
		Assert.True(player.animation.IsPlaying("die"));
		// Without a cadavre replacement the player object stays, plays die and loses its collider.
		Assert.Null(player.collider);
		Assert.True(Find<GameManager>()._isPlayerDead);
	}

	[Fact]
	public void LifeHudShowsLifeArmourAndScore()
	{
		Level(1);
		Find<GameManager>()._levelScore = 150;
		Frame();
		Assert.Equal("Life: 100\n Armor: 50\n Score: 150", Obj("Life").GetComponent<GUIText>().text);
	}

	[Fact]
	public void PickupsAddClipsAndLifeAndArmourUpToTheirCaps()
	{
		Level(1);
		Obj("AmmoPickup").transform.position = Vector3.zero;
		Obj("HealthPickup").transform.position = Vector3.zero;
		Player._life = 90;
		Player._armor = 40;
		Frame();
		Assert.Equal(5, Weapons._weaponsEquipped[0]._numberClips);
		Assert.Equal(100, Player._life);
		// Life 90 is capped at 100, while armour 40 rises by 25 to 65.
		Assert.Equal(65, Player._armor);
		Frame();
		Assert.Null(Obj("AmmoPickup"));

		Level(1);
		Player._hasArmor = false;
		Player._armor = 10;
		Obj("HealthPickup").transform.position = Vector3.zero;
		Frame();
		// A player without armour gains none from the health pickup.
		Assert.Equal(10, Player._armor);
	}
}
