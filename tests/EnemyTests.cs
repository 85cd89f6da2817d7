/*
 * Drives enemy AIs, enemy weapons and the spawner through the Play helpers. Level(1) or
 * Host.Load(1) sets up a scene, Spawn places an enemy, and Frame and Run advance simulated time.
 * The asserts then read the GameManager score counters, the player's armor and each enemy's
 * _enemyBehaviour. Several tests call Level(1) again partway through, so anything found before
 * that belongs to the old scene.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The enemies.
public class EnemyTests : Play
{
	/// <summary>
	/// These are looked up again on every access, so after a Level(1) reload they return the new
	/// scene's objects rather than stale ones.
	/// </summary>
	GameManager Manager { get { return Find<GameManager>(); } }
	PlayerStatus Player { get { return Find<PlayerStatus>(); } }

	[Fact]
	public void HitsScoreAndKillsAndFragsLeaveTheirReplacementAndDrops()
	{
		Level(1);
		DumbAI enemy = Spawn<DumbAI>(new Vector3(0, 0, 30));
		Frame();
		// A hit of 10 scores 50.
		enemy.ApplyDamage(10);
		Assert.Equal(50, Manager._levelScore);
		Assert.True(enemy.animation.IsPlaying("hit"));
		Assert.Equal("enemy hurt", enemy.audio.lastPlayed.name);
		enemy.ApplyDamage(40);
		// A second hit in the same frame finds it dead.
		enemy.ApplyDamage(40);
		Frame();
		// The two hits of 40 add 100 in all (50 to 150) and count a single kill, because the
		// second one landed on a dead enemy.
		Assert.Equal(150, Manager._levelScore);
		Assert.Equal(1, Manager._enemiesKilled);
		Assert.NotNull(Obj("EnemyCorpse(Clone)"));
		// Assert.False on a component relies on the stub's bool conversion, which turns false once
		// the object is destroyed.
		Assert.False(enemy);

		enemy = Spawn<DumbAI>(new Vector3(0, 0, 30));
		// A drop rate of 1 makes the kill always leave a pickup. Below, either kind of pickup is
		// accepted, because which one comes out is not fixed.
		enemy._objectDropRate = 1;
		Frame();
		enemy.ApplyDamage(80);
		Frame();
		// One hit of 80 adds 200 (150 to 350), counts as both a frag and a kill, and leaves gibs
		// instead of a corpse.
		Assert.Equal(350, Manager._levelScore);
		Assert.Equal(1, Manager._enemiesFragged);
		Assert.Equal(2, Manager._enemiesKilled);
		Assert.NotNull(Obj("EnemyGibs(Clone)"));
		Assert.True(Obj("AmmoPickup(Clone)") || Obj("HealthPickup(Clone)"));

		// With no rules or spawner in the scene, hits and kills count nothing and the kill is replaced.
		enemy = Spawn<DumbAI>(new Vector3(0, 0, 30));
		Frame();
		// Both links are cleared after the first Frame, so they are null only by the time the hits
		// land.
		enemy._rules = null;
		enemy._spawner = null;
		enemy.ApplyDamage(10);
		enemy.ApplyDamage(40);
		Frame();
		Assert.False(enemy);
		Assert.Equal(350, Manager._levelScore);
	}

	[Fact]
	public void OverTimeBonusMultipliesHitAndFragScores()
	{
		Level(1);
		Find<GameRules>()._isOverTimeBonus = true;
		DumbAI enemy = Spawn<DumbAI>(new Vector3(0, 0, 30));
		Frame();
		enemy.ApplyDamage(10);
		// With the bonus on, the same hit of 10 scores 250, five times the 50 it scores without
		// the bonus.
		Assert.Equal(250, Manager._levelScore);
		enemy.ApplyDamage(80);
		// The frag of 80 then adds 1000 (250 to 1250), five times the 200 it adds without the
		// bonus.
		Assert.Equal(1250, Manager._levelScore);
	}

	[Fact]
	public void AKillWithNoReplacementDiesInPlace()
	{
		Level(1);
		DumbAI enemy = Spawn<DumbAI>(new Vector3(0, 0, 30));
		// With no replacement and no drops, the enemy object itself plays its death where it
		// stands.
		enemy._replacement = null;
		enemy._itemsToDrop = new GameObject[0];
		Frame();
		enemy.ApplyDamage(50);
		Frame();
		Assert.Equal(EnemyBehaviours.dead, enemy._enemyBehaviour);
		Assert.True(enemy.animation.IsPlaying("die"));
		Assert.Null(enemy.collider);
		// The count ends at -1, so the kill decrements it even for an enemy placed by Spawn.
		Assert.Equal(-1, Find<EnemySpawner>()._enemiesOnScene);
		// The body stays for a while and is destroyed within the next 10 seconds.
		Run(10);
		Assert.False(enemy);
	}

	[Fact]
	public void DumbAIWalksToThePlayerAndHitsIt()
	{
		Level(1);
		DumbAI enemy = Spawn<DumbAI>(new Vector3(0, 0, 6));
		// Starting 6 units out on z, it must come within 2 of the origin in 2.5 seconds. Armor 40
		// is one hit of 10 below the 50 that the other tests compare against.
		Run(2.5f);
		Assert.Equal(EnemyBehaviours.attack, enemy._enemyBehaviour);
		Assert.True(enemy.transform.position.z <= 2f);
		Assert.Equal(40, Player._armor);
	}

	[Fact]
	public void HandyAIShootsBurstsBetweenItsRangesAndSwingsUpClose()
	{
		Level(1);
		HandyAI enemy = Spawn<HandyAI>(new Vector3(0, 0, 6));
		Run(1);
		// At 6 units it shoots rather than swings, and its clip is full at 3 bullets to begin
		// with.
		Assert.Equal(EnemyBehaviours.rangedattack, enemy._enemyBehaviour);
		Assert.Equal(3, enemy._enemyWeapon._numberBullets);
		Run(1);
		Assert.True(enemy._enemyWeapon._numberBullets < 3);
		Assert.True(Player._armor < 50);

		// Up close every swing hits.
		Level(1);
		Spawn<HandyAI>(new Vector3(0, 0, 1.5f));
		// At 1.5 units one swing lands within 0.7 seconds (armor 40) and another by 1.7 seconds
		// (armor 30).
		Run(0.7f);
		Assert.Equal(40, Player._armor);
		Run(1);
		Assert.Equal(30, Player._armor);
	}

	[Fact]
	public void HordeAIChasesAVisiblePlayerAndPatrolsWhenItIsLost()
	{
		Level(1);
		HordeAI enemy = Spawn<HordeAI>(new Vector3(0, 0, 10));
		Frame();
		// Two frames pass before the enemy is expected to be walking.
		Frame();
		Assert.Equal(EnemyBehaviours.walk, enemy._enemyBehaviour);
		Run(0.5f);
		// In half a second it must close at least 1 unit on z.
		Assert.True(enemy.transform.position.z < 9);

		// Moved 40 units behind the origin, the player is lost, and the very next frame finds the
		// enemy patrolling.
		Player.transform.position = new Vector3(0, 0, -40);
		Frame();
		Assert.Equal(EnemyBehaviours.patrol, enemy._enemyBehaviour);
	}

	[Fact]
	public void HordeAIRestsAtThePointsOfItsRoundOrAtRandomWaypoints()
	{
		// This is the full level rather than Level(1). Spawning is stopped and the Zombie is
		// removed, which leaves the Guard as the only enemy.
		Host.Load(1);
		Find<EnemySpawner>()._isSpawning = false;
		Object.Destroy(Obj("Zombie"));
		Player.transform.position = new Vector3(0, 0, -40);
		HordeAI guard = Obj("Guard").GetComponent<HordeAI>();
		Frame();
		// Up to 900 frames are allowed for the Guard to stop and rest, and it must rest within 2
		// of (8,0,0).
		for (int i = 0; i < 900 && guard._enemyBehaviour != EnemyBehaviours.idle; i++) Frame();
		Assert.True(Vector3.Distance(guard.transform.position, new Vector3(8, 0, 0)) <= 2);
		// After a rest of about 2 seconds it patrols again.
		Run(2.1f);
		Assert.Equal(EnemyBehaviours.patrol, guard._enemyBehaviour);

		HordeAI enemy = Spawn<HordeAI>(new Vector3(16, 0, 16));
		// The patrol type is set before the enemy's first Frame, so it begins idle and patrols
		// after about 2 seconds.
		enemy._patrolType = PatrolTypes.randomRelax;
		Frame();
		Assert.Equal(EnemyBehaviours.idle, enemy._enemyBehaviour);
		Run(2.1f);
		Assert.Equal(EnemyBehaviours.patrol, enemy._enemyBehaviour);
	}

	[Fact]
	public void RandomPatrolsGoFromWaypointToWaypointAndNeedNoneInSight()
	{
		WalksBetweenTwoWaypoints<HordeAI>();
		WalksBetweenTwoWaypoints<SmartAI>();
		WalksBetweenTwoWaypoints<SmartAIold>();

		// With no waypoint in sight the patrol keeps its target, and the enemy still comes for the player.
		foreach (bool horde in new[] { true, false })
		{
			Level(1);
			// Every waypoint is removed, so the patrol has none to pick.
			foreach (GameObject point in GameObject.FindGameObjectsWithTag("Waypoint")) Object.Destroy(point);
			Frame();
			if (horde) Spawn<HordeAI>(new Vector3(0, 0, 6));
			else Spawn<SmartAIold>(new Vector3(0, 0, 6));
			// Three seconds must be enough for either type to reach and hurt the player from 6
			// units away.
			Run(3);
			Assert.True(Player._armor < 50);
		}
	}

	// With only the waypoints at (8,0,0) and (0,0,8) and the player far off, a random patrol goes
	// from one to the other and never makes for the origin.
	void WalksBetweenTwoWaypoints<T>() where T : Component
	{
		Level(1);
		foreach (GameObject point in GameObject.FindGameObjectsWithTag("Waypoint"))
			if (point.transform.position.x + point.transform.position.z < 0) Object.Destroy(point);
		Player.transform.position = new Vector3(0, 0, -40);
		Frame();
		// The enemy starts at (8,0,8), about 11.3 from the origin.
		T enemy = Spawn<T>(new Vector3(8, 0, 8));
		float closest = float.MaxValue;
		for (int i = 0; i < 900; i++)
		{
			Frame();
			closest = System.Math.Min(closest, enemy.transform.position.magnitude);
		}
		// A straight walk between the two waypoints passes no nearer to the origin than (4,0,4),
		// about 5.66 away, while any turn toward the origin drops below 4. The type name labels
		// the failure.
		Assert.True(closest > 4, typeof(T).Name);
	}

	[Fact]
	public void HordeAIoldMakesForTheWaypointNearestThePlayerThenChasesAndHits()
	{
		Level(1);
		// Starting 14 units out, it first makes for a waypoint, so it gets 5 seconds before it
		// must be attacking.
		HordeAIold enemy = Spawn<HordeAIold>(new Vector3(0, 0, 14));
		Run(5);
		Assert.Equal(EnemyBehaviours.attack, enemy._enemyBehaviour);
		Assert.True(Player._armor < 50);
	}

	[Fact]
	public void SmartAIRestsThenChasesAndShootsFromRange()
	{
		Level(1);
		SmartAI enemy = Spawn<SmartAI>(new Vector3(0, 0, 8));
		Frame();
		// On its first frame SmartAI rests, and within 3 seconds it must be shooting from range.
		Assert.Equal(EnemyBehaviours.idle, enemy._enemyBehaviour);
		Run(3);
		Assert.Equal(EnemyBehaviours.rangedattack, enemy._enemyBehaviour);
		Run(2);
		Assert.True(Player._armor < 50);
	}

	[Fact]
	public void SmartAIoldPatrolsThenChasesAndShootsFromRange()
	{
		Level(1);
		SmartAIold enemy = Spawn<SmartAIold>(new Vector3(0, 0, 20));
		Frame();
		Assert.Equal(EnemyBehaviours.patrol, enemy._enemyBehaviour);
		// The player is put 8 units in front of the enemy on z, so within a second the patrol
		// switches to a ranged attack.
		Player.transform.position = enemy.transform.position - new Vector3(0, 0, 8);
		Run(1);
		Assert.Equal(EnemyBehaviours.rangedattack, enemy._enemyBehaviour);
		Run(2);
		Assert.True(Player._armor < 50);
	}

	[Fact]
	public void EnemyWeaponKeepsItsFireRateReloadsAndEmpties()
	{
		Level(1);
		GameObject gun = new GameObject("Gun");
		gun.transform.position = new Vector3(0, 1, 5);
		EnemyWeaponProperties weapon = gun.AddComponent<EnemyWeaponProperties>();
		// This makes a raycast gun with 2 bullets per clip, 1 spare clip, one shot every 0.5
		// seconds and 7 damage, shooting from its own object. The _reloadVelocity of 1 is matched
		// by the Run(1) below.
		weapon._isReloadable = weapon._isRaycastBased = true;
		weapon._bulletsPerClip = 2;
		weapon._numberClips = 1;
		weapon._fireRate = 0.5f;
		weapon._reloadVelocity = 1;
		weapon._damage = 7;
		weapon._shootPosition = weapon._player = gun;
		Frame();
		weapon.ShootAngle(new Vector3(0, 0, -1));
		weapon.Shoot(true);
		weapon.Shoot(true);
		// Two calls in one frame fire only once: one bullet is spent and one hit of 7 lands,
		// taking armor from 50 to 43.
		Assert.Equal(1, weapon._numberBullets);
		Assert.Equal(43, Player._armor);
		Run(0.5f);
		// Half a second later the last bullet goes, and the empty clip puts the gun into
		// reloading.
		weapon.Shoot(true);
		Assert.Equal(WeaponStatus.reloading, weapon._status);
		weapon.Shoot(true);
		Assert.True(weapon._isReloading);
		Run(1);
		// After Run(1) the reload is done, and the spare clip has been used up.
		weapon.Shoot(true);
		Assert.Equal(WeaponStatus.normal, weapon._status);
		Assert.Equal(0, weapon._numberClips);
		// With no clips left a premature reload does nothing.
		gun.AddComponent<Animation>();
		weapon.PrematureReload(true);
		Assert.Equal(WeaponStatus.normal, weapon._status);
		weapon.Shoot(true);
		Run(0.5f);
		weapon.Shoot(true);
		// The refilled clip's 2 bullets go half a second apart, and with no clips left the gun
		// ends empty.
		Assert.Equal(WeaponStatus.empty, weapon._status);

		// Status is forced back to normal to test a particle gun, whose emitter is on while firing
		// and off when not.
		weapon._status = WeaponStatus.normal;
		weapon._isParticleOriented = true;
		gun.AddComponent<ParticleEmitter>();
		Run(0.5f);
		weapon.Shoot(true);
		Assert.True(weapon.particleEmitter.emit);
		weapon.Shoot(false);
		Assert.False(weapon.particleEmitter.emit);

		// Without clips each shot spends one of _numberClips, at the fire rate, and the last empties it.
		weapon._isParticleOriented = false;
		weapon._isReloadable = false;
		weapon._numberClips = 2;
		Run(0.5f);
		weapon.Shoot(true);
		weapon.Shoot(true);
		// Two calls in one frame spend only one clip, taking the count from 2 to 1.
		Assert.Equal(1, weapon._numberClips);
		Run(0.5f);
		weapon.Shoot(true);
		Assert.Equal(WeaponStatus.empty, weapon._status);
	}

	[Fact]
	public void ZombieChasesAttacksAndDiesWithItsSounds()
	{
		Host.Load(1);
		Find<EnemySpawner>()._isSpawning = false;
		Object.Destroy(Obj("Guard"));
		EnemyController zombie = Obj("Zombie").GetComponent<EnemyController>();
		// The Zombie is parked 100 units away and left for 40 seconds before being brought near.
		zombie.transform.position = new Vector3(0, 0, 100);
		Run(40);
		// The y coordinate is kept as it stands after those 40 seconds.
		zombie.transform.position = new Vector3(0, zombie.transform.position.y, 6);
		Run(2.5f);
		Assert.Equal(40, Player._armor);
		Assert.Equal("zombie attack", zombie.audio.lastPlayed.name);

		// After its patrol's push down, a Rifle shot from a step back still reaches it.
		Player.transform.position = new Vector3(0, 0, -4);
		// Selecting with true and putting the mouse at screen point (400,500) set up the shot. One
		// frame with Fire1 held must then kill the Zombie.
		Find<PlayerWeapons>().SelectWeapon(true);
		Input.mousePosition = new Vector3(400, 500, 0);
		Frame();
		Input.SetButton("Fire1", true);
		Frame();
		Assert.True(zombie.animation.IsPlaying("die"));
		Assert.Equal("victory", zombie.audio.lastPlayed.name);
		// Within 1.1 seconds of dying, the Zombie object is gone.
		Run(1.1f);
		Assert.Null(Obj("Zombie"));
	}

	[Fact]
	public void SpawnerFillsUpToItsCapAndCanSpawnNearestThePlayer()
	{
		Level(1);
		EnemySpawner spawner = Find<EnemySpawner>();
		spawner._isSpawning = true;
		Player.transform.position = new Vector3(0, 0, -60);
		Run(8);
		// Eight seconds fill the scene to 4 enemies, and 2 more seconds add none, so 4 is the cap.
		Assert.Equal(4, spawner._enemiesOnScene);
		Assert.Equal(4, Host.All<CharacterLife>().Count);
		Run(2);
		Assert.Equal(4, Host.All<CharacterLife>().Count);

		Level(1);
		spawner = Find<EnemySpawner>();
		spawner._isSpawning = spawner._spawnNearPlayer = true;
		Player.transform.position = new Vector3(14, 0, 0);
		// Up to 600 frames are allowed for the first spawn.
		for (int i = 0; i < 600 && spawner._enemiesOnScene == 0; i++) Frame();
		// Assert.Equal goes through Vector3.Equals, which in the stub accepts a squared difference
		// under 1e-10. (16,0,0) is the spawn position expected with the player at (14,0,0).
		Assert.Equal(new Vector3(16, 0, 0), Find<CharacterLife>().transform.position);
	}
}
