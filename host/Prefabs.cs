// Host: the game's prefabs built from code (what the project's prefab files held): the six player subs (Photon-instantiated,
// so they go into PhotonNetwork.PrefabCache), the sunk-sub wreck, the pooled effects, MissileMan's torpedo and fireball,
// and the patrol sub's wreck. Blank art; every child name, tag, layer and component that the scripts look up.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	// Small building helpers shared by Prefabs and Terrain2.
	static class Kit
	{
		public const int Player = 13, Ship = 14, Terrain = 8, Ice = 12, Hud = 9;

		// Finds or makes "a/b/c" under parent (a new root object when parent is null) and adds the components it lacks.
		// A new child is parented before any component is added (so a prefab's parts stay assets and get no messages),
		// sits at its parent's origin and takes the parent's layer.
		public static GameObject Make(GameObject parent, string path, params Type[] comps)
		{
			GameObject go = parent;
			foreach (string part in path.Split('/'))
			{
				Transform found = go == null ? null : go.transform.Find(part);
				if (found != null) { go = found.gameObject; continue; }
				GameObject child = new GameObject(part);
				if (go != null)
				{
					child.transform.parent = go.transform;
					child.transform.localPosition = Vector3.zero;
					child.transform.localRotation = Quaternion.identity;
					child.transform.localScale = Vector3.one;
					child.layer = go.layer;
				}
				go = child;
			}
			foreach (Type c in comps) if (go.GetComponent(c) == null) go.AddComponent(c);
			return go;
		}

		public static T Get<T>(this GameObject go) where T : Component
		{
			T c = go.GetComponent<T>();
			return c != null ? c : go.AddComponent<T>();
		}
		public static GameObject At(this GameObject go, float x, float y, float z) { go.transform.localPosition = new Vector3(x, y, z); return go; }
		public static GameObject Euler(this GameObject go, float x, float y, float z = 0f) { go.transform.localRotation = Quaternion.Euler(x, y, z); return go; }
		public static GameObject Scale(this GameObject go, float x, float y, float z) { go.transform.localScale = new Vector3(x, y, z); return go; }
		public static GameObject Layer(this GameObject go, int layer) { go.layer = layer; return go; }
		public static GameObject Tag(this GameObject go, string tag) { go.tag = tag; return go; }
		public static GameObject Off(this GameObject go) { go.SetActive(false); return go; }
		public static GameObject Look(this GameObject go) { go.Get<MeshRenderer>(); return go; }   // a renderer (blank art)
		public static GameObject Sphere(this GameObject go, float radius, bool trigger = false)
		{
			SphereCollider s = go.Get<SphereCollider>();
			s.radius = radius;
			s.isTrigger = trigger;
			return go;
		}
		public static GameObject Body(this GameObject go, bool kinematic, bool gravity = false, float mass = 1f, float drag = 0f)
		{
			Rigidbody rb = go.Get<Rigidbody>();
			rb.isKinematic = kinematic;
			rb.useGravity = gravity;
			rb.mass = mass;
			rb.drag = drag;
			rb.angularDrag = drag;
			return go;
		}
		public static TextMesh Text(GameObject parent, string path, string text = "")
		{
			TextMesh t = Make(parent, path, typeof(MeshRenderer)).Get<TextMesh>();
			t.text = text;
			return t;
		}
		public static ParticleSystem Particles(GameObject parent, string path, float speed = 0f)
		{
			ParticleSystem ps = Make(parent, path, typeof(MeshRenderer)).Get<ParticleSystem>();
			ps.startSpeed = speed;
			return ps;
		}
		public static AudioSource Sound(GameObject go, string clip, bool loop)
		{
			AudioSource a = go.AddComponent<AudioSource>();
			a.clip = AudioClip.Create(clip, 44100, 1, 44100, false);   // 1 s of silence
			a.loop = loop;
			return a;
		}
		public static Mesh Quad()
		{
			Mesh m = new Mesh();
			m.vertices = new[] { new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(-1, 0, 1), new Vector3(1, 0, 1) };
			m.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
			return m;
		}
		// A radar contact high above its owner (out of the way of sight lines), seen by the radar camera, faded by the sweep.
		public static GameObject Blip(GameObject owner, int col, int row, bool fades)
		{
			GameObject b = Make(owner, "radarBlip", typeof(MeshRenderer), typeof(MeshFilter)).Layer(0).At(0, 500, 0).Sphere(4, true);
			b.GetComponent<MeshFilter>().mesh = Quad();
			radarUV uv = b.AddComponent<radarUV>();
			uv.atlasXCol = col;
			uv.atlasYRow = row;
			b.AddComponent<faderadar>().isActive = fades;
			return b;
		}
	}

	public static class Prefabs
	{
		public static readonly string[] SubNames = { "sub1_Shang", "sub2_Astute", "sub3_U212", "sub4_Typhoon", "sub5_Seawolf", "sub6_Borei" };
		public static readonly string[] EffectNames = { "waterSplashExplosion", "torpedoXaboveWater", "torpedoXaboveWaterTerrain", "torpedoXbelowWaterTerrain",
			"torpedoXaboveWaterIce", "torpedoXbelowWaterIce", "torpedoXaboveWaterFire", "shipFireMedium", "shipCruiserCannon", "boobyTrapX" };

		public static GameObject[] subs;
		public static GameObject wreck, torpedo, fireball, patrolSubWreck;
		public static Dictionary<string, GameObject> effects;

		public static void Create()
		{
			subs = new GameObject[SubNames.Length];
			for (int i = 0; i < SubNames.Length; i++)
			{
				subs[i] = Sub(i + 1, SubNames[i]);
				PhotonNetwork.PrefabCache[SubNames[i]] = subs[i];
			}
			wreck = Wreck();
			torpedo = Torpedo();
			fireball = Fireball();
			effects = new Dictionary<string, GameObject>();
			foreach (string n in EffectNames) effects[n] = Effect(n);

			patrolSubWreck = EngineHost.CreatePrefab("patrolSubDestroyed");
			Kit.Make(patrolSubWreck, "model").Look();
			patrolSubWreck.AddComponent<deadSubScript>().salvageTimer = 20f;
		}

		// A player sub: tag Player, layer player, its PhotonView, body and hull; the children GameManager, subWakes and the
		// radar use. GameManager sets mass, drag and speeds per model and turns the stabiliser on for the local sub.
		static GameObject Sub(int model, string name)
		{
			bool twin = model == 4 || model == 6;
			GameObject s = EngineHost.CreatePrefab(name).Tag("Player").Layer(Kit.Player);
			s.AddComponent<PhotonView>();
			s.Body(true, false, 1000f, 0.4f).Sphere(2f);

			Kit.Make(s, "subModel").Look();
			Kit.Make(s, "subModel/prop1").Look().At(0, 0, -2.2f);
			if (twin)
			{
				Kit.Make(s, "subModel/prop1").At(-0.6f, 0, -2.2f);
				Kit.Make(s, "subModel/prop2").Look().At(0.6f, 0, -2.2f);
			}
			GameObject wake = Kit.Make(s, "subWake");
			Kit.Particles(wake, "wakeMain");
			Kit.Particles(wake, "wakeMainIce");
			Kit.Particles(wake, "prop1Wash", 1f);
			if (twin) Kit.Particles(wake, "prop2Wash", 1f);
			// the torpedo tubes sit ahead of the hull, so a launched torpedo starts clear of its own sub
			Kit.Make(s, "subFirePointLeft").At(-0.8f, 0, 3f);
			Kit.Make(s, "subFirePointRight").At(0.8f, 0, 3f);
			Kit.Make(s, "obcon").Look();
			GameObject radar = Kit.Make(s, "radar", typeof(radarScript)).Layer(0);
			Kit.Make(radar, "radarCenter").At(0, 500, 0).Sphere(100f, true).Body(true);
			Kit.Blip(radar, 1, 2, false);

			Kit.Sound(s, "iceBreaking", true);   // subWakes: this object's AudioSource
			HoverStabilizer stabiliser = s.AddComponent<HoverStabilizer>();   // a scene prefab's values, as GameManager gives subs 4 and 5
			stabiliser.enabled = false;
			stabiliser.stability = 22f;
			stabiliser.speed = 133f;
			s.AddComponent<NetworkRBplayer>();
			s.AddComponent<NetworkCharacter>();
			subWakes w = s.AddComponent<subWakes>();
			w.subWake = wake;
			w.twinProps = twin;
			s.AddComponent<subCollisions>();
			return s;
		}

		// The wreck of a sunk sub (ShipMan.makeDestroyed, pooled): networkDestroyed shows child "wreck<model>"; salvage in its trigger.
		static GameObject Wreck()
		{
			GameObject w = EngineHost.CreatePrefab("subDestroyed").Sphere(8f, true);
			for (int i = 1; i <= 6; i++) Kit.Make(w, "wreck" + i).Look();
			w.AddComponent<salvage>().shipType = "wreck";
			w.AddComponent<networkDestroyed>();
			return w;
		}

		// MissileMan's NetworkMissile: torpedoes, homing torpedoes and ship shells. A solid hull so hits arrive as collisions.
		static GameObject Torpedo()
		{
			GameObject t = EngineHost.CreatePrefab("torpedo").Body(false, false, 1f).Sphere(0.5f);
			NetworkMissile m = t.AddComponent<NetworkMissile>();
			m.radarob = Kit.Make(t, "radar").Look().At(0, 500, 0);
			m.shipModel = Kit.Make(t, "shipModel").Look();
			m.playerModel = Kit.Make(t, "playerModel").Look();
			m.missilePower = 200;
			return t;
		}

		// MissileMan's fireball: a pooled particle effect whose particle flies forward and reports its hit (particleCollider).
		static GameObject Fireball()
		{
			GameObject f = EngineHost.CreatePrefab("fireball");
			PSobjectpool p = f.AddComponent<PSobjectpool>();
			p.selfDestructTime = 5f;
			p.missilePower = 150;
			ParticleSystem ps = Kit.Particles(f, "fireballParticles", 40f);
			ps.gameObject.AddComponent<particleCollider>();
			return f;
		}

		// ExplosionMan's pooled effects; fires burn for the time makeFire gives them.
		static GameObject Effect(string name)
		{
			GameObject e = EngineHost.CreatePrefab(name);
			PSobjectpool p = e.AddComponent<PSobjectpool>();
			p.selfDestructTime = 4f;
			switch (name)
			{
				case "shipFireMedium": p.soundName = "mediumFire"; break;
				case "torpedoXbelowWaterTerrain": case "torpedoXbelowWaterIce": p.soundName = "torpedoExplodeUnderwater"; break;
				case "shipCruiserCannon": p.soundName = "shipCruiserCannon"; break;
				case "waterSplashExplosion": p.soundName = "waterSurfaceExplode"; break;
				default: p.soundName = "torpedoExplode"; break;
			}
			Kit.Particles(e, "particles");
			return e;
		}
	}
}
