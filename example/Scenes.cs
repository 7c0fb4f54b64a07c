// The scenes, built from the game's classes and prefabs as Unity would load them. Art is a blank
// placeholder; sounds are named clips.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BlendModes;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

/// <summary>
/// Builds every playable scene in code. Load resets the host, seeds the random generator and runs
/// one builder. The mission builders share the prefab fields below, which Mission fills before
/// anything reads them.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The keys are the command-line scene names. Program checks its argument against Names, so the
	/// lookup in Load finds a builder.
	/// </summary>
	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
	{
		{ "BaseDefense", BaseDefense }, { "DogFights", DogFights }, { "Intrusion", Intrusion },
		{ "Motherland", Motherland }, { "Unmanned", Unmanned }, { "Shop", Shop },
	};
	/// <summary>
	/// These fields hold the prefabs of the scene being built. Projectile, Bomb and Aircraft read
	/// explosion, and the scene builders read enemy, friend and bomb, so Mission has to set them
	/// first.
	/// </summary>
	static GameObject explosion, bullet, missile, aamram, bomb, enemy, friend;

	public static IEnumerable<string> Names { get { return builders.Keys; } }

	public static void Load(string name)
	{
		Host.Reset();
		// A fixed seed makes every random placement repeat from run to run, such as the x
		// positions of the BaseDefense spawners.
		UnityEngine.Random.InitState(1);
		builders[name]();
	}

	/// <summary>
	/// The object is parented before its position is set, so the position is a world position and
	/// not an offset from the parent.
	/// </summary>
	public static GameObject Obj(string name, Vector3 position, GameObject parent = null, string tag = "Untagged")
	{
		GameObject o = new GameObject(name) { tag = tag };
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.position = position;
		return o;
	}

	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }
	/// <summary>
	/// Each texture is named so drawn marks can be told apart. Its 32-pixel width is what the HUD
	/// centres on, so a mark is drawn 16 pixels left of its point.
	/// </summary>
	static Texture2D Art(string name) { return new Texture2D(32, 32) { name = name }; }

	/// <summary>
	/// The set callback runs after AddComponent has returned, so its values override the
	/// component's defaults. The new component is returned so calls can be chained.
	/// </summary>
	static T Add<T>(GameObject o, Action<T> set = null) where T : Component
	{
		T c = o.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>
	/// Seeking shots live 10 seconds and unguided ones live 2. Only seekers leave an explosion. A
	/// radius of 0 hurts only what is hit. A bullet at speed 900 covers about 1800 units before it
	/// is destroyed.
	/// </summary>
	static GameObject Projectile(string name, float speed, bool seeker, float amount, float radius = 0)
	{
		GameObject p = Host.Prefab(name);
		Add<Collider>(p);
		Add<MoverMissile>(p, m => { m.Speed = speed; m.Seeker = seeker; m.Lifetime = seeker ? 10 : 2; });
		Add<Damage>(p, d => { d.Amount = amount; d.Radius = radius; d.Effect = seeker ? explosion : null; });
		return p;
	}

	/// <summary>
	/// Gravity is off, so the bomb falls only as MoverBomb moves it. It always leaves the
	/// explosion, and it hurts everything of a target tag within radius.
	/// </summary>
	static GameObject Bomb(string name, float amount, float radius)
	{
		GameObject b = Host.Prefab(name);
		Add<Rigidbody>(b, r => r.useGravity = false);
		Add<Collider>(b);
		Add<MoverBomb>(b, m => m.Lifetime = 30);
		Add<Damage>(b, d => { d.Amount = amount; d.Radius = radius; d.Effect = explosion; });
		return b;
	}

	// An aircraft with its flight, hit points and a launcher on a child for each weapon.
	static GameObject Aircraft(GameObject o, float hp, float speed, string[] targets, params (string name, GameObject shot, float rate)[] weapons)
	{
		// Gravity is off because FlightSystem sets the velocity itself on every physics step.
		Add<Rigidbody>(o, r => r.useGravity = false);
		Add<Collider>(o, c => c.radius = 12);
		Add<FlightSystem>(o, f => f.Speed = speed);
		// Each weapon gets a launcher on its own child object at the aircraft's position. These
		// children exist before the WeaponController is added.
		foreach (var w in weapons) Add<WeaponLauncher>(Obj(w.name, o.transform.position, o), l => { l.Missile = w.shot; l.FireRate = w.rate; });
		Add<WeaponController>(o, w => w.TargetTag = targets);
		// HP and HPmax are set together so the aircraft starts at full health.
		Add<DamageManager>(o, d => { d.HP = d.HPmax = hp; d.Effect = explosion; });
		return o;
	}

	static GameObject Fighter(string name, string tag, string[] targets)
	{
		GameObject f = Aircraft(Host.Prefab(name), 100, 220, targets, ("weapon_aamram", aamram, 5), ("weapon_minigun", bullet, 0.2f));
		f.tag = tag;
		Add<EnemyDead>(f);
		// The AIController is read right after Plane_AI is added, so the AI hunts the same tags
		// its weapons hit.
		Add<Plane_AI>(f).GetComponent<AIController>().TargetTag = targets;
		return f;
	}

	/// <summary>
	/// Enemy spawners tag their copies "Enemy" and aim them at "Player" and "Friend". Friendly
	/// spawners tag "Friend" and aim at "Enemy". Both spawn every 3 seconds with no dependencies.
	/// </summary>
	static NpcSpawner Spawner(string name, Vector3 position, GameObject prefab, int total, bool enemies, GameObject parent = null)
	{
		return Add<NpcSpawner>(Obj(name, position, parent), s =>
		{
			s.Objectman = new[] { prefab };
			s.total = total;
			s.timeSpawn = 3;
			s.Tag = enemies ? "Enemy" : "Friend";
			s.TargetTags = enemies ? new[] { "Player", "Friend" } : new[] { "Enemy" };
			s.dependenies = new NpcSpawner[0];
		});
	}

	static Waypoint101 Path(string name, params (string node, Vector3 at)[] nodes)
	{
		// The path object stands at its first node, so an empty node list throws. The nodes become
		// its children in the given order, before Waypoint101 is added.
		GameObject path = Obj(name, nodes[0].at);
		foreach (var n in nodes) Add<Waypoint101Node>(Obj(n.node, n.at, path));
		return Add<Waypoint101>(path);
	}

	static Camera Cam(string name, Vector3 position, bool on, string tag = "MainCamera")
	{
		// The camera and its listener are switched on or off together, so only the live camera
		// hears. The tag defaults to MainCamera, which Camera.main looks for.
		Camera c = Add<Camera>(Obj(name, position, null, tag), k => k.enabled = on);
		Add<AudioListener>(c.gameObject, l => l.enabled = on);
		return c;
	}

	// The player aircraft; with cockpit, its prefab carries the cockpit HUD in place of the plain one.
	static GameObject Player(string name, float speed, bool cockpit = false)
	{
		// The player has 500 HP and three weapons. The Meteor is built here, after Mission has set
		// explosion, because Projectile reads it.
		GameObject p = Aircraft(Host.Prefab(name), 500, speed, new[] { "Enemy" }, ("weapon_iris", missile, 1), ("weapon_meteor", Projectile("Meteor", 400, true, 60), 1.5f), ("weapon_minigun", bullet, 0.1f));
		p.tag = "Player";
		if (cockpit)
			Add<ModernIndicator>(p, i =>
			{
				i.Mode = NavMode.Cockpit;
				i.NavEnemyTexture = Art("navEnemy");
				i.Crosshair_in = Art("crosshair");
				i.HlineTexture = Art("horizon");
				i.HlineStepTexture = Art("ladder");
			});
		else Add<Indicator>(p, i => i.NavEnemyTexture = Art("navEnemy"));
		// The radar component is taken from the object after Plane_Player is added, and it gets
		// distinct enemy and friend dots.
		RadarSystem radar = Add<Plane_Player>(p).GetComponent<RadarSystem>();
		radar.EnemyDot = Art("radarEnemy");
		radar.FriendDot = Art("radarFriend");
		return p;
	}

	// What every mission scene holds: the managers, the cameras, the ground, the player and the
	// prefabs of its weapons and of the fighters.
	static void Mission(string music, bool cockpit = false)
	{
		// The explosion prefab comes first because every shot, bomb and aircraft built below reads
		// it.
		explosion = Host.Prefab("Explosion");
		Add<Explosion>(explosion, e => { e.Force = 30; e.Radius = 100; e.Sounds = new[] { new AudioClip("Explosion") }; });
		Add<DeadTime>(explosion);
		bullet = Projectile("Bullet", 900, false, 4);
		missile = Projectile("Missile", 500, true, 50);
		aamram = Projectile("Aamram", 450, true, 25);
		bomb = Bomb("Mk82", 30, 150);
		enemy = Fighter("EnemyFighter", "Enemy", new[] { "Player", "Friend" });
		friend = Fighter("FriendFighter", "Friend", new[] { "Enemy" });
		// A sphere with radius 100000 centred 100000 below the origin has its top at y = 0, so it
		// serves as the ground.
		Add<Collider>(Obj("Ground", V(0, -100000, 0)), c => c.radius = 100000);
		Add<GameManager>(Obj("GameManager", Vector3.zero));
		Add<ScreenOverlay>(Add<GameUI>(Obj("GameUI", Vector3.zero)).gameObject);
		Add<UiController>(Obj("UI", Vector3.zero));
		Add<BgmManager>(Obj("Music", Vector3.zero), b => b.Clips = new[] { new AudioClip(music) });
		Add<SfxManager>(Obj("Sounds", Vector3.zero), s => s.Clips = new[] { new AudioClip("ClickMetallic") });
		GameObject flare = Host.Prefab("Flare");
		Add<FlareController>(flare);
		Add<GameResources>(Obj("GameResources", Vector3.zero), r => r.Flare = flare);
		// The main camera starts 40 units behind the player's spawn point at z = -3000. The
		// missile camera starts disabled.
		Add<FlightView>(Cam("Main Camera", V(0, 1000, -3040), true).gameObject);
		Add<MissileCamController>(Cam("MissileCamera", V(0, 1000, -3040), false).gameObject);
		Object.Instantiate(Player("Plane", 250, cockpit), V(0, 1000, -3000), Quaternion.identity);
	}

	static void DogFights()
	{
		Mission("DogFights", true);
		Add<DogFights>(Obj("Mission", Vector3.zero));
		Spawner("EnemySpawner", V(0, 1000, 2000), enemy, 3, true).winningStreak = true;
		Spawner("FriendSpawner", V(0, 1000, -2500), friend, 2, false);
		GameObject storm = Obj("Storm", Vector3.zero);
		// The flash image sits in a canvas under the storm object, and GameObject.Find then takes
		// the first active object named "Flash".
		Add<Image>(Obj("Flash", Vector3.zero, Add<Canvas>(Obj("LightningCanvas", Vector3.zero, storm)).gameObject));
		Add<BlendModeEffect>(GameObject.Find("Flash"));
		Add<Light>(Obj("Bolt", V(0, 3000, 0), storm), l => l.intensity = 8);
		Add<Lightning>(storm, l =>
		{
			l.thunder = new AudioClip("Thunder");
			l.grudge = new AudioClip("Grudge");
			l.thunderSource = Add<AudioSource>(storm);
			l.grudgeSource = Add<AudioSource>(Obj("GrudgeSource", Vector3.zero, storm));
		});
	}

	static void Motherland()
	{
		Mission("Motherland");
		Add<Motherland>(Obj("Mission", Vector3.zero));
		// The second wave depends on the first. addCheckpoint is true only for a group with
		// dependencies, so only the second wave adds one. Its subtitle reads "3 bandits inbound."
		GroupSpawner first = Group("FirstWave", V(0, 1000, 2000), 2, new GroupSpawner[0]);
		Group("SecondWave", V(1500, 1200, 3000), 3, new[] { first }).winningStreak = true;
		GameObject environment = Add<FollowingEnvironment>(Obj("Environment", Vector3.zero)).gameObject;
		Obj("InnerEnvironment", Vector3.zero, environment);
		Add<ParticleSystem>(Obj("Clouds", Vector3.zero, environment));
	}

	static GroupSpawner Group(string name, Vector3 position, int fighters, GroupSpawner[] dependencies)
	{
		GameObject group = Obj(name, position);
		for (int i = 0; i < fighters; i++)
			Object.Instantiate(enemy, position + V(i * 150, 0, 0), Quaternion.identity).transform.parent = group.transform;
		return Add<GroupSpawner>(group, g =>
		{
			g.dependenies = dependencies;
			g.messageTeam = "base";
			g.messageTitle = "C&C";
			g.messageSubtitle = fighters + " bandits inbound.";
			g.addCheckpoint = dependencies.Length > 0;
		});
	}

	static void BaseDefense()
	{
		Mission("BaseDefense");
		// The city is tagged Friend, so enemy fighters and bombers, which target Friend, go for
		// it.
		GameObject city = Obj("City", Vector3.zero, null, "Friend");
		Add<Collider>(city, c => c.radius = 400);
		Add<DamageManager>(city, d => d.HP = d.HPmax = 1500);
		Add<Wheel>(Obj("RadarDish", V(0, 420, 0), city), w => w.Axis = V(0, 45, 0));
		GameObject moab = Bomb("Moab", 150, 400);
		Func<string, GameObject> bomber = name =>
		{
			GameObject b = Aircraft(Host.Prefab(name), 150, 200, new[] { "Friend", "Player" }, ("weapon_mk82", bomb, 0.4f), ("weapon_moab", moab, 5));
			b.tag = "Enemy";
			// Bombers start at (0, 800, -3000), the Approach node of the path on bearing 0.
			b.transform.position = V(0, 800, -3000);
			Add<EnemyDead>(b, e => e.ScoreAdd = 50);
			Add<Plane_AI>(b);
			return b;
		};
		Add<BaseDefense>(Obj("Mission", Vector3.zero), m => { m.B1Prefab = bomber("B1"); m.B2Prefab = bomber("B2"); });
		// The six paths lie 60° apart around the city. At bearing 60, the Approach node (0, 800,
		// -3000) turns to about (-2598, 800, -1500). Every path crosses GuidedPoint over the
		// centre and starts its carpet 300 units before it.
		float[] bearings = { 0, 60, 120, 180, 240, 300 };
		for (int i = 0; i < 6; i++)
		{
			Quaternion turn = Quaternion.Euler(0, bearings[i], 0);
			Path("WP" + (i + 1), ("Approach", turn * V(0, 800, -3000)), ("CarpetStart", turn * V(0, 800, -300)), ("GuidedPoint", turn * V(0, 800, 0)), ("Exit", turn * V(0, 800, 3000)));
		}
		// The four enemy spawners stand at random x in [-4000, 4000) and are disabled here.
		foreach (string spawner in new[] { "EnemySpawnerLakeside", "EnemySpawnerDeepLakeside", "EnemySpawnerWest", "EnemySpawnerSouthLake" })
			Spawner(spawner, V(UnityEngine.Random.Range(-4000, 4000), 1000, 4000), enemy, 2, true).enabled = false;
		Spawner("FriendSpawner", V(0, 1000, -2000), friend, 2, false);
	}

	static void Intrusion()
	{
		Mission("Intrusion");
		Add<Intrusion>(Obj("Mission", Vector3.zero));
		GameObject container = Obj("PlayerContainer", V(0, 1000, -3000));
		Path("PlayerPath", ("Start", V(0, 1000, -2000)), ("Flaring", V(0, 1000, 500)), ("Cruise", V(0, 1000, 8000)));
		// Two escorts fly at x = -120 and 120, and each gets its own straight path to z = 9000.
		foreach (var (name, x) in new[] { ("FirstFighter", -120f), ("SecondFighter", 120f) })
		{
			GameObject f = Aircraft(Obj(name, V(x, 1000, -2400), null, "Enemy"), 100, 220, new[] { "Player", "Friend" }, ("weapon_aamram", aamram, 5), ("weapon_minigun", bullet, 0.2f));
			Add<EnemyDead>(f);
			Path(name == "FirstFighter" ? "FirstEnemyPath" : "SecondEnemyPath", ("Start", V(x, 1000, -1400)), ("Cruise", V(x, 1000, 9000)));
		}
		// With its WeaponController disabled, the second fighter never fires, because AIController
		// fires only an enabled controller.
		GameObject.Find("SecondFighter").GetComponent<WeaponController>().enabled = false;
		Waypoint101 away = Path("ZoomCameraPathAway", ("ZoomOutFOV", V(300, 1100, 0)), ("End", V(100, 1050, 1000)));
		Waypoint101 zoom = Path("ZoomCameraPathZoom", ("ZoomFOV", V(300, 1000, -800)), ("Hold", V(300, 1000, -400)));
		// The three camera paths chain from first to zoom to away, and all of them turn the camera
		// toward the player's container.
		Waypoint101 first = Path("ZoomCameraPath", ("Wide", V(-300, 1100, -2600)), ("Side", V(300, 1000, -1800)));
		first.next = zoom;
		zoom.next = away;
		foreach (Waypoint101 p in new[] { first, zoom, away }) p.rotationTarget = container;
		// The zoom camera starts disabled and follows the chained path at speed 300.
		Add<Waypoint101Follower>(Cam("ZoomCamera", V(-300, 1100, -2800), false).gameObject, f => { f.waypoints = first; f.Speed = 300; });
		Spawner("SpawnerEnemy", V(0, 1000, 6000), enemy, 3, true).winningStreak = true;
		Spawner("SpawnerFriend", V(0, 1000, -1000), friend, 2, false);
		Obj("CenterOfBattle", Vector3.zero);
	}

	static void Unmanned()
	{
		Mission("Unmanned");
		// The carrier is tagged Enemy and has 150 HP, so the player's weapons, which target Enemy,
		// can sink it.
		GameObject carrier = Obj("Carrier", V(0, 0, 9000), null, "Enemy");
		Add<Collider>(carrier, c => c.radius = 150);
		Add<DamageManager>(carrier, d => { d.HP = d.HPmax = 150; d.Effect = explosion; });
		Add<AircraftCarrier>(carrier);
		Add<MeshRenderer>(Obj("CarrierMesh", V(0, 0, 9000), carrier));
		Spawner("EnemySpawner", V(3000, 1000, 6000), enemy, 2, true, Obj("EnemySpawners", Vector3.zero));
		Spawner("FriendSpawner", V(-500, 1000, -2500), friend, 2, false, Obj("FriendlySpawners", Vector3.zero));
		Path("CarrierWaypoints", ("Drift", V(0, -20, 9100)), ("Sunk", V(0, -60, 9200)));
		Camera destruction = Cam("DestructionCam", V(400, 200, 8600), false, "Untagged");
		Add<Waypoint101Follower>(destruction.gameObject);
		Path("CameraWaypoints", ("Pass", V(400, 200, 8600)), ("Circle", V(-400, 250, 9400)));
		Path("MissileCameraWaypoints", ("Below", V(-300, 300, 9400)), ("Rise", V(-300, 1200, 9600)));
		Path("RaftaarWaypoints", ("Launch", V(0, 300, 9200)), ("Climb", V(0, 1000, 9600)), ("Level", V(0, 1000, 10200)));
		GameObject raftaar = Host.Prefab("Raftaar");
		raftaar.tag = "Enemy";
		Add<Collider>(raftaar, c => c.radius = 15);
		Add<DamageManager>(raftaar, d => { d.HP = d.HPmax = 120; d.Effect = explosion; });
		// With AutoPilot off, FlightSystem does not level this aircraft while its stick is idle.
		GameObject raftaarPlayer = Player("RaftaarPlayer", 1000);
		raftaarPlayer.GetComponent<FlightSystem>().AutoPilot = false;
		Add<Unmanned>(Obj("Mission", Vector3.zero), u => { u.RaftaarEnemy = raftaar; u.RaftaarPlayer = raftaarPlayer; });
	}

	// The shop: the credits modals of Economy under the Canvas, as the menu scene holds them.
	static void Shop()
	{
		// The shop has no mission, only the sound manager, an event system and the canvas with
		// Economy's modals.
		Add<SfxManager>(Obj("Sounds", Vector3.zero), s => s.Clips = new[] { new AudioClip("ClickMetallic") });
		Add<EventSystem>(Obj("EventSystem", Vector3.zero));
		GameObject canvas = UI("Canvas", null);
		Add<Canvas>(canvas);
		GameObject container = UI("IAPContainer", canvas);
		Economy economy = Add<Economy>(container);
		economy.Darkbox = UI("Darkbox", container);
		economy.ConfirmModal = UI("ConfirmModal", container);
		economy.ConfirmText = Label("ConfirmText", economy.ConfirmModal, string.Empty);
		economy.ConfirmButton = Button("ConfirmButton", economy.ConfirmModal, "CONFIRM", economy.OnConfirmClick);
		Button("ConfirmCloseButton", economy.ConfirmModal, "CLOSE", economy.OnConfirmModalCloseClick);
		economy.SuccessModal = UI("SuccessModal", container);
		economy.SuccessText = Label("SuccessText", economy.SuccessModal, string.Empty);
		Button("SuccessConfirmButton", economy.SuccessModal, "OK", economy.OnSuccessOkClick);
		economy.PackagesModal = UI("PackagesModal", container);
		economy.PackagesFooter = Label("PackagesFooter", economy.PackagesModal, string.Empty);
		Button("credits1000", economy.PackagesModal, "1000 CREDITS", economy.OnCredits1000);
		Button("credits7000", economy.PackagesModal, "7000 CREDITS", economy.OnCredits7000);
		Button("credits15000", economy.PackagesModal, "15000 CREDITS", economy.OnCredits15000);
		Button("PackagesCloseButton", economy.PackagesModal, "CLOSE", economy.OnPackagesCloseClick);
		// initialize runs last, after every modal, label and button of Economy is wired.
		Economy.initialize();
	}

	static GameObject UI(string name, GameObject parent)
	{
		// Creating the object with a RectTransform from the start gives it a UI layout.
		GameObject o = new GameObject(name, typeof(RectTransform));
		if (parent != null) o.transform.parent = parent.transform;
		return o;
	}

	static GameObject Label(string name, GameObject parent, string text)
	{
		GameObject o = UI(name, parent);
		Add<Text>(o, t => t.text = text);
		return o;
	}

	static GameObject Button(string name, GameObject parent, string caption, Action onClick)
	{
		GameObject o = UI(name, parent);
		Add<Button>(o).onClick.AddListener(onClick);
		// The caption is a child label named after the button, such as "credits1000Text".
		Label(name + "Text", o, caption);
		return o;
	}
}
