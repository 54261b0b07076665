/*
 * Sets up the game window, gamer services, multisampled rendering and XACT audio, then adds the
 * information screen as the first game component. The constructor fixes a 1024×600 back buffer and
 * hooks device preparation to request four-sample antialiasing. Initialize builds the audio engine
 * before its banks, fetches categories and two menu cues, and then hands control to the
 * components. Static fields carry menu selections, tank choices and player entry flags shared
 * across screens; CEffect_crosshair1 reads the entry flags to pick split-screen viewports. Update
 * pumps the audio engine on each frame.
 */
#region Using Directives
using System;
using XNA_tasklist_test;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace XNA_TANK {
	public class Game1 : Microsoft.Xna.Framework.Game {

		public Microsoft.Xna.Framework.Audio.WaveBank XACTWB;
		public Microsoft.Xna.Framework.Audio.SoundBank XACTSB;
		public Microsoft.Xna.Framework.Audio.AudioCategory SE_Category;
		public Microsoft.Xna.Framework.Audio.AudioCategory BGM_Category;
		public Microsoft.Xna.Framework.Audio.AudioEmitter emitter;
		public Microsoft.Xna.Framework.Audio.AudioListener listener;
		public Microsoft.Xna.Framework.Audio.Cue cue_cursor;
		public Microsoft.Xna.Framework.Audio.Cue cue_accept;

		private ContentManager content;
		private Microsoft.Xna.Framework.Audio.AudioEngine XACTAE;
		private GraphicsDeviceManager graphics;

		public const int KEYSENSITIVITY = 10;
		public int SE_Volume = 10;
		public int BGM_Volume = 8;

		public static int selectpad1_num = 0;
		public static int selectpad2_num = 0;
		public static int selectpad3_num = 0;
		public static int selectpad4_num = 0;
		public static int selecttimelimit_num = 2;
		public static int selectkillcount_num = 1;
		public static int selectmap_num = 0;

		public static int controldevice_p1 = 1;
		public static int controldevice_p2 = 2;
		public static int controldevice_p3 = 3;
		public static int controldevice_p4 = 4;
		/// <summary>
		/// One slot for each of the four players.
		/// </summary>
		public static SignedInGamer[] gamertag = new SignedInGamer[4];
		public static int P1_UseTank = 0;
		public static int P2_UseTank = 0;
		public static int P3_UseTank = 0;
		public static int P4_UseTank = 0;

		public const float WindowsizeX = 1024;
		public const float WindowsizeY = 600;

		public static SOLLETRO_InfomationScreen infomationscreen;
		public static SOLLETRO_InGame ingame;
		public static SOLLETRO_TitleScreen_main titlescreen_main;
		public static SOLLETRO_OptionScreen optionscreen;
		public static SOLLETRO_HowToPlayScreen howtoplayscreen;
		public static SOLLETRO_MapSelectScreen mapselectscreen;
		public static SOLLETRO_PlayerEntryScreen playerentryscreen;
		public static SOLLETRO_EndingScreen endingscreen;

		/// <summary>
		/// Read by the crosshair effect to tell which pair or trio of players is in a two-viewport
		/// match.
		/// </summary>
		public static bool P1_isentried = false;
		public static bool P2_isentried = false;
		public static bool P3_isentried = false;
		public static bool P4_isentried = false;
		public static PlayerIndex ActiveControlDevice;

		/// <summary>
		/// This property hides the base Game.Content, so code that goes through a Game1 reference
		/// gets the ContentManager built in the constructor.
		/// </summary>
		public ContentManager Content { get { return content; } }
		public GraphicsDeviceManager Graphics { get { return graphics; } }
		public AudioEngine AudioEngine { get { return XACTAE; } }

		public Game1() {
			graphics = new GraphicsDeviceManager(this);
			content = new ContentManager(Services);
			graphics.PreferredBackBufferWidth = (int)WindowsizeX;
			graphics.PreferredBackBufferHeight = (int)WindowsizeY;
			// Gamer services must be added as a component so that it is updated with the game.
			Components.Add(new GamerServicesComponent(this));
			graphics.PreferMultiSampling = true;
			// The handler runs before the device is created, which is when the multisample
			// settings it writes take effect.
			graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(graphics_PreparingDeviceSettings);
		}
		protected override void Initialize() {

			// The engine must exist first, because the wave bank and the sound bank both take it
			// in their constructors.
			XACTAE = new AudioEngine("Content//sound//XNA_TANK//xna_tank.xgs");
			XACTWB = new WaveBank(XACTAE, "Content//sound//XNA_TANK//Wave Bank.xwb");
			XACTSB = new SoundBank(XACTAE, "Content//sound//XNA_TANK//Sound Bank.xsb");
			// These names must match categories in the settings file loaded above.
			SE_Category = AudioEngine.GetCategory("Default");
			BGM_Category = AudioEngine.GetCategory("Music");
			cue_cursor = XACTSB.GetCue("cursor02");
			cue_accept = XACTSB.GetCue("gun09_r");

			emitter = new AudioEmitter();
			listener = new AudioListener();

			infomationscreen = new SOLLETRO_InfomationScreen(this);
			Components.Add(infomationscreen);
			base.Initialize();
		}

		/// <summary>Stops the sound still playing in cue and plays the named one in its place.</summary>
		public void ReplayCue(ref Cue cue, string name) {
			cue.Stop(AudioStopOptions.AsAuthored);
			// A stopped XACT cue cannot be played again, so a fresh one is taken from the sound
			// bank; because the parameter is ref, the caller's field now holds the new cue.
			cue = XACTSB.GetCue(name);
			cue.Play();
		}

		protected override void LoadContent() {
			base.LoadContent();
		}

		protected override void UnloadContent() {
			base.UnloadContent();
		}
		protected override void Update(GameTime gameTime) {
			// XACT needs the engine updated on each frame for cues to advance and stop.
			AudioEngine.Update();
			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime) {
			graphics.GraphicsDevice.Clear(Color.CornflowerBlue);
			base.Draw(gameTime);
		}
		//アンチエイリアス
		private void graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e) {
			e.GraphicsDeviceInformation.PresentationParameters.MultiSampleQuality = 1;
			e.GraphicsDeviceInformation.PresentationParameters.MultiSampleType = MultiSampleType.FourSamples;
		}

	}
}
