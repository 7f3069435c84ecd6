using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : GameTest
{
	static GameObject Player { get { return GameObject.Find("Player"); } }
	/// <summary>
	/// Looked up again on each use from the current Player, so it stays valid after Level replaces
	/// the objects.
	/// </summary>
	static Collider2D Sensor { get { return Player.transform.Find("ObjectCheckAttack").GetComponent<Collider2D>(); } }
	static string Hud { get { return GameObject.Find("TextSuccessIndicator").GetComponent<Text>().text; } }
	/// <summary>
	/// Static and reassigned by every Level call, so asserts always read the board of the latest
	/// level, even once it is hidden and no longer found by GameObject.Find, which skips inactive
	/// objects.
	/// </summary>
	static Text board;

	/// <summary>Loads a level with the test's objects and keeps its board text, which the level hides.</summary>
	static void Level(Action<Transform> more)
	{
		// The board is captured before the test's own objects are added, while it is still active
		// and findable.
		LoadLevel(more: t => { board = GameObject.Find("TextOnBoard").GetComponent<Text>(); more(t); });
	}

	/// <summary>A 1x1 sprite with a body at (x, y), tagged Enemy, with the given scripts.</summary>
	static GameObject Body(string name, float x, float y, params Type[] scripts)
	{
		GameObject g = MakeSprite(name, 1, 1, null, typeof(Rigidbody2D), typeof(BoxCollider2D));
		foreach (Type t in scripts) g.AddComponent(t);
		g.tag = "Enemy";
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>A solid box of the given size centred at (x, y).</summary>
	static BoxCollider2D Block(string name, float x, float y, float w, float h)
	{
		BoxCollider2D box = Make(name, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.transform.position = new Vector3(x, y, 0);
		return box;
	}

	/// <summary>Runs frames, moving the given bodies sideways by their velocity as the engine's solver would.</summary>
	static void Walk(float seconds, params GameObject[] bodies)
	{
		// Frames are counted by rounding, so 0.5 s gives 25 frames; after each frame x grows by
		// velocity.x times 0.02, e.g. 0.05 per frame at a velocity of 2.5, while y is left as it
		// is.
		for (int i = 0; i < Math.Round(seconds / StandIn.FrameTime); i++)
		{
			Run(StandIn.FrameTime);
			foreach (GameObject g in bodies)
				g.transform.position += new Vector3(g.GetComponent<Rigidbody2D>().velocity.x * StandIn.FrameTime, 0, 0);
		}
	}

	[Fact]
	public void StompTakesHeartsThenScoresAndStrongModeKillsOnContact()
	{
		GameObject enemy = null, other = null;
		Level(t =>
		{
			enemy = Body("Enemy2", 10, 5, typeof(EnemyHealth));
			enemy.GetComponent<EnemyHealth>().fullHealth = 2;
			other = Body("Enemy1", 12, 5, typeof(EnemyHealth));
			enemy.GetComponent<EnemyHealth>().itemPoint = other.GetComponent<EnemyHealth>().itemPoint = 1;
		});
		// Ten frames pass first, so the scripts have started before any message is sent.
		Run(0.2f);
		Rigidbody2D playerRb = Player.GetComponent<Rigidbody2D>();
		// Falling at -8 as the attack sensor touches the enemy; the asserts expect the player's
		// vertical velocity replaced by its jumpForce and the enemy's health to drop from its
		// fullHealth of 2 to 1.
		playerRb.velocity = new Vector2(0, -8);
		enemy.SendMessage("OnTriggerEnter2D", Sensor);
		Assert.Equal(Player.GetComponent<PlayerControl>().jumpForce, playerRb.velocity.y);
		Assert.Equal(1, enemy.GetComponent<EnemyHealth>().GetCurrentHealth());
		// The second stomp comes 3 s later; it takes the last point of health, and 0.1 s on the
		// enemy is gone and the HUD has risen by its itemPoint of 1.
		Run(3);
		enemy.SendMessage("OnTriggerEnter2D", Sensor);
		Run(0.1f);
		Assert.False(enemy);
		Assert.Equal("1/3", Hud);

		// A plain body contact leaves the enemy alive; after MakeStrong the same contact removes
		// it and the score rises to 2/3.
		other.SendMessage("OnCollisionEnter2D", new Collision2D(Player.GetComponent<Collider2D>()));
		Assert.True(other);
		Player.GetComponent<PlayerHealth>().MakeStrong();
		other.SendMessage("OnCollisionEnter2D", new Collision2D(Player.GetComponent<Collider2D>()));
		Run(0.1f);
		Assert.False(other);
		Assert.Equal("2/3", Hud);
	}

	[Fact]
	public void WalkerTurnsAtLedgeAndWallStopsOffScreenAndFliersMove()
	{
		GameObject penguin = null, monkey = null, hourse = null, plane = null, bird = null, ball = null, ghost = null;
		BoxCollider2D ground = null;
		Level(t =>
		{
			// The platform spans x 6 to 14 with its top at 4.5, and the wall spans x 6.8 to 7.2,
			// so the penguin starting at x 10 facing right meets the ledge first and the wall on
			// its way back.
			ground = Block("Platform", 10, 4, 8, 1);
			Block("Wall", 7, 5.5f, 0.4f, 2);
			penguin = Body("Penguin", 10, 5, typeof(EnemyPenguin));
			penguin.GetComponent<EnemyPenguin>().facingRightOnStart = true;
			Block("Branch", 30, 3.9f, 4, 1);
			monkey = Body("Monkey", 30, 5, typeof(Animator), typeof(EnemyMonkey));
			monkey.GetComponent<EnemyMonkey>().facingRightOnStart = true;
			hourse = Body("Hourse", 0, -8, typeof(Hourse));
			Make("CheckGround", hourse.transform, typeof(BoxCollider2D), typeof(SimpleCheckGround)).GetComponent<BoxCollider2D>().isTrigger = true;
			plane = Body("Plane", 0, 8, typeof(EnemyPlane));
			bird = Body("Bird", 20, 12, typeof(EnemyBird));
			bird.GetComponent<Rigidbody2D>().velocity = new Vector2(-1, 0);
			ball = Body("FlyingBall", -4, -1, typeof(EnemyFlyingBall));
			ghost = Body("Ghost", 20, -5, typeof(EnemyGhost));
			Block("PlatformSolid", 21, -5, 1, 1).tag = "PlatformSolid";
		});
		Rigidbody2D rb = penguin.GetComponent<Rigidbody2D>();
		// Before OnBecameVisible neither the penguin nor the plane moves, even though Walk is
		// applied to both.
		Walk(0.5f, penguin, plane);
		Assert.Equal(10, penguin.transform.position.x);
		Assert.Equal(0, plane.transform.position.x);

		penguin.SendMessage("OnBecameVisible");
		plane.SendMessage("OnBecameVisible");
		Walk(0.5f, penguin);
		Assert.True(rb.velocity.x > 0 && penguin.transform.position.x > 11);
		// The plane is left out of this Walk, yet it must be left of -2, so its own script moves
		// it; likewise the bird, whose x must drop below 19 with a positive x scale.
		Assert.True(plane.transform.position.x < -2);
		Assert.True(bird.transform.position.x < 19 && bird.transform.localScale.x > 0);
		Walk(1.5f, penguin);
		// By now the penguin must have turned at the ledge near x 14, without passing 14.1, and be
		// heading left.
		Assert.True(rb.velocity.x < 0 && penguin.transform.position.x < 14.1f);
		Walk(3, penguin);
		// After 3 s heading left it must have turned at the wall and be moving right again, still
		// right of 7.9.
		Assert.True(rb.velocity.x > 0 && penguin.transform.position.x > 7.9f);
		Walk(1, penguin);
		// Once invisible, after 5.1 s it must be at rest: x stays the same over another second and
		// its velocity is zero.
		penguin.SendMessage("OnBecameInvisible");
		Walk(5.1f, penguin);
		float x = penguin.transform.position.x;
		Walk(1, penguin);
		Assert.Equal(x, penguin.transform.position.x);
		Assert.Equal(Vector2.zero, rb.velocity);

		monkey.SendMessage("OnBecameVisible");
		// The branch spans x 28 to 32; the monkey, which starts at 30 facing right, must be moving
		// left and be short of 31.5 after 0.6 s.
		Walk(0.6f, monkey);
		Assert.True(monkey.GetComponent<Rigidbody2D>().velocity.x < 0 && monkey.transform.position.x < 31.5f);

		GameObject check = hourse.transform.GetChild(0).gameObject;
		Rigidbody2D horseRb = hourse.GetComponent<Rigidbody2D>();
		hourse.SendMessage("OnBecameVisible");
		// The sensor touch alone leaves the velocity at zero; only while the child ground check is
		// inside the platform does the velocity become (3.5, 5.5), and after the check leaves, a
		// reset velocity stays zero.
		hourse.SendMessage("OnTriggerEnter2D", Sensor);
		Run(0.3f);
		Assert.Equal(Vector2.zero, horseRb.velocity);
		check.SendMessage("OnTriggerEnter2D", ground);
		Run(0.3f);
		Assert.Equal(new Vector2(3.5f, 5.5f), horseRb.velocity);
		check.SendMessage("OnTriggerExit2D", ground);
		horseRb.velocity = Vector2.zero;
		Run(0.3f);
		Assert.Equal(Vector2.zero, horseRb.velocity);

		ball.SendMessage("OnBecameVisible");
		Run(0.1f);
		// Within 0.1 s of becoming visible, the ball must have moved right and down from (-4, -1)
		// without Walk.
		Assert.True(ball.transform.position.x > -4 && ball.transform.position.y < -1);

		ghost.SendMessage("OnBecameVisible");
		ghost.SendMessage("OnCollisionEnter2D", new Collision2D(GameObject.Find("PlatformSolid").GetComponent<Collider2D>()));
		Run(3);
		// Starting at x 20 beside the solid block at x 21, the ghost must still be right of 18.5
		// after 3 s.
		Assert.True(ghost.transform.position.x > 18.5f);
	}

	[Fact]
	public void RabbitStartingRightTurnsAtAWallAndHopsBack()
	{
		GameObject rabbit = null;
		Level(t =>
		{
			// The platform ends at x 14 and the wall spans x 14.4 to 14.8, so the rabbit at x 13
			// has less than a unit of room before it must turn.
			Block("Platform", 10, -6, 8, 1);
			Block("Wall", 14.6f, -4, 0.4f, 3);
			rabbit = Body("Rabbit", 13, -5, typeof(EnemyRabbit));
			rabbit.GetComponent<EnemyRabbit>().facingRightOnStart = true;
		});
		rabbit.SendMessage("OnBecameVisible");
		Run(0.1f);
		rabbit.SendMessage("ToggleJump");
		Assert.True(rabbit.GetComponent<Rigidbody2D>().velocity.y > 0);
		Walk(0.1f, rabbit);
		Assert.True(rabbit.GetComponent<Rigidbody2D>().velocity.x > 0);
		// After 1.2 s it must be moving left and be back left of x 14.
		Walk(1.2f, rabbit);
		Assert.True(rabbit.GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.True(rabbit.transform.position.x < 14);
	}

	[Fact]
	public void ShootersAndHazards()
	{
		GameObject cannon = null, tnt = null, explosion = null, water = null, bomb = null, mole = null;
		Level(t =>
		{
			GameObject hole = MakeSprite("MoleHole", 3, 1, null, typeof(OneItemHaveManyPoint));
			hole.GetComponent<OneItemHaveManyPoint>().havePoint = 2;
			hole.transform.position = new Vector3(-5, -2, 0);
			mole = MakeSprite("Mole", 1, 1.06f, hole.transform, typeof(BoxCollider2D), typeof(EnemyMole));
			cannon = Make("Cannon", typeof(AudioSource), typeof(EnemyCannon));
			cannon.transform.position = new Vector3(5, -5, 0);
			Make("GunTip", cannon.transform).transform.localPosition = new Vector3(0, 1, 0);
			cannon.GetComponent<EnemyCannon>().waitTimeShoot = 1;
			// MakePrefab takes the bullet body out of the scene's objects, so the first count sees
			// only the copy fired after waitTimeShoot of 1 s, and a second copy appears after one
			// more second.
			cannon.GetComponent<EnemyCannon>().cannonBullet = StandIn.MakePrefab(Body("Bullet", 0, 0, typeof(CannonBullet)));
			tnt = Body("Tnt", 12, 5, typeof(EnemyTnt));
			explosion = Make("Explosion", typeof(BoxCollider2D), typeof(EnemyExplosion));
			water = Make("WaterToxic", typeof(BoxCollider2D), typeof(WaterToxic));
			MakeSprite("DuckBicycle", 2, 1, water.transform).transform.localPosition = new Vector3(10, 0, 0);
			bomb = Make("TimeBomb");
			Make("Bomb", bomb.transform, typeof(Animator), typeof(AudioSource), typeof(EnemyTimeBomb));
		});
		cannon.SendMessage("OnBecameVisible");
		Run(1.1f);
		CannonBullet[] bullets = All<CannonBullet>();
		Assert.Single(bullets);
		Vector2 v = bullets[0].GetComponent<Rigidbody2D>().velocity;
		Assert.True(v.x < 0 && v.y > 0);
		Run(1);
		Assert.Equal(2, All<CannonBullet>().Length);
		Run(10);
		Assert.False(tnt);
		// After 10 s the TNT must be gone and at least one ParticleSystem must exist.
		Assert.NotEmpty(All<ParticleSystem>());

		// Waits at most 400 frames, 8 s, for the mole to reach y -2.05 or above before the stomp,
		// and the stomp must raise the score to 1/3.
		for (int i = 0; i < 400 && mole.transform.position.y < -2.05f; i++) Run(0.02f);
		Player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -8);
		mole.SendMessage("OnTriggerEnter2D", Sensor);
		Assert.Equal("1/3", Hud);

		PlayerHealth health = Player.GetComponent<PlayerHealth>();
		Collider2D body = Player.GetComponent<Collider2D>();
		explosion.SendMessage("OnTriggerEnter2D", body);
		Run(0.2f);
		// Health starts at 3; the explosion takes it to 2, and the toxic water, 2 s later, to 1.
		Assert.Equal(2, health.currentHealth);
		Run(2);
		water.SendMessage("OnTriggerStay2D", body);
		Run(0.2f);
		Assert.Equal(1, health.currentHealth);
		Run(2);
		bomb.transform.GetChild(0).SendMessage("MakePlayerDeath");
		Run(2);
		// After MakePlayerDeath and 2 s the health is 0, the whole time bomb is gone and the board
		// reads TRY AGAIN.
		Assert.Equal(0, health.currentHealth);
		Assert.False(bomb);
		Assert.Equal("TRY AGAIN", board.text);
	}

	[Fact]
	public void ThrownIceCreamHurtsOnlyWhenItLandsFromAbove()
	{
		GameObject vendor = null;
		Level(t =>
		{
			vendor = Make("IceCreamMan", typeof(Animator), typeof(IceCreamMan));
			vendor.transform.position = new Vector3(5, 0, 0);
			Make("SpawnPoint", vendor.transform).transform.localPosition = new Vector3(0, 1, 0);
			vendor.GetComponent<IceCreamMan>().IceCream = StandIn.MakePrefab(Body("Scoop", 0, 0, typeof(IceCream)));
		});
		vendor.SendMessage("OnBecameVisible");
		vendor.SendMessage("ThrowIceCream");
		vendor.SendMessage("ThrowIceCream");
		Run(0.02f);
		IceCream[] scoops = All<IceCream>();
		Assert.Equal(2, scoops.Length);
		// Each throw makes one scoop, and each copy is expected to be named IceCream and to be
		// moving up.
		Assert.True(scoops[0].name == "IceCream" && scoops[0].GetComponent<Rigidbody2D>().velocity.y > 0);
		Collision2D player = new Collision2D(Player.GetComponent<Collider2D>());
		scoops[0].transform.position = new Vector3(-4, 0, 0);
		// The scoop at y 0 leaves the health at 3, while the one at y 1 takes it to 2 and is
		// stopped dead; 1 s later no scoops remain.
		scoops[0].SendMessage("OnCollisionEnter2D", player);
		Run(0.2f);
		Assert.Equal(3, Player.GetComponent<PlayerHealth>().currentHealth);
		scoops[1].transform.position = new Vector3(-5, 1, 0);
		scoops[1].SendMessage("OnCollisionEnter2D", player);
		Run(0.2f);
		Assert.Equal(2, Player.GetComponent<PlayerHealth>().currentHealth);
		Assert.Equal(Vector2.zero, scoops[1].GetComponent<Rigidbody2D>().velocity);
		Run(1);
		Assert.Empty(All<IceCream>());

		vendor.SendMessage("OnBecameInvisible");
		Run(4.8f);
		vendor.SendMessage("ThrowIceCream");
		Run(2);
		// Thrown while invisible, the vendor's speed parameter must be 0 after 2 s, and becoming
		// visible must set it back to 1 at once, before any further frame.
		Assert.Equal(0, vendor.GetComponent<Animator>().GetFloat("speed"));
		vendor.SendMessage("OnBecameVisible");
		Assert.Equal(1, vendor.GetComponent<Animator>().GetFloat("speed"));
	}

	[Fact]
	public void RaceFlagScoresForThePlayerAndKillsWhenTheRivalWins()
	{
		GameObject flag = null, rival = null;
		// Reused by the first two Level calls, so flag and rival point to the newest level's
		// objects after each one.
		Action<Transform> race = t =>
		{
			Block("Track", 10, 4, 20, 1);
			rival = Body("TukTukGirl", 2, 5, typeof(Animator), typeof(EnemyRacing));
			flag = Make("VictoryFlag", typeof(BoxCollider2D), typeof(VictoryFlag));
			flag.GetComponent<BoxCollider2D>().isTrigger = true;
		};
		Level(race);
		flag.SendMessage("OnTriggerEnter2D", Player.GetComponent<Collider2D>());
		flag.SendMessage("OnTriggerEnter2D", rival.GetComponent<Collider2D>());
		Run(5);
		// Player first, then rival: the score rises to 1/3 and the health stays at 3.
		Assert.Equal("1/3", Hud);
		Assert.Equal(3, Player.GetComponent<PlayerHealth>().currentHealth);

		Level(race);
		rival.SendMessage("OnBecameVisible");
		Walk(1, rival);
		Assert.True(rival.transform.position.x > 4);
		flag.SendMessage("OnTriggerEnter2D", rival.GetComponent<Collider2D>());
		flag.SendMessage("OnTriggerEnter2D", Player.GetComponent<Collider2D>());
		Run(6);
		// Rival first, then player: the score stays 0/3, the health drops to 0 and the board reads
		// TRY AGAIN.
		Assert.Equal("0/3", Hud);
		Assert.Equal(0, Player.GetComponent<PlayerHealth>().currentHealth);
		Assert.Equal("TRY AGAIN", board.text);

		Level(t =>
		{
			Block("Track", 10, 4, 20, 1);
			Block("Wall", 14, 5.5f, 0.4f, 2);
			rival = Body("TukTukGirl", 18, 5, typeof(Animator), typeof(EnemyRacing));
			rival.GetComponent<EnemyRacing>().facingRightOnStart = false;
		});
		rival.SendMessage("OnBecameVisible");
		Walk(3, rival);
		float run = rival.GetComponent<Rigidbody2D>().velocity.x;
		// Unlike the walkers, the rival must still be heading left after passing the wall's x
		// range, 13.8 to 14.2, at a speed below 5.
		Assert.True(rival.transform.position.x < 13.5f && run < 0 && run > -5);
	}
}
