// The host's part: builds the scene as the engine would load it, with blank placeholder art, runs
// the engine's loop and reads the player's commands, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Layer of the turrets and the asteroid; Gun builds each cannon's raycast mask from this layer
	/// alone.
	/// </summary>
	const int obstacleLayer = 8;

	public static void Main()
	{
		Start();
		string line;
		// The loop ends when a command sets Host.quit or when input ends, since ReadLine returns
		// null at the end of the stream.
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			if (!Execute(line)) break;
		}
	}

	/// <summary>Loads the scene and shows its first frame.</summary>
	public static void Start()
	{
		Host.Load(BuildScene);
		Host.Frame();
	}

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Execute(string line)
	{
		// Splitting on spaces with empty entries removed lets several spaces separate words; a
		// blank line yields no words and is ignored.
		string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		// rest keeps everything after the command word, inner spaces included, so "click New Game"
		// passes the whole caption "New Game".
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "click":
				// Host.Click returns false when no button has that caption, and the loop reports
				// it and goes on.
				if (!Host.Click(rest)) Host.output("no button \"" + rest + "\" on the screen");
				break;
			case "type":
				Host.Type(rest);
				break;
			case "key":
				// The text must be a KeyCode member's name; Enum.Parse throws for any other text.
				Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest));
				break;
			case "touch":
				// The frame count is optional and defaults to 1; "touch 100 200 5" touches (100,
				// 200) with a count of 5, truncated to an int.
				Host.Touch(new Vector2(Number(words, 1), Number(words, 2)), words.Length > 3 ? (int)Number(words, 3) : 1);
				break;
			case "swipe":
				// "swipe 100 200 -50" passes the start (100, 200) and a DY of -50.
				Host.Swipe(new Vector2(Number(words, 1), Number(words, 2)), Number(words, 3));
				break;
			case "wait":
				Host.Wait(Number(words, 1));
				break;
			case "screen":
				foreach (string s in Host.Screen()) Host.output(s);
				break;
			case "quit":
				return false;
			default:
				// Any unknown word prints the list of commands.
				Host.output("commands: click CAPTION, type TEXT, key P, touch X Y [FRAMES], swipe X Y DY, wait SECONDS, screen, quit");
				break;
		}
		// A command can end the run by setting Host.quit, so the result follows that flag as well
		// as the quit command.
		return !Host.quit;
	}

	static float Number(string[] words, int index)
	{
		// The invariant culture makes "0.5" read the same on every locale; a missing word throws
		// IndexOutOfRangeException, and a non-number throws FormatException.
		return float.Parse(words[index], CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Each call makes a new material with its own blank 64 by 64 texture named like it, so equal
	/// names still give distinct objects.
	/// </summary>
	static Material Art(string name)
	{
		Material material = new Material(name);
		material.mainTexture = new Texture2D(64, 64) { name = name };
		return material;
	}

	static AudioClip Sound(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	/// <summary>
	/// A quad from -1 to 1 in x and y, made of two triangles that share the 1-2 diagonal.
	/// </summary>
	static Mesh Quad()
	{
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0) };
		// The UVs cover 0.2 of the texture's width and 0.25 of its height, from its bottom left.
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0.2f, 0), new Vector2(0, 0.25f), new Vector2(0.2f, 0.25f) };
		mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		return mesh;
	}

	/// <summary>
	/// A null material gives a bare child with no renderer, as the camera and the spawn start
	/// points use.
	/// </summary>
	static GameObject Part(GameObject parent, string name, Vector3 localPosition, Material material)
	{
		GameObject part = new GameObject(name);
		part.transform.parent = parent.transform;
		part.transform.localPosition = localPosition;
		if (material != null) part.AddComponent<MeshRenderer>().material = material;
		return part;
	}

	/// <summary>
	/// A root object at a world position, turned so its forward axis points along forward.
	/// </summary>
	static GameObject Place(string name, Vector3 position, Vector3 forward)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.transform.rotation = Quaternion.LookRotation(forward);
		return go;
	}

	static GUIButton Button(string material, Align align, Vector2 offset, Vector2 size)
	{
		GUIButton button = ScriptableObject.CreateInstance<GUIButton>();
		button.material = Art(material);
		button.align = align;
		button.offset = offset;
		button.size = size;
		return button;
	}

	static MyGUIIcon Icon(string material, Align align, Vector2 offset)
	{
		MyGUIIcon icon = ScriptableObject.CreateInstance<MyGUIIcon>();
		icon.material = Art(material);
		icon.align = align;
		icon.offset = offset;
		// Every icon is 40 by 40 pixels, whatever its art.
		icon.size = new Vector2(40, 40);
		return icon;
	}

	static GUILabel Label(Material font, Align align, Vector2 offset, float height)
	{
		GUILabel label = ScriptableObject.CreateInstance<GUILabel>();
		label.material = font;
		// Labels are always white; the callers share one font material.
		label.color = Color.white;
		label.align = align;
		label.offset = offset;
		label.height = height;
		return label;
	}

	/// <summary>
	/// The quad, the renderer and the Explosion sit on one new object; callers keep Host.Prefab's
	/// result and hand it to the pools and weapons.
	/// </summary>
	static Explosion ExplosionPrefab(string name, float radius, float damage, Material material)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshFilter>().sharedMesh = Quad();
		go.AddComponent<MeshRenderer>().material = material;
		Explosion explosion = go.AddComponent<Explosion>();
		explosion.explosionRadius = radius;
		explosion.explosionDamage = damage;
		return Host.Prefab(explosion);
	}

	/// <summary>
	/// T picks the bonus kind, so each prefab carries one Bonus subclass, while the trigger sphere
	/// of radius 2 and the billboard child are the same for all.
	/// </summary>
	static Bonus BonusPrefab<T>(string name, float chance, AudioClip sound) where T : Bonus
	{
		GameObject go = new GameObject(name);
		SphereCollider trigger = go.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = 2;
		Part(go, "Billboard", Vector3.zero, Art(name));
		Bonus bonus = go.AddComponent<T>();
		bonus.chance = chance;
		bonus.sound = sound;
		return Host.Prefab(bonus);
	}

	/// <summary>
	/// Adds a Cannon to the unit; its start point is a child that holds the muzzle flash, with its
	/// renderer disabled, and an AudioSource with the shot sound.
	/// </summary>
	static Cannon Gun(GameObject unit, Explosion explosion, AudioClip shot, Vector3 localPosition)
	{
		GameObject point = Part(unit, "Gun", localPosition, Art("muzzle_flash"));
		point.GetComponent<MeshRenderer>().enabled = false;
		point.AddComponent<AudioSource>().clip = shot;
		Cannon cannon = unit.AddComponent<Cannon>();
		cannon.startPoint = point.transform;
		cannon.explosion = explosion;
		// 1 << 8 = 256, so the mask holds the obstacle layer only.
		cannon.raycastMask = 1 << obstacleLayer;
		return cannon;
	}

	/// <summary>
	/// The collider and the Unit go on the same object, with the radius given by the caller: 1.5
	/// for ships and 3 for turrets.
	/// </summary>
	static Unit UnitOn(GameObject go, Command command, Explosion explosion, float radius)
	{
		go.AddComponent<SphereCollider>().radius = radius;
		Unit unit = go.AddComponent<Unit>();
		unit.command = command;
		unit.explosion = explosion;
		return unit;
	}

	/// <summary>
	/// The art is named from the side, so Command.A gives "fighter_A".
	/// </summary>
	static GameObject Fighter(string name, Command command, Explosion explosion, AudioClip shot)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Rigidbody>();
		UnitOn(go, command, explosion, 1.5f);
		Part(go, "Model", Vector3.zero, Art("fighter_" + command));
		AIFighter ai = go.AddComponent<AIFighter>();
		ai.weapon = Gun(go, explosion, shot, new Vector3(0, 0, 2));
		// The returned prefab is what the spawn points use, and what Placed copies for the
		// difficulty lists.
		return Host.Prefab(go.transform).gameObject;
	}

	/// <summary>
	/// Turrets are static units on the obstacle layer, so they fall inside every cannon's raycast
	/// mask; when active is false, the turret waits inactive.
	/// </summary>
	static GameObject Turret(string name, Command command, Vector3 position, Explosion explosion, AudioClip shot, bool active)
	{
		GameObject go = Place(name, position, Vector3.forward);
		go.layer = obstacleLayer;
		UnitOn(go, command, explosion, 3).isStatic = true;
		Part(go, "Model", Vector3.zero, Art("turret_" + command));
		go.AddComponent<Turret>().weapon = Gun(go, explosion, shot, new Vector3(0, 0, 3.5f));
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The copy is deactivated at once, so it stays out of play until something activates it.
	/// </summary>
	static GameObject Placed(GameObject prefab, Vector3 position, Vector3 forward)
	{
		GameObject go = (GameObject)GameObject.Instantiate(prefab, position, Quaternion.LookRotation(forward));
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The start point is a bare child 5 units ahead along forward, and the gate is the point's
	/// only inside object.
	/// </summary>
	static UnitSpawnPoint SpawnPoint(string name, Vector3 position, Vector3 forward, GameObject unitPrefab, bool active)
	{
		GameObject go = Place(name, position, forward);
		UnitSpawnPoint point = go.AddComponent<UnitSpawnPoint>();
		point.unitPrefab = unitPrefab;
		point.startPoint = Part(go, "StartPoint", new Vector3(0, 0, 5), null).transform;
		point.insideObjects = new GameObject[] { Part(go, "Gate", Vector3.zero, Art("gate")) };
		go.SetActive(active);
		return point;
	}

	/// <summary>
	/// A pool entry for CacheManager: the prefab and its initial count.
	/// </summary>
	static CachedCollection Pool(CacheableObject prefab, int count)
	{
		return new CachedCollection { prefab = prefab, initCount = count };
	}

	/// <summary>The scene as the engine would load it.</summary>
	public static void BuildScene()
	{
		Material font = Art("font");
		Material shield = Art("force_field");
		AudioClip shot = Sound("shot", 0.3f);
		AudioClip pickUp = Sound("bonus", 0.5f);

		// Rocket explosions have radius 8 and damage 250, against 5 and 100 for the cannon's.
		Explosion explosion = ExplosionPrefab("Explosion", 5, 100, Art("explosion"));
		Explosion rocketExplosion = ExplosionPrefab("RocketExplosion", 8, 250, Art("explosion"));
		// The second argument is each bonus's chance value: yellow 3, red and blue 2, green 1.
		Bonus[] bonuses = new Bonus[]
		{
			BonusPrefab<CannonBonus>("bonus_yellow", 3, pickUp),
			BonusPrefab<RocketBonus>("bonus_red", 2, pickUp),
			BonusPrefab<LiveBonus>("bonus_green", 1, pickUp),
			BonusPrefab<HealthBonus>("bonus_blue", 2, pickUp)
		};
		GameObject fighterA = Fighter("FighterA", Command.A, explosion, shot);
		GameObject fighterD = Fighter("FighterD", Command.D, explosion, shot);

		// First in the scene: GameManager's Awake makes EventManager's lists that the others use.
		GameObject managers = new GameObject("GameManager");
		GameManager game = managers.AddComponent<GameManager>();
		game._GUISkin = ScriptableObject.CreateInstance<GUISkin>();
		game._GUISkin.customStyles = new GUIStyle[] { new GUIStyle { name = "text1" }, new GUIStyle { name = "text2" } };
		game.menuBackground1 = new Texture2D(1920, 1080) { name = "menu_background1" };
		game.menuBackground2 = new Texture2D(1920, 1080) { name = "menu_background2" };
		game.playerScoreLabel = Label(font, Align.TopRight, new Vector2(20, 20), 40);
		game.difficultyLevelLabel = Label(font, Align.TopLeft, new Vector2(250, 20), 40);
		game.playerScoreIcon = Icon("icon_score", Align.TopRight, new Vector2(180, 20));
		game.difficultyLevelIcon = Icon("icon_level", Align.TopLeft, new Vector2(200, 20));
		game.cannonAmmoCountIcon = Icon("icon_ammo", Align.TopLeft, new Vector2(200, 80));
		game.rocketAmmoCountIcon = Icon("icon_missiles", Align.TopLeft, new Vector2(200, 140));
		game.livesCountIcon = Icon("icon_lives", Align.TopLeft, new Vector2(200, 200));
		// Twenty-four pages named tutorial_1 to tutorial_24, each name one above its index.
		game.tutorialContent = new Texture2D[24];
		for (int t = 0; t < game.tutorialContent.Length; t++)
			game.tutorialContent[t] = new Texture2D(128, 128) { name = "tutorial_" + (t + 1) };

		DifficultyManager difficulty = managers.AddComponent<DifficultyManager>();
		// Pools in prefab order: 20 explosions, 3 rocket explosions and 2 of each bonus.
		managers.AddComponent<CacheManager>().collections = new CachedCollection[]
		{
			Pool(explosion, 20), Pool(rocketExplosion, 3), Pool(bonuses[0], 2), Pool(bonuses[1], 2), Pool(bonuses[2], 2), Pool(bonuses[3], 2)
		};
		managers.AddComponent<BonusesManager>().bonuses = bonuses;
		SoundManager sound = managers.AddComponent<SoundManager>();
		sound.menuMusic = Sound("menu_music", 120);
		sound.gameMusic = Sound("game_music", 120);
		sound.buttonClick = Sound("click", 0.2f);
		MyCompass compass = managers.AddComponent<MyCompass>();
		compass.enemyMaterial = Art("marker_red");
		compass.allyMaterial = Art("marker_blue");
		managers.AddComponent<Radio>().messageLabel = Label(font, Align.TopLeft, new Vector2(600, 20), 24);

		// The player's ship of side A, with its camera as a child.
		GameObject ship = Place("Player", new Vector3(0, 0, -150), Vector3.forward);
		ship.AddComponent<Rigidbody>();
		Unit unit = UnitOn(ship, Command.A, explosion, 1.5f);
		// The player's ship has a lives limit of 3.
		unit.maxLivesCount = 3;
		GameObject forceSphere = Part(ship, "ForceSphere", Vector3.zero, shield);
		unit.forceSphere = forceSphere.AddComponent<ForceSphere>();
		Cannon cannon = Gun(ship, explosion, shot, new Vector3(0, 0, 2));
		cannon.maxAmmoCount = 50;
		cannon.reloadTime = 0.2f;
		ship.AddComponent<RocketLauncher>().explosion = rocketExplosion;
		PlayerShipPhysics physics = ship.AddComponent<PlayerShipPhysics>();
		// Two jets, each with its own quad mesh and art; PlayerShipPhysics calls Accelerate on
		// each while thrust is on.
		physics.engineJets = new EngineJet[2];
		for (int j = 0; j < 2; j++)
		{
			// j * 1.2 - 0.6 puts the jets at x = -0.6 and 0.6, 1.5 units behind the ship's centre.
			GameObject jet = Part(ship, "EngineJet", new Vector3(j * 1.2f - 0.6f, 0, -1.5f), Art("jet"));
			jet.AddComponent<MeshFilter>().sharedMesh = Quad();
			physics.engineJets[j] = jet.AddComponent<EngineJet>();
		}
		Player player = ship.AddComponent<Player>();
		player.model = Part(ship, "Model", Vector3.zero, Art("player_ship"));
		player.controllerButton = Button("button_controller", Align.DownLeft, new Vector2(60, 60), new Vector2(300, 300));
		player.thrustButton = Button("button_thrust", Align.DownLeft, new Vector2(380, 60), new Vector2(120, 300));
		player.fireButton = Button("button_fire", Align.DownRight, new Vector2(60, 60), new Vector2(180, 180));
		player.rocketButton = Button("button_missile", Align.DownRight, new Vector2(60, 260), new Vector2(140, 140));
		player.forceSphereButton = Button("button_shield", Align.DownRight, new Vector2(260, 60), new Vector2(140, 140));
		player.menuButton = Button("button_menu", Align.TopLeft, new Vector2(40, 40), new Vector2(120, 100));
		player.crosshair = ScriptableObject.CreateInstance<Crosshair>();
		player.crosshair.crosshairMaterial = Art("crosshair");
		player.lockAlarm = ScriptableObject.CreateInstance<Alarm>();
		player.lockAlarm.alarmMaterial = Art("lock_alarm");
		player.lockAlarm.backgroundMaterial = Art("lock_frame");
		player.lockAlarm.align = Align.TopRight;
		player.lockAlarm.offset = new Vector2(40, 100);
		player.lockAlarm.size = new Vector2(64, 64);
		player.cannonAmmoLabel = Label(font, Align.TopLeft, new Vector2(250, 80), 40);
		player.rocketAmmoLabel = Label(font, Align.TopLeft, new Vector2(250, 140), 40);
		player.livesLabel = Label(font, Align.TopLeft, new Vector2(250, 200), 40);
		// A child 1 up and 4 behind the ship, so the camera moves with the ship's transform.
		GameObject view = Part(ship, "Camera", new Vector3(0, 1, -4), null);
		view.AddComponent<Camera>();
		view.AddComponent<CameraControl>().target = ship.transform;

		// Spawn points of A and D; the player starts at the first.
		UnitSpawnPoint first = SpawnPoint("SpawnA0", new Vector3(0, 0, -150), Vector3.forward, fighterA, true);
		// Only this point is marked as the player's first spawn; it gets the player ship as its
		// playerPrefab, at the ship's own position.
		first.isPlayerFirstSpawn = true;
		first.playerPrefab = ship;
		for (int s = 1; s < 3; s++)
			SpawnPoint("SpawnA" + s, new Vector3(s * 40 - 60, 0, -150), Vector3.forward, fighterA, true);
		for (int s = 0; s < 3; s++)
			SpawnPoint("SpawnD" + s, new Vector3(s * 40 - 40, 0, 150), -Vector3.forward, fighterD, true);

		// This turret starts active; the turrets in the lists below start inactive.
		Turret("TurretD", Command.D, new Vector3(0, -10, 60), explosion, shot, true);

		GameObject mines = Place("MinesD", new Vector3(0, 30, -60), Vector3.forward);
		Bombs bombs = mines.AddComponent<Bombs>();
		bombs.explosion = explosion;
		bombs.command = Command.D;
		bombs.bombsInstances = new Transform[4];
		for (int m = 0; m < 4; m++)
			bombs.bombsInstances[m] = Part(mines, "Mine", new Vector3(m % 2 * 6 - 3, 0, m / 2 * 6 - 3), Art("mine")).transform;

		// Fifteen inactive fighters and turrets of each side, woken one at a time as the level rises.
		difficulty.dynamicUnitsA = new List<GameObject>();
		difficulty.staticUnitsA = new List<GameObject>();
		difficulty.dynamicUnitsD = new List<GameObject>();
		difficulty.staticUnitsD = new List<GameObject>();
		for (int u = 0; u < 15; u++)
		{
			// u from 0 to 14 spaces the units 20 apart, from x = -140 to 140.
			float x = u * 20 - 140;
			difficulty.dynamicUnitsA.Add(Placed(fighterA, new Vector3(x, 20, -170), Vector3.forward));
			difficulty.dynamicUnitsD.Add(Placed(fighterD, new Vector3(x, 20, 170), -Vector3.forward));
			difficulty.staticUnitsA.Add(Turret("TurretA" + u, Command.A, new Vector3(x, -20, -110), explosion, shot, false));
			// D turret names start at TurretD1, since the active turret above is already called
			// TurretD.
			difficulty.staticUnitsD.Add(Turret("TurretD" + (u + 1), Command.D, new Vector3(x, -20, 110), explosion, shot, false));
		}

		// The asteroid is on the obstacle layer like the turrets, so it is in the cannons' raycast
		// mask.
		GameObject obstacle = Place("Asteroid", new Vector3(-80, 0, 0), Vector3.forward);
		obstacle.layer = obstacleLayer;
		obstacle.AddComponent<SphereCollider>().radius = 15;
		obstacle.AddComponent<MeshRenderer>().material = Art("asteroid");

		Place("Stars", Vector3.zero, Vector3.forward).AddComponent<StarSystem>();
		// The animation manager gets the same shield material instance that the player's force
		// sphere renders with.
		Place("ForceFieldAnimation", Vector3.zero, Vector3.forward).AddComponent<ForceFieldAnimationManager>().materials = new Material[] { shield };
	}
}
