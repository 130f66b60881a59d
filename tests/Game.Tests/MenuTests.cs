/*
 * Drives the main menu end to end through the Play harness, which runs the game for scripted steps
 * such as waits, taps, typing and screen dumps, then checks menu state, visible HUD objects, saved
 * prefs, the Photon connection and the log. State reads a field of the mainMenu component by
 * reflection and returns it as text, and Shown tests whether a named object is active in the
 * hierarchy. Each test opens its own Play in a using block so the session is torn down. Tests that
 * change process-wide state (an environment variable, a static purchase flag, a prefs file)
 * restore or delete it in finally, even when an assertion fails.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Searches public and non-public instance fields, so private menu state can be asserted. A
		/// wrong name gives a null FieldInfo, and the GetValue call on it throws. Convert.ToString
		/// turns any field value into text, which is why the tests compare against strings.
		/// </summary>
		static string State(string field)
		{
			FieldInfo f = typeof(mainMenu).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			return Convert.ToString(f.GetValue(Play.Get<mainMenu>("mainMenu")));
		}

		/// <summary>
		/// activeInHierarchy is false when the object or any of its parents is inactive.
		/// </summary>
		static bool Shown(string name) { return Play.Find(name).activeInHierarchy; }

		/// <summary>
		/// A fresh GUID on each call gives each test its own prefs file, so no run sees another
		/// test's saved values.
		/// </summary>
		static string Temp() { return Path.Combine(Path.GetTempPath(), "menu-tests-" + Guid.NewGuid().ToString("N") + ".prefs"); }

		[Fact]
		public void New_player_is_seeded_and_named_and_the_saved_profile_loads_next_run()
		{
			// All three runs below use this one file, so what one run saves is what the next run
			// loads.
			string path = Temp();
			try
			{
				using (var play = new Play(prefs: path))
				{
					play.Do("wait 1");
					aa a = aa.instance;
					Assert.Equal(1, a.bootsequence);
					// A new profile gets a generated name: Commander- followed by two capitals and
					// two digits, e.g. Commander-QX07.
					Assert.Matches("^Commander-[A-Z]{2}[0-9]{2}$", a.ppplayerName);
					Assert.Equal("phone", a.deviceType);
					Assert.Equal(5000, a.ppgold);
					Assert.Equal("scaleUp", EncryptedPlayerPrefs.GetString("HudAnimationStyle", "none"));
					a.ppgold = 1234; a.ppsub2_torp1 = 77;   // what this player earned
					// After the intro this opens multiplayer, confirms the room step, types Nemo
					// as the name, confirms and exits. The next run expects Nemo together with the
					// gold and torpedo values set above.
					play.Do("wait 10", "tap hudbtnMultiEnabled", "wait 0.5", "tap hudbtnFwd", "wait 0.5", "type Nemo", "tap hudbtnFwd", "wait 1", "tap hudBtnExit");
				}
				// Same prefs with a 2560x1600 screen at 240 dpi: the profile loads and the device
				// is now classed as a tablet instead of a phone.
				using (var play = new Play(prefs: path, width: 2560, height: 1600, dpi: 240))
				{
					play.Do("wait 1");
					aa a = aa.instance;
					Assert.Equal(("Nemo", 1234, 77, "tablet"), (a.ppplayerName, a.ppgold, a.ppsub2_torp1, a.deviceType));
				}
				using (var play = new Play(RuntimePlatform.WindowsPlayer, path))   // no Android bridge: no display metrics, the profile still loads
				{
					play.Do("wait 1");
					aa a = aa.instance;
					Assert.Equal((1, "Nemo", 1234, "unknown"), (a.bootsequence, a.ppplayerName, a.ppgold, a.deviceType));
				}
			}
			finally { File.Delete(path); }
		}

		[Fact]
		public void Intro_ends_at_start_with_Solo_and_the_joined_lobby_enables_Multi()
		{
			using (var play = new Play())
			{
				// At 9 s the intro is still playing and Solo is hidden. By 11 s the menu has
				// reached start, which is why the other tests begin with wait 11.
				play.Do("wait 9");
				Assert.Equal("intro", State("menustate"));
				Assert.False(Shown("hudbtnSolo"));
				play.Do("wait 2");
				Assert.Equal(("start", "connected"), (State("menustate"), State("networkstate")));
				Assert.True(Shown("hudbtnSolo") && Shown("hudbtnMultiEnabled"));
				// Once the lobby is joined, neither the disabled Multi button nor the network
				// spinner may show.
				Assert.False(Shown("hudbtnMultiDisabled") || Shown("hudnetworkspinner"));
			}
		}

		[Fact]
		public void Unreachable_server_shows_the_error_retries_every_3s_and_recovers()
		{
			// The variable is process-wide, so its old value is kept and put back in finally.
			// Setting it back to null removes the variable.
			string old = Environment.GetEnvironmentVariable("PHOTON_SERVER");
			// A host under the reserved .invalid domain cannot resolve, which forces the
			// connection error.
			Environment.SetEnvironmentVariable("PHOTON_SERVER", "photon.example.invalid");
			try
			{
				using (var play = new Play())
				{
					play.Do("wait 11");
					Assert.Equal("could not connect to photon server", State("connectionError"));
					Assert.Equal(("start", "network connection error"), (State("menustate"), State("networkstate")));
					Assert.True(Shown("hudbtnMultiDisabled") && Shown("hudnetworkspinner") && Shown("hudbtnSolo"));
					// Tapping the disabled Multi button must leave the menu at start.
					play.Do("tap hudbtnMultiDisabled");
					Assert.Equal("start", State("menustate"));
					// Counts the attempts logged so far. Nine more seconds at one try every 3 s
					// must add exactly 3, e.g. 4 becomes 7.
					int tries = Regex.Matches(play.Log, "trying to connect to photon").Count;
					play.Do("wait 9");
					Assert.Equal(tries + 3, Regex.Matches(play.Log, "trying to connect to photon").Count);
					// Restored inside the test so that the next retry, due within 3 s, reaches the
					// server and connects.
					Environment.SetEnvironmentVariable("PHOTON_SERVER", old);
					play.Do("wait 3");
					Assert.Equal("connected", State("networkstate"));
					Assert.True(Shown("hudbtnMultiEnabled"));
				}
			}
			finally { Environment.SetEnvironmentVariable("PHOTON_SERVER", old); }
		}

		[Fact]
		public void New_multiplayer_game_saves_the_name_and_hosts_the_named_room()
		{
			using (var play = new Play())
			{
				play.Do("wait 11", "tap hudbtnMultiEnabled", "wait 0.5");
				Assert.Equal("create new room", State("menustate"));
				// The suggested room name is two capitalised words with an optional trailing
				// space, and the screen dump shows it in the text field.
				Assert.Matches("^[A-Z][a-z]+ [A-Z][a-z]+ ?$", State("newRoomName"));
				Assert.Contains("gui TextField: " + State("newRoomName"), play.Do("screen"));
				play.Do("type Bering Strait", "tap hudbtnFwd", "wait 0.5");
				Assert.Equal("player name", State("menustate"));
				play.Do("type Ahab", "tap hudbtnFwd", "wait 1");
				Assert.Equal("select sub", State("menustate"));
				// The player name is already in the prefs before any sub is picked.
				Assert.Equal("Ahab", EncryptedPlayerPrefs.GetString("playerName", ""));
				// Picking a sub after creating a room loads terrain2 online as master client, with
				// the room name on the HUD.
				play.Do("tap hudbtnSelectSub", "wait 10");
				Assert.Equal("terrain2", Application.loadedLevelName);
				Assert.Equal("Bering Strait", PhotonNetwork.room.name);
				Assert.True(PhotonNetwork.isMasterClient && !PhotonNetwork.offlineMode);
				Assert.Equal("Bering Strait", Play.Get<TextMesh>("hudguitextRoom").text);
			}
			using (var play = new Play())
			{
				// A bare type command clears the field, and the empty room name and player name
				// are confirmed as they are.
				play.Do("wait 11", "tap hudbtnMultiEnabled", "wait 0.5", "type", "tap hudbtnFwd", "wait 0.5", "tap hudbtnFwd", "wait 1", "tap hudbtnSelectSub", "wait 10");
				Assert.True(PhotonNetwork.isMasterClient);                             // a cleared name: a room named from the word list
				Assert.Matches("^[A-Z][a-z]+ [A-Z][a-z]+ ?$", PhotonNetwork.room.name);
			}
		}

		[Fact]
		public void Joins_a_listed_room_as_a_non_master_client()
		{
			using (var play = new Play())
			{
				// Seeds the server with a room owned by Ivan before the menu lists rooms.
				PhotonServer.AddRemoteRoom("Kara Sea", "Ivan", 2);
				play.Do("wait 11", "tap hudbtnMultiEnabled", "wait 0.5");
				Assert.True(Shown("hudbtnJoinGame") && Shown("hudbtnViewGames") && Shown("hudbtnNewGame"));
				play.Do("tap hudbtnViewGames", "wait 0.5");
				// The list button shows the room name and 1/10 players.
				Assert.Contains("gui Button: Kara Sea\\n1/10 players", play.Do("screen"));
				play.Do("button Kara Sea", "wait 0.5", "tap hudbtnFwd", "wait 1", "tap hudbtnSelectSub", "wait 10");
				// Joining makes us the second player, and since we are not master the other player
				// keeps that role.
				Assert.Equal(("Kara Sea", 2), (PhotonNetwork.room.name, PhotonNetwork.playerList.Length));
				Assert.False(PhotonNetwork.isMasterClient);
			}
		}

		[Fact]
		public void Random_join_takes_the_open_room_and_without_an_open_room_creates_one()
		{
			using (var play = new Play())
			{
				PhotonServer.AddRemoteRoom("Kara Sea", "Ivan", 2);
				play.Do("wait 11", "tap hudbtnMultiEnabled", "wait 0.5", "tap hudbtnJoinGame", "wait 0.5", "tap hudbtnFwd", "wait 1", "tap hudbtnSelectSub", "wait 10");
				Assert.Equal("Kara Sea", PhotonNetwork.room.name);
				Assert.False(PhotonNetwork.isMasterClient);
			}
			using (var play = new Play())
			{
				PhotonServer.AddRemoteRoom("Kara Sea", "Ivan", 2);
				// Stops short of picking a sub, so the room can be closed before the join happens.
				play.Do("wait 11", "tap hudbtnMultiEnabled", "wait 0.5", "tap hudbtnJoinGame", "wait 0.5", "tap hudbtnFwd", "wait 1");
				RoomInfo kara = PhotonNetwork.GetRoomList()[0];
				// Closing the listed room by reflection makes the random join fail, so the failure
				// path must create its own room as master.
				typeof(RoomInfo).GetField("open", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(kara, false);   // the room is closed meanwhile
				play.Do("tap hudbtnSelectSub", "wait 10");
				Assert.Contains("OnPhotonRandomJoinFailed", play.Log);
				Assert.Equal(aa.instance.photonRoomName, PhotonNetwork.room.name);      // a new room, named from the word list
				Assert.NotEqual("Kara Sea", PhotonNetwork.room.name);
				Assert.True(PhotonNetwork.isMasterClient);
			}
		}

		[Fact]
		public void Locked_subs_and_the_special_fail_unpaid_and_unlock_when_paid()
		{
			try
			{
				using (var play = new Play())
				{
					aa a = aa.instance;
					// Solo followed by three forward taps reaches sub selection, where the fourth
					// sub's buy badge and the special offer show.
					play.Do("wait 11", "tap hudbtnSolo", "wait 1", "tap hudbtnFwd", "wait 1", "tap hudbtnFwd", "wait 1", "tap hudbtnFwd", "wait 1");
					Assert.True(Shown("hudSub4Buy") && Shown("hudbtnSpecial"));
					// Without payment both purchases fail, and the game stays in menu2 at select
					// sub with only subs 123 unlocked.
					play.Do("tap hudbtnSelectSub", "wait 1", "tap hudbtnSpecial", "wait 1");
					Assert.Contains("purchase failure", play.Log);
					Assert.Contains("purchase special failure", play.Log);
					Assert.Equal(("select sub", "123", "menu2"), (State("menustate"), a.ppsubsUnlocked, Application.loadedLevelName));
					Assert.True(Shown("hudSub4Buy"));
					a.ppsub5_torp1 = 3;
					// A static flag read by the purchase code; finally resets it so later tests
					// start unpaid.
					OpenIABManager.testPaid = true;
					play.Do("tap hudbtnFwd", "wait 1", "tap hudbtnSelectSub", "wait 1");
					// The paid unlock appends 5 to the unlocked list and sets the fifth sub's
					// torpedo count to 1000, replacing the 3 set before; the list is saved to
					// subsUnlocked.
					Assert.Equal(("select sub", "1235", 1000), (State("menustate"), a.ppsubsUnlocked, a.ppsub5_torp1));
					Assert.Equal("1235", EncryptedPlayerPrefs.GetString("subsUnlocked", ""));
					Assert.False(Shown("hudSub5Buy"));
					play.Do("tap hudbtnSpecial", "wait 1");
					// The paid special takes the saved list from 1235 to 123456.
					Assert.Equal("123456", EncryptedPlayerPrefs.GetString("subsUnlocked", ""));
					Assert.False(Shown("hudSpecialOffer"));
				}
			}
			finally { OpenIABManager.testPaid = false; }
		}

		[Fact]
		public void Exit_shows_the_exit_ad_and_quits_the_program()
		{
			using (var play = new Play())
			{
				// Exit must run the exit ad to its finish and then ask the engine host to quit.
				play.Do("wait 11", "tap hudBtnExit");
				Assert.Equal("exiting", State("menustate"));
				Assert.Contains("OnFinishedWatchingAd_MainmenuExit", play.Log);
				Assert.True(EngineHost.quit);
			}
		}
	}
}
