//------------------------------------------------------------
// 戦　闘　コ　ン　ポ　ー　ネ　ン　ト
//------------------------------------------------------------

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using System.Globalization;
using XNA_tasklist_test;
using System.Collections;


namespace XNA_TANK
{
  public partial class SOLLETRO_InGame : DrawableGameComponent
  {
    //---------------------------------
    //定数
    //---------------------------------
    public const int CPU = 0;
    /// <summary>
    /// Input-source ids: CPU is 0, the four gamepads are 1 to 4 and the keyboard is 5, so the
    /// keyboard id never collides with a gamepad slot.
    /// </summary>
    public const int KEYBOARD = 5;
    public const int GAMEPAD1 = 1;
    public const int GAMEPAD2 = 2;
    public const int GAMEPAD3 = 3;
    public const int GAMEPAD4 = 4;

    public const int PLAYER1 = 1;
    public const int PLAYER2 = 2;
    public const int PLAYER3 = 3;
    public const int PLAYER4 = 4;

    public const int MODEL = 0;
    public const int SPRITE = 1;
    public const int CAMERA = 2;
    public const int BUILBOARD = 3;

    /// <summary>
    /// These match the 1024x600 back buffer requested in the constructor; the split-screen
    /// viewports in LoadContent use half of them (512 and 300) as fixed offsets.
    /// </summary>
    public const float WINDOWSIZE_X = 1024f;
    public const float WINDOWSIZE_Y = 600f;


    public const int MAX_MAP_NUM = 9;
    /// <summary>
    /// Sets the length of stageoderseet, which Initialize fills at indices 0 to 5.
    /// </summary>
    public const int MAX_SINGLEPLAY_STAGE_NUM = 6; //1P Mode

    public const int SINGLE_PLAY = 0;
    public const int MULTI_PLAY_1 = 1;
    public const int MULTI_PLAY_2 = 2;
    public const int MULTI_PLAY_3 = 3;
    public const int MULTI_PLAY_4 = 4;
    //HUD・エフェクトでのモード名（画面分割：全画面・上下・4分割）
    public const int SINGLE = SINGLE_PLAY;
    public const int VS_2P = MULTI_PLAY_1;
    public const int VS_3P_1CPU = MULTI_PLAY_2;
    public const int VS_2P_2CPU = MULTI_PLAY_3;
    public const int VS_4P = MULTI_PLAY_4;
    public const int RESPORN_CNT = 62;

    //---------------------------------
    //変数
    //---------------------------------
    Game1 game;
    SpriteFont font_12;
    SpriteFont font_14;
    SpriteFont font_24;

    SpriteBatch sb;

    //Pause関係
    public bool paused;
    private bool pauseKeyDown;
    GamePadState padstate;
    KeyboardState P2_keystate;
    KeyboardState P3_keystate;
    KeyboardState P4_keystate;

    public int tasknum_map;
    public int tasknum_p1;
    public int tasknum_p2;
    public int tasknum_p3;
    public int tasknum_p4;
    public int tasknum_lastboss;

    public CTank task_tank;
    public CLastBoss task_lastboss;
    public CBlit1 task_blit1;
    public CLastBossBlit1 task_lastbossblit1;
    public CValcan_blit task_valcanblit;
    public CLastBossValcan_blit task_lastbossvalcanblit;
    public CLastBossMissile task_lastbossmissile;

    public CMap01 task_map01;
    public CMap02 task_map02;
    public CMap03 task_map03;

    public CStage1 task_stage1;
    public CStage2 task_stage2;
    public CStage2_wall task_stage2_wall;
    public CStage3 task_stage3;
    public CStage4 task_stage4;
    public CStage4_wall task_stage4_wall;
    public CStage5 task_stage5;

    public CStage5_Rail task_stage5_Rail;
    public CStage5_skybox task_stage5_skybox;
    public CLast_Stage task_last_stage;

    public CEffect_explosion1 task_effect_explosion1;
    public CEffect_TankDath1 task_effect_TankDath1;
    public CEffect_smoke1 task_effect_smoke1;
    public CEffect_MuzzleFlash1 task_effect_muzzleflash1;
    public CEffect_crosshair1 task_effect_cresshair1;

    public CEffect_Tank_Shadow task_effect_tank_shadow;

    public CItem_ammo task_item_ammo;

    public CControllerIcon task_controller_icon;

    public CLifeBar task_lifebar;
    public CLifeBar_back task_lifebar_back;
    public CLifeBar_Frame task_lifebar_frame;

    public CHUD_AmmoCounter task_ammocnt;

    public CHUD_Valcan_Frame task_valcan_frame;
    public CHUD_Valcan_gauge task_valcan_gauge;

    public CCamera camera1;
    public CCamera camera2;
    public CCamera camera3;
    public CCamera camera4;

    double cnt_p1respawntime = 5000;
    double cnt_p2respawntime = 5000;
    double cnt_p3respawntime = 5000;
    double cnt_p4respawntime = 5000;

    public bool flg_p1respawn;
    public bool flg_p2respawn;
    public bool flg_p3respawn;
    public bool flg_p4respawn;

    public Vector3 p1_laststandpos;
    public Vector3 p2_laststandpos;
    public Vector3 p3_laststandpos;
    public Vector3 p4_laststandpos;

    public int prevrespawnpos;

    public int seed;
    public System.Random rnd;

    public int gamemode;

    /// <summary>
    /// Static, so the value is shared by every instance and keeps the last one Initialize wrote
    /// until the next Initialize.
    /// </summary>
    public static int MAX_ROUNDSCORE;




    public static double cnt_timeleft;



    double roundoverviewtime = 5000;
    double cnt_roundoverviewtime = 5000;

    double cnt_roundstartviewtime1 = 5000;
    public bool flg_roundstartview1 = true;
    double cnt_roundstartviewtime2 = 5000;
    public bool flg_roundstartview2;
    double cnt_roundstartviewtime3 = 500;
    public bool flg_roundstartview3;
    public bool flg_ReturntoTitle;

    int cnt_CurrentStageNum = 1;
    StageOder[] stageoderseet;

    public long cnt_p1score;
    public long cnt_p2score;
    public long cnt_p3score;
    public long cnt_p4score;

    Texture2D tex_BG;
    Texture2D tex_FadeMask;

    /// <summary>
    /// One ranking entry per player, four in all.
    /// </summary>
    public RankSeet[] rankseet = new RankSeet[4];
    public string rankUnit = "";

    /// <summary>
    /// A field initializer runs once when the component is constructed, so this copy keeps the map
    /// number selected at that moment and does not follow later changes to Game1.selectmap_num.
    /// </summary>
    int drawmapnum = Game1.selectmap_num;

    //Sound関係
    public MediaLibrary medialib;
    public ICollection<MediaSource> mediaSources;
    /// <summary>
    /// -1 is the same "no song" value the constructor checks for on the result of SelectBGM.
    /// </summary>
    public int songnum = -1;
    public bool flg_CSTisON;

    public Cue SE_P1Move;
    public Cue SE_P2Move;
    public Cue SE_P3Move;
    public Cue SE_P4Move;
    public Cue SE_BossMove;



    //Controller関連
    Texture2D[] normalController = new Texture2D[4];
    Texture2D[] activeController = new Texture2D[4];
    Texture2D[] disconnectController = new Texture2D[4];

    public Vector3 p1_crosshairpos = new Vector3(0, 0, 0);

    /// <summary>
    /// One entry per controller slot, matching the four icon arrays above.
    /// </summary>
    int[] padstates = new int[4];

    TankOder[] TankOderSeet;

    //画面分割
    public static Viewport defaultViewport;
    public static Viewport UpViewport;
    public static Viewport BottomViewport;
    public static Viewport upleftViewport;
    public static Viewport uprightViewport;
    public static Viewport downleftViewport;
    public static Viewport downrightViewport;

    //タスク
    public List<Task_node> task_buffer = new List<Task_node>();

    /// <summary>
    /// The same sixteen asset names are passed to both the explosion effect and the tank-death
    /// effect, so both draw from one set of frames.
    /// </summary>
    public string[] explosion_array = new string[] { "smoke01", "smoke02", "smoke03", "smoke04", "smoke05", "smoke06", "smoke07", "smoke08", "smoke09", "smoke10", "smoke11", "smoke12", "smoke13", "smoke14", "smoke15", "smoke16" };

    /// <summary>戦闘コンポーネント</summary>
    public SOLLETRO_InGame(Game1 game, int mode)
      : base(game)
    {
      // The preferred back-buffer size is only a request to the graphics device manager; it takes
      // effect when the device is created or changes are applied.
      this.game = game;
      
      this.game.Graphics.PreferredBackBufferWidth = 1024;
      this.game.Graphics.PreferredBackBufferHeight = 600;

      this.game.Window.Title = "DESTRUCTION TANK".ToString(CultureInfo.InvariantCulture);

      gamemode = mode;

      // Environment.TickCount is milliseconds since system start, so each run gets a different
      // sequence; the seed is kept in a public field next to the generator.
      seed = System.Environment.TickCount;
      rnd = new System.Random(seed);

      //Sound
      

      int SongNUm = SelectBGM();
      if (SongNUm != -1)
      {
        MediaPlayer.IsShuffled = true;
        MediaPlayer.IsRepeating = true;

        MediaPlayer.Volume = 0.0f;

        MediaPlayer.Play(medialib.Songs, SongNUm);
      }
    }

    /// <summary>
    /// Removes the previous screens from the game's component list and clears their static
    /// references, so they are no longer updated or drawn. Tasks, limits and tables are then built
    /// before RoundReStart. base.Initialize comes last; for a DrawableGameComponent it is what
    /// triggers LoadContent, so RoundReStart runs before the sprite batch, fonts and split
    /// viewports exist.
    /// </summary>
    public override void Initialize()
    {
      //前画面のコンポーネント
      game.Components.Remove(Game1.titlescreen_main);
      game.Components.Remove(Game1.mapselectscreen);
      game.Components.Remove(Game1.playerentryscreen);
      Game1.titlescreen_main = null;
      Game1.mapselectscreen = null;
      Game1.playerentryscreen = null;

      //---------------------------------
      //  タスク初期化
      //---------------------------------
      task_buffer.Clear();
      // Each task is built with this component as a parameter, which lets it reach the shared
      // fields declared here.
      task_tank = new CTank(game, this);

      //---------------------------------
      //  BOSSタスクの生成
      //---------------------------------
      task_lastboss = new CLastBoss(game, this);
      task_blit1 = new CBlit1(game, this);
      task_lastbossblit1 = new CLastBossBlit1(game, this);
      task_valcanblit = new CValcan_blit(game, this);
      task_lastbossvalcanblit = new CLastBossValcan_blit(game, this);
      task_lastbossmissile = new CLastBossMissile(game, this);

      //---------------------------------
      //  エフェクトタスクの生成
      //---------------------------------
      task_effect_explosion1 = new CEffect_explosion1(this, explosion_array);
      task_effect_TankDath1 = new CEffect_TankDath1(game, this, explosion_array);
      task_effect_smoke1 = new CEffect_smoke1(this);
      task_effect_muzzleflash1 = new CEffect_MuzzleFlash1(this);
      task_effect_cresshair1 = new CEffect_crosshair1(this);
      task_effect_tank_shadow = new CEffect_Tank_Shadow(this);

      //---------------------------------
      //  アイテムタスクの生成
      //---------------------------------
      task_item_ammo = new CItem_ammo(game, this);

      //---------------------------------
      //  UIタスクの生成
      //---------------------------------
      task_controller_icon = new CControllerIcon(this);
      task_lifebar = new CLifeBar(this);
      task_lifebar_back = new CLifeBar_back(this);
      task_lifebar_frame = new CLifeBar_Frame(this);
      task_ammocnt = new CHUD_AmmoCounter(this);

      task_valcan_frame = new CHUD_Valcan_Frame(this);
      task_valcan_gauge = new CHUD_Valcan_gauge(game, this);

      // The selected kill count is scaled by 5; for example, a selection of 3 gives a round score
      // limit of 15.
      MAX_ROUNDSCORE = Game1.selectkillcount_num * 5;

      // Single play uses a fixed 300000, which equals 5 * 60 * 1000, the same value the
      // multiplayer formula gives for a selection of 1. In multiplayer, a selection of 2 gives 2 *
      // 5 * 60 * 1000 = 600000.
      if (gamemode == SOLLETRO_InGame.SINGLE_PLAY)
      {
        timelimit = 300000;
      }
      else
      {
        timelimit = Game1.selecttimelimit_num * 5 * 60 * 1000;
      }

      // Each entry i gets MapNum i and EnemyTankNum i, so the first entry uses map 0 with 0 enemy
      // tanks and the last uses map 5 with 5.
      stageoderseet = new StageOder[MAX_SINGLEPLAY_STAGE_NUM];

      stageoderseet[0].MapNum = 0;
      stageoderseet[0].EnemyTankNum = 0;

      stageoderseet[1].MapNum = 1;
      stageoderseet[1].EnemyTankNum = 1;

      stageoderseet[2].MapNum = 2;
      stageoderseet[2].EnemyTankNum = 2;

      stageoderseet[3].MapNum = 3;
      stageoderseet[3].EnemyTankNum = 3;

      stageoderseet[4].MapNum = 4;
      stageoderseet[4].EnemyTankNum = 4;

      stageoderseet[5].MapNum = 5;
      stageoderseet[5].EnemyTankNum = 5;

      // The table is sized by the entry screen's tank-kind count and must be filled by
      // InitTankOderSeet before RoundReStart runs.
      TankOderSeet = new TankOder[SOLLETRO_PlayerEntryScreen.MAX_TANK_KIND];
      InitTankOderSeet();

      RoundReStart();

      base.Initialize();

    }

    /// <summary>コンテンツ読み込み</summary>
    protected override void LoadContent()
    {
      //デバイスの初期化
      base.LoadContent();
      // The sprite batch and all assets come from the game's shared graphics device and
      // ContentManager; this component only keeps references to them.
      sb = new SpriteBatch(this.game.Graphics.GraphicsDevice);
      font_12 = game.Content.Load<SpriteFont>("Content//font//font_12");
      font_14 = game.Content.Load<SpriteFont>("Content//font//font_14");
      font_24 = game.Content.Load<SpriteFont>("Content//font//font_24");

      tex_BG = game.Content.Load<Texture2D>("Content//sprite//PlayerEntryScreenBG");
      tex_FadeMask = game.Content.Load<Texture2D>("Content//sprite//FadeMask");

      // Slot k of each array holds the icon for controller k+1.
      activeController[0] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller1_48");
      activeController[1] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller2_48");
      activeController[2] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller3_48");
      activeController[3] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller4_48");

      normalController[0] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller1_48");
      normalController[1] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller2_48");
      normalController[2] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller3_48");
      normalController[3] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller4_48");

      disconnectController[0] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller1_48");
      disconnectController[1] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller2_48");
      disconnectController[2] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller3_48");
      disconnectController[3] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller4_48");




      // スクリーンのデフォルトサイズを保存しておく
      defaultViewport = game.Graphics.GraphicsDevice.Viewport;
      UpViewport = defaultViewport;
      BottomViewport = defaultViewport;

      // それぞれのスクリーンの大きさを調整する
      UpViewport.Height = UpViewport.Height / 2;
      BottomViewport.Height = BottomViewport.Height / 2;
      BottomViewport.Y = UpViewport.Height;

      // スクリーンのデフォルトサイズを保存しておく
      upleftViewport = defaultViewport;
      uprightViewport = defaultViewport;
      downleftViewport = defaultViewport;
      downrightViewport = defaultViewport;

      // それぞれのスクリーンの大きさを調整する
      upleftViewport.Width = upleftViewport.Width / 2;
      upleftViewport.Height = upleftViewport.Height / 2;
      upleftViewport.X = 0;
      upleftViewport.Y = 0;

      uprightViewport.Width = uprightViewport.Width / 2;
      uprightViewport.Height = uprightViewport.Height / 2;
      uprightViewport.X = 512;
      uprightViewport.Y = 0;

      downleftViewport.Width = downleftViewport.Width / 2;
      downleftViewport.Height = downleftViewport.Height / 2;
      downleftViewport.X = 0;
      downleftViewport.Y = 300;

      downrightViewport.Width = downrightViewport.Width / 2;
      downrightViewport.Height = downrightViewport.Height / 2;
      downrightViewport.X = 512;
      downrightViewport.Y = 300;


    }

    /// <summary>コンテンツ・リリース</summary>
    protected override void UnloadContent()
    {
      //デバイスのクリア
      base.UnloadContent();
    }


  }

}
