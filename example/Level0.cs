/*
 * Builds level 0 in code: a camera above the field, a static ground box, a munition prefab, the
 * player spider, an ally and an enemy pillar, a box and a game-over watcher. Build has to run
 * before Spider and Pillar, which copy the three placeholder textures from the static fields it
 * fills. Each new GameObject joins the scene at once, so Engine.Prefab takes the munition and the
 * enemy spider back out, and only copies made from them appear in play.
 */
using UnityEngine;

/// <summary>
/// Level 0 as the scene would hold it, built in code; textures are blank placeholders.
/// </summary>
public static class Level0 {

	static Texture2D emptyTex, fullTexAlly, fullTexEnemy;

	public static void Build() {
		emptyTex = new Texture2D(1, 1) { name = "empty" };
		fullTexAlly = new Texture2D(1, 1) { name = "ally" };
		fullTexEnemy = new Texture2D(1, 1) { name = "enemy" };

		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 70, 25);
		// From (0, 70, 25) the direction (0, -70, 5) reaches y 0 at (0, 0, 30), the middle of the
		// ground, so the view tilts about 86 degrees down.
		camera.transform.rotation = Quaternion.LookRotation(new Vector3(0, -70, 5));

		GameObject ground = new GameObject("Ground");
		BoxCollider groundCollider = ground.AddComponent<BoxCollider>();
		groundCollider.center = new Vector3(0, -1, 30);
		// Top face at y 0, spanning x -40 to 40 and z -20 to 80, under the player and both
		// pillars.
		groundCollider.size = new Vector3(80, 2, 100);

		GameObject munition = Engine.Prefab(new GameObject("Munition"));
		munition.AddComponent<MunitionController>();
		munition.AddComponent<Rigidbody>().useGravity = false;
		munition.AddComponent<SphereCollider>().radius = 0.2f;

		// Jump comes before Input so that a jump is not taken as landed on the frame it starts.
		GameObject player = Spider("Player", true);
		player.AddComponent<SpiderJumpController>();
		player.AddComponent<SpiderInputController>();
		player.AddComponent<SpiderFireController>().prefabMunition = munition;
		player.AddComponent<SpiderPointController>();
		player.GetComponent<SpiderHealthController>().controledByUser = true;

		GameObject allyPillar = Pillar("Ally Pillar", true, new Vector3(-30, 0, 0));
		GameObject enemyPillar = Pillar("Enemy Pillar", false, new Vector3(30, 0, 60));
		PillarCreateController spawner = enemyPillar.AddComponent<PillarCreateController>();
		// Spider is called a second time, so the enemy prefab has its own components, with isAlly
		// false.
		spawner.prefab = Engine.Prefab(Spider("Enemy Spider", false));
		spawner.targetObject = new GameObject[] { allyPillar, player };

		GameObject box = new GameObject("Box");
		box.transform.position = new Vector3(8, 0, 0);
		box.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		box.AddComponent<BoxContainerController>();

		SpiderGameOverController gameOver = new GameObject("Game Over").AddComponent<SpiderGameOverController>();
		gameOver.targetObject = new GameObject[] { enemyPillar };
		gameOver.ownObject = new GameObject[] { allyPillar };
	}

	static GameObject Spider(string name, bool isAlly) {
		GameObject spider = new GameObject(name);
		spider.AddComponent<Rigidbody>();
		SphereCollider collider = spider.AddComponent<SphereCollider>();
		// With its middle 1 up and radius 1, the sphere's bottom rests at the object's position.
		collider.center = new Vector3(0, 1, 0);
		collider.radius = 1;
		spider.AddComponent<Animation>();
		spider.AddComponent<SpiderMoveController>();
		spider.AddComponent<SpiderAnimationController>();
		SpiderHealthController health = spider.AddComponent<SpiderHealthController>();
		health.isAlly = isAlly;
		health.emptyTex = emptyTex;
		health.fullTexAlly = fullTexAlly;
		health.fullTexEnemy = fullTexEnemy;
		spider.AddComponent<SpiderCollisionController>();
		spider.AddComponent<SpiderAttackController>();
		return spider;
	}

	static GameObject Pillar(string name, bool isAlly, Vector3 position) {
		GameObject pillar = new GameObject(name);
		pillar.transform.position = position;
		BoxCollider collider = pillar.AddComponent<BoxCollider>();
		// Centred 5 up, the 10-high box rises from the pillar's position; with no Rigidbody it
		// never moves.
		collider.center = new Vector3(0, 5, 0);
		collider.size = new Vector3(4, 10, 4);
		PillarHealthController health = pillar.AddComponent<PillarHealthController>();
		health.isAlly = isAlly;
		health.emptyTex = emptyTex;
		health.fullTexAlly = fullTexAlly;
		health.fullTexEnemy = fullTexEnemy;
		return pillar;
	}
}
