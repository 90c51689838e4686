// The shooter levels, in the scene that the start builds.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All tests share the static engine, Input, Player.lives and Player.score, which is why the
/// assembly runs them one at a time.
/// </summary>
public class LevelTests
{
	Player player;
	Enemy enemy;

	// The enemy holds still at the top until a test moves it.
	void Load(string level = "Level1")
	{
		// These statics survive across tests and scenes, so each test starts from 3 lives and 0
		// points.
		Player.lives = 3;
		Player.score = 0;
		// Axes keep whatever value they were last set to, including one left by a previous test.
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);
		Application.LoadLevel(level);
		player = Scenes.Level();
		enemy = player.enemy;
		// With both speeds at 0 the enemy stays at y 7 at a random x. The single step that follows
		// runs every Start.
		enemy.minSpeed = enemy.maxSpeed = 0;
		Engine.Step(0.02f);
	}

	static void Run(float seconds)
	{
		// For example, 1.4 seconds is about 70 frames of 0.02 seconds each.
		for (float t = 0; t < seconds; t += 0.02f)
			Engine.Step(0.02f);
	}

	// A frame apart first, so that the contact begins anew.
	void Hit(Transform by, Transform target = null)
	{
		Engine.Step(0.02f);
		by.position = (target ?? player.transform).position;
		Engine.Step(0.02f);
	}

	void Shoot(Transform at)
	{
		// The clone is placed on the target, so it overlaps the target on the following step.
		Object.Instantiate(player.projectilePrefab, at.position, Quaternion.identity);
		Engine.Step(0.02f);
	}

	[Fact]
	public void ShipMovesTiltsWrapsAndFires()
	{
		Load();
		Assert.Equal("Level1", Player.previousScene);
		Input.SetAxis("Horizontal", -1);
		Engine.Step(0.5f);
		// Speed 8 times -1 times 0.5 seconds gives -4.
		Assert.Equal(-4f, player.transform.position.x, 3);
		Assert.Equal(Quaternion.Euler(0, 30, 0), player.transform.rotation);
		Engine.Step(0.5f);
		// Another half second would put the ship at -8, past the -7.4 edge, so it reappears on the
		// other side.
		Assert.Equal(7.4f, player.transform.position.x);
		Input.SetAxis("Horizontal", 1);
		Engine.Step(0.02f);
		Assert.Equal(Quaternion.Euler(0, -30, 0), player.transform.rotation);
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 1);
		Engine.Step(1f);
		Assert.Equal(-5f, player.transform.position.y);
		Assert.Equal(Quaternion.identity, player.transform.rotation);

		Input.PressKey("space");
		Engine.Step(0.02f);
		Assert.Equal(player.transform.position, GameObject.Find("Projectile(Clone)").transform.position);
	}

	[Fact]
	public void HitShipExplodesRisesAndBlinks()
	{
		Load();
		// With the shield inactive, the enemy reaches the ship itself.
		GameObject.Find("Shield").SetActive(false);
		Vector3 camera = player.mainCamera.transform.position;
		Hit(enemy.transform);
		Assert.Null(GameObject.FindWithTag("live3"));
		Assert.Equal(2, Player.lives);
		Assert.Equal(7f, enemy.transform.position.y);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Assert.Equal(new Vector3(0, -5.5f, 0), player.transform.position);
		Run(1.4f);
		Assert.Equal(camera.x, player.mainCamera.transform.position.x, 4);
		Assert.Equal(-5.5f, player.transform.position.y);

		Renderer ship = player.transform.GetChild(0).GetComponent<Renderer>();
		int toggles = 0;
		bool shown = ship.enabled;
		// 250 frames is 5 seconds, during which the ship is expected to toggle 20 times and end up
		// shown.
		for (int frame = 0; frame < 250; frame++)
		{
			Engine.Step(0.02f);
			if (ship.enabled != shown)
				toggles++;
			shown = ship.enabled;
		}
		Assert.InRange(player.transform.position.y, -2.2f, -2.09f);
		Assert.Equal(20, toggles);
		Assert.True(ship.enabled);
		Hit(enemy.transform);
		Assert.Equal(1, Player.lives);
	}

	[Fact]
	public void HitsAreIgnoredWhileExplodingAndWhileBlinking()
	{
		Load();
		Hit(enemy.transform);
		Hit(enemy.transform);
		// The second hit lands while the ship is exploding, so only one life is lost.
		Assert.Equal(2, Player.lives);
		Run(2.5f);
		Hit(enemy.transform);
		Assert.Equal(2, Player.lives);
	}

	[Fact]
	public void LastLifeLostByAChildHitLoadsLose()
	{
		Load();
		Player.lives = 1;
		Player.score = 500;
		Vector3 top = enemy.transform.position;
		Hit(enemy.transform.GetChild(0));
		Assert.Equal(0, Player.lives);
		// On the last life the enemy is not sent back to the top.
		Assert.Equal(top, enemy.transform.position);
		Run(1.4f);
		Assert.Equal("Level1", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal(0, Player.score);
		Assert.Equal("Lose", Application.loadedLevelName);
	}

	[Fact]
	public void ShotFliesUpAndHitsTheEnemyOrAChild()
	{
		Load();
		Input.PressKey("space");
		Engine.Step(0.02f);
		Transform shot = GameObject.Find("Projectile(Clone)").transform;
		Engine.Step(0.2f);
		// The shot starts at the ship's y of -2.2 and flies up at 10 units a second, so after 0.2
		// seconds it is at -0.2.
		Assert.Equal(-0.2f, shot.position.y, 3);
		Engine.Step(0.7f);
		Assert.Null(GameObject.Find("Projectile(Clone)"));

		enemy.transform.position = new Vector3(0, 3, 0);
		Shoot(enemy.transform);
		Assert.Equal(100, Player.score);
		Assert.Equal(0.3f, enemy.minSpeed);
		Assert.Equal(0.8f, enemy.maxSpeed);
		Assert.Equal(7f, enemy.transform.position.y, 1);
		Assert.Null(GameObject.Find("Projectile(Clone)"));
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));

		Shoot(enemy.transform.GetChild(0));
		// Hitting a child destroys only that child and scores nothing.
		Assert.Null(GameObject.Find("Enemychild"));
		Assert.Equal(100, Player.score);
	}

	[Theory]
	[InlineData("Level1", 1000, "Story2")]
	[InlineData("Level2", 700, "Start_Miniboss")]
	[InlineData("Level3", 1200, "Start_Final")]
	public void ClearingALevelLoadsTheNextScene(string level, int threshold, string next)
	{
		Load(level);
		// Each kill adds 100, so the first kill leaves the score one short of the threshold and
		// the second reaches it. For Level1 that is 800, then 900, then 1000, which loads Story2.
		Player.score = threshold - 200;
		enemy.transform.position = new Vector3(0, 3, 0);
		Shoot(enemy.transform);
		Assert.Equal(level, Application.loadedLevelName);
		// The first kill sent the enemy back to the top, so it is moved into the shot's path
		// again.
		enemy.transform.position = new Vector3(0, 3, 0);
		Shoot(enemy.transform);
		Assert.Equal(next, Application.loadedLevelName);
		Assert.Equal(0, Player.score);
	}

	[Fact]
	public void EnemyFallsAndIsSentBackAtANewSpeed()
	{
		Load();
		enemy.minSpeed = 2;
		enemy.maxSpeed = 4;
		enemy.SetPositionAndSpeed();
		Vector3 top = enemy.transform.position;
		Assert.InRange(top.x, -7.4f, 7.4f);
		Assert.Equal(7f, top.y);
		Engine.Step(1f);
		// At a speed between 2 and 4, one second of falling covers 2 to 4 units.
		Assert.InRange(top.y - enemy.transform.position.y, 2f, 4f);
		Assert.Equal(enemy.transform.position + new Vector3(2, 0, 0), enemy.transform.GetChild(0).position);
		// A single 8-second step moves the enemy down at least 16 units, below -7, so the same
		// Update sends it back to y 7.
		Engine.Step(8f);
		Assert.Equal(7f, enemy.transform.position.y);
	}

	[Fact]
	public void ShieldFollowsTheShipAndBreaksOnTheSecondEnemyHit()
	{
		Load();
		GameObject shield = GameObject.Find("Shield");
		Input.SetAxis("Horizontal", 1);
		Engine.Step(1f);
		// Starting from x 0, the ship moves 8 units right, past 7.4, and wraps to -7.4. The shield
		// is expected to follow.
		Assert.Equal(-7.4f, shield.transform.position.x);
		Assert.Equal(player.transform.position, shield.transform.position);
		Assert.Equal(Quaternion.Euler(0, -30, 0), shield.transform.rotation);
		Input.SetAxis("Horizontal", 0);

		Hit(enemy.transform);
		Assert.Equal(7f, enemy.transform.position.y);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Assert.NotNull(GameObject.Find("Shield"));
		Hit(enemy.transform, shield.transform);
		Assert.Null(GameObject.Find("Shield"));
		// The shield was only deactivated, so reactivating it brings it back. In the child test
		// below, the same call finds nothing, which means the shield was destroyed there.
		shield.SetActive(true);
		Assert.NotNull(GameObject.Find("Shield"));
	}

	[Fact]
	public void ShieldCountsEnemyAndChildHitsTogether()
	{
		Load();
		GameObject shield = GameObject.Find("Shield");
		Hit(enemy.transform);
		Hit(enemy.transform.GetChild(0), shield.transform);
		shield.SetActive(true);
		Assert.Null(GameObject.Find("Shield"));
	}

	[Fact]
	public void StarsScrollDownAndLoop()
	{
		Load();
		Transform stars = GameObject.Find("Stars").transform;
		Engine.Step(1f);
		// Load's 0.02-second step plus this 1 second is 1.02 seconds at speed 5.
		Assert.Equal(14f - 5f * 1.02f, stars.position.y, 3);
		Engine.Step(4f);
		// After 4 more seconds the stars have looped back to their starting height of 14.
		Assert.Equal(14f, stars.position.y);
	}
}
