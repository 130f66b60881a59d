/*
 * xUnit tests that drive the game through the host's Play harness: each opens a Play in a using
 * block, advances time and taps with play.Do, then checks component fields, scene objects and the
 * log. Private state is read by reflection through F, and Receive feeds a pose packet straight
 * into a component's OnPhotonSerializeView, so remote copies can be tested without a second
 * client. Multi builds a room with the local player as master and a remote player 2, while the
 * single-player tests start from play.Solo. The cases run from sound and blasts through
 * networking, enemy AI, radar, cameras and water to the utility singletons and random room names.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.Water;
using Xunit;

namespace Game.Tests
{
	public class ComponentTests
	{
		/// <summary>
		/// Finds the field on the object's runtime type, public or not; a name that is not there
		/// makes GetField return null and the call throw, as does a private field declared only on
		/// a base class, and a wrong T fails on the cast.
		/// </summary>
		static T F<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
		/// <summary>
		/// Invariant culture writes the decimal point as a dot on any machine, so 1.25f gives "wait
		/// 1.25".
		/// </summary>
		static string W(float s) => "wait " + s.ToString(CultureInfo.InvariantCulture);
		/// <summary>
		/// Matches the exact name, so pooled clones must be counted under their full "(Clone)"
		/// name.
		/// </summary>
		static int Count(string name) => EngineHost.SceneObjects().Count(g => g.name == name);

		// a pose packet from the network, read by the component as a remote copy does
		static void Receive(Component c, params object[] data) =>
			c.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { new PhotonStream(false, data), null });

		// a new multiplayer game as master client, with remote player 2 in the room
		static void Multi(Play play) =>
			play.Do("wait 11", "tap hudbtnMultiEnabled", "wait 2", "tap hudbtnFwd", "wait 2", "tap hudbtnFwd", "wait 2", "tap hudbtnSelectSub", "wait 12", "remote join Bob 2", "wait 1");

		/// <summary>
		/// Checks that playSound puts one temporary audio object under the given parent and removes
		/// it once its clip has run, and that a looping effect fades in to its target, fades out to
		/// zero, stops, and fades in again on the next start.
		/// </summary>
		[Fact]
		public void One_shot_sounds_on_a_temp_object_and_looping_effects_fade()
		{
			using (var play = new Play())
			{
				play.Solo();
				SoundManager sm = SoundManager.instance;
				Assert.True(sm.soundSources[0].isPlaying);                  // the game's surface loop, faded in to 0.2
				Assert.Equal(0.2f, sm.soundSources[0].volume, 3);
				Transform sub = Play.Find("localPlayer").transform;
				sm.playSound("gotSalvageItem", sub.position, 1f, 1f, false, sub);
				sm.playSound("ping", sub.position, 1f, 1f, false, sub);     // one TempAudio a parent: ignored
				Assert.Equal(1, Count("TempAudio"));
				Assert.Same(sm.gotSalvageItem, sub.Find("TempAudio").GetComponent<AudioSource>().clip);
				// The extra 0.05 s past the clip length lets the removal happen however the frames
				// fall.
				play.Do(W(sm.gotSalvageItem.length + 0.05f));
				Assert.Null(sub.Find("TempAudio"));

				// The test takes source 7 to be the one playSoundEffects drives for "salvaging".
				AudioSource salvage = sm.soundSources[7];
				sm.playSoundEffects("salvaging", 0.6f, 0f);
				// After 0.5 s the volume is only part way to 0.6, and after 1.1 s in all it has
				// reached it, so the fade-in ends between those two times.
				play.Do("wait 0.5");
				Assert.InRange(salvage.volume, 0.1f, 0.5f);
				play.Do("wait 0.6");
				Assert.Equal(0.6f, salvage.volume, 3);
				sm.stopSoundEffects("salvaging");
				// The fade-out is given 2.1 s before the volume must be exactly zero.
				play.Do("wait 2.1");
				Assert.Equal(0f, salvage.volume);
				Assert.False(salvage.isPlaying);                             // stopped when its fade ends
				sm.playSoundEffects("salvaging", 0.6f, 0f);                  // so the next salvage fades in again
				play.Do("wait 1.1");
				Assert.Equal(0.6f, salvage.volume, 3);
			}
		}

		/// <summary>
		/// A blast 10 m ahead must push the sub backwards, its effect must go back to the pool and
		/// come out again as the same single clone, a fire must ride its parent ship, and a ship's
		/// fireball must hit the player, cost health and be logged.
		/// </summary>
		[Fact]
		public void Pooled_blast_pushes_the_sub_fires_ride_and_fireball_hits_report()
		{
			using (var play = new Play())
			{
				play.Solo();
				GameObject sub = Play.Find("localPlayer");
				Rigidbody rb = sub.GetComponent<Rigidbody>();
				Vector3 fwd = sub.transform.forward, at = sub.transform.position + fwd * 10f;
				ExplosionMan.instance.makeExplosion("torpedoXaboveWaterTerrain", Play.Find("terrain"), at, Quaternion.identity);
				GameObject fx = Play.Find("torpedoXaboveWaterTerrain(Clone)");
				// The effect is placed exactly at the point asked for.
				Assert.Equal(at, fx.transform.position);
				play.Do("wait 0.3");
				Assert.True(rb.velocity.magnitude > 0.3f && Vector3.Angle(rb.velocity, fwd) > 150f);   // pushed back
				play.Do("wait 4");
				Assert.False(fx.activeSelf);                                          // self-destructed to the pool
				// The same effect asked for again, now with the sub as parent, must reactivate the
				// pooled object instead of adding a clone, which the count of 1 checks.
				ExplosionMan.instance.makeExplosion("torpedoXaboveWaterTerrain", sub, at, Quaternion.identity);
				Assert.True(fx.activeSelf);
				Assert.True(fx.GetComponent<PSobjectpool>().isActive);                // handed out again: started again
				Assert.Equal(1, Count("torpedoXaboveWaterTerrain(Clone)"));

				GameObject cargo = Play.Find("shipCargo1");
				// The cargo ship is the parent; the fire is expected at height 2, and its local
				// offset must not change while the ship moves, so it travels with the ship.
				ExplosionMan.instance.makeFire("shipFireMedium", 3f, cargo, cargo.transform.position + new Vector3(0, 0.5f, 0));
				GameObject fire = Play.Find("shipFireMedium(Clone)");
				Assert.Same(cargo.transform, fire.transform.parent);
				Vector3 local = fire.transform.localPosition;
				Assert.Equal(2f, fire.transform.position.y, 3);
				play.Do("wait 2.05");
				Assert.Equal(local, fire.transform.localPosition);
				Assert.NotNull(cargo.transform.Find("TempAudio"));                    // its burning sound starts on the ship
				// The fire was given 3 s of life, so 2.05 + 3 s after it started it must be
				// inactive.
				play.Do("wait 3");
				Assert.False(fire.activeSelf);

				int health = PlayerManager.instance.health;
				Vector3 from = sub.transform.position + sub.transform.forward * 30f;
				// Fired from 30 m ahead, aimed back at the sub, as shot ID 15 of shipCruiser; the
				// log line names the shooter, the ID and the target.
				MissileMan.instance.shipFireMissile("shipMissile", "fireball", 15, "shipCruiser", from, Quaternion.LookRotation(sub.transform.position - from), Vector3.zero);
				play.Do("wait 1.5");
				Assert.Contains("DamageMan.missilehit from shipCruiser ID 15 hit target localPlayer", play.Log);
				Assert.True(PlayerManager.instance.health < health);
			}
		}

		/// <summary>
		/// As master: buoy states set colour and physics, the buoy and the sub send their poses, a
		/// remote sub snaps to its first pose and eases to later ones, and a pooled missile
		/// self-destructs, is parked high, is reused for a homing shot and goes back to the pool at
		/// once when it has no target.
		/// </summary>
		[Fact]
		public void Master_sends_poses_and_states_remote_copies_snap_then_lerp_missiles_pool()
		{
			using (var play = new Play())
			{
				Multi(play);
				NetworkRB buoy = Play.Get<NetworkRB>("networkBuoy1");
				Rigidbody brb = buoy.GetComponent<Rigidbody>();
				// State 2 makes the buoy yellow and dynamic with gravity; state 1 makes it green
				// and kinematic.
				buoy.setState(2);
				Assert.Equal(Color.yellow, buoy.GetComponent<Renderer>().material.color);
				Assert.False(brb.isKinematic);
				Assert.True(brb.useGravity);
				buoy.setState(1);
				Assert.Equal(Color.green, buoy.GetComponent<Renderer>().material.color);
				Assert.True(brb.isKinematic);
				play.Do("wait 3.2");
				// View 21 is taken as the buoy's view: its latest packet has four values, the
				// position first and the state last.
				object[] sent = PhotonServer.LastSerialized(21);
				Assert.Equal(4, sent.Length);
				Assert.True(Vector3.Distance(brb.position, (Vector3)sent[0]) < 0.1f);
				Assert.Equal(1, (int)sent[3]);
				GameObject me = Play.Find("localPlayer");
				// The local sub's own packet carries its exact position first.
				sent = PhotonServer.LastSerialized(me.GetComponent<PhotonView>().viewID);
				Assert.Equal(me.transform.position, (Vector3)sent[0]);

				play.Do("remote instantiate 2 sub2_Astute 100 -5 300", "wait 0.5");
				NetworkCharacter other = Play.Get<NetworkCharacter>("player2");
				Assert.Equal(new Vector3(100, -5, 300), other.transform.position);    // its first packet snapped it there
				// The gap from 100 to 120 is 20, so one 0.02 s frame at a quarter of it gives 105;
				// after 1 s the rest has closed to within the one-decimal check.
				play.Do("remote pose 2 " + other.photonView.viewID + " 120 -5 300 90", "wait 0.02");
				Assert.Equal(105f, other.transform.position.x, 1);                     // its next pose: a quarter of the gap a frame
				play.Do("wait 1");
				Assert.Equal(120f, other.transform.position.x, 1);
				Assert.Equal(90f, other.transform.eulerAngles.y, 1);

				MissileMan mm = MissileMan.instance;
				// A cannon shell from ship 11 takes pooled missile1_1 and shows the ship model,
				// not the player model.
				mm.shipFireMissile("shipMissile", "cannon", 11, "shipDestroyer", new Vector3(0, -50, 0), Quaternion.identity, Vector3.zero);
				NetworkMissile shell = Play.Get<NetworkMissile>("missile1_1");
				Assert.True(shell.isActive && shell.shipModel.activeSelf && !shell.playerModel.activeSelf);
				// With randomDeflection 2, the master's homing offset must have size exactly 2,
				// either sign, as the Abs check shows.
				shell.randomDeflection = 2f;
				play.Do("wait 0.1");
				Assert.Equal(2f, Math.Abs(F<float>(shell, "homingRandomness")));         // master's synced offset
				// 25 s outlasts the shell's flight; once inactive it must sit at or above y 1000.
				play.Do("wait 25");
				Assert.False(shell.isActive);                                          // self-destructed
				Assert.True(shell.transform.position.y >= 1000f);                      // parked high, not pulled back to the surface
				Vector3 from = me.transform.position + me.transform.right * 60f;
				// A homing torpedo fired from 60 m to the player's right at target "localPlayer"
				// reuses the parked shell under the new name missile1_2 and aims it at the player.
				mm.shipFireHoming("shipMissile", "torpedo2", from, Quaternion.LookRotation(me.transform.forward), 11, "shipDestroyer", 0f, "localPlayer");
				Assert.Equal("missile1_2", shell.name);                                 // the parked one reused
				Assert.Same(me, shell.target);
				play.Do("wait 3");
				// Within 3 s it has turned to within 20° of the line to the player.
				Assert.True(Vector3.Angle(shell.transform.forward, me.transform.position - shell.transform.position) < 20f);
				// A target name that matches nothing: the third missile must already be inactive
				// after one 0.05 s wait.
				mm.shipFireHoming("shipMissile", "torpedo2", from, Quaternion.identity, 11, "shipDestroyer", 0f, "nobody");
				play.Do("wait 0.05");
				Assert.False(Play.Get<NetworkMissile>("missile1_3").isActive);          // no target: back to the pool at once
			}
		}

		/// <summary>
		/// With player 2 made master, setState on the local buoy only changes its colour and the
		/// buoy stays kinematic; its pose comes from packets, the first snapping and later ones
		/// extrapolated by velocity over the send interval and approached over time.
		/// </summary>
		[Fact]
		public void NetworkRB_on_a_client_only_colours_and_extrapolates_the_masters_pose()
		{
			using (var play = new Play())
			{
				Multi(play);
				play.Do("remote master 2", "wait 0.5");
				NetworkRB buoy = Play.Get<NetworkRB>("networkBuoy1");
				Rigidbody rb = buoy.GetComponent<Rigidbody>();
				buoy.setState(2);
				Assert.Equal(Color.yellow, buoy.GetComponent<Renderer>().material.color);
				Assert.True(rb.isKinematic);                                           // physics stays with the master
				play.Do("wait 3.1");
				// Packet fields in send order: position, rotation, velocity, state.
				Receive(buoy, new Vector3(50, 0, -300), Quaternion.identity, Vector3.zero, 1);
				Assert.Equal(new Vector3(50, 0, -300), rb.position);                   // first packet snaps
				play.Do("wait 3.1");
				// From the snapped 50 the goal is 60 + 2 × 3.1 = 66.2; 1.5 s later x is near 58,
				// and 2 s on it reaches 66.2, which rounds to 66 at zero decimals.
				Receive(buoy, new Vector3(60, 0, -300), Quaternion.identity, new Vector3(2, 0, 0), 1);
				play.Do("wait 1.5");
				Assert.Equal(58f, rb.position.x, 0);                                   // halfway to 60 + 2 × 3.1 s
				play.Do("wait 2");
				Assert.Equal(66f, rb.position.x, 0);
				Receive(buoy, new Vector3(70, 0, -300), Quaternion.identity, Vector3.zero, 1);
				play.Do("wait 0.5");
				Receive(buoy, new Vector3(80, 0, -300), Quaternion.identity, Vector3.zero, 1);   // a packet before the 3 s timer is read too
				// With zero velocity the targets are plainly 70 and then 80; 0.6 s after the
				// second packet x is 80.
				play.Do("wait 0.6");
				Assert.Equal(80f, rb.position.x, 0);
			}
		}

		/// <summary>
		/// A below-water blast 60 m ahead leaves the sub still, one 40 m ahead reaches it between
		/// 0.7 and 0.9 s later, and an above-water blast asked for at depth 30 is placed at y -0.5
		/// instead.
		/// </summary>
		[Fact]
		public void Blasts_push_the_sub_only_within_50_and_later_when_farther_splashes_sit_at_the_surface()
		{
			using (var play = new Play())
			{
				play.Solo();
				GameObject sub = Play.Find("localPlayer"), ice = Play.Find("iceCap1");
				Rigidbody rb = sub.GetComponent<Rigidbody>();
				Vector3 p = sub.transform.position, fwd = sub.transform.forward;
				ExplosionMan.instance.makeExplosion("torpedoXbelowWaterIce", ice, p + fwd * 60f, Quaternion.identity);
				// 1.5 s is longer than any delayed push, so a still sub means the 60 m blast gives
				// none at all.
				play.Do("wait 1.5");
				Assert.True(rb.velocity.magnitude < 0.01f);
				ExplosionMan.instance.makeExplosion("torpedoXbelowWaterIce", ice, p + fwd * 40f, Quaternion.identity);
				play.Do("wait 0.7");
				Assert.True(rb.velocity.magnitude < 0.01f);                           // a blast 40 away waits 0.8 s
				play.Do("wait 0.2");
				Assert.True(rb.velocity.magnitude > 0.05f);
				ExplosionMan.instance.makeExplosion("torpedoXaboveWater", ice, new Vector3(5, -30, 5), Quaternion.identity);
				// The above-water effect keeps the x and z asked for, but its y is set to -0.5.
				Assert.Equal(new Vector3(5, -0.5f, 5), Play.Find("torpedoXaboveWater(Clone)").transform.position);
			}
		}

		/// <summary>
		/// The patrol sub roams, picks headings ahead of itself, steers round rocks, then chases,
		/// attacks, dies and leaves a wreck; the cargo ship circles, dies after five hits and
		/// sinks; salvage slots and strings are read; and the crates must lie inside their spawn
		/// boxes.
		/// </summary>
		[Fact]
		public void Patrol_sub_chases_attacks_dies_cargo_sinks_salvage_and_crates()
		{
			using (var play = new Play())
			{
				play.Solo();
				patrolSub ps = Play.Get<patrolSub>("patrolSub1");
				Vector3 p0 = ps.transform.position;
				// It roams from the start: more than 3 m moved in 1 s and state "roam".
				play.Do("wait 1");
				Assert.True(Vector3.Distance(p0, ps.transform.position) > 3f);         // roams
				Assert.Equal("roam", F<string>(ps, "state"));
				Vector3 far = new Vector3(3000, -10, 3000);                           // far from the origin, facing +z
				ps.transform.position = far;
				ps.transform.rotation = Quaternion.identity;
				// 12 s from the far point, so the targetPos checked is one picked there.
				play.Do("wait 12");
				Assert.True(Vector3.Distance(ps.transform.position, F<Vector3>(ps, "targetPos")) < 500f);   // new headings lie ahead of the sub
				foreach (Vector3 o in new[] { new Vector3(0, 0, 10), new Vector3(-8, 0, 0), new Vector3(15, 0, 0) })   // ahead, near left, farther right
					new GameObject("rock").AddComponent<SphereCollider>().transform.position = far + o;
				for (int i = 0; i < 60 && !F<bool>(ps, "avoiding"); i++)               // held there until its next obstacle check
				{
					// Reset every frame so the sub stays by the rocks facing +z until its check
					// sets avoiding; the loop gives up after 60 frames, 1.2 s.
					ps.transform.position = far;
					ps.transform.rotation = Quaternion.identity;
					play.Do("wait 0.02");
				}
				Assert.True(F<Vector3>(ps, "targetPos").x > far.x + 250f);            // it turns to the clearer right side
				Transform sub = Play.Find("localPlayer").transform;
				// 30 m ahead of the player and 5 m deeper, facing the player, to start a chase;
				// then 4 m ahead to start an attack.
				ps.transform.position = sub.position + sub.forward * 30f - Vector3.up * 5;
				ps.transform.rotation = Quaternion.LookRotation(-sub.forward);            // facing us
				play.Do("wait 0.1");
				Assert.Equal("chase", F<string>(ps, "state"));
				ps.transform.position = sub.position + sub.forward * 4f;
				play.Do("wait 0.1");
				Assert.Equal("attack", F<string>(ps, "state"));
				// Waits at most 40 × 0.1 = 4 s for the first hit; health going from 1000 to
				// exactly 800 means one hit of 200.
				for (int i = 0; i < 40 && PlayerManager.instance.health == 1000; i++) play.Do("wait 0.1");
				Assert.Equal(800, PlayerManager.instance.health);                      // its homing torpedo hit us
				ps.transform.position = sub.position + sub.forward * 30f;
				// Put 30 m ahead again and hit with the player's right torpedo; dead and no longer
				// kinematic means it now falls under physics.
				play.Do("tap hudbtnFireRight", "wait 2");
				Assert.Equal("dead", F<string>(ps, "state"));                          // our torpedo sank it
				Assert.False(ps.GetComponent<Rigidbody>().isKinematic);
				// 5.2 s on, the patrol sub is gone and a clone of its wreck is in the scene.
				play.Do("wait 5.2");
				Assert.Null(Play.Find("patrolSub1"));
				Assert.NotNull(Play.Find("patrolSubDestroyed(Clone)"));

				ship_Cargo cargo = Play.Get<ship_Cargo>("shipCargo1");
				Transform center = cargo.center;
				Vector3 c0 = cargo.transform.position;
				// Over 1 s the cargo ship keeps 100 m from its center and turns 3° about it.
				play.Do("wait 1");
				Assert.Equal(100f, Vector3.Distance(center.position, cargo.transform.position), 2);
				Assert.Equal(3f, Vector3.Angle(c0 - center.position, cargo.transform.position - center.position), 1);
				for (int i = 0; i < 5; i++)
				{
					// Five shots, one a second, each from 40 m on the center side of the ship and
					// aimed straight at it.
					sub.position = cargo.transform.position + (center.position - cargo.transform.position).normalized * 40f;
					sub.rotation = Quaternion.LookRotation(cargo.transform.position - sub.position);
					play.Do("tap hudbtnFireRight", "wait 1");
				}
				Assert.Equal("dying", cargo.state);                                    // five torpedoes of 200
				// Dying drops its speed to 0.23 and puts the destroyed texture on the model's
				// material.
				Assert.Equal(0.23f, cargo.speed, 2);
				Assert.Same(cargo.destroyedTexture, cargo.model.GetComponent<Renderer>().material.mainTexture);
				play.Do("wait 3.1");
				Assert.True(cargo.transform.position.y < -10f);                        // sinking
				Assert.Equal("dead", cargo.state);                                     // the timeout ends dying once
				Assert.False(cargo.transform.Find("cargoLight").gameObject.activeSelf);
				Assert.False(cargo.transform.Find("cargoAudio").gameObject.activeSelf);

				deadSubScript wreck = Play.Get<deadSubScript>("deadSub1");
				// A salvage slot is handed out once: slot 3 gives "3" and then "0", and slot 9
				// gives "9" the first time.
				Assert.Equal("3", wreck.getSalvageItemAt(3));
				Assert.Equal("0", wreck.getSalvageItemAt(3));
				Assert.Equal("9", wreck.getSalvageItemAt(9));
				salvageScript item = Play.Get<salvageScript>("salvageItem1");
				item.activate();
				string s = item.salvage;
				// Ten digits: the first 0–9, the second 0–3, two of 0–2, then six of 0–1; taking
				// item 1 returns its digit and sets it to "0".
				Assert.Matches("^[0-9][0-3][0-2]{2}[01]{6}$", s);
				Assert.Equal(s.Substring(1, 1), item.getSalvageItem(1));
				Assert.Equal(s.Substring(0, 1) + "0" + s.Substring(2), item.salvage);

				// For each of the four spawn boxes, its two crates and one gold crate, brought
				// into the box's local space, must lie within ±0.5 on every axis.
				for (int k = 1; k <= 4; k++)
				{
					Transform box = Play.Find("crateSpawnBox" + k).transform;
					foreach (string n in new[] { "crate" + k + "_1", "crate" + k + "_2", "goldcrate" + k + "_3" })
					{
						Vector3 l = box.InverseTransformPoint(Play.Find(n).transform.position);
						Assert.True(Math.Abs(l.x) <= 0.5f && Math.Abs(l.y) <= 0.5f && Math.Abs(l.z) <= 0.5f, n + " " + l);
					}
				}
			}
		}

		/// <summary>
		/// The radar stays level under a tilted sub, a blip's UVs pick one cell of a 2x2 atlas, a
		/// blip near the sub pings and fades out while a far one shows fully, and the settings
		/// checkbox and radio buttons switch their images.
		/// </summary>
		[Fact]
		public void Radar_level_blip_uvs_sweep_fades_and_hud_widgets()
		{
			using (var play = new Play())
			{
				play.Solo();
				GameObject sub = Play.Find("localPlayer");
				Transform radar = sub.transform.Find("radar");
				sub.transform.rotation = Quaternion.Euler(20, 30, 10);
				play.Do("wait 0.02");
				// With the sub pitched, yawed and rolled, one frame later the radar's world
				// rotation has near-zero x and z parts, so it is a yaw only.
				Assert.True(Math.Abs(radar.rotation.x) < 1e-4f && Math.Abs(radar.rotation.z) < 1e-4f);

				GameObject blip = Play.Find("shipCargo1").transform.Find("radarBlip").gameObject;
				Vector2[] uv = blip.GetComponent<MeshFilter>().mesh.uv;                 // column 2, row 2 of the 2x2 atlas
				Assert.Equal(new Vector2(0.5f, 0f), uv[0]);
				Assert.Equal(new Vector2(1f, 0.5f), uv[3]);

				Vector3 cargo = blip.transform.parent.position;
				sub.transform.rotation = Quaternion.identity;
				// The sub is 60 m along +x from the cargo ship; within 0.05 s a temporary audio
				// object with the ping clip exists.
				sub.transform.position = new Vector3(cargo.x + 60, 0, cargo.z);
				play.Do("wait 0.05");
				Assert.Contains(EngineHost.SceneObjects(), g => g.name == "TempAudio" && g.GetComponent<AudioSource>().clip == SoundManager.instance.ping);
				// 3.1 s later the near blip's alpha is 0; moved 300 m away, the sub sees it back
				// at full alpha 2.1 s later.
				play.Do("wait 3.1");
				Assert.Equal(0f, blip.GetComponent<Renderer>().material.color.a);
				sub.transform.position = new Vector3(cargo.x + 300, 0, cargo.z);
				play.Do("wait 2.1");
				Assert.Equal(1f, blip.GetComponent<Renderer>().material.color.a);

				play.Do("tap hudbtnOptions", "wait 1", "tap hudbtnChangeSettings", "wait 1");
				hudCheckbox cb = Play.Get<hudCheckbox>("cbHudOn");
				bool was = cb.isChecked;
				// Tapping the checkbox flips isChecked and swaps which of its two images is
				// active.
				play.Do("tap cbHudOn", "wait 0.5");
				Assert.Equal(!was, cb.isChecked);
				Assert.Equal(!was, cb.checkedImage.activeSelf);
				Assert.Equal(was, cb.unCheckedImage.activeSelf);
				hudRadiobutton rbs = Play.Get<hudRadiobutton>("rbControls");
				// Tapping the second control button gives selectedButton 1, counted from zero, and
				// shows only that button's first child's renderer.
				play.Do("tap rbControls2");
				Assert.Equal(1, rbs.selectedButton);
				Assert.True(Play.Find("rbControls2").transform.GetChild(0).GetComponent<Renderer>().enabled);
				Assert.False(Play.Find("rbControls1").transform.GetChild(0).GetComponent<Renderer>().enabled);
			}
		}

		/// <summary>
		/// The main camera keeps its set horizontal distance, looks at the sub and swings behind it
		/// after a turn; the periscope camera holds its offset; a roll is righted; the wake and
		/// propeller react to speed; a hit near the destroyer raises drag; and the host's test
		/// missile and homing torpedo move as set.
		/// </summary>
		[Fact]
		public void Cameras_follow_hull_levels_impacts_damp_wakes_homing_and_test_path()
		{
			using (var play = new Play())
			{
				play.Solo();
				GameObject sub = Play.Find("localPlayer");
				Rigidbody rb = sub.GetComponent<Rigidbody>();
				Transform cam = Play.Find("cameraMain").transform;
				SmoothFollowCS follow = cam.GetComponent<SmoothFollowCS>();
				Assert.Same(sub.transform, follow.target);
				// Only the horizontal distance is compared with follow.distance, the height left
				// out.
				Vector3 flat = sub.transform.position - cam.position; flat.y = 0;
				Assert.Equal(follow.distance, flat.magnitude, 1);
				Assert.True(Vector3.Angle(cam.forward, sub.transform.position - cam.position) < 1f);
				sub.transform.rotation = Quaternion.Euler(0, 90, 0);
				play.Do("wait 6");
				Assert.True(Vector3.Angle(Vector3.Scale(cam.forward, new Vector3(1, 0, 1)), Vector3.right) < 10f);   // swung round behind

				SmoothFollow2 peri = Play.Get<SmoothFollow2>("cameraPeriscope");
				// The periscope camera sits at its height and distance behind its target, measured
				// in the target's own frame, to within 0.5.
				Assert.True(Vector3.Distance(peri.transform.position, peri.target.TransformPoint(0, peri.height, -peri.distance)) < 0.5f);

				sub.transform.rotation = Quaternion.Euler(0, 90, 25);                  // rolled: the stabiliser rights it
				play.Do("wait 3");
				Assert.True(Vector3.Angle(sub.transform.up, Vector3.up) < 2f);

				subWakes wakes = sub.GetComponent<subWakes>();
				Transform prop = sub.transform.Find("subModel/prop1");
				Quaternion spin = prop.localRotation;
				// 1 m lower and moving forward at 5 m/s: the wake stays above the sub at the
				// surface, the prop wash shows, and the propeller turns more than 10° in 0.5 s.
				sub.transform.position += Vector3.down * 1f;
				rb.velocity = sub.transform.forward * 5f;
				play.Do("wait 0.5");
				Assert.True(Vector3.Distance(new Vector3(sub.transform.position.x, 0, sub.transform.position.z), wakes.subWake.transform.position) < 0.2f);
				Assert.True(sub.transform.Find("subWake/prop1Wash").gameObject.activeSelf);
				Assert.True(Quaternion.Angle(spin, prop.localRotation) > 10f);

				rb.velocity = Vector3.zero;
				GameObject destroyer = Play.Find("destroyer1");
				// 13.5 m along +z from the destroyer and moving toward it at 8 m/s; one 0.05 s
				// wait later drag is 1 and the speed is under 3.
				sub.transform.position = destroyer.transform.position + Vector3.forward * 13.5f;
				rb.velocity = new Vector3(0, 0, -8f);
				play.Do("wait 0.05");
				Assert.Equal(1f, rb.drag);
				Assert.True(rb.velocity.magnitude < 3f);

				Transform tm = Play.Find("testMissile").transform;                    // the host's test range
				float i = F<float>(tm.GetComponent<testmissile>(), "index");
				Assert.True(i > 1f);
				// index grows with time; the missile's local position must follow x = 10 cos i, y
				// = |5 sin 5i|, z = 0 to within 0.001.
				Assert.True(Vector3.Distance(new Vector3(10f * Mathf.Cos(i), Mathf.Abs(5f * Mathf.Sin(5f * i)), 0), tm.localPosition) < 1e-3f);
				Transform homer = Play.Find("testHomingTorpedo").transform;
				homer.rotation = Quaternion.LookRotation(Vector3.right);               // turned away from the test missile
				// Spin is cleared so only its own steering turns it; within 0.5 s the angle to the
				// missile must shrink by more than 5°.
				homer.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				float before = Vector3.Angle(homer.forward, tm.position - homer.position);
				play.Do("wait 0.5");
				Assert.True(Vector3.Angle(homer.forward, tm.position - homer.position) < before - 5f);
			}
		}

		/// <summary>
		/// With high-quality water, the displacement ON keyword is set and OFF cleared, and each of
		/// the four tiles calls both the reflection and the water base once a frame; turning
		/// quality off disables the object, swaps the keywords and stops the reflection calls.
		/// </summary>
		[Fact]
		public void Water_keywords_switch_as_a_pair_and_tiles_hand_render_calls_on()
		{
			using (var play = new Play())
			{
				play.Solo();
				GameObject hq = Play.Find("waterHQ");
				Assert.True(hq.activeInHierarchy);
				Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
				Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
				PlanarReflection refl = hq.GetComponent<PlanarReflection>();
				WaterBase wb = hq.GetComponent<WaterBase>();
				int r0 = refl.tilesRendered, w0 = wb.tilesRendered;
				play.Do("wait 0.5");
				// 0.5 s giving thirty frames means the host steps 1/60 s a frame.
				Assert.Equal(4 * 30, refl.tilesRendered - r0);                          // four tiles, thirty frames
				Assert.Equal(4 * 30, wb.tilesRendered - w0);
				// The reflection last rendered for the main camera.
				Assert.Same(Camera.main, refl.lastCamera);

				// Through the settings screen: toggle cbGraphicsQuality, then close the screen.
				play.Do("tap hudbtnOptions", "wait 1", "tap hudbtnChangeSettings", "wait 1", "tap cbGraphicsQuality", "tap hudbtnCloseScreenSettings", "wait 1");
				Assert.False(hq.activeInHierarchy);
				Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
				Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
				r0 = refl.tilesRendered;
				play.Do("wait 0.5");
				Assert.Equal(r0, refl.tilesRendered);
			}
		}

		/// <summary>
		/// Utilities' circle helpers, the globs singleton with and without persistence, StaticVars
		/// across a scene load, and seeded random room names and strings.
		/// </summary>
		[Fact]
		public void Circle_points_singletons_static_vars_and_room_names()
		{
			using (var play = new Play())
			{
				play.Do("wait 11");
				Utilities u = Utilities.instance;
				// 90° at radius 2 gives (0, 2), so the angle is in degrees and measured from +x.
				Vector2 p = u.GetUnitOncircle(90f, 2f);
				Assert.True(Math.Abs(p.x) < 1e-4f && Math.Abs(p.y - 2f) < 1e-4f);
				// RandomCircle keeps the center's y of 7 and lands 10 from it in the x–z plane.
				Vector3 c = new Vector3(5, 7, -3), q = u.RandomCircle(c, 10f);
				Assert.Equal(7f, q.y);
				Assert.Equal(10f, new Vector2(q.x - c.x, q.z - c.z).magnitude, 3);
				Assert.Equal(4f, Utilities.RandomOnUnitCircle(4f).magnitude, 3);

				// Cleared so the checks see only the globs objects made here.
				globs.instance = null;
				globs g1 = new GameObject("g1").AddComponent<globs>();
				globs g2 = new GameObject("g2").AddComponent<globs>();
				Assert.Same(g2, globs.instance);                                        // not persistent: the last one wins
				globs.instance = null;
				globs k1 = Persistent("k1"), k2 = Persistent("k2");
				play.Do("wait 0.1");
				Assert.Same(k1, globs.instance);                                        // persistent: the first is kept
				// The second persistent one is removed within 0.1 s.
				Assert.Null(Play.Find("k2"));
				StaticVars sv = new GameObject("StaticVars").AddComponent<StaticVars>();
				// Starting a solo game loads a scene: persistent k1 survives it and g1 does not.
				play.Do("tap hudbtnSolo", "wait 2", "tap hudbtnSelectSub", "wait 10");
				Assert.NotNull(Play.Find("k1"));
				Assert.Null(Play.Find("g1"));
				Assert.Equal("android", sv.PLATFORM);
				// Carriage returns are stripped so the logged "hello" and "test" lines match with
				// either line ending.
				Assert.Contains("hello\ntest", play.Log.Replace("\r", ""));

				aa a = aa.instance;
				// Seeding 7 before each run makes aa and StaticVars give the same first 50 room
				// names from the shared generator.
				EngineHost.Seed(7);
				var names = Enumerable.Range(0, 3000).Select(i => a.RandRoomName()).ToList();
				EngineHost.Seed(7);
				Assert.Equal(names.Take(50), Enumerable.Range(0, 50).Select(i => sv.RandRoomName()));
				// Over 3000 names, split at the space, there are 24 distinct first words and 21
				// distinct second words.
				Assert.Equal(24, names.Select(n => n.Split(' ')[0]).Distinct().Count());
				Assert.Equal(21, names.Select(n => n.Split(' ')[1]).Distinct().Count());
				// 300 strings of 10 give 3000 characters, and 62 distinct letters and digits, 26 +
				// 26 + 10, appear among them.
				string s = string.Concat(Enumerable.Range(0, 300).Select(i => a.randString(10)));
				Assert.Equal(3000, s.Length);
				Assert.Equal(62, s.Distinct().Count(ch => char.IsLetterOrDigit(ch)));
			}
		}

		/// <summary>
		/// Adds globs to an inactive object and sets isPersistant before activating it, so the flag
		/// is already set when the object becomes active.
		/// </summary>
		static globs Persistent(string name)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			globs g = go.AddComponent<globs>();
			g.isPersistant = true;
			go.SetActive(true);
			return g;
		}
	}
}
