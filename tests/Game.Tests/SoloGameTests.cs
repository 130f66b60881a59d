/*
 * Drives the single-player game end to end: each test opens its own Play, which boots the game
 * with a fresh prefs file and captures console output, then feeds it typed commands (tap, drag,
 * axis, key, wait, screen, remote) and checks scene objects, manager singletons, saved prefs and
 * the captured log. Most tests begin with play.Solo() to reach the playing state in terrain2. The
 * helpers at the end read private fields by reflection, place the sub, register hits directly,
 * poll in 0.1 s steps and format waits. Tests run one at a time under the assembly setting, which
 * matters because they all read shared singletons such as GameManager.instance.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each fact builds and disposes its own Play inside using, so the prefs file and console
	/// redirection never outlive a test.
	/// </summary>
	public class SoloGameTests
	{
		[Fact]
		public void Solo_shows_each_subs_stock_and_starts_the_chosen_sub_in_terrain2()
		{
			// The defaults boot an Android run at 1280x720 and 320 dpi with a temporary prefs file
			// that Dispose deletes.
			using (var play = new Play())
			{
				// Stops on the sub selection screen instead of calling Solo, so the list of subs
				// can be paged through first.
				play.Do("wait 11", "tap hudbtnSolo", "wait 2");
				Assert.Contains("hudTextTorpedo1: \"x 100\"", play.Do("screen"));
				// Three forward taps move from the first sub to the fourth; Do joins only
				// non-empty outputs, so Contains works whatever the taps and waits print.
				string sub4 = play.Do("tap hudbtnFwd", "wait 1", "tap hudbtnFwd", "wait 1", "tap hudbtnFwd", "wait 1", "screen");
				Assert.Contains("hudTextTorpedo1: \"x 1000\"", sub4);
				Assert.Contains("hudTextTorpedo2: \"x 500\"", sub4);
				Assert.Contains("hudTextGold: \"$ 5000\"", sub4);
				// Back goes from sub 4 to sub 3, which is the sub that gets started.
				play.Do("tap hudbtnBack", "wait 1", "tap hudbtnSelectSub", "wait 10");
				// The log holds everything written to Console since Play redirected it.
				Assert.Contains("OnAdComplete_menu", play.Log);
				Assert.Equal("terrain2", Application.loadedLevelName);
				Assert.True(PhotonNetwork.offlineMode);
				Assert.Equal("solo", PhotonNetwork.room.name);
				Assert.Contains("screen 'SinglePlayer in sub U212'", play.Log);
				GameManager gm = GameManager.instance;
				Assert.Equal("localPlayer", gm.player.name);
				Assert.Equal(1000f, gm.player.GetComponent<Rigidbody>().mass);   // sub 3's specs
				Assert.Equal(130f, gm.forwardSpeed);
				// Every ship in the scene must start in the "normal" state.
				Assert.All(Object.FindObjectsOfType<networkShip>(), s => Assert.Equal("normal", s.state));
				// State reads the private gameState field by reflection.
				Assert.Equal("playing", State());
				Assert.True(gm.hudControls.activeInHierarchy && gm.hudGui.activeInHierarchy);
				Assert.Contains("hudguitextRoom: \"Solo Explore\"", play.Do("screen"));
			}
		}

		[Fact]
		public void Touch_drags_drive_turn_and_dive_and_the_water_level_switches_fog_colours_and_sounds()
		{
			using (var play = new Play())
			{
				play.Solo();
				GameManager gm = GameManager.instance;
				Transform sub = gm.player.transform;
				Vector3 start = sub.position;
				float depth = gm.depthToBottom;
				// At spawn the sub has between 90 and 110 units of water below it.
				Assert.InRange(depth, 90f, 110f);
				play.Do("drag 300 200 300 400 2");   // left half, up: ahead
				// Ahead is +z here, so the sub starts facing along world z.
				Assert.True(sub.position.z > start.z + 2f);
				play.Do("drag 300 200 500 200 2");   // left half, right: turn
				// The wide 5 to 120 degree band accepts any right turn without pinning the turn
				// rate.
				Assert.InRange(sub.eulerAngles.y, 5f, 120f);
				play.Do("drag 900 400 900 100 3", "wait 1");   // right half, down: dive
				Assert.True(sub.position.y < -3f);
				Assert.True(gm.underwater);
				// Underwater fog ends at 333; back at the surface it is 444.
				Assert.Equal(333f, RenderSettings.fogEndDistance);
				Assert.Equal(gm.seacolor, gm.cameraMain.backgroundColor);
				Assert.Equal(gm.seacolor, gm.lightMain.color);
				// Sound finds the SoundManager's AudioSource by its clip name.
				Assert.True(Sound("wind").volume < 0.1f);   // the surface sound fades out
				Assert.True(gm.depthToBottom < depth - 3f);
				play.Do("drag 900 100 900 400 5", "wait 3");   // right half, up: surface
				Assert.False(gm.underwater);
				Assert.Equal(444f, RenderSettings.fogEndDistance);
				Assert.Equal(gm.skycolor, gm.cameraMain.backgroundColor);
				Assert.Equal(gm.skycolor, gm.lightMain.color);
				Assert.False(Sound("underwater").isPlaying);
			}
		}

		[Fact]
		public void Keyboard_axes_steer_and_space_fires_on_a_desktop()
		{
			// The desktop platform makes the game read keyboard axes rather than touch drags.
			using (var play = new Play(RuntimePlatform.WindowsPlayer))
			{
				play.Solo();
				Transform sub = GameManager.instance.player.transform;
				Vector3 start = sub.position;
				// Each axis is set back to 0 so the next step starts with no input held.
				play.Do("axis Vertical 1", "wait 2", "axis Vertical 0");
				Assert.True(sub.position.z > start.z + 2f);
				play.Do("axis Horizontal 1", "wait 1", "axis Horizontal 0");
				Assert.InRange(sub.eulerAngles.y, 5f, 120f);
				play.Do("axis Dive -1", "wait 2", "axis Dive 0");
				Assert.True(sub.position.y < -1f);
				play.Do("key Space");
				// One Space press spends one of the 100 straight torpedoes.
				Assert.Equal(99, PlayerManager.instance.torpedo1);
				Assert.Equal("torpedo1", Assert.Single(Flying()).missileModel);
			}
		}

		[Fact]
		public void A_torpedo_entering_water_splashes_and_parks()
		{
			using (var play = new Play())
			{
				play.Solo();
				play.Do("tap hudbtnFireRight");
				NetworkMissile t1 = Assert.Single(Flying());
				// A trigger sphere tagged water, 20 units along the torpedo's heading, is what the
				// torpedo is expected to reach within the 3 s wait.
				GameObject water = new GameObject("water");   // a water volume on the torpedo's path
				water.tag = "water";
				water.transform.position = t1.transform.position + t1.transform.forward * 20f;
				water.AddComponent<SphereCollider>().isTrigger = true;
				play.Do("wait 3");
				// isActive false means the torpedo is parked, not destroyed, and so no longer
				// counted by Flying.
				Assert.False(t1.isActive);
				Assert.NotNull(Play.Find("torpedoXaboveWater(Clone)"));
			}
		}

		[Fact]
		public void Fire_buttons_launch_a_straight_and_a_homing_torpedo_and_save_the_counts()
		{
			using (var play = new Play())
			{
				play.Solo();
				PlayerManager pm = PlayerManager.instance;
				// Because the second tap falls inside the cool-down, Single can require exactly
				// one torpedo in flight.
				play.Do("tap hudbtnFireRight", "tap hudbtnFireRight");   // the second is inside the cool-down
				NetworkMissile t1 = Assert.Single(Flying());
				Assert.Equal("torpedo1", t1.missileModel);
				Assert.Equal("playerTorpedo", t1.missileType);
				Assert.Equal(99, pm.torpedo1);
				Assert.Equal("99", pm.hudguitextTorpedo1.text);
				// Counts are saved under sub1_ keys, so a fresh prefs file starts with sub 1
				// selected.
				Assert.Equal(99, EncryptedPlayerPrefs.GetInt("sub1_torp1", 0));
				play.Do("tap hudbtnFireLeft");   // its own tube: no cool-down
				NetworkMissile t2 = Flying().Single(m => m.missileModel == "torpedo2");
				Assert.Equal("destroyer3", t2.target.name);   // the nearest ship
				Assert.Equal(49, pm.torpedo2);
				Assert.Equal(49, EncryptedPlayerPrefs.GetInt("sub1_torp2", 0));
				float d = Vector3.Distance(t2.transform.position, t2.target.transform.position);
				play.Do("wait 3");
				// The homing torpedo must close more than 20 units on its target in 3 s.
				Assert.True(Vector3.Distance(t2.transform.position, t2.target.transform.position) < d - 20f);
			}
		}

		[Fact]
		public void Torpedo_cool_down_ends_and_empty_tubes_or_no_target_fire_nothing()
		{
			using (var play = new Play())
			{
				play.Solo();
				PlayerManager pm = PlayerManager.instance;
				// The 1 s wait covers the cool-down, so both taps launch: stock 100 to 98 and
				// missileCount 2.
				play.Do("tap hudbtnFireRight", "wait 1", "tap hudbtnFireRight");   // cool-down (1 s for sub 1) over
				Assert.Equal(98, pm.torpedo1);
				Assert.Equal(2, Launched());
				// Setting the counts directly changes neither the HUD nor the saved prefs.
				pm.torpedo1 = 0;
				pm.torpedo2 = 0;
				// The 2 s wait clears any cool-down, so only the empty stock can keep Launched at
				// 2.
				play.Do("wait 2", "tap hudbtnFireRight", "tap hudbtnFireLeft");
				Assert.Equal(2, Launched());
				Assert.Equal(0, pm.torpedo1);
				pm.torpedo2 = 5;
				// Far from every ship, the homing shot is refused: the stock stays 5 and the log
				// gives the reason.
				GameManager.instance.player.transform.position = new Vector3(2000f, 0f, 2000f);   // nothing within 300
				play.Do("tap hudbtnFireLeft");
				Assert.Equal(2, Launched());
				Assert.Equal(5, pm.torpedo2);
				Assert.Contains("no homing target", play.Log);
			}
		}

		[Fact]
		public void Torpedo_hits_burn_and_sink_a_ship_which_respawns_on_its_circle()
		{
			using (var play = new Play())
			{
				play.Solo();
				// Get throws a NullReferenceException when no object has that name, since Find
				// then returns null.
				networkShip ship = Play.Get<networkShip>("shipCruiser3");
				Face(ship.transform, 40f, 5f);   // deep, where a cruiser's guns can't reach
				play.Do("tap hudbtnFireRight", "wait 1");
				// One straight torpedo takes 200 of the ship's 1000 health, so this hit plus the
				// four in the loop bring it to 0.
				Assert.Equal(800, ship.health);
				Assert.True(ship.fire1.activeSelf);
				Assert.Contains("makeExplosion:torpedoXaboveWaterFire", play.Log);
				for (int i = 0; i < 4; i++)
				{
					Face(ship.transform, 40f, 5f);   // blasts knock the sub off aim
					play.Do("tap hudbtnFireRight", "wait 1");
				}
				Assert.Equal("dead", ship.state);
				Assert.True(ship.damagedModel.activeSelf && !ship.healthyModel.activeSelf);
				Assert.True(ship.GetComponent<salvage>().salvagable);
				// deadTime is split in halves so the sinking can be checked midway.
				play.Do(Wait(ship.deadTime / 2f));
				Assert.True(ship.transform.position.y < -1f);   // sinking
				play.Do(Wait(ship.deadTime / 2f));
				Assert.Equal("normal", ship.state);
				Assert.Equal(1000, ship.health);
				Assert.Equal(0f, ship.transform.position.y);
				// After respawn the ship sits on a circle around its center object, with radius
				// half that object's x scale, checked to 2 decimals.
				Assert.Equal(ship.center.localScale.x / 2f, Vector3.Distance(ship.transform.position, ship.center.position), 2);
				Assert.False(ship.GetComponent<salvage>().salvagable);
				// The salvage is rolled again on respawn, so its torpedo1 is only checked to lie
				// in a range.
				Assert.InRange((int)Field(ship.GetComponent<salvage>(), "torpedo1"), 5, 19);   // new cruiser salvage
			}
		}

		[Fact]
		public void Ship_fires_fill_three_slots_and_a_dead_ship_takes_no_hits_until_deadTime_ends()
		{
			using (var play = new Play())
			{
				play.Solo();
				networkShip ship = Play.Get<networkShip>("shipCruiser1");
				GameObject go = ship.gameObject;
				// Four 100-power hits at offsets x = 1 to 4 leave 1000 - 400 = 600 and fill all
				// three fire slots; the fourth finds no free slot.
				for (int i = 1; i <= 4; i++) Hit(go, 100, new Vector3(i, 0, 0));
				Assert.Equal(600, ship.health);
				Assert.True(ship.fire1.activeSelf && ship.fire2.activeSelf && ship.fire3.activeSelf);
				Assert.Equal(go.transform.position.x + 1f, ship.fire1.transform.position.x, 2);   // the first spot, the first slot
				// 600 more brings health to exactly 0.
				Hit(go, 600, Vector3.right);   // exactly 0: dead
				Assert.Equal("dead", ship.state);
				// Waits until 1 s before deadTime ends, so the hit that follows lands while the
				// ship is still dead.
				play.Do(Wait(ship.deadTime - 1f));
				Hit(go, 500, Vector3.right);
				Assert.Equal(0, ship.health);
				Assert.Equal("dead", ship.state);   // the hit neither hurt nor restarted the timer
				// 1.5 s more passes the end of deadTime, and the respawn puts out all three fires.
				play.Do("wait 1.5");
				Assert.Equal("normal", ship.state);
				Assert.False(ship.fire1.activeSelf || ship.fire2.activeSelf || ship.fire3.activeSelf);
			}
		}

		[Fact]
		public void A_destroyer_shells_a_sub_in_range_and_fog_shortens_the_range()
		{
			using (var play = new Play())
			{
				play.Solo();
				networkShip ship = Play.Get<networkShip>("destroyer3");
				// Fog cuts the fire ranges: destroyer 150 to 50, cruiser 200 to 80.
				ShipMan.instance.setVis("fog");
				Assert.Equal(50f, ship.maxFireDistance);
				Assert.Equal(80f, Play.Get<networkShip>("shipCruiser1").maxFireDistance);
				Transform sub = Face(ship.transform, 80f);   // 64 from the bow gun
				// Waiting a whole enemy check plus 2 s with the sub out of fog range must launch
				// nothing.
				play.Do(Wait(ship.checkEnemiesTime + 2f));
				Assert.Equal(0, Launched());
				ShipMan.instance.setVis("normal");
				Assert.Equal(150f, ship.maxFireDistance);
				Assert.Equal(200f, Play.Get<networkShip>("shipCruiser1").maxFireDistance);
				// Until polls every 0.1 s and returns once a shell is flying.
				Assert.True(Until(play, ship.checkEnemiesTime + 1f, () => Flying().Length > 0));
				NetworkMissile shell = Assert.Single(Flying());
				Assert.Equal("cannon", shell.missileModel);
				Assert.Equal("shipMissile", shell.missileType);
				float aim = Quaternion.LookRotation(sub.position - ship.gunBow.position).eulerAngles.y;
				// (a - b + 540) % 360 - 180 maps the angle gap into [-180, 180); for a gun at 350
				// and an aim of 5, (350 - 5 + 540) % 360 - 180 = -15.
				Assert.InRange((ship.gunBow.eulerAngles.y - aim + 540f) % 360f - 180f, -10f, 10f);
			}
		}

		[Fact]
		public void Ships_fire_a_fireball_from_a_cruiser_bow_and_a_homing_torpedo_at_a_deep_sub()
		{
			using (var play = new Play())
			{
				play.Solo();
				networkShip cruiser = Play.Get<networkShip>("shipCruiser3");
				Face(cruiser.transform, 60f);
				// The fireball is a particle pool, not a NetworkMissile, so it is looked for among
				// PSobjectpool objects.
				Assert.True(Until(play, 5f, () => Object.FindObjectsOfType<PSobjectpool>().Any(p => p.missileModel == "fireball")));
				Face(cruiser.transform, 60f, 6f);   // deep: the cruiser holds fire
				// Waiting a cool-down plus a check interval plus 1 s gives the cruiser time to
				// fire if it could.
				play.Do(Wait(cruiser.coolDownTime + cruiser.checkEnemiesTime + 1f));
				Assert.Empty(Flying());
				Assert.DoesNotContain(Object.FindObjectsOfType<PSobjectpool>(), p => p.missileModel == "fireball");
				networkShip destroyer = Play.Get<networkShip>("destroyer3");
				Face(destroyer.transform, 60f, 6f);   // the destroyer's stern launches homing torpedoes at any depth
				Assert.True(Until(play, 5f, () => Flying().Length > 0));
				NetworkMissile homing = Assert.Single(Flying());
				Assert.Equal("torpedo2", homing.missileModel);
				Assert.Equal("shipMissile", homing.missileType);
				// The ship's homing torpedo locks on the local sub.
				Assert.Equal("localPlayer", homing.target.name);
			}
		}

		[Fact]
		public void Destroyer_shells_sink_the_sub_to_the_dead_screen_and_a_salvageable_wreck()
		{
			using (var play = new Play())
			{
				play.Solo();
				PlayerManager pm = PlayerManager.instance;
				GameManager gm = GameManager.instance;
				// 60 units ahead at the surface is inside the destroyer's normal 150 range.
				Face(Play.Get<networkShip>("destroyer3").transform, 60f);
				Assert.True(Until(play, 10f, () => pm.health < 1000));
				// One shell takes 200 of the sub's 1000 health.
				Assert.Equal(800, pm.health);
				Assert.Contains(gm.player.GetComponentsInChildren<PSobjectpool>(), f => f.name == "shipFireMedium(Clone)");   // the hit sets the sub burning
				Assert.Equal(8.01f, pm.hudHealthBar.transform.localScale.x, 2);
				Assert.True(Until(play, 60f, () => pm.health == 0));
				// The 1.5 s lets the death switch to the dead screen before the state is read.
				play.Do("wait 1.5");
				Assert.Equal("dead", State());
				Assert.False(gm.player.activeSelf);
				Assert.True(gm.hudscreenDead.activeInHierarchy);
				Assert.Equal("Sunk by a Destroyer", pm.hudKilledByName.text);
				Assert.True(pm.hudKilledByAntiSub.activeSelf);
				// After death the main camera follows the wreck, which is how the test finds it.
				Transform wreck = Play.Get<SmoothFollowCS>("cameraMain").target;
				Assert.NotNull(wreck.GetComponent<networkDestroyed>());
				Assert.True(wreck.GetComponent<salvage>().salvagable);
				// The wreck sits exactly on the dead marker's position.
				Assert.Equal(pm.deadMarker.transform.position, wreck.position);
				play.Do("app focus", "app blur", "wait 0.5");                        // the phone blurs the app on the dead screen
				Assert.Equal("dead", State());
				Assert.True(gm.hudscreenDead.activeInHierarchy);
			}
		}

		[Fact]
		public void Killed_by_another_players_torpedo_names_him_credits_him_and_leaves_a_stocked_wreck()
		{
			using (var play = new Play())
			{
				// The multiplayer path: enable multiplayer, page forward twice and select.
				play.Do("wait 11", "tap hudbtnMultiEnabled", "wait 2", "tap hudbtnFwd", "wait 2", "tap hudbtnFwd", "wait 2", "tap hudbtnSelectSub", "wait 12");
				// remote join prints the id assigned to the simulated player.
				Assert.Equal("remote player id 2", play.Do("remote join Bob 2", "wait 1"));
				// A hit of power 1000 from remote player 2 takes all of the sub's 1000 health at
				// once.
				play.Do("remote rpc 2 1 rpc_takeHit \"playerTorpedo\" \"torpedo1\" 1000 2 \"player\" 1 \"player\"", "wait 2");
				// The kill credit goes to the other players, naming player 2.
				Assert.Contains("RPC rpc_allocateKills (view 1) to Others: 2", play.Log);
				Assert.Equal("dead", State());
				Assert.Equal("Sunk by Bob", PlayerManager.instance.hudKilledByName.text);
				Assert.True(PlayerManager.instance.hudKilledBySub.activeSelf);
				salvage wreck = Play.Get<SmoothFollowCS>("cameraMain").target.GetComponent<salvage>();
				Assert.InRange((int)Field(wreck, "torpedo1"), 4, 7);   // a Shang's share
				Assert.InRange((int)Field(wreck, "torpedo2"), 2, 5);
			}
		}

		[Fact]
		public void Staying_at_a_crate_hands_out_its_prize_and_leaving_hides_the_hud_and_saves()
		{
			using (var play = new Play())
			{
				play.Solo();
				PlayerManager pm = PlayerManager.instance;
				// Picks the first crate whose torpedo2 prize is above 0; First throws if there is
				// none.
				salvage crate = Object.FindObjectsOfType<salvage>().First(c => c.shipType == "crate" && (int)Field(c, "torpedo2") > 0);
				int prize = (int)Field(crate, "torpedo2");
				Transform sub = GameManager.instance.player.transform;
				sub.position = crate.transform.position;
				play.Do("wait 1");
				Assert.True(pm.hudSalvage.activeSelf);
				Assert.Equal(50, pm.torpedo2);
				play.Do("wait 6");   // 4 s to start, 2 s a slot; torpedo2 is the second slot
				// By now the sub has sat on the crate for 7 s, past the second slot at 6 s.
				Assert.Equal(50 + prize, pm.torpedo2);
				Assert.True(pm.hudSalvageTorpedo2.activeSelf);
				Assert.Equal(prize.ToString(), pm.hudSalvageQty.GetComponent<TextMesh>().text);
				Assert.Equal((50 + prize).ToString(), pm.hudguitextTorpedo2.text);
				// 12 s more lets the remaining slots pass before completion shows.
				play.Do("wait 12");   // the empty slots pass, then "complete"
				Assert.True(pm.hudSalvageComplete.activeSelf);
				// Moving 30 units off the crate ends the salvage.
				sub.position += new Vector3(0f, 0f, 30f);
				play.Do("wait 0.5");
				Assert.False(pm.hudSalvage.activeSelf);
				// Leaving the crate saves the new stock to prefs.
				Assert.Equal(50 + prize, EncryptedPlayerPrefs.GetInt("sub1_torp2", 0));
			}
		}

		[Fact]
		public void A_booby_trapped_gold_crate_blows_up_after_its_tick_and_costs_800_health()
		{
			using (var play = new Play())
			{
				play.Solo();
				// Ordering armed crates first picks one that is already armed when there is one.
				salvage crate = Object.FindObjectsOfType<salvage>().Where(c => c.shipType == "goldcrate").OrderByDescending(c => (bool)Field(c, "boobyTrap")).First();
				typeof(salvage).GetField("boobyTrap", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(crate, true);   // armed if the roll left all unarmed
				// boobyNumber is the tick it blows on; with 4 s to start and 2 s a tick, tick 3
				// falls at 4 + 2 * 2 = 8 s, so health is checked at 7.5 and again at 8.5.
				int ticks = (int)Field(crate, "boobyNumber");
				GameManager.instance.player.transform.position = crate.transform.position;
				play.Do(Wait(4f + 2f * (ticks - 1) - 0.5f));
				Assert.Equal(1000, PlayerManager.instance.health);
				play.Do("wait 1");
				Assert.Equal(200, PlayerManager.instance.health);
				// Unity's == reports a destroyed object as null.
				Assert.True(crate == null);
				Assert.Equal(5000, PlayerManager.instance.gold);   // it blew before the gold slot
				Assert.False(PlayerManager.instance.hudSalvage.activeSelf);
				Assert.Contains("DamageMan.boobytraphit", play.Log);
			}
		}

		[Fact]
		public void In_game_store_adds_torpedoes_only_when_paid()
		{
			using (var play = new Play())
			{
				play.Solo();
				PlayerManager pm = PlayerManager.instance;
				// Without a paid purchase the store plays the fail sound and the stock stays at
				// 100.
				play.Do("tap hudbtnOptions", "wait 0.5", "tap hudbtnPurchase2000");
				Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.clip != null && a.clip.name == "purchaseFail");
				Assert.Equal(100, pm.torpedo1);
				// testPaid is static, so the finally resets it even if the tap throws and later
				// tests never see a paid store.
				OpenIABManager.testPaid = true;
				try { play.Do("tap hudbtnPurchase2000"); }
				finally { OpenIABManager.testPaid = false; }
				// A paid pack adds 2000 to the 100 already held.
				Assert.Equal(2100, pm.torpedo1);
				Assert.Equal("2100", pm.hudguitextTorpedo1.text);
				Assert.Equal(2100, EncryptedPlayerPrefs.GetInt("sub1_torp1", 0));
			}
		}

		[Fact]
		public void Store_homing_and_special_packs_leave_everything_unpaid_and_stock_when_paid()
		{
			using (var play = new Play())
			{
				play.Solo();
				PlayerManager pm = PlayerManager.instance;
				play.Do("tap hudbtnOptions", "wait 0.5", "tap hudbtnPurchase1000", "tap hudbtnPurchaseSpecial");
				Assert.Equal(50, pm.torpedo2);
				// Before payment only subs 1 to 3 are unlocked.
				Assert.Equal("123", aa.instance.ppsubsUnlocked);
				Assert.Equal(1000, aa.instance.ppsub4_torp1);
				OpenIABManager.testPaid = true;
				try { play.Do("tap hudbtnPurchase1000", "tap hudbtnPurchaseSpecial"); }
				finally { OpenIABManager.testPaid = false; }
				Assert.Equal(1050, pm.torpedo2);
				// The homing pack leaves the straight torpedoes at 100.
				Assert.Equal(100, pm.torpedo1);
				Assert.Equal(1050, EncryptedPlayerPrefs.GetInt("sub1_torp2", 0));
				Assert.Equal("123456", EncryptedPlayerPrefs.GetString("subsUnlocked", ""));
				Assert.Equal(2000, EncryptedPlayerPrefs.GetInt("sub4_torp1", 0));
				Assert.Equal(2000, EncryptedPlayerPrefs.GetInt("sub6_torp2", 0));
			}
		}

		// ---- helpers
		static object Field(object o, string name)
		{
			// Looks in the object's runtime type for public or private instance fields; GetField
			// returns null for an unknown name, so GetValue then throws.
			return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
		}

		static string State() { return (string)Field(GameManager.instance, "gameState"); }

		/// <summary>
		/// missileCount counts every launch, parked ones included, unlike Flying.
		/// </summary>
		static int Launched() { return (int)Field(MissileMan.instance, "missileCount"); }

		/// <summary>
		/// Only active missiles count; parked ones are left out.
		/// </summary>
		static NetworkMissile[] Flying() { return Object.FindObjectsOfType<NetworkMissile>().Where(m => m.isActive).ToArray(); }

		static AudioSource Sound(string clip)
		{
			// First throws when no source has the clip.
			return Play.Find("SoundManager").GetComponents<AudioSource>().First(s => s.clip.name == clip);
		}

		// lets the game run until the condition holds (at most the given seconds)
		static bool Until(Play play, float seconds, System.Func<bool> done)
		{
			// The condition is checked before each 0.1 s step, and the final call returns true if
			// it became true on the last step.
			for (float t = 0f; t < seconds && !done(); t += 0.1f) play.Do("wait 0.1");
			return done();
		}

		/// <summary>
		/// InvariantCulture keeps a dot as the decimal sign, so 2.5 becomes "wait 2.5" under any
		/// locale.
		/// </summary>
		static string Wait(float seconds) { return "wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture); }

		static void Hit(GameObject ship, int power, Vector3 offset)
		{
			// Registers a straight-torpedo hit of the given power at the ship's position plus the
			// offset, with no missile launched.
			ShipMan.instance.registerHit("playerTorpedo", "torpedo1", power, 1, "player", ship, ship.transform.position + offset);
		}

		// puts the local sub dist ahead of the ship (astern when negative), depth under the surface, facing the ship
		static Transform Face(Transform ship, float dist, float depth = 0f)
		{
			Transform sub = GameManager.instance.player.transform;
			sub.position = ship.position + ship.forward * dist + Vector3.down * depth;
			// Turns the sub toward the ship's position.
			sub.rotation = Quaternion.LookRotation(ship.position - sub.position);
			// Clearing both velocities stops earlier motion from carrying the sub off the placed
			// spot.
			sub.GetComponent<Rigidbody>().velocity = Vector3.zero;
			sub.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			return sub;
		}
	}
}
