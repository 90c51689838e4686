// The start: hosts one scene of the game on the stand-in engine. It does the engine's part: builds
// the objects that the scripts look up or bind, set as the Inspector would, plays the keyboard and
// steps 50 frames a second.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Main accepts only these names. Build treats Level1, Level2 and Level3 alike, because any
	/// name without its own case falls through to Level().
	/// </summary>
	public static readonly string[] names = { "Level1", "Level2", "Level3", "Story1", "Story2", "Story3", "Start_Final", "Start_Miniboss", "Final" };

	/// <summary>
	/// Returns the script that the host loop drives. The host casts it to Player or Unicorn to
	/// decide what input to play.
	/// </summary>
	public static MonoBehaviour Build(string scene)
	{
		switch (scene)
		{
			case "Story1": return Cutscene<Story1>();
			case "Story2": return Cutscene<Story2>();
			case "Story3": return Cutscene<Story3>();
			case "Start_Final": return Cutscene<Start_Final>();
			case "Start_Miniboss": return Cutscene<Start_miniboss>();
			case "Final": return Final();
			default: return Level();
		}
	}

	/// <summary>
	/// x, y and z are world coordinates even for a child. The position is set before the parent,
	/// and assigning a parent keeps the world position, so Enemychild at x 2 under an enemy at x 0
	/// ends up with an offset of 2.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, string tag = "Untagged", GameObject parent = null)
	{
		var made = new GameObject(name) { tag = tag };
		made.transform.position = new Vector3(x, y, z);
		made.transform.parent = parent?.transform;
		return made;
	}

	// A prefab: an inactive template, whose clones are active.
	static GameObject Template(string name)
	{
		var template = new GameObject(name);
		template.SetActive(false);
		return template;
	}

	/// <summary>
	/// The collider goes on before T, so the scripted object can take part in contacts from its
	/// first frame.
	/// </summary>
	static T Body<T>(GameObject owner) where T : Component
	{
		owner.AddComponent<Collider>();
		return owner.AddComponent<T>();
	}

	public static Player Level()
	{
		// A single explosion template is shared by the projectile, the player and the shield.
		GameObject explosion = Template("Explosion");
		// The template is inactive, so it is not live and gets no Start or Update. Only its clones
		// run.
		Projectile shot = Body<Projectile>(Template("Projectile"));
		shot.projectileSpeed = 10;
		shot.explosionPrefab = explosion;

		Enemy enemy = Body<Enemy>(Make("Enemy", 0, 7, 0, "Enemy"));
		enemy.minSpeed = 2;
		enemy.maxSpeed = 4;
		// The child has its own box, two units to the right of the enemy, and moves with it.
		Make("Enemychild", 2, 7, 0, "Enemychild", enemy.gameObject).AddComponent<Collider>();
		// Three life markers at x -6, -5 and -4, tagged live1 to live3.
		for (int i = 1; i <= 3; i++)
			Make("Life" + i, i - 7, 4.5f, 0, "live" + i);
		Make("Stars", 0, 14, 5).AddComponent<Stars>().speed = 5;

		Player player = Body<Player>(Make("Player", 0, -2.2f, 0, "Player"));
		// The ship's Renderer sits on the player's first child, which is where the tests look for
		// it with GetChild(0).
		Make("Ship", 0, -2.2f, 0, parent: player.gameObject).AddComponent<Renderer>();
		player.playerSpeed = 8;
		player.projectilePrefab = shot.gameObject;
		player.explosionPrefab = explosion;
		player.enemy = enemy;
		player.mainCamera = Make("Main Camera", 0, 0, -10);

		// The shield is a separate object, not a child of the player, so it receives its own copy
		// of the speed and the enemy. Changing the player's values does not change these.
		Shield shield = Body<Shield>(Make("Shield", 0, -2.2f, 0));
		shield.playerSpeed = 8;
		shield.enemy = enemy;
		shield.explosionPrefab = explosion;
		return player;
	}

	// Blank art for each Image field, a Text, an inactive los and four made-up lines for each speech.
	public static T Cutscene<T>() where T : MonoBehaviour
	{
		// The script's object is named Canvas. GetFields returns only public fields, so private
		// ones stay unset.
		T script = new GameObject("Canvas").AddComponent<T>();
		foreach (FieldInfo field in typeof(T).GetFields())
		{
			if (field.FieldType == typeof(Image))
			{
				// Each image object is named after its field and placed at (900, 400, 0).
				Image image = Make(field.Name, 900, 400, 0).AddComponent<Image>();
				// Only these three names start visible; every other image starts hidden.
				image.enabled = field.Name == "background" || field.Name == "spaceship" || field.Name == "gingerman_group";
				field.SetValue(script, image);
			}
			else if (field.FieldType == typeof(Text))
			{
				Text text = new GameObject("Text").AddComponent<Text>();
				text.enabled = false;
				field.SetValue(script, text);
			}
			else if (field.FieldType == typeof(string[]))
				field.SetValue(script, Enumerable.Range(1, 4).Select(i => field.Name + " line " + i).ToArray());
			else if (field.Name == "los")
				field.SetValue(script, Template("los"));
		}
		return script;
	}

	public static Unicorn Final()
	{
		// A 100 × 10 × 100 box centred at y -5, so its top face is at y 0.
		Make("Ground", 0, -5, 0).AddComponent<Collider>().size = new Vector3(100, 10, 100);
		Rigidbody gum = Body<Rigidbody>(Template("Bubblegum"));
		Rigidbody slime = Body<Rigidbody>(Template("Slime"));

		Unicorn unicorn = Body<Unicorn>(Make("Unicorn", 0, 0.19f, 10));
		unicorn.GetComponent<Rigidbody>().isKinematic = true;
		unicorn.player = Make("Player", 0, 0.5f, 0);
		// The spawn points are placed in world coordinates, one unit above and one unit nearer the
		// player than the unicorn at (0, 0.19, 10). As children they move with it.
		unicorn.bubblegumSpawnPoint = Make("Bubblegum spawn", 0, 1.19f, 9, parent: unicorn.gameObject).transform;
		unicorn.bubblegumPrefab = gum.gameObject;
		unicorn.slimeSpawnPoint = Make("Slime spawn", 0, 1.19f, 9, parent: unicorn.gameObject).transform;
		unicorn.slimePrefab = slime.gameObject;
		return unicorn;
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		// FirstOrDefault gives null when there are no arguments, and Contains(null) is false, so
		// that case prints the usage.
		string scene = args.FirstOrDefault();
		if (!Scenes.names.Contains(scene))
		{
			Console.WriteLine("usage: SCENE [SECONDS], SCENE one of " + string.Join(", ", Scenes.names));
			return 1;
		}
		// Parsing with the invariant culture means "2.5" works under any locale; a malformed
		// number throws. The default of 120 seconds is 6000 frames.
		float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 120;
		// This must come before Build, because LoadLevel marks every existing object destroyed and
		// would otherwise remove the new scene.
		Application.LoadLevel(scene);
		MonoBehaviour script = Scenes.Build(scene);
		// Null when the script has no public field named text, or when that field is not a Text.
		var text = script.GetType().GetField("text")?.GetValue(script) as Text;
		// Snapshots, so that only changes are printed.
		int score = Player.score, lives = Player.lives;
		string said = "";
		bool los = false;

		for (int frame = 1; frame <= seconds * 50; frame++)
		{
			// The keyboard: the ship steers under the enemy and fires every half second.
			if (script is Player player)
			{
				// The axis is the x gap clamped to [-1, 1]. An enemy at 3 with the ship at 0.5
				// gives 1; a gap of 0.4 gives 0.4.
				Input.SetAxis("Horizontal", Math.Clamp(player.enemy.transform.position.x - player.transform.position.x, -1, 1));
				// Every 25th frame is every half second. Pressed keys are cleared at the end of
				// each step, so each press lasts one frame.
				if (frame % 25 == 0)
					Input.PressKey("space");
			}
			// The final level's weapon, which is not among the scripts, shoots once a second.
			if (script is Unicorn unicorn && frame % 50 == 0)
				unicorn.loseLife();
			Engine.Step(0.02f);

			if (Player.score != score)
				Console.WriteLine("score " + (score = Player.score));
			if (Player.lives != lives)
				Console.WriteLine("lives " + (lives = Player.lives));
			if (text != null && text.text != said)
				Console.WriteLine(said = text.text);
			if (!los && GameObject.Find("los") != null)
			{
				los = true;
				Console.WriteLine("los active");
			}
			// A scene script has called LoadLevel, so the run ends early with success.
			if (Application.loadedLevelName != scene)
			{
				Console.WriteLine("loaded " + Application.loadedLevelName);
				return 0;
			}
		}
		return 0;
	}
}
