/*
 * Plays whole in-game sessions through the Play harness, using its remote commands to act as the
 * Photon server and other players. remote room seeds a room; remote join, leave, master, drop and
 * refuse change the session; remote rpc takes a sender player id, a view id, a method name and its
 * arguments. Multi drives the menu into terrain2, either hosting a room or joining a random one,
 * and play.Solo starts a solo game. Later steps tap HUD buttons, press keys or send app focus and
 * pause events. Heard finds one-shot sounds by their TempAudio objects, On checks visibility and
 * Text reads a TextMesh.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MultiplayerTests
	{
		// From the menu into terrain2 as player Nemo: `room` "Reef" makes a new game (master client); null joins a random room.
		static void Multi(Play play, string room = "Reef")
		{
			// Hosting types the room name over the suggested one and confirms it. Joining only
			// taps random join and skips the room step.
			var menu = room != null ? new[] { "type " + room, "wait 0.5", "tap hudbtnFwd" } : new[] { "tap hudbtnJoinGame" };
			// The 11 s wait lets the intro reach the start menu, and the final 10 s covers loading
			// terrain2 after the sub is picked.
			play.Do(new[] { "wait 11", "tap hudbtnMultiEnabled", "wait 1" }.Concat(menu)
				.Concat(new[] { "wait 0.5", "type Nemo", "wait 0.5", "tap hudbtnFwd", "wait 1", "tap hudbtnSelectSub", "wait 10" }).ToArray());
		}

		static bool Heard(string clip)
		{
			// Each step is null-checked because Unity reports destroyed objects as null. A clip
			// counts as heard only while its TempAudio object is still in the scene.
			return EngineHost.SceneObjects().Any(g => g != null && g.name == "TempAudio" && g.GetComponent<AudioSource>() != null
				&& g.GetComponent<AudioSource>().clip != null && g.GetComponent<AudioSource>().clip.name == clip);
		}

		static bool On(string name) { return Play.Find(name).activeInHierarchy; }

		static string Text(string name) { return Play.Get<TextMesh>(name).text; }

		[Fact]
		public void Replay_in_multiplayer_rejoins_the_room_then_main_menu_loads_menu2()
		{
			using (var play = new Play())
			{
				Multi(play);
				GameObject first = Play.Find("localPlayer");
				// Escape opens the pause screen, where restart is tapped.
				play.Do("key Escape", "tap hudbtnRestartMission", "wait 3");
				// Unity's overloaded == makes a destroyed GameObject equal null, which Assert.Null
				// would not detect. This proves the old sub was destroyed and a new one was
				// spawned in the same room.
				Assert.True(first == null);
				Assert.NotNull(Play.Find("localPlayer"));
				Assert.Equal("Reef", PhotonNetwork.room.name);
				Assert.True(PhotonNetwork.isMasterClient);
				// One play for the first game and one for the replay.
				Assert.Equal(2, GameManager.instance.timesPlayed);
				Assert.True(On("hudControls"));
				Assert.False(On("hudscreenPause"));

				play.Do("key Escape", "tap hudbtnMainMenu", "wait 1");
				Assert.Equal("menu2", Application.loadedLevelName);
				// Going to the main menu disconnects. The later solo game then runs in offline
				// mode.
				Assert.False(PhotonNetwork.connected);
				// The menu plays its 11 s intro again before Solo shows.
				Assert.Contains("hud hudbtnSolo", play.Do("wait 11", "screen"));
				play.Do("tap hudbtnSolo", "wait 2", "tap hudbtnSelectSub", "wait 10");
				Assert.True(PhotonNetwork.offlineMode);
				Assert.Equal("Solo Explore", Text("hudguitextRoom"));
			}
		}

		// Solo replay leaves the offline room and makes a new one; exit adds the time played to the saved prefs and quits.
		[Fact]
		public void Solo_replay_reenters_offline_mode_and_exit_saves_time_played()
		{
			string prefs = Path.Combine(Path.GetTempPath(), "multiplayer-tests-" + System.Guid.NewGuid().ToString("N") + ".prefs");
			try
			{
				using (var play = new Play(prefs: prefs))
				{
					play.Solo();
					// Restarts while the periscope is raised.
					play.Do("tap hudbtnPeriscope", "key Escape", "tap hudbtnRestartMission", "wait 2");
					Assert.True(GameManager.instance.cameraMain != null);              // the periscope was up: the camera left the old sub
					Assert.True(PhotonNetwork.offlineMode);
					// The replay makes a new offline room named solo.
					Assert.Equal("solo", PhotonNetwork.room.name);
					Assert.Equal(2, GameManager.instance.timesPlayed);
					Assert.True(On("hudControls"));
					play.Do("wait 10", "key Escape", "tap hudbtnExitGame");
					Assert.True(EngineHost.quit);
					// The range allows for setup time before the 10 s of play that the exit adds
					// to the total.
					Assert.InRange(aa.instance.pptottimeplayed, 12f, 25f);
				}
				// A second run on the same prefs file proves that the total was saved at exit.
				using (var again = new Play(prefs: prefs))
				{
					again.Do("wait 1");
					Assert.InRange(aa.instance.pptottimeplayed, 12f, 25f);
				}
			}
			finally { File.Delete(prefs); }
		}

		[Fact]
		public void Master_switches_day_and_night_with_the_bell_and_changes_fog_only_by_day()
		{
			using (var play = new Play())
			{
				play.Solo();
				WeatherManager wm = WeatherManager.instance;
				networkShip destroyer = Play.Get<networkShip>("destroyer1"), cruiser = Play.Get<networkShip>("shipCruiser1");
				Assert.True(wm.dayTime);
				Assert.Equal("mediumMist", wm.fogStyle);
				// Each marker stays -1 until its event is seen: the bell before night, the start
				// of night, the bell before day and the start of day. The loop ends once day
				// returns, or after 340 s.
				float t0 = Time.time, bell = -1, night = -1, bell2 = -1, day = -1;
				string style = wm.fogStyle;
				while (day < 0 && Time.time < t0 + 340)
				{
					play.Do("wait 0.05");
					// Sampling every 0.05 s, this records the first bellboy sound before night and
					// the first one after it.
					if (Heard("bellboy")) { if (night < 0 && bell < 0) bell = Time.time; if (night > 0 && bell2 < 0) bell2 = Time.time; }
					if (night < 0 && !wm.dayTime) night = Time.time;
					if (night > 0 && day < 0 && wm.dayTime) day = Time.time;
					// Any fog change must happen by day and be sent as an RPC; the new style then
					// becomes the one to compare against.
					if (wm.fogStyle != style) { Assert.True(wm.dayTime); Assert.Contains("RPC change fog to style=" + wm.fogStyle, play.Log); style = wm.fogStyle; }
					// Throughout the night the lighthouse is lit, and the fire ranges are 80 for
					// the destroyer and 120 for the cruiser.
					if (night > 0 && day < 0) { Assert.True(On("lightHouse1")); Assert.Equal(80, destroyer.maxFireDistance); Assert.Equal(120, cruiser.maxFireDistance); }
				}
				// Night comes 140 to 150 s in, with the bell up to 6 s before it. Day follows 130
				// to 170 s later, again after a bell; e.g. night at 145 s allows day from 275 to
				// 315 s, inside the 340 s limit.
				Assert.InRange(night - t0, 140f, 150f);
				Assert.InRange(night - bell, 0.01f, 6.05f);
				Assert.InRange(day - night, 130f, 170.05f);
				Assert.InRange(day - bell2, 0.01f, 6.05f);
				Assert.False(On("lightHouse1"));
				// By day the destroyer's range depends on the fog: 50 in heavy fog, otherwise 150.
				Assert.Equal(wm.fogStyle == "heavyFog" ? 50 : 150, destroyer.maxFireDistance);
				// At least one fog change happened during the loop.
				Assert.NotEqual("mediumMist", style);
			}
		}

		[Fact]
		public void Hud_buttons_switch_day_night_and_fog_at_once()
		{
			using (var play = new Play())
			{
				play.Solo();
				GameManager gm = GameManager.instance;
				// The buttons act at once, with no wait between tap and check.
				play.Do("tap hudbtnNighttime");
				Assert.False(WeatherManager.instance.dayTime);
				Assert.True(On("waterLQnight") && !On("waterLQday"));
				Assert.Equal(gm.nightSkycolor, RenderSettings.fogColor);
				// Night fades the far mist to alpha 0.2, compared to 3 decimal places.
				Assert.Equal(0.2f, gm.mistFar.GetComponent<Renderer>().material.color.a, 3);
				play.Do("tap hudbtnDaytime");
				Assert.True(WeatherManager.instance.dayTime);
				Assert.True(On("waterLQday") && !On("waterLQnight"));
				Assert.Equal(gm.skycolor, RenderSettings.fogColor);
				// The toggle flips whichever state is current.
				play.Do("tap hudbtnDayNight");
				Assert.False(WeatherManager.instance.dayTime);
				play.Do("tap hudbtnDayNight");
				Assert.True(WeatherManager.instance.dayTime);

				// From the starting mediumMist, one tap gives heavyFog with camera fog, near mist
				// and the foghorn. The next tap gives noMistNoFog with both fog objects off.
				play.Do("tap hudbtnFog");
				Assert.Equal("heavyFog", WeatherManager.instance.fogStyle);
				Assert.True(On("camFog") && On("mistNear"));
				Assert.True(Heard("foghorn"));
				play.Do("tap hudbtnFog");
				Assert.Equal("noMistNoFog", WeatherManager.instance.fogStyle);
				Assert.False(On("camFog") || On("mistNear"));
			}
		}

		// A non-master client runs no weather timers but applies the master's RPCs (ranges, lighthouses, bell);
		// when the master leaves it takes the timers over; a sunk player ignores the weather.
		[Fact]
		public void Non_master_follows_weather_rpcs_and_takes_over_as_master()
		{
			using (var play = new Play())
			{
				// Seeds Bob's room Cove, so the random join in Multi makes us a non-master client.
				play.Do("remote room Cove Bob 2");
				Multi(play, null);
				WeatherManager wm = WeatherManager.instance;
				networkShip destroyer = Play.Get<networkShip>("destroyer2"), cruiser = Play.Get<networkShip>("shipCruiser2");
				// 160 s is past the 140 to 150 s the master waits before night. Still being day
				// shows that this client runs no weather timer.
				play.Do("wait 160");
				Assert.True(wm.dayTime);
				// Player 1 is the master here; view 2 receives the weather RPCs.
				play.Do("remote rpc 1 2 rpc_changeFog \"heavyFog\"");
				Assert.True(On("camFog") && On("mistNear") && Heard("foghorn"));
				play.Do("remote rpc 1 2 rpc_aboutToChange 0");
				Assert.True(Heard("bellboy"));
				play.Do("remote rpc 1 2 rpc_changeDayNight 0");
				Assert.False(wm.dayTime);
				// Night replaces the day fog with night mist, lights the lighthouse and sets the
				// ranges to 80 and 120.
				Assert.True(On("mistNearNight") && On("lightHouse1") && On("waterLQnight"));
				Assert.False(On("camFog") || On("mistNear"));
				Assert.Equal(new[] { 80f, 120f }, new[] { destroyer.maxFireDistance, cruiser.maxFireDistance });
				play.Do("remote rpc 1 2 rpc_changeDayNight 1");
				Assert.True(wm.dayTime && On("camFog") && !On("lightHouse1"));
				// Day in heavy fog brings camFog back and sets the ranges to 50 and 80.
				Assert.Equal(new[] { 50f, 80f }, new[] { destroyer.maxFireDistance, cruiser.maxFireDistance });
				string view = " " + destroyer.photonView.viewID + " ";
				// Kills and respawns the destroyer through its own view, as the master would.
				play.Do("remote rpc 1" + view + "rpc_setState \"dead\"", "remote rpc 1" + view + "rpc_setState \"normal\"");
				Assert.False(destroyer.GetComponent<salvage>().salvagable);            // the master's respawn resets the salvage here too

				// When the master leaves we become master, and the night set by the last RPC is
				// kept.
				play.Do("remote leave 1", "wait 0.1");
				Assert.True(PhotonNetwork.isMasterClient);
				Assert.False(wm.dayTime);

				// Cy joins as player 3 and hits us for 1000, bringing health to 0. After that,
				// weather RPCs neither bring day back nor ring the bell.
				play.Do("remote join Cy 3", "remote rpc 3 1 rpc_takeHit \"torpedo\" \"torpedo1\" 1000 3 \"player\" 2 \"player\"");
				Assert.Equal(0, PlayerManager.instance.health);
				play.Do("remote rpc 3 2 rpc_aboutToChange 0", "remote rpc 3 2 rpc_changeDayNight 1");
				Assert.False(wm.dayTime || Heard("bellboy"));
			}
		}

		[Fact]
		public void Pause_options_settings_and_inventory_screens()
		{
			using (var play = new Play())
			{
				play.Solo();
				play.Do("key Escape");
				Assert.True(On("hudscreenPause"));
				Assert.False(On("hudControls"));
				play.Do("key Escape");
				Assert.False(On("hudscreenPause"));
				Assert.True(On("hudControls"));

				play.Do("tap hudbtnOptions", "tap hudbtnChangeSettings");
				Assert.True(On("hudscreenSettings"));
				Assert.False(On("hudscreenOptions"));
				play.Do("tap cbGraphicsQuality", "tap cbGuagesOn", "tap cbWeaponsOn", "tap cbSoundOn", "tap hudbtnCloseScreenSettings");
				Assert.False(On("hudscreenSettings"));
				aa a = aa.instance;
				// The order is graphics, gauges, HUD, weapons, sound. The four tapped boxes are
				// now 0, while the untapped HUD setting stays 1.
				Assert.Equal(new[] { 0, 0, 1, 0, 0 }, new[] { a.ppgraphicsQuality, a.ppguagesOn, a.pphudOn, a.ppweaponsOn, a.ppsoundOn });
				// A default of 1 makes a missing key fail the check.
				Assert.Equal(0, EncryptedPlayerPrefs.GetInt("graphicsQuality", 1));
				Assert.Equal(0, EncryptedPlayerPrefs.GetInt("soundOn", 1));
				// Low graphics quality switches to the low-quality water.
				Assert.True(On("waterLQ") && !On("waterHQ"));
				Assert.True(On("hudControls"));
				// With gauges and weapons off, hudGui and both fire buttons are hidden while the
				// controls stay visible.
				Assert.False(On("hudGui") || On("hudFireLeft") || On("hudFireRight"));
				play.Do("tap hudbtnInventory");
				Assert.True(On("hudscreenInventory"));
				play.Do("tap hudbtnCloseScreenInventory");
				Assert.False(On("hudscreenInventory"));
				Assert.True(On("hudControls"));
				play.Do("tap hudbtnPlayers");                                         // the solo player list: our name and sub
				// The empty third name shows that only one player is listed.
				Assert.Equal(new[] { a.ppplayerName, "Shang", "" }, new[] { "playerName1", "playerSub1", "playerName2" }.Select(Text));
				play.Do("tap hudbtnCloseScreenPlayers");
				Assert.False(On("hudscreenPlayers"));
				Assert.True(On("hudControls"));
				// Escape leaves settings without the close button. Reopening them shows the
				// graphics box as it was saved.
				play.Do("tap hudbtnOptions", "tap hudbtnChangeSettings", "tap cbGraphicsQuality", "key Escape", "tap hudbtnOptions", "tap hudbtnChangeSettings");
				Assert.False(Play.Get<hudCheckbox>("cbGraphicsQuality").isChecked);   // unsaved change dropped
				play.Do("tap cbGuagesOn", "tap cbHudOn", "tap hudbtnCloseScreenSettings");   // gauges back on, the HUD off
				Assert.Equal(new[] { 0, 0, 0 }, new[] { a.pphudOn, a.ppguagesOn, a.ppweaponsOn });
				Assert.False(On("hudControls"));
				Assert.False(On("hudGui"));                                            // the HUD-off branch runs before the gauges are shown
			}
		}

		[Fact]
		public void Radar_and_periscope_zoom_and_target()
		{
			using (var play = new Play())
			{
				play.Solo();
				GameObject radar = GameManager.instance.cameraRadar;
				// The 0.1 s wait lets the toggle take effect. activeSelf checks the radar camera
				// object itself.
				play.Do("tap hudbtnRadar", "wait 0.1");
				Assert.True(radar.activeSelf);
				play.Do("tap hudbtnRadar", "wait 0.1");
				Assert.False(radar.activeSelf);

				Camera cam = GameManager.instance.cameraMain;
				play.Do("tap hudbtnPeriscope");
				Assert.Equal("periscope", GameManager.instance.subMode);
				Assert.True(On("hudPeriscope"));
				Assert.False(On("hudNonPeriscopeButtons"));
				// Periscope mode narrows the view to 50, from the normal 60 restored below.
				Assert.Equal(50f, cam.fieldOfView);
				// Five zoom taps step from 50 to 34, then down by 8 to 10, and the fifth tap wraps
				// back to 50.
				float[] fov = Enumerable.Range(0, 5).Select(i => { play.Do("tap hudbtnZoomPeriscope"); return cam.fieldOfView; }).ToArray();
				Assert.Equal(new[] { 34f, 26f, 18f, 10f, 50f }, fov);
				// Polls once a second, for up to 60 s, until a destroyer comes into the periscope
				// sight.
				for (int i = 0; i < 60 && Text("periscopeText") != "Destroyer"; i++) play.Do("wait 1");
				Assert.Equal("Destroyer", Text("periscopeText"));
				play.Do("tap hudbtnPeriscope");
				Assert.Equal("normal", GameManager.instance.subMode);
				Assert.Equal(60f, cam.fieldOfView);
				Assert.Equal("", Text("periscopeText"));
			}
		}

		// Bob (player 2) joins our room, is announced, listed, hits us, credits our kill, takes and gives back the master role.
		[Fact]
		public void Other_players_arrive_hit_credit_switch_master_and_leave()
		{
			using (var play = new Play())
			{
				Multi(play);
				PlayerManager pm = PlayerManager.instance;
				// The join command answers with Bob's player id. As master we then send the
				// current day/night and fog to the others.
				Assert.Equal("remote player id 2", play.Do("remote join Bob 2"));
				Assert.Contains("RPC rpc_changeDayNight (view 2) to Others: 1", play.Log);
				Assert.Contains("RPC rpc_changeFog (view 2) to Others: mediumMist", play.Log);
				play.Do("remote rpc 2 1 rpc_newPlayer 2");
				Assert.Equal("Bob", Text("hudguitextNewPlayerName"));
				Assert.True(Heard("playerArrive"));

				play.Do("wait 1", "tap hudbtnPlayers");
				Assert.True(On("hudscreenPlayers"));
				Assert.Equal(new[] { "Nemo", "Shang", "Bob", "Astute", "" }, new[] { "playerName1", "playerSub1", "playerName2", "playerSub2", "playerName3" }.Select(Text));
				play.Do("tap hudbtnCloseScreenPlayers");

				// Only the hit whose target argument is 1, our id, counts: 1000 drops by 300 to
				// 700, and the health bar scale follows.
				play.Do("remote rpc 2 1 rpc_takeHit \"torpedo\" \"torpedo1\" 300 2 \"player\" 2 \"player\"");
				Assert.Equal(1000, pm.health);
				play.Do("remote rpc 2 1 rpc_takeHit \"torpedo\" \"torpedo1\" 300 2 \"player\" 1 \"player\"");
				Assert.Equal(700, pm.health);
				Assert.Equal(7.01f, pm.hudHealthBar.transform.localScale.x, 3);
				// Of the two kill credits, only the one naming player 1 adds to our sunk total.
				play.Do("remote rpc 2 1 rpc_allocateKills 2", "remote rpc 2 1 rpc_allocateKills 1");
				Assert.Equal(1, aa.instance.pptotsubssunk);
				Assert.Equal("1", Text("hudguitextKills"));

				// Bob's sub is "player2" here: a torpedo aimed at it travels under that name; his aimed at "player1" homes on localPlayer here
				GameObject me = Play.Find("localPlayer");
				// Bob's sub is spawned 20 units ahead of ours, so the left fire button has a
				// target.
				GameObject bobSub = PhotonServer.RemoteInstantiate(2, "sub2_Astute", me.transform.position + me.transform.forward * 20f, me.transform.rotation);
				Assert.Equal("player2", bobSub.name);
				play.Do("tap hudbtnFireLeft");
				// The fired missile is announced to the others with player2 as its target name.
				Assert.Matches(@"RPC rpc_fireMissile \(view \d+\) to Others: missile1_1, torpedo2, .*, player2\n", play.Log);
				Assert.Same(bobSub, Play.Get<NetworkMissile>("missile1_1").target);
				// Bob's missile arrives through the MissileMan view, aimed at player1.
				play.Do("remote rpc 2 " + MissileMan.instance.photonView.viewID + " rpc_fireMissile \"missile2_1\" \"torpedo2\" 2 \"player\" 900,-20,0 0,0,0,1 0 0,0,0 \"player1\"");
				Assert.Same(me, Play.Get<NetworkMissile>("missile2_1").target);

				// Bob takes the master role. His leaving hands it back, with myID 1.
				play.Do("remote master 2");
				Assert.False(PhotonNetwork.isMasterClient);
				Assert.Contains("GameManager.OnMasterClientSwitched", play.Log);
				play.Do("remote leave 2");
				Assert.Equal("Bob", Text("hudguitextOldPlayerName"));
				Assert.True(Heard("playerLeave"));
				Assert.True(PhotonNetwork.isMasterClient);
				Assert.Equal(1, MasterManager.instance.myID);
			}
		}

		// The master client on Android loses focus: the role goes to the other player, then it leaves for the menu.
		[Fact]
		public void Master_client_blurred_hands_on_the_master_role_and_loads_the_menu()
		{
			using (var play = new Play())
			{
				Multi(play);
				// Focus then blur, with Bob present, hands the master role to player 2 before we
				// leave for the menu.
				play.Do("remote join Bob 2", "wait 1", "app focus", "app blur");
				Assert.Contains("master client set to player 2", play.Log);
				play.Do("wait 1");
				Assert.Equal("menu2", Application.loadedLevelName);
				Assert.False(PhotonNetwork.connected);
			}
		}

		// Pausing shows the pause screen in solo and for a non-master client (who stays in the room); off Android it is ignored.
		[Fact]
		public void Pause_branches_solo_non_master_and_not_android()
		{
			using (var play = new Play())
			{
				play.Solo();
				// On the default platform, pause then resume shows the pause screen in solo.
				play.Do("app pause", "wait 1", "app resume", "wait 1");
				Assert.True(On("hudscreenPause"));
				play.Do("tap hudbtnContinueGame");
				Assert.False(On("hudscreenPause"));
				Assert.True(On("hudControls"));
			}
			using (var play = new Play())
			{
				play.Do("remote room Cove Bob 2");
				Multi(play, null);
				Assert.Equal("Cove", PhotonNetwork.room.name);
				Assert.False(PhotonNetwork.isMasterClient);
				// A non-master client sees the pause screen and stays in the room.
				play.Do("app pause", "wait 1");
				Assert.True(On("hudscreenPause"));
				Assert.True(PhotonNetwork.inRoom);
			}
			// On the OSX editor the pause event changes nothing.
			using (var play = new Play(RuntimePlatform.OSXEditor))
			{
				play.Solo();
				play.Do("app pause", "wait 1");
				Assert.False(On("hudscreenPause"));
				Assert.True(On("hudControls"));
			}
		}

		[Fact]
		public void Dropped_client_shows_reconnecting_and_rejoins()
		{
			using (var play = new Play())
			{
				Multi(play);
				GameObject first = Play.Find("localPlayer");
				play.Do("tap hudbtnPeriscope", "remote drop");                       // dropped with the periscope up
				Assert.True(On("hudscreenDisconnected"));
				Assert.Equal("Connection lost, reconnecting...", Text("hudtextReconnecting"));
				Assert.False(On("hudControls"));
				// Within 3 s the client rejoins Reef, with a new sub and a main camera.
				play.Do("wait 3");
				Assert.False(On("hudscreenDisconnected"));
				Assert.True(On("hudControls"));
				Assert.Equal("Reef", PhotonNetwork.room.name);
				Assert.True(first == null && Play.Find("localPlayer") != null);
				Assert.True(GameManager.instance.cameraMain != null);
			}
		}

		// More than 5 refused connections at the start of a multiplayer game: a solo game, on Android and in the editor.
		[Fact]
		public void Refused_connections_at_start_fall_back_to_single_player()
		{
			// Each platform runs the same steps in its own session.
			foreach (RuntimePlatform platform in new[] { RuntimePlatform.Android, RuntimePlatform.OSXEditor })
				using (var play = new Play(platform))
				{
					// Refusals start right after the sub is picked. The 20 s wait leaves time for
					// the refused attempts and the fall back to a solo game.
					play.Do("wait 11", "tap hudbtnMultiEnabled", "wait 1", "tap hudbtnFwd", "wait 0.5", "tap hudbtnFwd", "wait 1", "tap hudbtnSelectSub", "remote refuse on", "wait 20");
					Assert.Equal("SinglePlayer", aa.instance.gameMode);
					Assert.True(PhotonNetwork.offlineMode);
					Assert.Equal("solo", PhotonNetwork.room.name);
					Assert.Equal("Solo Explore", Text("hudguitextRoom"));
					Assert.True(On("hudControls"));
					Assert.NotNull(Play.Find("localPlayer"));
				}
		}

		// In the editor a drop while playing reconnects too, but a drop after the focus was lost ends the game.
		[Fact]
		public void Editor_drop_reconnects_but_quits_after_focus_was_lost()
		{
			using (var play = new Play(RuntimePlatform.OSXEditor))
			{
				Multi(play);
				// In the editor, a drop while focused shows the reconnect screen and rejoins
				// within 3 s.
				play.Do("remote drop");
				Assert.True(On("hudscreenDisconnected"));
				play.Do("wait 3");
				Assert.True(On("hudControls") && PhotonNetwork.inRoom);
				// After focus is lost the controls stay up, but the next drop quits the program.
				play.Do("app focus", "app blur", "wait 1");
				Assert.True(On("hudControls"));
				play.Do("remote drop");
				Assert.True(EngineHost.quit);
			}
		}
	}
}
