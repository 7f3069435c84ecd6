/*
 * Tests the boss scripts inside a built level. Each test builds its level with GameTest.LoadLevel
 * and adds its own objects in the builder callback. It then advances time with Run and sends the
 * collision, trigger and animation-event messages itself, in place of the engine. The assertions
 * check velocities, Animator bools, health, camera states and the active scene. The boss and stop
 * fields are filled inside that callback and are read only after LoadLevel returns.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BossTests : GameTest
{
	/// <summary>
	/// xUnit makes a new test-class instance for each test, so these fields never carry over from
	/// one test to the next.
	/// </summary>
	GameObject boss, stop;

	/// <summary>The boss as its scene holds it, with a "SpawnPoint" child one unit ahead and a shot to fire.</summary>
	static GameObject MakeBoss(float x, params System.Type[] more)
	{
		GameObject boss = MakeSprite("Boss", 2, 2, null, typeof(Animator), typeof(AudioSource), typeof(Rigidbody2D), typeof(EnemyHealth), typeof(EnemyBossAI));
		foreach (System.Type t in more) boss.AddComponent(t);
		boss.tag = "Enemy";
		boss.transform.position = new Vector3(x, 0, 0);
		// With the boss at x = -1, this child sits at world (-2, 0, 0), which is where the fired
		// shot is expected to appear.
		Make("SpawnPoint", boss.transform).transform.localPosition = new Vector3(-1, 0, 0);
		EnemyBossAI ai = boss.GetComponent<EnemyBossAI>();
		// The shot is a prefab, so each copy fired is found under the name "Shot(Clone)".
		ai.shootObject = StandIn.MakePrefab(MakeSprite("Shot", 0.5f, 0.5f, null, typeof(Rigidbody2D)));
		// The clip's name "shoot" is what the one-shot check compares against later.
		ai.audioShoot = new AudioClip("shoot");
		return boss;
	}

	/// <summary>The level's cut-scene camera and the CutSceneMain that runs it.</summary>
	static void MakeCutScene()
	{
		// LevelCamera gets the cut-scene camera here, inside the builder, so it is set before any
		// frame runs.
		GameObject.Find("LevelMain").GetComponent<LevelCamera>().CameraCutScene = Make("CameraCutScene", typeof(Camera)).GetComponent<Camera>();
		Make("CutSceneMain", typeof(CutSceneMain));
	}

	[Fact]
	public void CutSceneHandsOverToThePlayerWhileTheBossWalksInActsAndLeaves()
	{
		LoadLevel("Level1_1", 3, level =>
		{
			MakeCutScene();
			boss = MakeBoss(10, typeof(BossCutScene));
			boss.GetComponent<BossCutScene>().numberActionPerActionTime = 3;
			// The boss starts at x = 10 and its stop point is at x = 5, so it has to walk left to
			// reach it.
			stop = Make("BossStopPoint", typeof(BoxCollider2D));
			stop.transform.position = new Vector3(5, 0, 0);
		});
		Camera main = GameObject.Find("Main Camera").GetComponent<Camera>(), cut = GameObject.Find("CameraCutScene").GetComponent<Camera>();
		GameObject player = GameObject.Find("Player");
		CutSceneMain cutScene = GameObject.Find("CutSceneMain").GetComponent<CutSceneMain>();
		Rigidbody2D bossRb = boss.GetComponent<Rigidbody2D>();
		Animator bossAnimator = boss.GetComponent<Animator>();
		GameObject spike = Make("Spike", typeof(BoxCollider2D));
		spike.tag = "Enemy";
		// This one spike hit is sent twice: once while the cut scene plays, and once after the
		// player has been handed control.
		Collision2D hit = new Collision2D(spike.GetComponent<Collider2D>());
		// The axis stays held for the whole test. During the cut scene the player does not move;
		// after the hand-over it moves right.
		Input.SetAxis("Horizontal", 1);
		Run(0.5f);
		Assert.True(cut.enabled && !main.enabled);
		player.SendMessage("OnCollisionEnter2D", hit);
		Run(0.2f);
		Assert.Equal(0, player.GetComponent<Rigidbody2D>().velocity.x);
		Assert.Equal(3, player.GetComponent<PlayerHealth>().currentHealth);
		Assert.True(bossRb.velocity.x < 0);

		// On a jump-through platform the boss's foot sensor opens it and hops the boss up a second later.
		GameObject platform = Make("Platform", typeof(BoxCollider2D));
		platform.tag = "PlatformJumpThrough";
		platform.layer = LayerMask.NameToLayer("PlatformJumpThrough");
		Transform feet = boss.transform.Find("ObjectCheckGroundedJumpThrough");
		feet.SendMessage("OnTriggerEnter2D", platform.GetComponent<Collider2D>());
		// The platform changes to the "Temp" layer as soon as the foot sensor reports it.
		Assert.Equal("Temp", LayerMask.LayerToName(platform.layer));
		Run(1.1f);
		Assert.Equal(10, bossRb.velocity.y);
		feet.SendMessage("OnTriggerExit2D", platform.GetComponent<Collider2D>());
		Run(0.3f);
		Assert.Equal("PlatformJumpThrough", LayerMask.LayerToName(platform.layer));
		// Clears the hop's vertical speed so it does not carry into the stop-point steps that
		// follow.
		bossRb.velocity = new Vector2(bossRb.velocity.x, 0);

		// The boss stops at its stop point and acts, shot after shot, until the cut scene ends.
		boss.SendMessage("OnTriggerEnter2D", stop.GetComponent<BoxCollider2D>());
		Run(0.6f);
		Assert.Equal(0, bossRb.velocity.x);
		Assert.True(bossAnimator.GetBool("toAction"));
		boss.SendMessage("MakeAction");
		Assert.False(bossAnimator.GetBool("toAction"));
		Run(1.1f);
		Assert.True(bossAnimator.GetBool("toAction"));
		// About 3.8 s have run so far (0.5 + 0.2 + 1.1 + 0.3 + 0.6 + 1.1), which is still inside
		// cutSceneLength of 5 s.
		Assert.Equal("PlayCutScene", cutScene.GetCutSceneStatus());

		// The cut scene ends: the cover's "StartLevel" hand-over frees the player on the main camera; the boss walks back out.
		Run(3);
		// The total is now about 6.8 s. CutSceneMain's wait has ended, and Run has delivered the
		// cover's DoAfterDown half a second after it came down.
		Assert.Equal("EndCutScene", cutScene.GetCutSceneStatus());
		Assert.True(main.enabled && !cut.enabled);
		Run(0.2f);
		Assert.True(player.GetComponent<Rigidbody2D>().velocity.x > 0);
		player.SendMessage("OnCollisionEnter2D", hit);
		Run(0.2f);
		Assert.Equal(2, player.GetComponent<PlayerHealth>().currentHealth);
		Assert.False(bossAnimator.GetBool("toAction"));
		Assert.True(bossRb.velocity.x > 0);

		// Next from a level without a cut scene: the cut-scene level starts at once, on the main camera with the player free.
		LoadLevel("Level1_2");
		// The assertions below expect CutSceneMain's no-cut-scene branch. That branch switches
		// cameras one frame after Start, so 0.1 s is enough.
		LoadLevel("Level1_3", 3, level => MakeCutScene());
		Run(0.1f);
		Assert.True(GameObject.Find("Main Camera").GetComponent<Camera>().enabled && !GameObject.Find("CameraCutScene").GetComponent<Camera>().enabled);
		Assert.True(GameObject.Find("Player").GetComponent<PlayerControl>().GetStatus("canMove"));
		Assert.Equal("EndCutScene", GameObject.Find("CutSceneMain").GetComponent<CutSceneMain>().GetCutSceneStatus());
	}

	[Fact]
	public void TheBossSeesThePlayerGetsItsRingFiresFromItsSpawnPointAndDiesScoring()
	{
		LoadLevel("Level1_1", 3, level =>
		{
			// The boss at x = -1 is to the right of the player, who stands at x = -5, so its shot
			// should travel left.
			boss = MakeBoss(-1);
			EnemyBossAI ai = boss.GetComponent<EnemyBossAI>();
			ai.jumpChanceRandom = 0;
			ai.juggling = StandIn.MakePrefab(MakeSprite("Ring", 1, 1));
			EnemyHealth health = boss.GetComponent<EnemyHealth>();
			// Two hearts means two stomps kill it. Scoring one item out of the level's three gives
			// the "1/3" text.
			health.fullHealth = 2;
			health.itemPoint = 1;
			health.noDestroyAfterDead = true;
			// The ground is 1 unit tall with its top at y = -1, which meets the bottom edge of the
			// 2-unit boss centred at y = 0.
			Make("Ground", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(20, 1);
			GameObject.Find("Ground").transform.position = new Vector3(0, -1.5f, 0);
		});
		GameObject player = GameObject.Find("Player");
		Animator bossAnimator = boss.GetComponent<Animator>();
		// The visibility callback is sent by hand, the same way the collision callbacks are.
		boss.SendMessage("OnBecameVisible");
		Run(2.1f);
		// FillClips names every clip after its field, so this name is the LevelAudio field that
		// holds the boss music.
		Assert.Equal("audioBoss", GameObject.Find("LevelMain").GetComponent<AudioSource>().clip.name);
		GameObject ring = GameObject.Find("jugglingParent");
		// Checks that the ring holds four children and sits at the boss's position.
		Assert.Equal(4, ring.transform.childCount);
		Assert.Equal(boss.transform.position, ring.transform.position);

		// Near the player it stops and acts; its animation event fires the shot from "SpawnPoint" toward the player.
		Assert.True(bossAnimator.GetBool("toAction"));
		// Sent directly, as the action animation's event would be.
		boss.SendMessage("MakeAction");
		GameObject fired = GameObject.Find("Shot(Clone)");
		Assert.Equal(new Vector3(-2, 0, 0), fired.transform.position);
		Assert.True(fired.GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.Equal("shoot", boss.GetComponent<AudioSource>().playedOneShots.Single().name);

		// Two stomps take its two hearts: it dies, scores, and later runs off and is removed.
		Collider2D attack = player.transform.Find("ObjectCheckAttack").GetComponent<Collider2D>();
		boss.SendMessage("OnTriggerEnter2D", attack);
		Run(3);
		boss.SendMessage("OnTriggerEnter2D", attack);
		Run(0.1f);
		Assert.True(bossAnimator.GetBool("toDead"));
		Assert.Equal("1/3", GameObject.Find("TextSuccessIndicator").GetComponent<Text>().text);
		Run(9);
		Assert.Null(GameObject.Find("Boss"));
	}

	[Fact]
	public void BossDummySpawnsAtOnceOrThroughItsContainer()
	{
		GameObject gift = null, container = null;
		LoadLevel("Level1_1", 3, level =>
		{
			// Copies that keep SwingOnStart are spinning, while copies stripped of their scripts
			// have zero angular velocity. That difference tells the two spawn paths apart.
			gift = StandIn.MakePrefab(MakeSprite("Gift", 1, 1, null, typeof(Rigidbody2D), typeof(SwingOnStart)));
			container = Make("Container", typeof(BoxCollider2D), typeof(SpawnOnHit));
			container.transform.position = new Vector3(3, 2, 0);
			BossDummy auto = Make("DummyAuto", typeof(BossDummy)).GetComponent<BossDummy>();
			auto.transform.position = new Vector3(1, 0, 0);
			auto.spawnObject = gift;
			auto.autoSpawn = auto.removeScript = true;
			BossDummy held = Make("DummyHeld", typeof(BossDummy)).GetComponent<BossDummy>();
			held.spawnObject = gift;
			held.spawnContainer = container;
		});
		// Neither dummy has spawned anything at 1.9 s, and the auto copy has appeared by 2.1 s.
		Run(1.9f);
		Assert.Null(GameObject.Find("Gift(Clone)"));
		Run(0.2f);
		// Only the auto-spawned copy, stripped of its scripts, at the dummy; both dummies are gone.
		Rigidbody2D[] gifts = All<Rigidbody2D>().Where(r => r.name == "Gift(Clone)").ToArray();
		Assert.Single(gifts);
		Assert.Equal(new Vector3(1, 0, 0), gifts[0].transform.position);
		Assert.Equal(0, gifts[0].angularVelocity);
		Assert.Null(GameObject.Find("DummyAuto"));
		Assert.Null(GameObject.Find("DummyHeld"));

		// The player's bump lets the handed object out of the container, once, with its scripts.
		Collision2D bump = new Collision2D(GameObject.Find("Player").GetComponent<Collider2D>());
		container.SendMessage("OnCollisionEnter2D", bump);
		// The second bump does nothing, because SpawnOnHit empties spawnObject after its first
		// spawn.
		container.SendMessage("OnCollisionEnter2D", bump);
		Run(0.1f);
		Rigidbody2D let = All<Rigidbody2D>().Single(r => r.name == "Gift(Clone)" && r.transform.position == new Vector3(3, 2, 0));
		Assert.NotEqual(0, let.angularVelocity);
		// One copy comes from the auto dummy and one from the container, for two in total.
		Assert.Equal(2, All<Rigidbody2D>().Count(r => r.name == "Gift(Clone)"));
	}

	[Fact]
	public void WarpManJumpsToTheNextWarpPointEachTimeItIsHurt()
	{
		GameObject warpMan = null;
		LoadLevel("Level1_1", 3, level =>
		{
			// The four warp points are at x = 4, 8, 12 and 16, all at height 5.
			for (int i = 1; i <= 4; i++) Make("WarpPoint" + i).transform.position = new Vector3(i * 4, 5, 0);
			warpMan = MakeSprite("WarpMan", 1, 2, null, typeof(Rigidbody2D), typeof(EnemyHealth), typeof(WarpMan));
			// Six hearts keep it alive through all five hits.
			warpMan.GetComponent<EnemyHealth>().fullHealth = 6;
		});
		GameObject player = GameObject.Find("Player");
		EnemyHealth health = warpMan.GetComponent<EnemyHealth>();
		Run(2.1f);
		for (int i = 1; i <= 5; i++)
		{
			health.AddDamage(1);
			Run(1);
			// After the fourth point, further hits leave it there.
			Assert.Equal(new Vector3(System.Math.Min(i, 4) * 4, 5, 0), warpMan.transform.position);
			// One second after each of the first four hits the player is frozen. After the fifth
			// hit, with no further point to reach, the player stays free.
			Assert.Equal(i > 4, player.GetComponent<PlayerControl>().GetStatus("canMove"));
			Run(2.5f);
			Assert.True(player.GetComponent<PlayerControl>().GetStatus("canMove"));
			Assert.True(player.GetComponent<PlayerHealth>().GetStatus("canDamage"));
		}
	}

	[Fact]
	public void WarpSceneCarriesThePlayersHealthIntoTheBossLevel()
	{
		GameObject warp = null;
		// The boss level is built the same way as the first level, with one win item.
		StandIn.RegisterScene("LevelBoss1", () => BuildLevel("Level1_1", 1, null));
		LoadLevel("Level1_1", 3, level => warp = MakeSprite("WarpScene", 2, 2, null, typeof(BoxCollider2D), typeof(WarpScene)));
		warp.GetComponent<WarpScene>().sceneGo = ""; // as the inspector leaves it
		PlayerHealth health = GameObject.Find("Player").GetComponent<PlayerHealth>();
		GameObject enemy = Make("Spike", typeof(BoxCollider2D));
		enemy.tag = "Enemy";
		Run(1);
		health.SendMessage("OnCollisionEnter2D", new Collision2D(enemy.GetComponent<Collider2D>()));
		Run(1);
		// The spike hit has taken one of the three hearts.
		Assert.Equal(2, health.currentHealth);
		warp.SendMessage("OnTriggerEnter2D", health.GetComponent<Collider2D>());
		Run(2);
		Assert.Equal("LevelBoss1", SceneManager.GetActiveScene().name);
		// The boss level starts with the two hearts the player had left.
		Assert.Equal(2, GameObject.Find("Player").GetComponent<PlayerHealth>().currentHealth);
		// The carried health is for the boss level alone.
		LoadLevel("Level1_1");
		// Loading another level starts the player again at full health.
		Assert.Equal(3, GameObject.Find("Player").GetComponent<PlayerHealth>().currentHealth);
	}
}
