// The unicorn boss, in the scene that the start builds: the player at z 0, the
// unicorn at z 10 on the ground.
using System;
using UnityEngine;
using Xunit;

public class UnicornTests
{
	Unicorn unicorn;

	Transform body => unicorn.transform;

	void Load()
	{
		Application.LoadLevel("Final");
		unicorn = (Unicorn)Scenes.Build("Final");
	}

	// Steps until done, for at most that many seconds.
	static void RunUntil(Func<bool> done, float seconds = 300)
	{
		for (int frame = 0; frame < seconds * 50 && !done(); frame++)
			Engine.Step(0.02f);
		Assert.True(done());
	}

	[Fact]
	public void UnicornRisesFacesThePlayerAndAfterThreeKnockoutsLoadsWin()
	{
		Load();
		RunUntil(() => body.position.y >= 3.88f, 0.5f);
		Assert.Equal(0f, body.forward.y, 4);
		Assert.Equal(-1f, body.forward.z, 4);
		RunUntil(() =>
		{
			unicorn.loseLife();
			return Application.loadedLevelName == "Win";
		}, 600);
		Assert.Equal(0, unicorn.lives);
	}

	[Fact]
	public void LoseLifeOutsideAKnockoutChangesNothing()
	{
		Load();
		Engine.Step(0.02f);
		unicorn.loseLife();
		Assert.Equal(3, unicorn.lives);
		Assert.Equal("Final", Application.loadedLevelName);
	}

	[Fact]
	public void LandingFromAJumpKnocksItOutUntilItStandsAgain()
	{
		Load();
		Rigidbody rigidbody = unicorn.GetComponent<Rigidbody>();
		RunUntil(() => body.position.y > 36);
		RunUntil(() => !rigidbody.isKinematic, 3.5f);
		RunUntil(() => rigidbody.isKinematic, 5);
		float landedAt = Time.time;
		Assert.True(body.position.y < 1);
		RunUntil(() => Time.time - landedAt > 2.5f, 3);
		Assert.InRange(body.position.y, 0.14f, 0.24f);
		RunUntil(() => body.position.y >= 3.88f, 1);
		Assert.InRange(Time.time - landedAt, 3f, 3.5f);
		Assert.Equal(3, unicorn.lives);
	}

	[Fact]
	public void WithTwoLivesItShootsGumAtThePlayerAndWithOneSlimeToo()
	{
		Load();
		unicorn.lives = 2;
		RunUntil(() => GameObject.Find("Bubblegum(Clone)") != null);
		Assert.Null(GameObject.Find("Slime(Clone)"));
		Rigidbody gum = GameObject.Find("Bubblegum(Clone)").GetComponent<Rigidbody>();
		Assert.Equal(unicorn.bubblegumSpawnPoint.position, gum.transform.position);
		Assert.Equal(0f, gum.velocity.x, 4);
		Assert.Equal(-8f, gum.velocity.z, 4);

		unicorn.lives = 1;
		RunUntil(() => GameObject.Find("Slime(Clone)") != null);
		Rigidbody slime = GameObject.Find("Slime(Clone)").GetComponent<Rigidbody>();
		Assert.Equal(-2f, slime.velocity.z);
		Assert.InRange(slime.velocity.y, 15.5f, 16f);
	}

	// Loads until the first attack is a ram, and steps until it has charged past z 6.
	void LoadAndRam(bool withWall)
	{
		do
		{
			Load();
			if (withWall)
			{
				GameObject wall = new GameObject("Wall");
				wall.transform.position = new Vector3(0, 4, 5);
				wall.AddComponent<Collider>();
			}
			RunUntil(() => body.position.y > 5 || body.position.z < 6, 20);
		}
		while (body.position.y > 5);
	}

	[Fact]
	public void RamStopsOnContact()
	{
		LoadAndRam(true);
		float stopped = body.position.z;
		for (int frame = 0; frame < 100; frame++)
			Engine.Step(0.02f);
		Assert.Equal(stopped, body.position.z);
	}

	// Reaching the target point restarts the wait: a jump comes after 3 s at least, a ram after 6.
	[Fact]
	public void AfterARamReachesItsTargetItWaitsBeforeTheNextAttack()
	{
		LoadAndRam(false);
		RunUntil(() => body.position.z < 1, 5);
		float reached = Time.time;
		Vector3 at = body.position;
		RunUntil(() => !body.position.Equals(at), 15);
		Assert.True(Time.time - reached > (body.position.y > at.y ? 3 : 6));
	}
}
