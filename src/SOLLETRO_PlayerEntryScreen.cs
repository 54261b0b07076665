/*
 * Runs the player entry and tank selection screen as a drawable game component in one of two
 * layouts. With gamemode 0 only the pad in Game1.ActiveControlDevice takes part, full screen; any
 * other gamemode splits the screen into four quadrants, one per pad. Each Update classifies the
 * pads for their icons and passes each player's input through its ChackPxInputState method, which
 * changes the selected tank index, the entry flags and tank choices kept in Game1, and the player
 * counters kept here. Draw renders each player's view through DrawPxViewPort: a spinning 3D tank
 * from mdl_tanks, arrows, a spec image and prompts. Leaving adds the in-game, map select or title
 * component to game.Components, and Initialize removes those same components and clears their
 * static references first, so each visit builds fresh instances.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Globalization;


namespace XNA_TANK
{
    //-----------------------------------------------------
    // エントリー画面
    //-----------------------------------------------------
    public class SOLLETRO_PlayerEntryScreen : Microsoft.Xna.Framework.DrawableGameComponent
    {
        //カメラの構造体
        private struct EntryCamera
        {
            /// <summary>
            /// Eye position for the view matrix the constructor builds; angle is set to zero there,
            /// and the view is aimed at a fixed point rather than read back from these fields each
            /// frame.
            /// </summary>
            public Vector3 pos;
            public Vector3 angle;
            public Vector3 lookat;

            /// <summary>
            /// Projection inputs: FOV is held in degrees and converted with MathHelper.ToRadians
            /// when mat_proj is built, and nearClip and farClip bound the depth range from 1 to
            /// 10000 units.
            /// </summary>
            public float aspectratio;
            public float nearClip;
            public float farClip;
            public float FOV;

            /// <summary>
            /// Both matrices are computed once in the constructor and handed unchanged to every
            /// BasicEffect on each draw; nothing in this class rebuilds them after construction, so
            /// changing a camera field later has no visible effect unless these are recomputed too.
            /// </summary>
            public Matrix mat_View;
            public Matrix mat_proj;
        }

        /// <summary>
        /// One camera per player slot. In gamemode 0 only the active pad's camera is built and the
        /// others keep default values, which is harmless because Draw in that mode only calls the
        /// draw method of the active slot.
        /// </summary>
        private SOLLETRO_PlayerEntryScreen.EntryCamera P1_entrycamera, P2_entrycamera, P3_entrycamera, P4_entrycamera;
        /// <summary>
        /// Number of selectable tanks. The input methods wrap the selection between 0 and
        /// MAX_TANK_KIND-1, and mdl_tanks is sized with it, but tex_TankPerformance is sized with a
        /// literal 5 and LoadContent loads each index by hand, so changing this count means
        /// changing those places together.
        /// </summary>
        public const int MAX_TANK_KIND = 5;

        /// <summary>
        /// cnt_TotalPlayers counts entered players and is clamped to 0..4 by every entry and cancel
        /// path; cnt_ConnectingPadNum counts pads found connected during Initialize only and never
        /// changes afterwards. In split mode Update closes entry when the two are equal, for
        /// example two pads connected at start and both players entered.
        /// </summary>
        private int cnt_TotalPlayers, cnt_ConnectingPadNum;
        /// <summary>
        /// Running sum of per-player weights: P1 adds 1, P2 adds 2, P3 adds 4 and P4 adds 8 on
        /// entry and subtracts the same on cancel, so each set of entered players gives its own
        /// value; P1 and P3 entered gives 1 + 4 = 5, all four gives 15.
        /// </summary>
        private int cnt_multiplaykind;
        /// <summary>
        /// Bone transform buffers, one per slot, reallocated on each draw to the bone count of
        /// whichever model the slot currently shows.
        /// </summary>
        private Matrix[] P1_transforms;
        private Matrix[] P2_transforms;
        private Matrix[] P3_transforms;
        private Matrix[] P4_transforms;

        //描画関連---------------------
        private Game1 game;
        /// <summary>
        /// 0 selects the single-screen path and any other value the four-quadrant path; every
        /// branch in this class tests either == 0 or != 0, so any non-zero value behaves the same
        /// as 1.
        /// </summary>
        private int gamemode;
        //-----------------------------

        private SpriteFont font;
        /// <summary>
        /// One SpriteBatch shared by every sprite pass; each draw method begins and ends it several
        /// times so that 3D model drawing can happen between sprite passes.
        /// </summary>
        SpriteBatch sb;

        //入力関連---------------------
        private GamePadState P1_padstate, P2_padstate, P3_padstate, P4_padstate;
        /// <summary>
        /// Previous pad state per player, saved at the end of each input call. A D-pad or
        /// thumbstick direction counts only when it is down now and was up in this saved state, so
        /// holding a direction moves the selection just once.
        /// </summary>
        private GamePadState P1_LastGamePadStates, P2_LastGamePadStates, P3_LastGamePadStates, P4_LastGamePadStates;
        /// <summary>
        /// Keyboard snapshots read alongside the pad; for P3 and P4 the function keys act as entry
        /// and withdrawal shortcuts next to the A and B buttons.
        /// </summary>
        private Microsoft.Xna.Framework.Input.KeyboardState P2_keystate, P3_keystate, P4_keystate;
        //-----------------------------

        private Viewport defaultViewport, upleftViewport,
           uprightViewport, downleftViewport, downrightViewport;

        /// <summary>
        /// Controller icon textures indexed by pad number 0..3; the draw code picks
        /// disconnectController for padstates 0, normalController for 1 and activeController for 2.
        /// </summary>
        private Texture2D[] normalController = new Texture2D[4];
        private Texture2D[] activeController = new Texture2D[4];
        private Texture2D[] disconnectController = new Texture2D[4];

        private Texture2D tex_Entry;
        private Texture2D tex_BG;
        private Texture2D tex_Nosignal;
        private Texture2D tex_LeftArrow;
        private Texture2D tex_RightArrow;
        private Texture2D tex_FadeMask;
        private Texture2D tex_Trialseel;

        /// <summary>
        /// Per-pad icon state rebuilt on every Update: 0 for a disconnected pad, 1 for a connected
        /// one and 2 for the active control device.
        /// </summary>
        private int[] padstates = new int[4];

        //ボタン入力の間隔カウンタ
        private int[] cnt_KeySensitivity = new int[4];

        //あれがこれでパッド接続認識
        private bool[] gamepad_isconnect = new bool[4];

        /// <summary>
        /// Prompt texts. The draw methods center them by passing half of font.MeasureString as the
        /// origin, so the origin has to be measured from the same string that is drawn.
        /// </summary>
        private string str_Waiting = ("Press A Button to Entry").ToString(CultureInfo.InvariantCulture);
        private string str_Start = ("Press A Button to Start").ToString(CultureInfo.InvariantCulture);
        private string str_Cansel = ("Press B Button to Cancel").ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Marks entry as complete. In single mode Update reacts by calling CallSingleGame; in
        /// split mode it starts the countdown and stops polling the non-active pads. Only a B press
        /// on the active pad by an entered player clears it again.
        /// </summary>
        private bool flg_isEntryEnd;
        /// <summary>
        /// Milliseconds accumulated while flg_isEntryEnd is true in split mode; CallMultiGame runs
        /// once it reaches 5500, and a withdrawal through the active pad resets it to 0 so the wait
        /// starts over.
        /// </summary>
        private double cnt_CountDown;

        //戦車のモデル
        private Model[] mdl_tanks = new Model[MAX_TANK_KIND];

        //各プレイヤーの戦車
        private Model P1_TankModel;
        private Model P2_TankModel;
        private Model P3_TankModel;
        private Model P4_TankModel;

        //各戦車の向いている角度
        private float[] ang_tanks = new float[4];

        /// <summary>
        /// Spec images indexed exactly like mdl_tanks, so index i must show the same tank in both
        /// arrays or the spec shown will not match the model on screen.
        /// </summary>
        private Texture2D[] tex_TankPerformance = new Texture2D[5];

        //配列番号
        private int P1_selectingtank = Game1.P1_UseTank;
        /// <summary>
        /// These initializers read Game1.Px_UseTank, but field initializers run before the
        /// constructor body, which sets every selection back to 0, so a new screen always opens on
        /// tank 0.
        /// </summary>
        private int P2_selectingtank = Game1.P2_UseTank;
        private int P3_selectingtank = Game1.P3_UseTank;
        private int P4_selectingtank = Game1.P4_UseTank;

        //ランダム用の種とランダム本体
        System.Random rnd;
        /// <summary>
        /// Seed and generator are created in CallMultiGame, where they pick tanks for the slots
        /// whose players did not enter.
        /// </summary>
        int seed;

        //-------------------------------------------------------------
        // コンストラクタ
        // ゲームモードを取得しています
        // 0:IngGameでプレイ
        // 1:split screenでプレイ
        //-------------------------------------------------------------
        public SOLLETRO_PlayerEntryScreen(Game1 game,int gamemode)
            :base(game)
        {
            // Both values are needed before Initialize runs: gamemode decides which cameras are
            // built below and which branch every later method takes.
            this.game = game;
            this.gamemode = gamemode;

            // Every slot starts on tank 0 with no player entered, overwriting whatever an earlier
            // session left in the shared Game1 fields.
            P1_selectingtank = 0;
            P2_selectingtank = 0;
            P3_selectingtank = 0;
            P4_selectingtank = 0;

            Game1.P1_UseTank = 0;
            Game1.P2_UseTank = 0;
            Game1.P3_UseTank = 0;
            Game1.P4_UseTank = 0;

            // The Game1 entry flags are the live record of who has joined; the input methods, the
            // draw methods and CallMultiGame all read them, so they must start false here.
            Game1.P1_isentried = false;
            Game1.P2_isentried = false;
            Game1.P3_isentried = false;
            Game1.P4_isentried = false;

            // Single mode builds only the active pad's camera, since Update and Draw touch only
            // that slot in this mode. Its eye is at z = 12, two units farther back than the
            // split-mode cameras, giving a wider view of the tank on the full screen.
            if (this.gamemode == 0)
            {
                switch (Game1.ActiveControlDevice)
                {
                    case PlayerIndex.One: //アクティブパッドがP1なら
                        this.P1_entrycamera = new EntryCamera();

                        // Eye 5 units up and 12 back; the view matrix below aims at (0, 1.5, 0),
                        // just above the origin where the tank model is drawn, so the camera looks
                        // slightly down at it.
                        this.P1_entrycamera.pos = new Vector3(0.0f, 5.0f, 12.0f);
                        this.P1_entrycamera.angle = Vector3.Zero;
                        // A fixed aspect ratio, not one read from the viewport; the same value is
                        // used by every camera in both modes.
                        this.P1_entrycamera.aspectratio = 1.7066667f;
                        this.P1_entrycamera.nearClip = 1f;
                        this.P1_entrycamera.farClip = 10000f;
                        this.P1_entrycamera.FOV = 45f;
                        this.P1_entrycamera.lookat = Vector3.Zero;

                        //ビュー行列
                        this.P1_entrycamera.mat_View = Matrix.CreateLookAt(this.P1_entrycamera.pos,
                            new Vector3(0f, 1.5f, 0f), Vector3.Up);

                        //プロジェクション行列
                        this.P1_entrycamera.mat_proj = Matrix.CreatePerspectiveFieldOfView(
                            MathHelper.ToRadians(this.P1_entrycamera.FOV),
                            this.P1_entrycamera.aspectratio,
                            this.P1_entrycamera.nearClip, this.P1_entrycamera.farClip);
                        break;
                    case PlayerIndex.Two: //アクティブパッドがP2なら
                        this.P2_entrycamera = new EntryCamera();

                        // Same values as the P1 case; only the slot that receives the camera
                        // differs.
                        this.P2_entrycamera.pos = new Vector3(0.0f, 5.0f, 12.0f);
                        this.P2_entrycamera.angle = Vector3.Zero;
                        this.P2_entrycamera.aspectratio = 1.7066667f;
                        this.P2_entrycamera.nearClip = 1f;
                        this.P2_entrycamera.farClip = 10000f;
                        this.P2_entrycamera.FOV = 45f;
                        this.P2_entrycamera.lookat = Vector3.Zero;

                        //ビュー行列
                        this.P2_entrycamera.mat_View = Matrix.CreateLookAt(this.P2_entrycamera.pos,
                            new Vector3(0f, 1.5f, 0f), Vector3.Up);

                        //プロジェクション行列
                        this.P2_entrycamera.mat_proj = Matrix.CreatePerspectiveFieldOfView(
                            MathHelper.ToRadians(this.P2_entrycamera.FOV),
                            this.P2_entrycamera.aspectratio,
                            this.P2_entrycamera.nearClip, this.P2_entrycamera.farClip);
                        break;
                    case PlayerIndex.Three: //アクティブパッドがP3なら
                        this.P3_entrycamera = new EntryCamera();

                        this.P3_entrycamera.pos = new Vector3(0.0f, 5.0f, 12.0f);
                        this.P3_entrycamera.angle = Vector3.Zero;
                        this.P3_entrycamera.aspectratio = 1.7066667f;
                        this.P3_entrycamera.nearClip = 1f;
                        this.P3_entrycamera.farClip = 10000f;
                        this.P3_entrycamera.FOV = 45f;
                        this.P3_entrycamera.lookat = Vector3.Zero;

                        //ビュー行列
                        this.P3_entrycamera.mat_View = Matrix.CreateLookAt(this.P3_entrycamera.pos,
      new Vector3(0f, 1.5f, 0f), Vector3.Up);

                        //プロジェクション行列
                        this.P3_entrycamera.mat_proj = Matrix.CreatePerspectiveFieldOfView(
                            MathHelper.ToRadians(this.P3_entrycamera.FOV),
                            this.P3_entrycamera.aspectratio,
                            this.P3_entrycamera.nearClip, this.P3_entrycamera.farClip);
                        break;
                    case PlayerIndex.Four: //アクティブパッドがP4なら
                        this.P4_entrycamera = new EntryCamera();

                        this.P4_entrycamera.pos = new Vector3(0.0f, 5.0f, 12.0f);
                        this.P4_entrycamera.angle = Vector3.Zero;
                        this.P4_entrycamera.aspectratio = 1.7066667f;
                        this.P4_entrycamera.nearClip = 1f;
                        this.P4_entrycamera.farClip = 10000f;
                        this.P4_entrycamera.FOV = 45f;
                        this.P4_entrycamera.lookat = Vector3.Zero;

                        //ビュー行列
                        this.P4_entrycamera.mat_View = Matrix.CreateLookAt(this.P4_entrycamera.pos,
                            new Vector3(0f, 1.5f, 0f), Vector3.Up);

                        //プロジェクション行列
                        this.P4_entrycamera.mat_proj = Matrix.CreatePerspectiveFieldOfView(
                            MathHelper.ToRadians(this.P4_entrycamera.FOV),
                            this.P4_entrycamera.aspectratio,
                            this.P4_entrycamera.nearClip, this.P4_entrycamera.farClip);
                        break;
                }
            }

            // Split mode builds all four cameras with the eye at (0, 5, 10) looking at (0, 1.5,
            // 0). Each quadrant halves both the width and the height of the full viewport, which
            // keeps its proportions, so the same fixed aspect ratio serves both modes.
            if (this.gamemode != 0)
            {
                this.P1_entrycamera = new EntryCamera();

                this.P1_entrycamera.pos = new Vector3(0.0f, 5.0f, 10.0f);
                this.P1_entrycamera.angle = Vector3.Zero;
                this.P1_entrycamera.aspectratio = 1.7066667f;
                this.P1_entrycamera.nearClip = 1f;
                this.P1_entrycamera.farClip = 10000f;
                this.P1_entrycamera.FOV = 45f;
                this.P1_entrycamera.lookat = Vector3.Zero;

                //ビュー行列
                this.P1_entrycamera.mat_View = Matrix.CreateLookAt(this.P1_entrycamera.pos,
                    new Vector3(0f, 1.5f, 0f), Vector3.Up);

                //プロジェクション行列
                this.P1_entrycamera.mat_proj = Matrix.CreatePerspectiveFieldOfView(
                    MathHelper.ToRadians(this.P1_entrycamera.FOV),
                    this.P1_entrycamera.aspectratio,
                    this.P1_entrycamera.nearClip, this.P1_entrycamera.farClip);

                // Camera for player 2, used by DrawP2ViewPort in the upper-right quadrant.
                this.P2_entrycamera = new EntryCamera();

                this.P2_entrycamera.pos = new Vector3(0.0f, 5.0f, 10.0f);
                this.P2_entrycamera.angle = Vector3.Zero;
                this.P2_entrycamera.aspectratio = 1.7066667f;
                this.P2_entrycamera.nearClip = 1f;
                this.P2_entrycamera.farClip = 10000f;
                this.P2_entrycamera.FOV = 45f;
                this.P2_entrycamera.lookat = Vector3.Zero;

                //ビュー行列
                this.P2_entrycamera.mat_View = Matrix.CreateLookAt(this.P2_entrycamera.pos,
                    new Vector3(0f, 1.5f, 0f), Vector3.Up);

                //プロジェクション行列
                this.P2_entrycamera.mat_proj = Matrix.CreatePerspectiveFieldOfView(
                    MathHelper.ToRadians(this.P2_entrycamera.FOV),
                    this.P2_entrycamera.aspectratio,
                    this.P2_entrycamera.nearClip, this.P2_entrycamera.farClip);

                // Camera for player 3, used by DrawP3ViewPort in the lower-left quadrant.
                this.P3_entrycamera = new EntryCamera();

                this.P3_entrycamera.pos = new Vector3(0.0f, 5.0f, 10.0f);
                this.P3_entrycamera.angle = Vector3.Zero;
                this.P3_entrycamera.aspectratio = 1.7066667f;
                this.P3_entrycamera.nearClip = 1f;
                this.P3_entrycamera.farClip = 10000f;
                this.P3_entrycamera.FOV = 45f;
                this.P3_entrycamera.lookat = Vector3.Zero;

                //ビュー行列
                this.P3_entrycamera.mat_View = Matrix.CreateLookAt(this.P3_entrycamera.pos,
      new Vector3(0f, 1.5f, 0f), Vector3.Up);

                //プロジェクション行列
                this.P3_entrycamera.mat_proj = Matrix.CreatePerspectiveFieldOfView(
                    MathHelper.ToRadians(this.P3_entrycamera.FOV),
                    this.P3_entrycamera.aspectratio,
                    this.P3_entrycamera.nearClip, this.P3_entrycamera.farClip);

                // Camera for player 4, used by DrawP4ViewPort in the lower-right quadrant.
                this.P4_entrycamera = new EntryCamera();

                this.P4_entrycamera.pos = new Vector3(0.0f, 5.0f, 10.0f);
                this.P4_entrycamera.angle = Vector3.Zero;
                this.P4_entrycamera.aspectratio = 1.7066667f;
                this.P4_entrycamera.nearClip = 1f;
                this.P4_entrycamera.farClip = 10000f;
                this.P4_entrycamera.FOV = 45f;
                this.P4_entrycamera.lookat = Vector3.Zero;

                //ビュー行列
                this.P4_entrycamera.mat_View = Matrix.CreateLookAt(this.P4_entrycamera.pos,
                    new Vector3(0f, 1.5f, 0f), Vector3.Up);

                //プロジェクション行列
                this.P4_entrycamera.mat_proj = Matrix.CreatePerspectiveFieldOfView(
                    MathHelper.ToRadians(this.P4_entrycamera.FOV),
                    this.P4_entrycamera.aspectratio,
                    this.P4_entrycamera.nearClip, this.P4_entrycamera.farClip);
            }
        }


        //----------------------------------------------------
        // イニシャライズ
        // プレイヤーが入ってこれるかどうか など
        //----------------------------------------------------
        public override void Initialize()
        {
            // Detaches the other screens so they stop updating and drawing while this one is
            // active.
            this.game.Components.Remove(Game1.titlescreen_main);
            this.game.Components.Remove(Game1.mapselectscreen);
            this.game.Components.Remove(Game1.ingame);

            // Nulling the static references makes CallSingleGame, CallMultiGame,
            // CallMapSelectScreen and CallTitleScreen build new instances instead of re-adding old
            // ones, because each of them only constructs when its reference is null.
            Game1.titlescreen_main = null;
            Game1.mapselectscreen = null;
            Game1.ingame = null;

            // Connection flags start false; only pads found connected below are marked true.
            for (int Isconnect = 0; Isconnect <= 3; Isconnect++)
            {
                this.gamepad_isconnect[Isconnect] = false;
            }

            // Both counters restart at zero whenever the component is initialized.
            this.cnt_ConnectingPadNum = 0;
            this.cnt_TotalPlayers = 0;

            // Single mode polls only the active pad, so cnt_ConnectingPadNum ends as 0 or 1 here.
            if (gamemode == 0)
            {
                switch (Game1.ActiveControlDevice)
                {
                    case (PlayerIndex.One): // パッドのアクティブインデックスがP1なら
                        this.P1_padstate = new GamePadState();
                        // This poll becomes the baseline the first ChackP1InputState call compares
                        // against, so input is handled only once the pad state changes after the
                        // screen opens.
                        this.P1_padstate = GamePad.GetState(Game1.ActiveControlDevice);  // アクティブパッドの入力
                        if (this.P1_padstate.IsConnected)
                        {
                            this.gamepad_isconnect[0] = true;
                            this.cnt_ConnectingPadNum++;
                        }
                        else
                        {
                            this.gamepad_isconnect[0] = false;  // パッドがコネクトされまへんえ
                        }
                        break;
                    case (PlayerIndex.Two): // パッドのアクティブインデックスがP2なら
                        this.P2_padstate = new GamePadState();
                        this.P2_padstate = GamePad.GetState(Game1.ActiveControlDevice);  // アクティブパッドの入力
                        if (this.P2_padstate.IsConnected)
                        {
                            this.gamepad_isconnect[1] = true;
                            this.cnt_ConnectingPadNum++;
                        }
                        else
                        {
                            this.gamepad_isconnect[1] = false;  // パッドがコネクトされまへんえ
                        }
                        break;
                    case (PlayerIndex.Three): // パッドのアクティブインデックスがP3なら
                        this.P3_padstate = new GamePadState();
                        this.P3_padstate = GamePad.GetState(Game1.ActiveControlDevice);  // アクティブパッドの入力
                        if (this.P3_padstate.IsConnected)
                        {
                            this.gamepad_isconnect[2] = true;
                            this.cnt_ConnectingPadNum++;
                        }
                        else
                        {
                            this.gamepad_isconnect[2] = false;  // パッドがコネクトされまへんえ
                        }
                        break;
                    case (PlayerIndex.Four): // パッドのアクティブインデックスがP4なら
                        this.P4_padstate = new GamePadState();
                        this.P4_padstate = GamePad.GetState(Game1.ActiveControlDevice);  // アクティブパッドの入力
                        if (this.P4_padstate.IsConnected)
                        {
                            this.gamepad_isconnect[3] = true;
                            this.cnt_ConnectingPadNum++;
                        }
                        else
                        {
                            this.gamepad_isconnect[3] = false;  // パッドがコネクトされまへんえ
                        }
                        break;
                }
            }
            // Split mode polls all four pads, seeds each previous state with the current one and
            // counts the connected pads; that count is the target Update compares with
            // cnt_TotalPlayers to close entry.
            if (gamemode != 0)
            {
                this.P1_padstate = new GamePadState();
                this.P1_padstate = GamePad.GetState(PlayerIndex.One);
                // Seeding the previous state this way means a direction already held when the
                // screen opens is not read as a fresh press.
                this.P1_LastGamePadStates = this.P1_padstate;
                if (this.P1_padstate.IsConnected)
                {
                    this.gamepad_isconnect[0] = true;
                    this.cnt_ConnectingPadNum++;
                }
                else
                {
                    this.gamepad_isconnect[0] = false;  // パッドがコネクトされまへんえ
                }

                this.P2_padstate = new GamePadState();
                this.P2_padstate = GamePad.GetState(PlayerIndex.Two);
                this.P2_LastGamePadStates = this.P2_padstate;
                if (this.P2_padstate.IsConnected)
                {
                    this.gamepad_isconnect[1] = true;
                    this.cnt_ConnectingPadNum++;
                }
                else
                {
                    this.gamepad_isconnect[1] = false;  // パッドがコネクトされまへんえ
                }
                this.P3_padstate = new GamePadState();
                this.P3_padstate = GamePad.GetState(PlayerIndex.Three);
                this.P3_LastGamePadStates = this.P3_padstate;
                if (this.P3_padstate.IsConnected)
                {
                    this.gamepad_isconnect[2] = true;
                    this.cnt_ConnectingPadNum++;
                }
                else
                {
                    this.gamepad_isconnect[2] = false;  // パッドがコネクトされまへんえ
                }
                // Same test for the fourth pad; with all four connected cnt_ConnectingPadNum ends
                // at 4, and entry then closes by itself only when all four players have entered.
                this.P4_padstate = new GamePadState();
                this.P4_padstate = GamePad.GetState(PlayerIndex.Four);
                this.P4_LastGamePadStates = this.P4_padstate;
                if (this.P4_padstate.IsConnected)
                {
                    this.gamepad_isconnect[3] = true;
                    this.cnt_ConnectingPadNum++;
                }
                else
                {
                    this.gamepad_isconnect[3] = false;  // パッドがコネクトされまへんえ
                }
            }

            // The base Initialize of DrawableGameComponent calls LoadContent, so the state set
            // above already exists when the content is loaded.
            base.Initialize();
        }

        //-------------------------------------------------------------
        // 画像の読み込み
        //-------------------------------------------------------------
        protected override void LoadContent()
        {
            base.LoadContent();

            // The SpriteBatch is bound to the game's graphics device; every sprite pass in the
            // draw methods goes through this one instance.
            this.sb = new SpriteBatch(this.game.Graphics.GraphicsDevice);
            this.font = this.game.Content.Load<SpriteFont>("Content//font//font_24");

            tex_Entry = this.game.Content.Load<Texture2D>("Content//sprite//Entry");
            this.tex_BG = this.game.Content.Load<Texture2D>("Content//sprite//PlayerEntryScreenBG");
            this.tex_LeftArrow = this.game.Content.Load<Texture2D>("Content//sprite//LeftArrow");
            this.tex_RightArrow = this.game.Content.Load<Texture2D>("Content//sprite//RightArrow");
            this.tex_FadeMask = this.game.Content.Load<Texture2D>("Content//sprite//FadeMask");
            this.tex_Entry = this.game.Content.Load<Texture2D>("Content//sprite//Entry");
            this.tex_Nosignal = this.game.Content.Load<Texture2D>("Content//sprite//NoSignal");
            this.tex_Trialseel = this.game.Content.Load<Texture2D>("Content//sprite//TrialSeel");


            // Icon arrays are indexed by pad number 0..3, matching padstates and the icon switches
            // in the draw code.
            this.activeController[0] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller1_48");
            this.activeController[1] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller2_48");
            this.activeController[2] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller3_48");
            this.activeController[3] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller4_48");

            this.normalController[0] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller1_48");
            this.normalController[1] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller2_48");
            this.normalController[2] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller3_48");
            this.normalController[3] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller4_48");

            this.disconnectController[0] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller1_48");
            this.disconnectController[1] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller2_48");
            this.disconnectController[2] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller3_48");
            this.disconnectController[3] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller4_48");

            //------------------------------------------------
            // 選択可能な戦車の読み込み
            //------------------------------------------------
            for (int kind = 0; kind < MAX_TANK_KIND; kind++)
            {
                // Index-to-asset mapping for the selectable tanks: 0 TANK01, 1 TANK02, 2 TANK03, 3
                // TANK01BL, 4 TANK04. The same order is repeated for the spec images below, so
                // both lists must change together.
                switch (kind)
                {
                    case 0:
                        this.mdl_tanks[kind] = base.Game.Content.Load<Model>("Content//model//TANK01");
                        break;
                    case 1:
                        this.mdl_tanks[kind] = base.Game.Content.Load<Model>("Content//model//TANK02");
                        break;
                    case 2:
                        this.mdl_tanks[kind] = base.Game.Content.Load<Model>("Content//model//TANK03");
                        break;
                    case 3:
                        this.mdl_tanks[kind] = base.Game.Content.Load<Model>("Content//model//TANK01BL");
                        break;
                    case 4:
                        this.mdl_tanks[kind] = base.Game.Content.Load<Model>("Content//model//TANK04");
                        break;
                }
            }

            //------------------------------------------------
            // スペック表の画像の読み込みだよ
            //------------------------------------------------
            this.tex_TankPerformance[0] = this.game.Content.Load<Texture2D>("Content//sprite//TankPerformance//Tank01Performance");
            // Spec image order follows mdl_tanks, so index 3 pairs with the TANK01BL model and
            // index 4 with TANK04.
            this.tex_TankPerformance[1] = this.game.Content.Load<Texture2D>("Content//sprite//TankPerformance//Tank02Performance");
            this.tex_TankPerformance[2] = this.game.Content.Load<Texture2D>("Content//sprite//TankPerformance//Tank03Performance");
            this.tex_TankPerformance[3] = this.game.Content.Load<Texture2D>("Content//sprite//TankPerformance//Tank01BLPerformance");
            this.tex_TankPerformance[4] = this.game.Content.Load<Texture2D>("Content//sprite//TankPerformance//Tank04Performance");

            // Gives each drawn slot a model before the input methods start refreshing it on every
            // update; in single mode only the active slot gets one, matching the only slot that is
            // ever drawn in that mode.
            if (gamemode == 0)
            {
                switch (Game1.ActiveControlDevice)
                {
                    case PlayerIndex.One: //アクティブパッドがP1なら
                        this.P1_TankModel = this.mdl_tanks[this.P1_selectingtank];
                        break;
                    case PlayerIndex.Two: //アクティブパッドがP2なら
                        this.P2_TankModel = this.mdl_tanks[this.P2_selectingtank];
                        break;
                    case PlayerIndex.Three: //アクティブパッドがP3なら
                        this.P3_TankModel = this.mdl_tanks[this.P3_selectingtank];
                        break;
                    case PlayerIndex.Four: //アクティブパッドがP4なら
                        this.P4_TankModel = this.mdl_tanks[this.P4_selectingtank];
                        break;
                }
            }

            // All four slots start on mdl_tanks[0] because the constructor reset every selection
            // to 0.
            if (gamemode != 0)
            {
                this.P1_TankModel = this.mdl_tanks[this.P1_selectingtank];
                this.P2_TankModel = this.mdl_tanks[this.P2_selectingtank];
                this.P3_TankModel = this.mdl_tanks[this.P3_selectingtank];
                this.P4_TankModel = this.mdl_tanks[this.P4_selectingtank];
            }

            //----------------------------
            // ビューポートの取得だよー
            //----------------------------
            this.defaultViewport = game.Graphics.GraphicsDevice.Viewport;

            // Split mode derives four quadrants from the full viewport: each halves the width and
            // height, while X and Y are fixed pixel offsets of 512 and 300 rather than values
            // computed from defaultViewport.
            if (gamemode != 0)
            {
                // Viewport is a struct, so each assignment copies defaultViewport and the edits
                // below change only the copy.
                this.upleftViewport = this.defaultViewport;
                this.upleftViewport.Width = this.upleftViewport.Width / 2;
                this.upleftViewport.Height = this.upleftViewport.Height / 2;
                this.upleftViewport.X = 0;
                this.upleftViewport.Y = 0;

                this.uprightViewport = this.defaultViewport;
                this.uprightViewport.Width = this.uprightViewport.Width / 2;
                this.uprightViewport.Height = this.uprightViewport.Height / 2;
                this.uprightViewport.X = 512;
                this.uprightViewport.Y = 0;

                this.downleftViewport = this.defaultViewport;
                this.downleftViewport.Width = this.downleftViewport.Width / 2;
                this.downleftViewport.Height = this.downleftViewport.Height / 2;
                this.downleftViewport.X = 0;
                this.downleftViewport.Y = 300;

                this.downrightViewport = this.defaultViewport;
                this.downrightViewport.Width = this.downrightViewport.Width / 2;
                this.downrightViewport.Height = this.downrightViewport.Height / 2;
                this.downrightViewport.X = 512;
                this.downrightViewport.Y = 300;
            }
        }

        //---------------------------------
        // アンロード
        //---------------------------------
        protected override void UnloadContent()
        {
            // Only the base call runs here; every asset came from the game's content manager and
            // is not unloaded by this component.
            base.UnloadContent();
        }


        //-------------------------------------------------------
        // ゲームパッドの状態をアップデートするよ
        //-------------------------------------------------------
        public override void Update(GameTime gameTime)
        {
            //-----------------------------------
            // パッドの接続状態
            //-----------------------------------
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                // Classifies each pad for the icons. GetState is polled fresh here, apart from the
                // per-player states the input methods keep, so the icons reflect the pad as it is
                // this update.
                if (GamePad.GetState(index).IsConnected == false)
                {
                    this.padstates[(int)index] = 0; //ないとき0
                }
                else
                {
                    this.padstates[(int)index] = 1; //あるとき1
                }
                // Tested after the connection check, so the active pad always ends as 2; for
                // example, an active pad Two that is unplugged still gives padstates[1] = 2.
                if (Game1.ActiveControlDevice == index)
                {
                    this.padstates[(int)index] = 2; //アクティブパッドのとき2
                }
            }

            // Single mode polls only the active pad. Its entry sets flg_isEntryEnd directly, so
            // the game is started in the same update in which the player enters.
            if (gamemode == 0)
            {
                switch (Game1.ActiveControlDevice)
                {
                    case PlayerIndex.One: //アクティブパッドがP1なら
                        this.ChackP1InputState();
                        break;
                    case PlayerIndex.Two: //アクティブパッドがP2なら
                        this.ChackP2InputState();
                        break;
                    case PlayerIndex.Three: //アクティブパッドがP3なら
                        this.ChackP3InputState();
                        break;
                    case PlayerIndex.Four: //アクティブパッドがP4なら
                        this.ChackP4InputState();
                        break;
                }

                if (flg_isEntryEnd == true)
                {
                    // Hands over to the in-game component once the active player has entered or
                    // confirmed with A.
                    this.CallSingleGame();
                }

            }

            if (gamemode != 0)
            {
                // The active pad is always polled first; the other three are polled only while
                // entry is open, so once the countdown runs only the active pad can act, for
                // example by pressing B to withdraw and stop it.
                switch (Game1.ActiveControlDevice)
                {
                    case PlayerIndex.One: //アクティブパッドがP1なら
                        this.ChackP1InputState();
                        if (flg_isEntryEnd == false)
                        {
                            this.ChackP2InputState();
                            this.ChackP3InputState();
                            this.ChackP4InputState();
                        }
                        break;
                    case PlayerIndex.Two: //アクティブパッドがP2なら
                        this.ChackP2InputState();
                        if (flg_isEntryEnd == false)
                        {
                            this.ChackP1InputState();
                            this.ChackP3InputState();
                            this.ChackP4InputState();
                        }
                        break;
                    case PlayerIndex.Three: //アクティブパッドがP3なら
                        this.ChackP3InputState();
                        if (flg_isEntryEnd == false)
                        {
                            this.ChackP1InputState();
                            this.ChackP2InputState();
                            this.ChackP4InputState();
                        }
                        break;
                    case PlayerIndex.Four: //アクティブパッドがP4なら
                        this.ChackP4InputState();
                        if (flg_isEntryEnd == false)
                        {
                            this.ChackP1InputState();
                            this.ChackP2InputState();
                            this.ChackP3InputState();
                        }
                        break;
                }

                // Entry closes by itself when every pad counted at Initialize has entered; three
                // pads connected and three entries gives 3 == 3. The test also holds when no pad
                // was connected and nobody has entered, since then both counts are 0.
                if (cnt_ConnectingPadNum == cnt_TotalPlayers)
                {
                    flg_isEntryEnd = true;
                }

                if (flg_isEntryEnd == true)
                {
                    // The threshold is tested before this update's time is added, so CallMultiGame
                    // first runs on the update after the total reaches 5500 ms, about 5.5 seconds
                    // of game time. Later calls do nothing once Game1.ingame is set.
                    if (cnt_CountDown >= 5500)
                    {
                        this.CallMultiGame();
                    }
                    cnt_CountDown += gameTime.ElapsedGameTime.TotalMilliseconds;
                }               
            }
            base.Update(gameTime);
        }

        //----------------------------
        // 描画ね
        //----------------------------
        public override void Draw(GameTime gameTime)
        {
            // Cleared once before the per-player passes, which then set their own viewports.
            game.Graphics.GraphicsDevice.Clear(Color.CornflowerBlue);
            if (gamemode == 0) 
            {
                switch(Game1.ActiveControlDevice)
                {
                    case (PlayerIndex.One):
                        this.DrawP1ViewPort();
                        break;
                    case (PlayerIndex.Two):
                        this.DrawP2ViewPort();
                        break;
                    case (PlayerIndex.Three):
                        this.DrawP3ViewPort();
                        break;
                    case (PlayerIndex.Four):
                        this.DrawP4ViewPort();
                        break;
                }
                // The player's draw leaves the device on whatever viewport it last used; restoring
                // the full viewport puts the pad icons in screen coordinates along the top edge.
                this.game.Graphics.GraphicsDevice.Viewport = this.defaultViewport;

                // Pad icons for single mode are placed 48 pixels apart from x = 102.4 along y =
                // 18, so they do not overlap and their sort order does not matter.
                this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None);
                // Each switch maps the pad's padstates value to one of its three icon textures;
                // Update only stores 0, 1 or 2, so one icon is drawn per pad.
                switch (this.padstates[0])
                {
                    case 0:
                        sb.Draw(this.disconnectController[0], new Vector2(102.4f, 18.0f), Color.White);
                        break;
                    case 1:
                        sb.Draw(this.normalController[0], new Vector2(102.4f, 18.0f), Color.White);
                        break;
                    case 2:
                        sb.Draw(this.activeController[0], new Vector2(102.4f, 18.0f), Color.White);
                        break;
                }

                switch (this.padstates[1])
                {
                    case 0:
                        sb.Draw(this.disconnectController[1], new Vector2(150.4f, 18.0f), Color.White);
                        break;
                    case 1:
                        sb.Draw(this.normalController[1], new Vector2(150.4f, 18.0f), Color.White);
                        break;
                    case 2:
                        sb.Draw(this.activeController[1], new Vector2(150.4f, 18.0f), Color.White);
                        break;
                }

                switch (this.padstates[2])
                {
                    case 0:
                        sb.Draw(this.disconnectController[2], new Vector2(198.4f, 18.0f), Color.White);
                        break;
                    case 1:
                        sb.Draw(this.normalController[2], new Vector2(198.4f, 18.0f), Color.White);
                        break;
                    case 2:
                        sb.Draw(this.activeController[2], new Vector2(198.4f, 18.0f), Color.White);
                        break;
                }

                switch (this.padstates[3])
                {
                    case 0:
                        sb.Draw(this.disconnectController[3], new Vector2(246.4f, 18.0f), Color.White);
                        break;
                    case 1:
                        sb.Draw(this.normalController[3], new Vector2(246.4f, 18.0f), Color.White);
                        break;
                    case 2:
                        sb.Draw(this.activeController[3], new Vector2(246.4f, 18.0f), Color.White);
                        break;
                }
                sb.End();
            }

            // Split mode draws all four quadrants in a fixed order; each player method switches to
            // its own quadrant viewport before drawing.
            if (gamemode != 0)
            {
                this.DrawP1ViewPort();
                this.DrawP2ViewPort();
                this.DrawP3ViewPort();
                this.DrawP4ViewPort();


                // Countdown overlay, drawn over the whole screen after the quadrants while entry
                // is closed.
                if (flg_isEntryEnd == true)
                {
                    float rotation = 0f;
                    Vector2 origin = new Vector2(0,0);
                    float scale = 1;
                    float layerdepth = 0.5f;

                    game.Graphics.GraphicsDevice.Viewport = this.defaultViewport;
                    // Immediate mode draws in call order, so the mask at alpha 128 of 255 darkens
                    // the quadrants first and the panel and text land on top; SaveState restores
                    // the device state when the batch ends, so the overlay does not change the
                    // render state the quadrant passes left behind.
                    this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
                    sb.Draw(this.tex_FadeMask, new Vector2(0, 0), new Color(255, 255, 255, 128));

                    // Origin at the texture center with scale 0.5 places a half-size background
                    // panel centered on the screen.
                    origin = new Vector2(this.tex_BG.Width / 2, this.tex_BG.Height / 2);
                    scale = .5f;
                    sb.Draw(this.tex_BG, new Vector2(this.defaultViewport.Width / 2f, this.defaultViewport.Height / 2f), 
                        null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                    // The origin is measured from a one-digit sample so the text stays centered
                    // while the digit changes. The digit is (5500 - elapsed) / 1000 cast to int: 0
                    // ms shows 5, 1200 ms shows 4 (from 4.3), 5000 ms shows 0.
                    origin = font.MeasureString("Stand By :0".ToString(CultureInfo.InvariantCulture)) / 2;
                    this.sb.DrawString(font, "Stand By :".ToString(CultureInfo.InvariantCulture) + (int)((5500f - (float)(this.cnt_CountDown)) / 1000f),
                        new Vector2(this.defaultViewport.Width / 2f, this.defaultViewport.Height * 0.4f),
                        Color.Black, 0, origin, 1f, SpriteEffects.None, layerdepth);

                    // Cancel hint at 60% of the height, below the countdown text at 40%.
                    origin = font.MeasureString(this.str_Cansel) / 2;
                    sb.DrawString(this.font, this.str_Cansel,
                        new Vector2(this.defaultViewport.Width / 2f, this.defaultViewport.Height * 0.6f),
                        Color.Black, 0, origin, 1.0f, SpriteEffects.None, layerdepth);
                    this.sb.End();
                }
            }
            base.Draw(gameTime);
        }

        //------------------------------------------------------
        // ゲームに移る
        // シングルプレイ用
        //------------------------------------------------------
        private void CallSingleGame()
        {
            // Reuses Game1.ingame when it already exists and builds a single-play instance
            // otherwise, then adds it to the game's components so it starts updating and drawing.
            if(Game1.ingame == null)
            {
                Game1.ingame = new SOLLETRO_InGame(this.game, SOLLETRO_InGame.SINGLE_PLAY);
            }

            this.game.Components.Add(Game1.ingame);
        }


        //------------------------------------------------------
        // ゲームに移る
        // マルチプレイ用
        //------------------------------------------------------
        private void CallMultiGame()
        {
            //------------------------------------------------
            // 使われている戦車と乱数
            //------------------------------------------------
            seed = System.Environment.TickCount;
            // The generator is seeded from the system tick count; it is used only for slots whose
            // player did not enter, each pick uniform over 0..MAX_TANK_KIND-1.
            rnd = new System.Random(seed);

            // The whole block runs only while Game1.ingame is null, so the repeated calls Update
            // makes after the countdown ends do nothing once the game component exists.
            if(Game1.ingame == null)
            {
                // Entered players keep their chosen index: P1 entered on tank 2 gives P1_UseTank =
                // 2, while an absent P2 gets rnd.Next(5), a value from 0 to 4.
                if (Game1.P1_isentried == true)
                {
                    Game1.P1_UseTank = this.P1_selectingtank;
                }
                else
                {
                    Game1.P1_UseTank = rnd.Next(MAX_TANK_KIND);
                }
                if (Game1.P2_isentried == true)
                {
                    Game1.P2_UseTank = this.P2_selectingtank;
                }
                else
                {
                    Game1.P2_UseTank = rnd.Next(MAX_TANK_KIND);
                }
                if (Game1.P3_isentried == true)
                {
                    Game1.P3_UseTank = this.P3_selectingtank;
                }
                else
                {
                    Game1.P3_UseTank = rnd.Next(MAX_TANK_KIND);
                }
                if (Game1.P4_isentried == true)
                {
                    Game1.P4_UseTank = this.P4_selectingtank;
                }
                else
                {
                    Game1.P4_UseTank = rnd.Next(MAX_TANK_KIND);
                }

                //----------------------------
                // 使われるゲームモード
                //----------------------------
                if (cnt_TotalPlayers == 1)
                {
                    // The game mode follows the number of entered players, 1 to 4, not which slots
                    // they occupy; P2 and P4 entered gives the same mode as P1 and P2.
                    Game1.ingame = new SOLLETRO_InGame(this.game, SOLLETRO_InGame.MULTI_PLAY_1);
                }
                if (cnt_TotalPlayers == 2)
                {
                    Game1.ingame = new SOLLETRO_InGame(this.game, SOLLETRO_InGame.MULTI_PLAY_2);
                }
                if (cnt_TotalPlayers == 3)
                {
                    Game1.ingame = new SOLLETRO_InGame(this.game, SOLLETRO_InGame.MULTI_PLAY_3);
                }
                if (cnt_TotalPlayers == 4)
                {
                    Game1.ingame = new SOLLETRO_InGame(this.game, SOLLETRO_InGame.MULTI_PLAY_4);
                }
                // Adding the component hands control to the game; this screen is not removed here.
                this.game.Components.Add(Game1.ingame);
            }
        }

        /// <summary>
        /// Goes back to map selection; called in split mode when the active pad presses B without
        /// having entered.
        /// </summary>
        private void CallMapSelectScreen()
        {
            if (Game1.mapselectscreen == null)
            {
                Game1.mapselectscreen = new SOLLETRO_MapSelectScreen(this.game);
            }
            // Restores the full-screen viewport first, since the last quadrant draw leaves the
            // device set to a quadrant and the next screen would otherwise start drawing inside
            // it.
            this.game.Graphics.GraphicsDevice.Viewport = this.defaultViewport;
            this.game.Components.Add(Game1.mapselectscreen);
        }


        //------------------------------------------------------
        // タイトルへ戻る
        //------------------------------------------------------
        private void CallTitleScreen()
        {
            // Called only from the single-mode B path, where Draw already ends on the full-screen
            // viewport, so no viewport reset is done before adding the title screen.
            if(Game1.titlescreen_main == null)
            {
                Game1.titlescreen_main = new SOLLETRO_TitleScreen_main(this.game);
            }
            this.game.Components.Add(Game1.titlescreen_main);
        }

        /// <summary>
        /// Handles player 1's pad for one update. Start, entry, withdrawal and tank browsing run
        /// only when the pad state differs from the one stored last time, while the press interval
        /// counter, previous state, displayed model and spin angle are updated on every call.
        /// </summary>
        private void ChackP1InputState()
        {
            // Comparing whole GamePadState values skips all handling when the pad is unchanged. A
            // and B are read as levels (Pressed), not edges, so cnt_KeySensitivity compared with
            // Game1.KEYSENSITIVITY keeps a held button from acting again on every changed update.
            if(this.P1_padstate != GamePad.GetState(PlayerIndex.One))
            {
                this.P1_padstate = GamePad.GetState(PlayerIndex.One);
                // A connected pad sets gamepad_isconnect[0], which the split-mode draw uses to
                // choose between the background with the tank and the no-signal image.
                if (P1_padstate.IsConnected == true)
                {
                    gamepad_isconnect[0] = true;
                    // The start test for the active pad runs before the entry test, so the A press
                    // that enters a player cannot also start: at this point P1_isentried is still
                    // false. When four players are in, A starts without waiting on the interval
                    // counter.
                    if (Game1.ActiveControlDevice == PlayerIndex.One)
                    {
                        if (((this.cnt_TotalPlayers == 4) ||
                            ((this.cnt_KeySensitivity[0] >= Game1.KEYSENSITIVITY) && (Game1.P1_isentried == true))) &&
                            this.P1_padstate.Buttons.A == ButtonState.Pressed)
                        {
                            this.cnt_KeySensitivity[0] = 0;
                            // In split mode starting also needs at least one entered player;
                            // single mode sets the flag without that check.
                            if (gamemode != 0)
                            {
                                if (this.cnt_TotalPlayers >= 1)
                                {
                                    flg_isEntryEnd = true;
                                }
                            }
                            if (gamemode == 0)
                            {
                                flg_isEntryEnd = true;
                            }
                        }
                    }

                    // Entry needs the interval counter to have reached Game1.KEYSENSITIVITY and A
                    // down; the counter is reset so the next accepted press waits again.
                    if (Game1.P1_isentried == false)
                    {
                        if (this.cnt_KeySensitivity[0] >= Game1.KEYSENSITIVITY)
                        {
                            if (this.P1_padstate.Buttons.A == ButtonState.Pressed)
                            {
                                this.cnt_KeySensitivity[0] = 0;
                                // In trial mode only tank indices 0 and 1 may enter; any higher
                                // index plays a refusal cue and leaves the player out, and the
                                // draw code marks those indices with tex_Trialseel.
                                if (Guide.IsTrialMode)
                                {
                                    if (P1_selectingtank < 2)
                                    {
                                        // Entry raises the player count (capped at 4), records the
                                        // chosen tank in Game1 and adds P1's weight 1 to
                                        // cnt_multiplaykind.
                                        this.cnt_TotalPlayers++;
                                        
                                        if(this.cnt_TotalPlayers > 4)
                                        {
                                            this.cnt_TotalPlayers = 4;
                                        }

                                        Game1.P1_isentried = true;
                                        Game1.P1_UseTank = this.P1_selectingtank;
                                        cnt_multiplaykind++;
                                        // Single mode finishes at once on entry: a cue plays and
                                        // the next check in Update calls CallSingleGame.
                                        if (gamemode == 0)
                                        {
                                            game.XACTSB.GetCue("gun09_r").Play();
                                            flg_isEntryEnd = true; 
                                        }
                                    }
                                    else
                                    {
                                        game.XACTSB.GetCue("beep00").Play();
                                    }
                                }
                                else
                                {
                                    // Same entry steps as the trial branch, without the tank index
                                    // restriction.
                                    this.cnt_TotalPlayers++;

                                    if (this.cnt_TotalPlayers > 4)
                                    {
                                        this.cnt_TotalPlayers = 4;
                                    }

                                    Game1.P1_isentried = true;
                                    Game1.P1_UseTank = this.P1_selectingtank;
                                    cnt_multiplaykind++;
                                    if (gamemode == 0)
                                    {
                                        game.XACTSB.GetCue("gun09_r").Play();
                                        flg_isEntryEnd = true;
                                    }
                                }
                            }
                        }
                    }

                    // B on the active pad: if P1 has not entered it leaves the screen, to the
                    // title in single mode or to map select in split mode; if entered in split
                    // mode it withdraws P1 and stops any countdown by clearing flg_isEntryEnd and
                    // cnt_CountDown.
                    if (Game1.ActiveControlDevice == PlayerIndex.One)
                    {
                        if (this.cnt_KeySensitivity[0] >= Game1.KEYSENSITIVITY)
                        {
                            if (this.P1_padstate.Buttons.B == ButtonState.Pressed)
                            {
                                this.cnt_KeySensitivity[0] = 0;
                                // In single mode an entered player's B does nothing here, since
                                // entering there has already ended the screen.
                                if (gamemode == 0)
                                {
                                    if(Game1.P1_isentried == false)
                                    {
                                        CallTitleScreen();
                                    }
                                }
                                if (gamemode != 0)
                                {
                                    if (Game1.P1_isentried == false)
                                    {
                                        CallMapSelectScreen();
                                    }
                                    else
                                    {
                                        this.cnt_TotalPlayers--;
                                        if (this.cnt_TotalPlayers < 0)
                                        {
                                            this.cnt_TotalPlayers = 0;
                                        }
                                        Game1.P1_isentried = false;
                                        flg_isEntryEnd = false;
                                        this.cnt_CountDown = 0;
                                        this.cnt_multiplaykind--;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // B on a non-active pad only withdraws that player's own entry;
                        // flg_isEntryEnd and the countdown are left as they are.
                        if ((Game1.P1_isentried == true))
                        {
                            if ((this.cnt_KeySensitivity[0] >= Game1.KEYSENSITIVITY))
                            {
                                if (this.P1_padstate.Buttons.B == ButtonState.Pressed)
                                {
                                    this.cnt_KeySensitivity[0] = 0;
                                    this.cnt_TotalPlayers--;
                                    if (this.cnt_TotalPlayers < 0)
                                    {
                                        this.cnt_TotalPlayers = 0;
                                    }
                                    Game1.P1_isentried = false;
                                    this.cnt_multiplaykind--;
                                }
                            }
                        }
                    }

                    // Browsing is locked once entered. Right moves up with wrap-around: index 4
                    // plus one gives 5, which exceeds MAX_TANK_KIND-1 and wraps to 0. The press
                    // counts only on the update the direction goes down.
                    if (Game1.P1_isentried == false)
                    {
                        if (P1_padstate.IsButtonDown(Buttons.DPadRight) && P1_LastGamePadStates.IsButtonUp(Buttons.DPadRight) ||
                            P1_padstate.IsButtonDown(Buttons.LeftThumbstickRight) && P1_LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickRight))
                        {
                            // Browsing resets the interval counter, so an A press right after
                            // changing tank has to wait KEYSENSITIVITY updates before it enters.
                            cnt_KeySensitivity[0] = 0;
                            game.XACTSB.GetCue("pi73").Play();
                            this.P1_selectingtank++;
                            if(this.P1_selectingtank > MAX_TANK_KIND-1)
                            {
                                this.P1_selectingtank = 0;
                            }
                        }
                    }
                    if (Game1.P1_isentried == false)
                    {

                        // Left moves down and wraps 0 to MAX_TANK_KIND-1, that is 4. The D-pad and
                        // the left thumbstick are alternatives; a fresh press on either counts.
                        if ((P1_padstate.IsButtonDown(Buttons.DPadLeft) && P1_LastGamePadStates.IsButtonUp(Buttons.DPadLeft)) ||
                            (P1_padstate.IsButtonDown(Buttons.LeftThumbstickLeft)) && P1_LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickLeft))
                        {
                            cnt_KeySensitivity[0] = 0;
                            game.XACTSB.GetCue("pi73").Play();
                            this.P1_selectingtank--;
                            if (this.P1_selectingtank < 0)
                            {
                                this.P1_selectingtank = MAX_TANK_KIND-1;
                            }
                        }
                    }
                }
                else
                {
                    // A pad that reports disconnected is flagged so the split-mode draw shows the
                    // no-signal image for this slot.
                    gamepad_isconnect[0] = false;
                }
            }
            // These steps run every call, changed pad or not: the counter grows by one per update,
            // the current state is saved for the next edge test, and the displayed model follows
            // the selection.
            this.cnt_KeySensitivity[0]++;
            P1_LastGamePadStates = P1_padstate;
            this.P1_TankModel = this.mdl_tanks[this.P1_selectingtank];
                    

            // An unentered tank spins 1 degree per update and resets to 0 once it reaches 360
            // degrees, about 360 updates per turn; an entered tank is held at angle 0.
            if (Game1.P1_isentried == false)
            {
                this.ang_tanks[0] += MathHelper.ToRadians(1f);
                if (MathHelper.ToDegrees(this.ang_tanks[0]) >= 360f)
                {
                    this.ang_tanks[0] = 0f;
                }
            }
            else
            {
                if (Game1.P1_isentried == true)
                {
                    this.ang_tanks[0] = 0f;
                }
            }
        }
        /// <summary>
        /// Player 2's version of the same flow, using index 1 in the per-player arrays and weight 2
        /// in cnt_multiplaykind; it also reads the keyboard whenever the pad state changes.
        /// </summary>
        private void ChackP2InputState()
        {
            if (this.P2_padstate != GamePad.GetState(PlayerIndex.Two))
            {
                this.P2_padstate = GamePad.GetState(PlayerIndex.Two);
                this.P2_keystate = Microsoft.Xna.Framework.Input.Keyboard.GetState();
                if (P2_padstate.IsConnected == true)
                {
                    gamepad_isconnect[1] = true;
                    if (Game1.ActiveControlDevice == PlayerIndex.Two)
                    {
                        // Same ordering as for P1: start is tested before entry, so entering and
                        // starting need two separate A presses unless four players are already in.
                        if (((this.cnt_TotalPlayers == 4) ||
                            ((this.cnt_KeySensitivity[1] >= Game1.KEYSENSITIVITY) && (Game1.P2_isentried == true))) &&
                            (this.P2_padstate.Buttons.A == ButtonState.Pressed))
                        {
                            this.cnt_KeySensitivity[1] = 0;
                            if (gamemode != 0)
                            {
                                if (this.cnt_TotalPlayers >= 1)
                                {
                                    flg_isEntryEnd = true;
                                }
                            }
                            if (gamemode == 0)
                            {
                                flg_isEntryEnd = true;
                            }
                        }
                    }
                    
                    if (Game1.P2_isentried == false)
                    {
                        if (this.cnt_KeySensitivity[1] >= Game1.KEYSENSITIVITY)
                        {
                            if (this.P2_padstate.Buttons.A == ButtonState.Pressed)
                            {
                                this.cnt_KeySensitivity[1] = 0;
                                // Trial rule as for P1: indices above 1 refuse entry with a cue.
                                if (Guide.IsTrialMode)
                                {
                                    if (P2_selectingtank < 2)
                                    {
                                        this.cnt_TotalPlayers++;

                                        if (this.cnt_TotalPlayers > 4)
                                        {
                                            this.cnt_TotalPlayers = 4;
                                        }

                                        Game1.P2_isentried = true;
                                        Game1.P2_UseTank = this.P2_selectingtank;
                                        // Weight 2 for P2; with P1 also in, cnt_multiplaykind
                                        // becomes 1 + 2 = 3.
                                        cnt_multiplaykind+=2;
                                        if (gamemode == 0)
                                        {
                                            game.XACTSB.GetCue("gun09_r").Play();
                                            flg_isEntryEnd = true; 
                                        }
                                    }
                                    else
                                    {
                                        game.XACTSB.GetCue("beep00").Play();
                                    }
                                }
                                else
                                {
                                    this.cnt_TotalPlayers++;

                                    if (this.cnt_TotalPlayers > 4)
                                    {
                                        this.cnt_TotalPlayers = 4;
                                    }

                                    Game1.P2_isentried = true;
                                    Game1.P2_UseTank = this.P2_selectingtank;
                                    cnt_multiplaykind+=2;
                                    if (gamemode == 0)
                                    {
                                        game.XACTSB.GetCue("gun09_r").Play();
                                        flg_isEntryEnd = true;
                                    }
                                }
                            }
                        }
                    }

                    // Active-pad B for P2: leaves to the title or map select when not entered, or
                    // in split mode withdraws P2 and resets the countdown.
                    if (Game1.ActiveControlDevice == PlayerIndex.Two)
                    {
                        if (this.cnt_KeySensitivity[1] >= Game1.KEYSENSITIVITY)
                        {
                            if (this.P2_padstate.Buttons.B == ButtonState.Pressed)
                            {
                                this.cnt_KeySensitivity[1] = 0;
                                if(gamemode == 0)
                                {
                                    if(Game1.P2_isentried == false)
                                    {
                                        CallTitleScreen();
                                    }
                                }

                                if(gamemode != 0)
                                {
                                    if(Game1.P2_isentried == false)
                                    {
                                        CallMapSelectScreen();
                                    }
                                    else
                                    {
                                        this.cnt_TotalPlayers--;
                                        if (this.cnt_TotalPlayers < 0)
                                        {
                                            this.cnt_TotalPlayers = 0;
                                        }
                                        Game1.P2_isentried = false;
                                        flg_isEntryEnd = false;
                                        this.cnt_CountDown = 0;
                                        cnt_multiplaykind-=2;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Withdrawal from a non-active P2 pad subtracts the same weight 2 and
                        // lowers the player count, floored at 0.
                        if ((Game1.P2_isentried == true))
                        {
                            if ((this.cnt_KeySensitivity[1] >= Game1.KEYSENSITIVITY))
                            {
                                if (this.P2_padstate.Buttons.B == ButtonState.Pressed)
                                {
                                    this.cnt_KeySensitivity[1] = 0;
                                    this.cnt_TotalPlayers--;
                                    if (this.cnt_TotalPlayers < 0)
                                    {
                                        this.cnt_TotalPlayers = 0;
                                    }
                                    Game1.P2_isentried = false;
                                    cnt_multiplaykind-=2;
                                }
                            }
                        }
                    }

                    // Browsing for P2 uses the same edge test against P2_LastGamePadStates and the
                    // same wrap between 0 and 4.
                    if (Game1.P2_isentried == false)
                    {
                        if ((P2_padstate.IsButtonDown(Buttons.DPadRight) && P2_LastGamePadStates.IsButtonUp(Buttons.DPadRight)) ||
                            P2_padstate.IsButtonDown(Buttons.LeftThumbstickRight) && P2_LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickRight))
                        {
                            cnt_KeySensitivity[1] = 0;
                            game.XACTSB.GetCue("pi73").Play();
                            this.P2_selectingtank++;
                            if (this.P2_selectingtank > MAX_TANK_KIND-1)
                            {
                                this.P2_selectingtank = 0;
                            }
                        }
                    }
                    if (Game1.P2_isentried == false)
                    {
                        if ((P2_padstate.IsButtonDown(Buttons.DPadLeft) && P2_LastGamePadStates.IsButtonUp(Buttons.DPadLeft)) ||
                            (P2_padstate.IsButtonDown(Buttons.LeftThumbstickLeft)) && P2_LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickLeft))
                        {
                            cnt_KeySensitivity[1] = 0;
                            game.XACTSB.GetCue("pi73").Play();
                            this.P2_selectingtank--;
                            if (this.P2_selectingtank < 0)
                            {
                                this.P2_selectingtank = MAX_TANK_KIND-1;
                            }
                        }
                    }
                }
                else
                {
                    gamepad_isconnect[1] = false;
                }
            }
            // Counter, previous state and model are updated on every call, as for P1.
            this.cnt_KeySensitivity[1]++;
            P2_LastGamePadStates = P2_padstate;
            this.P2_TankModel = this.mdl_tanks[this.P2_selectingtank];
            
            // Spin angle for slot 1, reset to face front (0) once P2 has entered.
            if (Game1.P2_isentried == false)
            {
                this.ang_tanks[1] += MathHelper.ToRadians(1f);
                if (MathHelper.ToDegrees(this.ang_tanks[1]) >= 360f)
                {
                    this.ang_tanks[1] = 0f;
                }
            }
            else
            {
                if (Game1.P2_isentried == true)
                {
                    this.ang_tanks[1] = 0f;
                }
            }
        }
        /// <summary>
        /// Player 3's version of the flow, with index 2 and weight 4; here the keyboard also acts,
        /// F1 entering and F2 withdrawing.
        /// </summary>
        private void ChackP3InputState()
        {
            if (this.P3_padstate != GamePad.GetState(PlayerIndex.Three))
            {
                this.P3_padstate = GamePad.GetState(PlayerIndex.Three);
                // The keyboard is read only inside the changed-pad block, so F1 and F2 act only on
                // updates where pad 3's state also changed and pad 3 is connected.
                this.P3_keystate = Keyboard.GetState();
                if (P3_padstate.IsConnected == true)
                {
                    gamepad_isconnect[2] = true;

                    if (Game1.ActiveControlDevice == PlayerIndex.Three)
                    {
                        if (((this.cnt_TotalPlayers == 4) ||
                            ((this.cnt_KeySensitivity[2] >= Game1.KEYSENSITIVITY) && (Game1.P3_isentried == true))) &&
                            (this.P3_padstate.Buttons.A == ButtonState.Pressed))
                        {
                            this.cnt_KeySensitivity[2] = 0;
                            if (gamemode != 0)
                            {
                                if (this.cnt_TotalPlayers >= 1)
                                {
                                    flg_isEntryEnd = true;
                                }
                            }
                            if (gamemode == 0)
                            {
                                flg_isEntryEnd = true;
                            }
                        }
                    }
                        
                    if (Game1.P3_isentried == false)
                    {
                        // F1 bypasses the interval counter, while A still has to wait for it.
                        if (((this.cnt_KeySensitivity[2] >= Game1.KEYSENSITIVITY) && (this.P3_padstate.Buttons.A == ButtonState.Pressed)) ||
                            (this.P3_keystate.IsKeyDown(Keys.F1)))
                        {
                            this.cnt_KeySensitivity[2] = 0;
                            if (Guide.IsTrialMode)
                            {
                                if (P3_selectingtank < 2)
                                {
                                    this.cnt_TotalPlayers++;

                                    if (this.cnt_TotalPlayers > 4)
                                    {
                                        this.cnt_TotalPlayers = 4;
                                    }

                                    Game1.P3_isentried = true;
                                    Game1.P3_UseTank = this.P3_selectingtank;
                                    // Weight 4 for P3; P1 and P3 in gives 1 + 4 = 5.
                                    cnt_multiplaykind+=4;
                                    if (gamemode == 0)
                                    {
                                        game.XACTSB.GetCue("gun09_r").Play();
                                        flg_isEntryEnd = true; 
                                    }
                                }
                                else
                                {
                                    game.XACTSB.GetCue("beep00").Play();
                                }
                            }
                            else
                            {
                                this.cnt_TotalPlayers++;

                                if (this.cnt_TotalPlayers > 4)
                                {
                                    this.cnt_TotalPlayers = 4;
                                }

                                Game1.P3_isentried = true;
                                Game1.P3_UseTank = this.P3_selectingtank;
                                cnt_multiplaykind+=4;
                                if (gamemode == 0)
                                {
                                    game.XACTSB.GetCue("gun09_r").Play();
                                    flg_isEntryEnd = true;
                                }
                            }
                        }
                    }

                    // Active-pad B for P3 follows the same leave or withdraw rules as the other
                    // players.
                    if (Game1.ActiveControlDevice == PlayerIndex.Three)
                    {
                        if (this.cnt_KeySensitivity[2] >= Game1.KEYSENSITIVITY)
                        {
                            if (this.P3_padstate.Buttons.B == ButtonState.Pressed)
                            {
                                this.cnt_KeySensitivity[2] = 0;
                                if(gamemode == 0)
                                {
                                    if(Game1.P3_isentried == false)
                                    {
                                        CallTitleScreen();
                                    }
                                }

                                if(gamemode != 0)
                                {
                                    if(Game1.P3_isentried == false)
                                    {
                                        CallMapSelectScreen();
                                    }
                                    else
                                    {
                                        this.cnt_TotalPlayers--;
                                        if (this.cnt_TotalPlayers < 0)
                                        {
                                            this.cnt_TotalPlayers = 0;
                                        }
                                        Game1.P3_isentried = false;
                                        flg_isEntryEnd = false;
                                        this.cnt_CountDown = 0;
                                        cnt_multiplaykind-=4;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if ((Game1.P3_isentried == true))
                        {
                            // Withdrawal accepts B after the interval or F2 at any time; && binds
                            // tighter than ||, so the F2 test stands on its own.
                            if ((this.cnt_KeySensitivity[2] >= Game1.KEYSENSITIVITY) && (this.P3_padstate.Buttons.B == ButtonState.Pressed) ||
                                (this.P3_keystate.IsKeyDown(Keys.F2)))
                            {
                                this.cnt_KeySensitivity[2] = 0;
                                this.cnt_TotalPlayers--;
                                if (this.cnt_TotalPlayers < 0)
                                {
                                    this.cnt_TotalPlayers = 0;
                                }
                                Game1.P3_isentried = false;
                                cnt_multiplaykind-=4;
                            }
                        }
                    }

                    // Right wraps 4 to 0 and left wraps 0 to 4, as for the other players; index 0
                    // minus one gives -1, which is caught below.
                    if (Game1.P3_isentried == false)
                    {
                        if ((P3_padstate.IsButtonDown(Buttons.DPadRight) && P3_LastGamePadStates.IsButtonUp(Buttons.DPadRight)) ||
                            P3_padstate.IsButtonDown(Buttons.LeftThumbstickRight) && P3_LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickRight))
                        {
                            cnt_KeySensitivity[2] = 0;
                            game.XACTSB.GetCue("pi73").Play();
                            this.P3_selectingtank++;
                            if (this.P3_selectingtank > MAX_TANK_KIND-1)
                            {
                                this.P3_selectingtank = 0;
                            }
                        }
                    }
                    if (Game1.P3_isentried == false)
                    {
                        if ((P3_padstate.IsButtonDown(Buttons.DPadLeft) && P3_LastGamePadStates.IsButtonUp(Buttons.DPadLeft)) ||
                            (P3_padstate.IsButtonDown(Buttons.LeftThumbstickLeft)) && P3_LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickLeft))
                        {
                            cnt_KeySensitivity[2] = 0;
                            game.XACTSB.GetCue("pi73").Play();
                            this.P3_selectingtank--;
                            if (this.P3_selectingtank < 0)
                            {
                                this.P3_selectingtank = MAX_TANK_KIND-1;
                            }
                        }
                    }
                }
                else
                {
                    gamepad_isconnect[2] = false;
                }
            }
            // Per-call updates for slot 2, run whether or not the pad changed.
            this.cnt_KeySensitivity[2]++;
            P3_LastGamePadStates = P3_padstate;
            this.P3_TankModel = this.mdl_tanks[this.P3_selectingtank];
            
            // Spin for slot 2, frozen at 0 once P3 has entered.
            if (Game1.P3_isentried == false)
            {
                this.ang_tanks[2] += MathHelper.ToRadians(1f);
                if (MathHelper.ToDegrees(this.ang_tanks[2]) >= 360f)
                {
                    this.ang_tanks[2] = 0f;
                }
            }
            else
            {
                if (Game1.P3_isentried == true)
                {
                    this.ang_tanks[2] = 0f;
                }
            }
        }
        /// <summary>
        /// Player 4's version of the flow, with index 3 and weight 8; F3 enters and F4 withdraws
        /// next to the pad buttons.
        /// </summary>
        private void ChackP4InputState()
        {
            if (this.P4_padstate != GamePad.GetState(PlayerIndex.Four))
            {
                this.P4_padstate = GamePad.GetState(PlayerIndex.Four);
                this.P4_keystate = Keyboard.GetState();
                if (P4_padstate.IsConnected == true)
                {
                    gamepad_isconnect[3] = true;
                    if (Game1.ActiveControlDevice == PlayerIndex.Four)
                    {
                        if (((this.cnt_TotalPlayers == 4) ||
                            ((this.cnt_KeySensitivity[3] >= Game1.KEYSENSITIVITY) && (Game1.P4_isentried == true))) &&
                            (this.P4_padstate.Buttons.A == ButtonState.Pressed))
                        {
                            this.cnt_KeySensitivity[3] = 0;
                            if (gamemode != 0)
                            {
                                if (this.cnt_TotalPlayers >= 1)
                                {
                                    flg_isEntryEnd = true;
                                }
                            }
                            if (gamemode == 0)
                            {
                                flg_isEntryEnd = true;
                            }
                        }
                    }
                    
                    if (Game1.P4_isentried == false)
                    {
                        // As for P3, && binds tighter than ||: A needs the interval counter, F3
                        // does not.
                        if ((this.cnt_KeySensitivity[3] >= Game1.KEYSENSITIVITY) && (this.P4_padstate.Buttons.A == ButtonState.Pressed) ||
                            (this.P4_keystate.IsKeyDown(Keys.F3)))
                        {
                            this.cnt_KeySensitivity[3] = 0;
                            if(Guide.IsTrialMode)
                            {
                                if (P4_selectingtank < 2)
                                {
                                    this.cnt_TotalPlayers++;

                                    if (this.cnt_TotalPlayers > 4)
                                    {
                                        this.cnt_TotalPlayers = 4;
                                    }

                                    Game1.P4_isentried = true;
                                    Game1.P4_UseTank = this.P4_selectingtank;
                                    // Weight 8 for P4; all four players in gives 1 + 2 + 4 + 8 =
                                    // 15.
                                    cnt_multiplaykind+=8;
                                    if (gamemode == 0)
                                    {
                                        game.XACTSB.GetCue("gun09_r").Play();
                                        flg_isEntryEnd = true; 
                                    }
                                }
                                else
                                {
                                    game.XACTSB.GetCue("beep00").Play();
                                }
                            }
                            else
                            {
                                this.cnt_TotalPlayers++;

                                if (this.cnt_TotalPlayers > 4)
                                {
                                    this.cnt_TotalPlayers = 4;
                                }

                                Game1.P4_isentried = true;
                                Game1.P4_UseTank = this.P4_selectingtank;
                                cnt_multiplaykind+=8;
                                if (gamemode == 0)
                                {
                                    game.XACTSB.GetCue("gun09_r").Play();
                                    flg_isEntryEnd = true;
                                }
                            }
                        }
                    }

                    // Active-pad B for P4: leave the screen when not entered, or in split mode
                    // withdraw and reset the countdown.
                    if (Game1.ActiveControlDevice == PlayerIndex.Four)
                    {
                        if (this.cnt_KeySensitivity[3] >= Game1.KEYSENSITIVITY)
                        {
                            if (this.P4_padstate.Buttons.B == ButtonState.Pressed)
                            {
                                this.cnt_KeySensitivity[3] = 0;
                                if (gamemode == 0)
                                {
                                    if (Game1.P4_isentried == false)
                                    {
                                        CallTitleScreen();
                                    }
                                }

                                if (gamemode != 0)
                                {
                                    if (Game1.P4_isentried == false)
                                    {
                                        CallMapSelectScreen();
                                    }
                                    else
                                    {
                                        this.cnt_TotalPlayers--;
                                        if (this.cnt_TotalPlayers < 0)
                                        {
                                            this.cnt_TotalPlayers = 0;
                                        }
                                        Game1.P4_isentried = false;
                                        flg_isEntryEnd = false;
                                        this.cnt_CountDown = 0;
                                        cnt_multiplaykind-=8;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if ((Game1.P4_isentried == true))
                        {
                            // Non-active withdrawal for P4 accepts B after the interval or F4 at
                            // any time.
                            if ((this.cnt_KeySensitivity[3] >= Game1.KEYSENSITIVITY) && (this.P4_padstate.Buttons.B == ButtonState.Pressed) ||
                                (this.P4_keystate.IsKeyDown(Keys.F4)))
                            {
                                this.cnt_KeySensitivity[3] = 0;
                                this.cnt_TotalPlayers--;
                                if (this.cnt_TotalPlayers < 0)
                                {
                                    this.cnt_TotalPlayers = 0;
                                }
                                Game1.P4_isentried = false;
                                cnt_multiplaykind-=8;
                            }
                        }
                    }

                    if (Game1.P4_isentried == false)
                    {
                        // Same fresh-press test and wrap between 0 and 4 as the other players.
                        if ((P4_padstate.IsButtonDown(Buttons.DPadRight) && P4_LastGamePadStates.IsButtonUp(Buttons.DPadRight)) ||
                            P4_padstate.IsButtonDown(Buttons.LeftThumbstickRight) && P4_LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickRight))
                        {
                            cnt_KeySensitivity[3] = 0;
                            game.XACTSB.GetCue("pi73").Play();
                            this.P4_selectingtank++;
                            if (this.P4_selectingtank > MAX_TANK_KIND - 1)
                            {
                                this.P4_selectingtank = 0;
                            }
                        }
                    }
                    if (Game1.P4_isentried == false)
                    {
                        if ((P4_padstate.IsButtonDown(Buttons.DPadLeft) && P4_LastGamePadStates.IsButtonUp(Buttons.DPadLeft)) ||
                            (P4_padstate.IsButtonDown(Buttons.LeftThumbstickLeft)) && P4_LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickLeft))
                        {
                            cnt_KeySensitivity[3] = 0;
                            game.XACTSB.GetCue("pi73").Play();
                            this.P4_selectingtank--;
                            if (this.P4_selectingtank < 0)
                            {
                                this.P4_selectingtank = MAX_TANK_KIND - 1;
                            }
                        }
                    }
                }
                else
                {
                    gamepad_isconnect[3] = false;
                }
            }
            // Per-call updates for slot 3, run whether or not the pad changed.
            this.cnt_KeySensitivity[3]++;
            P4_LastGamePadStates = P4_padstate;
            this.P4_TankModel = this.mdl_tanks[this.P4_selectingtank];
            
            // Spin for slot 3, reset to 0 once P4 has entered.
            if (Game1.P4_isentried == false)
            {
                this.ang_tanks[3] += MathHelper.ToRadians(1f);
                if (MathHelper.ToDegrees(this.ang_tanks[3]) >= 360f)
                {
                    this.ang_tanks[3] = 0f;
                }
            }
            else
            {
                if (Game1.P4_isentried == true)
                {
                    this.ang_tanks[3] = 0f;
                }
            }
        }

        /// <summary>
        /// Draws player 1's view: full screen in single mode, upper-left quadrant in split mode.
        /// Each sprite pass is ended before the 3D model draw and reopened after it, and the method
        /// ends by resetting depth, blending, alpha test and sampler state for whatever draws next.
        /// </summary>
        private void DrawP1ViewPort()
        {
            float rotation = 0f;
            Vector2 origin = new Vector2(0, 0);
            Vector2 origin_performance = new Vector2(0, 0);
            // Centering origin for the prompt text, chosen from the entry state; the text branches
            // below reuse it until origin is replaced for the arrows.
            if (Game1.P1_isentried == false)
            {
                origin = this.font.MeasureString(this.str_Waiting) / 2;
            }
            else
            {
                if (Game1.P1_isentried == true)
                {
                    origin = this.font.MeasureString(this.str_Cansel) / 2;
                }
            }
            
            float scale = 1;
            float layerdepth = 0.5f;


            if(this.gamemode == 0)
            {
                // Single mode: full viewport, background sprite first, then the model drawn over
                // it.
                this.game.Graphics.GraphicsDevice.Viewport = this.defaultViewport;
                this.game.Graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

                rotation = 0;
                scale = 1;
                layerdepth = 0.5f;
                // Immediate sorting draws in call order, so layer depth plays no part in this
                // pass.
                this.sb.Begin(SpriteBlendMode.AlphaBlend,SpriteSortMode.Immediate, SaveStateMode.None);

                this.sb.Draw(this.tex_BG, new Vector2(0, 0), null, Color.White, rotation,
                    new Vector2(0, 0), 1.0f, SpriteEffects.None, layerdepth);
                this.sb.End();
                
                // Bone transforms are copied into an array sized to the current model's bone
                // count; it is reallocated on each draw because the model changes with the
                // selection.
                this.P1_transforms = new Matrix[this.P1_TankModel.Bones.Count];
                this.P1_TankModel.CopyAbsoluteBoneTransformsTo(this.P1_transforms);
        
                // SpriteBatch changes render state when it begins, depth buffering among it, so
                // depth buffering is switched back on before the mesh is drawn.
                this.game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                this.game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                foreach (ModelMesh mesh in this.P1_TankModel.Meshes)
                {
                    foreach (BasicEffect basicEffect in mesh.Effects)
                    {
                        // Each effect gets default lighting, full opacity and this player's
                        // camera; World is a Y-axis rotation by ang_tanks[0] about the origin, the
                        // translation being zero.
                        basicEffect.EnableDefaultLighting();
                        basicEffect.PreferPerPixelLighting = true;
                        basicEffect.Alpha = 1.0f;
                        basicEffect.World = Matrix.CreateRotationY(this.ang_tanks[0]) * 
                            Matrix.CreateTranslation(new Vector3(0f, 0f, 0f));
                        basicEffect.View = this.P1_entrycamera.mat_View;
                        basicEffect.Projection = this.P1_entrycamera.mat_proj;
                    }
                    // Draws the mesh with the effects configured just above.
                    mesh.Draw();
                }

                rotation = 0;
                scale = 1;
                layerdepth = 0.5f;
                this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

                //------------------------------------------
                // W主っぽいところの描画
                //------------------------------------------
                if (Guide.IsTrialMode) //トライアルモードなら
                {
                    // A tank that trial mode cannot enter shows tex_Trialseel centered at three
                    // times its size, rotated and scaled about (64, 64), in place of the entry
                    // prompt.
                    if (P1_selectingtank > 1) //体験版で選べない戦車を選んでたら
                    {
                        rotation = 0;
                        origin = new Vector2(64, 64);
                        scale = 3;
                        layerdepth = 0.0f;
                        sb.Draw(tex_Trialseel, new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height / 2), 
                            null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                       }
                       else if (Game1.P1_isentried == false)
                    {
                          scale = 1;
                          rotation = 0;
                          this.sb.DrawString(this.font, this.str_Waiting,
                              new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height * 0.8f),
                              Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                      }
                    else if (Game1.P1_isentried == true)
                    {
                        scale = 1;
                        rotation = 0;
                    }
                }
                else if (Game1.P1_isentried == false)
                {
                    // Outside trial mode an unentered player sees the waiting prompt at 80% of the
                    // screen height.
                    scale = 1;
                    rotation = 0;
                    this.sb.DrawString(this.font, this.str_Waiting, 
                        new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height * 0.8f),
                        Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                }
                else if (Game1.P1_isentried == true)
                {
                    scale = 1;
                    rotation = 0;
                }

                //------------------------------------
                // 選択した戦車のスペックを見る
                //-----------------------------------
                origin = new Vector2(this.tex_LeftArrow.Width / 2, this.tex_LeftArrow.Height / 2);
                // Arrows at 10% and 90% of the width, centered vertically at twice their size,
                // flank the tank to show that left and right change the selection.
                scale = 2f;
                rotation = 0;
                this.sb.Draw(this.tex_LeftArrow, new Vector2((this.defaultViewport.Width * 0.1f), this.defaultViewport.Height / 2), 
                    null, Color.White, rotation, origin, scale,SpriteEffects.None, layerdepth);

                origin = new Vector2(this.tex_RightArrow.Width / 2, this.tex_RightArrow.Height / 2);
                scale = 2f;
                rotation = 0;
                this.sb.Draw(this.tex_RightArrow, new Vector2((this.defaultViewport.Width * 0.9f), this.defaultViewport.Height / 2), 
                    null, Color.White, rotation, origin,scale,SpriteEffects.None, layerdepth);

                // Spec image for the selected index, top-left corner at 55% of the width and 5% of
                // the height, drawn at its own size.
                this.sb.Draw(this.tex_TankPerformance[P1_selectingtank], 
                    new Vector2(this.defaultViewport.Width * 0.55f, this.defaultViewport.Height * 0.05f),
                    Color.White);

                this.sb.End();
            }

            if (gamemode != 0)
            {

                // Split mode: player 1 owns the upper-left quadrant, and every sprite and 3D
                // coordinate below is local to it.
                this.game.Graphics.GraphicsDevice.Viewport = this.upleftViewport;


                rotation = 0;
                scale = 0.5f;
                layerdepth = 0.5f;
                this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                //------------------------------------
                // 背景の貼り付けじゃす
                //------------------------------------
                if (gamepad_isconnect[0] == true)
                {
                    // A connected pad gets the background at half size to fit the quadrant; a
                    // disconnected pad gets tex_Nosignal at full size and nothing else is drawn
                    // for it.
                    sb.Draw(tex_BG, new Vector2(0, 0), null, Color.White, rotation, new Vector2(0, 0), 0.5f, SpriteEffects.None, layerdepth);
                }
                else
                {
                    sb.Draw(this.tex_Nosignal, new Vector2(0, 0), null, Color.White, rotation, new Vector2(0, 0), 1.0f, SpriteEffects.None, layerdepth);
                }
                this.sb.End();

                // The model and overlay are drawn only for a connected pad, so an unplugged slot
                // shows just the no-signal image.
                if (gamepad_isconnect[0] == true)
                {
                    this.P1_transforms = new Matrix[this.P1_TankModel.Bones.Count];
                    this.P1_TankModel.CopyAbsoluteBoneTransformsTo(this.P1_transforms);


                    this.game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                    this.game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                    foreach (ModelMesh mesh in this.P1_TankModel.Meshes)
                    {
                        foreach (BasicEffect basicEffect in mesh.Effects)
                        {
                            basicEffect.EnableDefaultLighting();
                            basicEffect.PreferPerPixelLighting = true;
                            basicEffect.Alpha = 1.0f;
                            basicEffect.World = Matrix.CreateRotationY(this.ang_tanks[0]) * 
                                Matrix.CreateTranslation(new Vector3(0f, 0f, 0f));
                            basicEffect.View = this.P1_entrycamera.mat_View;
                            basicEffect.Projection = this.P1_entrycamera.mat_proj;
                        }
                        mesh.Draw();
                    }

                    rotation = 0;
                    scale = 0.5f;
                    layerdepth = 0.5f;
                    // This pass sorts BackToFront, so the trial seal at depth 0 is drawn over the
                    // text and arrows at depth 0.5.
                    this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None);
                    //------------------------------------------
                    // W主っぽいところの描画
                    //------------------------------------------
                    if (Guide.IsTrialMode) //トライアルモードなら
                    {
                        // The trial seal at 1.5 times its size, half its full-screen scale, to fit
                        // the quadrant.
                        if (P1_selectingtank > 1) //体験版で選べない戦車を選んでたら
                        {
                            rotation = 0;
                            origin = new Vector2(64, 64);
                            scale = 1.5f;
                            layerdepth = 0.0f;
                            sb.Draw(tex_Trialseel, new Vector2(upleftViewport.Width / 2, upleftViewport.Height / 2), 
                                null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                        else if (Game1.P1_isentried == false)
                        {
                            scale = 1;
                            this.sb.DrawString(this.font, this.str_Waiting,
                                new Vector2(upleftViewport.Width / 2, upleftViewport.Height * 0.8f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                        else if (Game1.P1_isentried == true)
                        {
                            scale = 1;
                            // The start prompt appears only for the active pad, the only one whose
                            // A press can start; it sits at 70% of the height, above the cancel
                            // prompt at 80%.
                            if (Game1.ActiveControlDevice == PlayerIndex.One)
                            {
                                this.sb.DrawString(this.font, this.str_Start,
                                    new Vector2(upleftViewport.Width / 2, upleftViewport.Height * 0.7f),
                                    Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                            }

                            this.sb.DrawString(this.font, this.str_Cansel,
                                new Vector2(upleftViewport.Width / 2, upleftViewport.Height * 0.8f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                            // tex_Entry, centered at half size, marks an entered player.
                            origin = new Vector2(this.tex_Entry.Width / 2, this.tex_Entry.Height / 2);
                            scale = 0.5f;
                            this.sb.Draw(this.tex_Entry,
                                new Vector2(upleftViewport.Width / 2, upleftViewport.Height / 2),
                                null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                    }
                    else if (Game1.P1_isentried == false)
                    {
                        scale = 1;
                        this.sb.DrawString(this.font, this.str_Waiting, 
                            new Vector2(upleftViewport.Width / 2, upleftViewport.Height * 0.8f),
                            Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }
                    else if (Game1.P1_isentried == true)
                    {
                        scale = 1;

                        if (Game1.ActiveControlDevice == PlayerIndex.One)
                        {
                            this.sb.DrawString(this.font, this.str_Start,
                                new Vector2(upleftViewport.Width / 2, upleftViewport.Height * 0.7f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }

                        this.sb.DrawString(this.font, this.str_Cansel,
                            new Vector2(upleftViewport.Width / 2, upleftViewport.Height * 0.8f),
                            Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                        origin = new Vector2(this.tex_Entry.Width / 2, this.tex_Entry.Height / 2);
                        scale = 0.5f;
                        this.sb.Draw(this.tex_Entry,
                            new Vector2(upleftViewport.Width / 2, upleftViewport.Height / 2),
                            null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }

                    //----------------------------
                    // 選択した戦車のスペックを見る
                    //----------------------------
                    origin = new Vector2(this.tex_LeftArrow.Width / 2, this.tex_LeftArrow.Height / 2);
                    scale = 1f;
                    rotation = 0;
                    this.sb.Draw(this.tex_LeftArrow, new Vector2((upleftViewport.Width * 0.1f), upleftViewport.Height / 2), 
                        null, Color.White, rotation, origin, scale ,SpriteEffects.None, layerdepth);

                    origin = new Vector2(this.tex_RightArrow.Width / 2, this.tex_RightArrow.Height / 2);
                    scale = 1f;
                    rotation = 0;
                    this.sb.Draw(this.tex_RightArrow, new Vector2((upleftViewport.Width * 0.9f), upleftViewport.Height / 2), 
                        null, Color.White, rotation, origin ,scale ,SpriteEffects.None, layerdepth);

                    // Spec image at half size so it fits within the quadrant.
                    origin_performance = new Vector2(0, 0);
                    scale = 0.5f;
                    rotation = 0;
                    this.sb.Draw(this.tex_TankPerformance[P1_selectingtank], new Vector2(upleftViewport.Width * 0.55f, upleftViewport.Height * 0.05f),
                        null, Color.White, rotation, origin_performance, scale, SpriteEffects.None, layerdepth);

                    // Pad icon at (102.4, 18) in quadrant coordinates, showing this pad's
                    // padstates value.
                    switch (this.padstates[0])
                    {
                        case 0:
                            sb.Draw(this.disconnectController[0], new Vector2(102.4f, 18.0f), Color.White);
                            break;
                        case 1:
                            sb.Draw(this.normalController[0], new Vector2(102.4f, 18.0f), Color.White);
                            break;
                        case 2:
                            sb.Draw(this.activeController[0], new Vector2(102.4f, 18.0f), Color.White);
                            break;
                    }
                    this.sb.End();
                }
            }
            // Closing reset: depth buffering on, alpha blending and alpha testing off and
            // linear-wrap sampling on slot 0, undoing what the sprite passes and the model draw
            // set.
            this.game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            this.game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;
            this.game.Graphics.GraphicsDevice.RenderState.AlphaTestEnable = false;
            this.game.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
        }

        /// <summary>
        /// Player 2's view, full screen in single mode or the upper-right quadrant in split mode,
        /// with the same layout as player 1 using index 1 data.
        /// </summary>
        private void DrawP2ViewPort()
        {
            float rotation = 0f;
            Vector2 origin = new Vector2(0, 0);
            if(Game1.P2_isentried == false)
            {
                origin = this.font.MeasureString(this.str_Waiting) / 2;
            }
            else
            {
                if(Game1.P2_isentried == true)
                {
                    origin = this.font.MeasureString(this.str_Cansel) / 2;
                }
            }
            float scale = 1;
            float layerdepth = 0.5f;


            if(this.gamemode == 0)
            {
                // Single mode for P2 repeats P1's full-screen sequence: background, then model,
                // then overlay.
                this.game.Graphics.GraphicsDevice.Viewport = this.defaultViewport;
                this.game.Graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

                rotation = 0;
                scale = 1;
                layerdepth = 0.5f;
                this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

                this.sb.Draw(this.tex_BG, new Vector2(0, 0), null, Color.White, rotation,
                    new Vector2(0, 0), 1.0f, SpriteEffects.None, layerdepth);
                this.sb.End();
                
                this.P2_transforms = new Matrix[this.P2_TankModel.Bones.Count];
                this.P2_TankModel.CopyAbsoluteBoneTransformsTo(this.P2_transforms);
        
                this.game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                this.game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                foreach (ModelMesh mesh in this.P2_TankModel.Meshes)
                {
                    foreach (BasicEffect basicEffect in mesh.Effects)
                    {
                        basicEffect.EnableDefaultLighting();
                        basicEffect.PreferPerPixelLighting = true;
                        basicEffect.Alpha = 1.0f;
                        basicEffect.World = Matrix.CreateRotationY(this.ang_tanks[1]) *
                            Matrix.CreateTranslation(new Vector3(0f, 0f, 0f));
                        basicEffect.View = this.P2_entrycamera.mat_View;
                        basicEffect.Projection = this.P2_entrycamera.mat_proj;
                    }
                    mesh.Draw();
                }

                rotation = 0;
                scale = 1;
                layerdepth = 0.5f;
                this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                //------------------------------------------
                // W主っぽいところの描画
                //------------------------------------------
                if (Guide.IsTrialMode) //トライアルモードなら
                {
                    if (P2_selectingtank > 1) //体験版で選べない戦車を選んでたら
                    {
                        rotation = 0;
                        origin = new Vector2(64, 64);
                        scale = 3;
                        layerdepth = 0.0f;
                        sb.Draw(tex_Trialseel, new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height / 2), 
                            null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }
                    else if (Game1.P2_isentried == false)
                    {
                        scale = 1;
                        rotation = 0;
                        this.sb.DrawString(this.font, this.str_Waiting,
                            new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height * 0.8f),
                            Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }
                    else if (Game1.P2_isentried == true)
                    {
                        scale = 1;
                        rotation = 0;
                    }
                }
                else if (Game1.P2_isentried == false)
                {
                    scale = 1;
                    rotation = 0;
                    this.sb.DrawString(this.font, this.str_Waiting, 
                        new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height * 0.8f),
                        Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                }
                else if (Game1.P2_isentried == true)
                {
                    scale = 1;
                    rotation = 0;
                }

                //------------------------------------
                // 選択した戦車のスペックを見る
                //-----------------------------------
                origin = new Vector2(this.tex_LeftArrow.Width / 2, this.tex_LeftArrow.Height / 2);
                scale = 2f;
                rotation = 0;
                this.sb.Draw(this.tex_LeftArrow, new Vector2((this.defaultViewport.Width * 0.1f), this.defaultViewport.Height / 2), 
                    null, Color.White, rotation, origin, scale,SpriteEffects.None, layerdepth);

                origin = new Vector2(this.tex_RightArrow.Width / 2, this.tex_RightArrow.Height / 2);
                scale = 2f;
                rotation = 0;
                this.sb.Draw(this.tex_RightArrow, new Vector2((this.defaultViewport.Width * 0.9f), this.defaultViewport.Height / 2), 
                    null, Color.White, rotation, origin,scale,SpriteEffects.None, layerdepth);

                this.sb.Draw(this.tex_TankPerformance[P2_selectingtank],
                    new Vector2(this.defaultViewport.Width * 0.55f, this.defaultViewport.Height * 0.05f),
                    Color.White);

                this.sb.End();
            }

            if (gamemode != 0)
            {

                // Upper-right quadrant; its position comes from the fixed X offset set in
                // LoadContent.
                this.game.Graphics.GraphicsDevice.Viewport = this.uprightViewport;


                rotation = 0;
                scale = 0.5f;
                layerdepth = 0.5f;
                this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                //------------------------------------
                // 背景の貼り付け
                //------------------------------------
                if (gamepad_isconnect[1] == true)
                {
                    sb.Draw(tex_BG, new Vector2(0, 0), null, Color.White, rotation, new Vector2(0, 0), 0.5f, SpriteEffects.None, layerdepth);
                }
                else
                {
                    sb.Draw(this.tex_Nosignal, new Vector2(0, 0), null, Color.White, rotation, new Vector2(0, 0), 1.0f, SpriteEffects.None, layerdepth);
                }
                this.sb.End();

                if (gamepad_isconnect[1] == true)
                {
                    this.P2_transforms = new Matrix[this.P2_TankModel.Bones.Count];
                    this.P2_TankModel.CopyAbsoluteBoneTransformsTo(this.P2_transforms);


                    this.game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                    this.game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                    foreach (ModelMesh mesh in this.P2_TankModel.Meshes)
                    {
                        foreach (BasicEffect basicEffect in mesh.Effects)
                        {
                            basicEffect.EnableDefaultLighting();
                            basicEffect.PreferPerPixelLighting = true;
                            basicEffect.Alpha = 1.0f;
                            basicEffect.World = Matrix.CreateRotationY(this.ang_tanks[1]) *
                                Matrix.CreateTranslation(new Vector3(0f, 0f, 0f));
                            basicEffect.View = this.P2_entrycamera.mat_View;
                            basicEffect.Projection = this.P2_entrycamera.mat_proj;
                        }
                        mesh.Draw();
                    }

                    rotation = 0;
                    scale = 0.5f;
                    layerdepth = 0.5f;
                    // Unlike player 1's split pass this one uses Immediate sorting, so draw order
                    // alone decides what lands on top.
                    this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                    //------------------------------------------
                    // W主っぽいところの描画
                    //------------------------------------------
                    if (Guide.IsTrialMode) //トライアルモードなら
                    {
                        if (P2_selectingtank > 1) //体験版で選べない戦車を選んでたら
                        {
                            rotation = 0;
                            origin = new Vector2(64, 64);
                            scale = 1.5f;
                            layerdepth = 0.1f;
                            sb.Draw(tex_Trialseel, new Vector2(uprightViewport.Width / 2, uprightViewport.Height / 2), 
                                null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                        else if (Game1.P2_isentried == false)
                        {
                            scale = 1;
                            this.sb.DrawString(this.font, this.str_Waiting,
                                new Vector2(uprightViewport.Width / 2, uprightViewport.Height * 0.8f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                        else if (Game1.P2_isentried == true)
                        {
                            scale = 1;
                            // The start prompt position is computed from upleftViewport, but all
                            // four quadrants share the same width and height, so the local
                            // coordinates equal those of uprightViewport.
                            if (Game1.ActiveControlDevice == PlayerIndex.Two)
                            {
                                this.sb.DrawString(this.font, this.str_Start,
                                    new Vector2(upleftViewport.Width / 2, upleftViewport.Height * 0.7f),
                                    Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                            }

                            this.sb.DrawString(this.font, this.str_Cansel,
                                new Vector2(uprightViewport.Width / 2, uprightViewport.Height * 0.8f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                            origin = new Vector2(this.tex_Entry.Width / 2, this.tex_Entry.Height / 2);
                            scale = 0.5f;
                            this.sb.Draw(this.tex_Entry,
                                new Vector2(uprightViewport.Width / 2, uprightViewport.Height / 2),
                                null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                    }
                    else if (Game1.P2_isentried == false)
                    {
                        scale = 1;
                        this.sb.DrawString(this.font, this.str_Waiting, 
                            new Vector2(uprightViewport.Width / 2, uprightViewport.Height * 0.8f),
                            Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }
                    else if (Game1.P2_isentried == true)
                    {
                        scale = 1;
                        if (Game1.ActiveControlDevice == PlayerIndex.Two)
                        {
                            this.sb.DrawString(this.font, this.str_Start,
                                new Vector2(upleftViewport.Width / 2, upleftViewport.Height * 0.7f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }

                        this.sb.DrawString(this.font, this.str_Cansel,
                            new Vector2(uprightViewport.Width / 2, uprightViewport.Height * 0.8f),
                            Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                        origin = new Vector2(this.tex_Entry.Width / 2, this.tex_Entry.Height / 2);
                        scale = 0.5f;
                        this.sb.Draw(this.tex_Entry,
                            new Vector2(uprightViewport.Width / 2, uprightViewport.Height / 2),
                            null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }

                    //----------------------------
                    // 選択した戦車のスペックを見る
                    //----------------------------
                    origin = new Vector2(this.tex_LeftArrow.Width / 2, this.tex_LeftArrow.Height / 2);
                    scale = 1f;
                    rotation = 0;
                    this.sb.Draw(this.tex_LeftArrow, new Vector2((uprightViewport.Width * 0.1f), uprightViewport.Height / 2), 
                        null, Color.White, rotation, origin, scale ,SpriteEffects.None, layerdepth);

                    origin = new Vector2(this.tex_RightArrow.Width / 2, this.tex_RightArrow.Height / 2);
                    scale = 1f;
                    rotation = 0;
                    this.sb.Draw(this.tex_RightArrow, new Vector2((uprightViewport.Width * 0.9f), uprightViewport.Height / 2), 
                        null, Color.White, rotation, origin ,scale ,SpriteEffects.None, layerdepth);

                    origin = new Vector2(0, 0);
                    scale = 0.5f;
                    rotation = 0;
                    this.sb.Draw(this.tex_TankPerformance[P2_selectingtank], new Vector2(upleftViewport.Width * 0.55f, upleftViewport.Height * 0.05f),
                        null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                    // Icon for pad 1 at the same local spot every quadrant uses.
                    switch (this.padstates[1])
                    {
                        case 0:
                            sb.Draw(this.disconnectController[1], new Vector2(102.4f, 18.0f), Color.White);
                            break;
                        case 1:
                            sb.Draw(this.normalController[1], new Vector2(102.4f, 18.0f), Color.White);
                            break;
                        case 2:
                            sb.Draw(this.activeController[1], new Vector2(102.4f, 18.0f), Color.White);
                            break;
                    }
                    this.sb.End();
                }
            }
            // Same closing render state reset as in DrawP1ViewPort.
            this.game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            this.game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;
            this.game.Graphics.GraphicsDevice.RenderState.AlphaTestEnable = false;
            this.game.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
        }

        /// <summary>
        /// Player 3's view, full screen in single mode or the lower-left quadrant in split mode.
        /// </summary>
        private void DrawP3ViewPort()
        {
            float rotation = 0f;
            Vector2 origin = new Vector2(0, 0);
            if(Game1.P3_isentried == false)
            {
                origin = this.font.MeasureString(this.str_Waiting) / 2;
            }
            else
            {
                if(Game1.P3_isentried == true)
                {
                    origin = this.font.MeasureString(this.str_Cansel) / 2;
                }
            }
            float scale = 1;
            float layerdepth = 0.5f;


            if(this.gamemode == 0)
            {
                this.game.Graphics.GraphicsDevice.Viewport = this.defaultViewport;
                this.game.Graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

                rotation = 0;
                scale = 1;
                layerdepth = 0.5f;
                this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

                this.sb.Draw(this.tex_BG, new Vector2(0, 0), null, Color.White, rotation,
                    new Vector2(0, 0), 1.0f, SpriteEffects.None, layerdepth);
                this.sb.End();
                
                this.P3_transforms = new Matrix[this.P3_TankModel.Bones.Count];
                this.P3_TankModel.CopyAbsoluteBoneTransformsTo(this.P3_transforms);
        
                this.game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                this.game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                foreach (ModelMesh mesh in this.P3_TankModel.Meshes)
                {
                    foreach (BasicEffect basicEffect in mesh.Effects)
                    {
                        basicEffect.EnableDefaultLighting();
                        basicEffect.PreferPerPixelLighting = true;
                        basicEffect.Alpha = 1.0f;
                        basicEffect.World = Matrix.CreateRotationY(this.ang_tanks[2]) *
                            Matrix.CreateTranslation(new Vector3(0f, 0f, 0f));
                        basicEffect.View = this.P3_entrycamera.mat_View;
                        basicEffect.Projection = this.P3_entrycamera.mat_proj;
                    }
                    mesh.Draw();
                }

                rotation = 0;
                scale = 1;
                layerdepth = 0.5f;
                this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                //------------------------------------------
                // W主っぽいところの描画
                //------------------------------------------
                if (Guide.IsTrialMode) //トライアルモードなら
                {
                    if (P3_selectingtank > 1) //体験版で選べない戦車を選んでたら
                    {
                        rotation = 0;
                        origin = new Vector2(64, 64);
                        scale = 3;
                        layerdepth = 0.0f;
                        sb.Draw(tex_Trialseel, new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height / 2), 
                            null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }
                    else if (Game1.P3_isentried == false)
                    {
                        scale = 1;
                        rotation = 0;
                        this.sb.DrawString(this.font, this.str_Waiting,
                            new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height * 0.8f),
                            Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }
                    else if (Game1.P3_isentried == true)
                    {
                        scale = 1;
                        rotation = 0;
                    }
                }
                else if (Game1.P3_isentried == false)
                {
                    scale = 1;
                    rotation = 0;
                    this.sb.DrawString(this.font, this.str_Waiting, 
                        new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height * 0.8f),
                        Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                }
                else if (Game1.P3_isentried == true)
                {
                    scale = 1;
                    rotation = 0;
                }

                //------------------------------------
                // 選択した戦車のスペックを見る
                //-----------------------------------
                origin = new Vector2(this.tex_LeftArrow.Width / 2, this.tex_LeftArrow.Height / 2);
                scale = 2f;
                rotation = 0;
                this.sb.Draw(this.tex_LeftArrow, new Vector2((this.defaultViewport.Width * 0.1f), this.defaultViewport.Height / 2), 
                    null, Color.White, rotation, origin, scale,SpriteEffects.None, layerdepth);

                origin = new Vector2(this.tex_RightArrow.Width / 2, this.tex_RightArrow.Height / 2);
                scale = 2f;
                rotation = 0;
                this.sb.Draw(this.tex_RightArrow, new Vector2((this.defaultViewport.Width * 0.9f), this.defaultViewport.Height / 2), 
                    null, Color.White, rotation, origin,scale,SpriteEffects.None, layerdepth);

                this.sb.Draw(this.tex_TankPerformance[P3_selectingtank],
                    new Vector2(this.defaultViewport.Width * 0.55f, this.defaultViewport.Height * 0.05f),
                    Color.White);

                this.sb.End();
            }

            if (gamemode != 0)
            {

                // Lower-left quadrant, placed by the fixed Y offset set in LoadContent.
                this.game.Graphics.GraphicsDevice.Viewport = this.downleftViewport;


                rotation = 0;
                scale = 0.5f;
                layerdepth = 0.5f;
                this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                //------------------------------------
                // 背景の貼り付け
                //------------------------------------
                if (gamepad_isconnect[2] == true)
                {
                    sb.Draw(tex_BG, new Vector2(0, 0), null, Color.White, rotation, new Vector2(0, 0), 0.5f, SpriteEffects.None, layerdepth);
                }
                else
                {
                    sb.Draw(this.tex_Nosignal, new Vector2(0, 0), null, Color.White, rotation, new Vector2(0, 0), 1.0f, SpriteEffects.None, layerdepth);
                }
                this.sb.End();

                if (gamepad_isconnect[2] == true)
                {
                    this.P3_transforms = new Matrix[this.P3_TankModel.Bones.Count];
                    this.P3_TankModel.CopyAbsoluteBoneTransformsTo(this.P3_transforms);


                    this.game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                    this.game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                    foreach (ModelMesh mesh in this.P3_TankModel.Meshes)
                    {
                        foreach (BasicEffect basicEffect in mesh.Effects)
                        {
                            basicEffect.EnableDefaultLighting();
                            basicEffect.PreferPerPixelLighting = true;
                            basicEffect.Alpha = 1.0f;
                            basicEffect.World = Matrix.CreateRotationY(this.ang_tanks[2]) *
                                Matrix.CreateTranslation(new Vector3(0f, 0f, 0f));
                            basicEffect.View = this.P3_entrycamera.mat_View;
                            basicEffect.Projection = this.P3_entrycamera.mat_proj;
                        }
                        mesh.Draw();
                    }

                    rotation = 0;
                    scale = 0.5f;
                    layerdepth = 0.5f;
                    this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                    //------------------------------------------
                    // W主っぽいところの描画
                    //------------------------------------------
                    if (Guide.IsTrialMode) //トライアルモードなら
                    {
                        // Positions in this quadrant are taken from uprightViewport's size, which
                        // equals every quadrant's size, so they fall on the same local spots as in
                        // the other quadrants.
                        if (P3_selectingtank > 1) //体験版で選べない戦車を選んでたら
                        {
                            rotation = 0;
                            origin = new Vector2(64, 64);
                            scale = 1.5f;
                            layerdepth = 0.1f;
                            sb.Draw(tex_Trialseel, new Vector2(uprightViewport.Width / 2, uprightViewport.Height / 2), 
                                null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                        else if (Game1.P3_isentried == false)
                        {
                            scale = 1;
                            this.sb.DrawString(this.font, this.str_Waiting,
                                new Vector2(uprightViewport.Width / 2, uprightViewport.Height * 0.8f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                        else if (Game1.P3_isentried == true)
                        {
                            scale = 1;
                            if(Game1.ActiveControlDevice == PlayerIndex.Three)
                            {
                                this.sb.DrawString(this.font, this.str_Start,
                                    new Vector2(upleftViewport.Width / 2, upleftViewport.Height * 0.7f),
                                    Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                            }

                            this.sb.DrawString(this.font, this.str_Cansel,
                                new Vector2(uprightViewport.Width / 2, uprightViewport.Height * 0.8f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                            origin = new Vector2(this.tex_Entry.Width / 2, this.tex_Entry.Height / 2);
                            scale = 0.5f;
                            this.sb.Draw(this.tex_Entry,
                                new Vector2(uprightViewport.Width / 2, uprightViewport.Height / 2),
                                null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                    }
                    else if (Game1.P3_isentried == false)
                    {
                        scale = 1;
                        this.sb.DrawString(this.font, this.str_Waiting, 
                            new Vector2(uprightViewport.Width / 2, uprightViewport.Height * 0.8f),
                            Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }
                    else if (Game1.P3_isentried == true)
                    {
                        scale = 1;
                        if(Game1.ActiveControlDevice == PlayerIndex.Three)
                        {
                            this.sb.DrawString(this.font, this.str_Start,
                                new Vector2(upleftViewport.Width / 2, upleftViewport.Height * 0.7f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }

                        this.sb.DrawString(this.font, this.str_Cansel,
                            new Vector2(uprightViewport.Width / 2, uprightViewport.Height * 0.8f),
                            Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                        origin = new Vector2(this.tex_Entry.Width / 2, this.tex_Entry.Height / 2);
                        scale = 0.5f;
                        this.sb.Draw(this.tex_Entry,
                            new Vector2(uprightViewport.Width / 2, uprightViewport.Height / 2),
                            null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }

                    //----------------------------
                    // 選択した戦車のスペックを見る
                    //----------------------------
                    origin = new Vector2(this.tex_LeftArrow.Width / 2, this.tex_LeftArrow.Height / 2);
                    scale = 1f;
                    rotation = 0;
                    this.sb.Draw(this.tex_LeftArrow, new Vector2((uprightViewport.Width * 0.1f), uprightViewport.Height / 2), 
                        null, Color.White, rotation, origin, scale ,SpriteEffects.None, layerdepth);

                    origin = new Vector2(this.tex_RightArrow.Width / 2, this.tex_RightArrow.Height / 2);
                    scale = 1f;
                    rotation = 0;
                    this.sb.Draw(this.tex_RightArrow, new Vector2((uprightViewport.Width * 0.9f), uprightViewport.Height / 2), 
                        null, Color.White, rotation, origin ,scale ,SpriteEffects.None, layerdepth);

                    origin = new Vector2(0, 0);
                    scale = 0.5f;
                    rotation = 0;
                    this.sb.Draw(this.tex_TankPerformance[P3_selectingtank], new Vector2(upleftViewport.Width * 0.55f, upleftViewport.Height * 0.05f),
                        null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                    // Icon for pad 2 at the shared local position.
                    switch (this.padstates[2])
                    {
                        case 0:
                            sb.Draw(this.disconnectController[2], new Vector2(102.4f, 18.0f), Color.White);
                            break;
                        case 1:
                            sb.Draw(this.normalController[2], new Vector2(102.4f, 18.0f), Color.White);
                            break;
                        case 2:
                            sb.Draw(this.activeController[2], new Vector2(102.4f, 18.0f), Color.White);
                            break;
                    }
                    this.sb.End();
                }
            }
            // Same closing render state reset as the other player views.
            this.game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            this.game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;
            this.game.Graphics.GraphicsDevice.RenderState.AlphaTestEnable = false;
            this.game.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
        }

        /// <summary>
        /// Player 4's view, full screen in single mode or the lower-right quadrant in split mode.
        /// </summary>
        private void DrawP4ViewPort()
        {
            float rotation = 0f;
            Vector2 origin = new Vector2(0, 0);
            if(Game1.P4_isentried == false)
            {
                origin = this.font.MeasureString(this.str_Waiting) / 2;
            }
            else
            {
                if(Game1.P4_isentried == true)
                {
                    origin = this.font.MeasureString(this.str_Cansel) / 2;
                }
            }
            float scale = 1;
            float layerdepth = 0.5f;




            if(this.gamemode == 0)
            {
                this.game.Graphics.GraphicsDevice.Viewport = this.defaultViewport;
                this.game.Graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

                rotation = 0;
                scale = 1;
                layerdepth = 0.5f;
                this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

                this.sb.Draw(this.tex_BG, new Vector2(0, 0), null, Color.White, rotation,
                    new Vector2(0, 0), 1.0f, SpriteEffects.None, layerdepth);
                this.sb.End();

                // In single mode this player's model and overlay are drawn only while
                // gamepad_isconnect[3] is true; the background is drawn either way.
                if (gamepad_isconnect[3] == true)
                {
                    this.P4_transforms = new Matrix[this.P4_TankModel.Bones.Count];
                    this.P4_TankModel.CopyAbsoluteBoneTransformsTo(this.P4_transforms);


                    this.game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                    this.game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                    foreach (ModelMesh mesh in this.P4_TankModel.Meshes)
                    {
                        foreach (BasicEffect basicEffect in mesh.Effects)
                        {
                            basicEffect.EnableDefaultLighting();
                            basicEffect.PreferPerPixelLighting = true;
                            basicEffect.Alpha = 1.0f;
                            basicEffect.World = Matrix.CreateRotationY(this.ang_tanks[3]) *
                                Matrix.CreateTranslation(new Vector3(0f, 0f, 0f));
                            basicEffect.View = this.P4_entrycamera.mat_View;
                            basicEffect.Projection = this.P4_entrycamera.mat_proj;
                        }
                        mesh.Draw();
                    }

                    rotation = 0;
                    scale = 1;
                    layerdepth = 0.5f;
                    this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                    //------------------------------------------
                    // W主っぽいところの描画
                    //------------------------------------------
                    if (Guide.IsTrialMode) //トライアルモードなら
                    {
                        if (P4_selectingtank > 1) //体験版で選べない戦車を選んでたら
                        {
                            rotation = 0;
                            origin = new Vector2(64, 64);
                            scale = 3;
                            layerdepth = 0.0f;
                            sb.Draw(tex_Trialseel,new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height / 2), 
                                null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                        else if (Game1.P4_isentried == false)
                        {
                            scale = 1;
                            rotation = 0;
                            this.sb.DrawString(this.font, this.str_Waiting,
                                new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height * 0.8f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                        else if (Game1.P4_isentried == true)
                        {
                            // For P4 the single-mode entered case also shows the cancel prompt and
                            // the entry mark.
                            scale = 1;
                            this.sb.DrawString(this.font, this.str_Cansel,
                                new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height * 0.8f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                            origin = new Vector2(this.tex_Entry.Width / 2, this.tex_Entry.Height / 2);
                            scale = 0.5f;
                            this.sb.Draw(this.tex_Entry,
                                new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height / 2),
                                null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                    }
                    else if (Game1.P4_isentried == false)
                    {
                        scale = 1;
                        rotation = 0;
                        this.sb.DrawString(this.font, this.str_Waiting, 
                            new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height * 0.8f),
                            Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }
                    else if (Game1.P4_isentried == true)
                    {
                        scale = 1;
                        rotation = 0;
                        this.sb.DrawString(this.font, this.str_Cansel,
                            new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height * 0.8f),
                            Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                        origin = new Vector2(this.tex_Entry.Width / 2, this.tex_Entry.Height / 2);
                        scale = 0.5f;
                        this.sb.Draw(this.tex_Entry,
                            new Vector2(this.defaultViewport.Width / 2, this.defaultViewport.Height / 2),
                            null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }

                    //----------------------------
                    // 選択した戦車のスペックを見る
                    //----------------------------
                    origin = new Vector2(this.tex_LeftArrow.Width / 2, this.tex_LeftArrow.Height / 2);
                    // Arrows are drawn at scale 1 in this pass, against scale 2 in the other
                    // players' single-mode passes.
                    scale = 1f;
                    rotation = 0;
                    this.sb.Draw(this.tex_LeftArrow, new Vector2((this.defaultViewport.Width * 0.1f), this.defaultViewport.Height / 2),
                        null, Color.White, rotation, origin, scale ,SpriteEffects.None, layerdepth);

                    origin = new Vector2(this.tex_RightArrow.Width / 2, this.tex_RightArrow.Height / 2);
                    scale = 1f;
                    rotation = 0;
                    this.sb.Draw(this.tex_RightArrow, new Vector2((this.defaultViewport.Width * 0.9f), this.defaultViewport.Height / 2), 
                        null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                    this.sb.Draw(this.tex_TankPerformance[P4_selectingtank],
                        new Vector2(this.defaultViewport.Width * 0.55f, this.defaultViewport.Height * 0.05f),
                        Color.White);

                    this.sb.End();
                }
            }

            if (gamemode != 0)
            {

                // Lower-right quadrant, placed by both fixed offsets from LoadContent.
                this.game.Graphics.GraphicsDevice.Viewport = this.downrightViewport;


                rotation = 0;
                scale = 0.5f;
                layerdepth = 0.5f;
                this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                //------------------------------------
                // 背景の貼り付け
                //------------------------------------
                if (gamepad_isconnect[3] == true)
                {
                    sb.Draw(tex_BG, new Vector2(0, 0), null, Color.White, rotation, new Vector2(0, 0), 0.5f, SpriteEffects.None, layerdepth);
                }
                else
                {
                    sb.Draw(this.tex_Nosignal, new Vector2(0, 0), null, Color.White, rotation, new Vector2(0, 0), 1.0f, SpriteEffects.None, layerdepth);
                }
                this.sb.End();

                if (gamepad_isconnect[3] == true)
                {
                    this.P4_transforms = new Matrix[this.P4_TankModel.Bones.Count];
                    this.P4_TankModel.CopyAbsoluteBoneTransformsTo(this.P4_transforms);


                    this.game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
                    this.game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                    foreach (ModelMesh mesh in this.P4_TankModel.Meshes)
                    {
                        foreach (BasicEffect basicEffect in mesh.Effects)
                        {
                            basicEffect.EnableDefaultLighting();
                            basicEffect.PreferPerPixelLighting = true;
                            basicEffect.Alpha = 1.0f;
                            basicEffect.World = Matrix.CreateRotationY(this.ang_tanks[3]) *
                                Matrix.CreateTranslation(new Vector3(0f, 0f, 0f));
                            basicEffect.View = this.P4_entrycamera.mat_View;
                            basicEffect.Projection = this.P4_entrycamera.mat_proj;
                        }
                        mesh.Draw();
                    }

                    rotation = 0;
                    scale = 0.5f;
                    layerdepth = 0.5f;
                    this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                    //------------------------------------------
                    // W主っぽいところの描画
                    //------------------------------------------
                    if (Guide.IsTrialMode) //トライアルモードなら
                    {
                        if (P4_selectingtank > 1) //体験版で選べない戦車を選んでたら
                        {
                            rotation = 0;
                            origin = new Vector2(64, 64);
                            scale = 1.5f;
                            layerdepth = 0.1f;
                            sb.Draw(tex_Trialseel, new Vector2(uprightViewport.Width / 2, uprightViewport.Height / 2), 
                                null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                        else if (Game1.P4_isentried == false)
                        {
                            scale = 1;
                            this.sb.DrawString(this.font, this.str_Waiting,
                                new Vector2(uprightViewport.Width / 2, uprightViewport.Height * 0.8f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                        else if (Game1.P4_isentried == true)
                        {
                            scale = 1;
                            // Start prompt only when pad four is the active device, at the same
                            // local position the other quadrants use.
                            if(PlayerIndex.Four == Game1.ActiveControlDevice)
                            {
                                this.sb.DrawString(this.font, this.str_Start,
                                    new Vector2(upleftViewport.Width / 2, upleftViewport.Height * 0.7f),
                                    Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                            }
                            this.sb.DrawString(this.font, this.str_Cansel,
                                new Vector2(uprightViewport.Width / 2, uprightViewport.Height * 0.8f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                            origin = new Vector2(this.tex_Entry.Width / 2, this.tex_Entry.Height / 2);
                            scale = 0.5f;
                            this.sb.Draw(this.tex_Entry,
                                new Vector2(uprightViewport.Width / 2, uprightViewport.Height / 2),
                                null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                    }
                    else if (Game1.P4_isentried == false)
                    {
                        scale = 1;
                        this.sb.DrawString(this.font, this.str_Waiting, 
                            new Vector2(uprightViewport.Width / 2, uprightViewport.Height * 0.8f),
                            Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }
                    else if (Game1.P4_isentried == true)
                    {
                        scale = 1;
                        if(PlayerIndex.Four == Game1.ActiveControlDevice)
                        {
                            this.sb.DrawString(this.font, this.str_Start,
                                new Vector2(upleftViewport.Width / 2, upleftViewport.Height * 0.7f),
                                Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                        }
                        this.sb.DrawString(this.font, this.str_Cansel,
                            new Vector2(uprightViewport.Width / 2, uprightViewport.Height * 0.8f),
                            Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                        origin = new Vector2(this.tex_Entry.Width / 2, this.tex_Entry.Height / 2);
                        scale = 0.5f;
                        this.sb.Draw(this.tex_Entry,
                            new Vector2(uprightViewport.Width / 2, uprightViewport.Height / 2),
                            null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);
                    }

                    //----------------------------
                    // 選択した戦車のスペックを見る
                    //----------------------------
                    origin = new Vector2(this.tex_LeftArrow.Width / 2, this.tex_LeftArrow.Height / 2);
                    scale = 1f;
                    rotation = 0;
                    this.sb.Draw(this.tex_LeftArrow, new Vector2((uprightViewport.Width * 0.1f), uprightViewport.Height / 2),
                        null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                    origin = new Vector2(this.tex_RightArrow.Width / 2, this.tex_RightArrow.Height / 2);
                    scale = 1f;
                    rotation = 0;
                    this.sb.Draw(this.tex_RightArrow, new Vector2((uprightViewport.Width * 0.9f), uprightViewport.Height / 2),
                        null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);


                    origin = new Vector2(0, 0);
                    scale = 0.5f;
                    rotation = 0;
                    this.sb.Draw(this.tex_TankPerformance[P4_selectingtank], new Vector2(upleftViewport.Width * 0.55f, upleftViewport.Height * 0.05f),
                        null, Color.White, rotation, origin, scale, SpriteEffects.None, layerdepth);

                    // Icon for pad 3 at the shared local position.
                    switch (this.padstates[3])
                    {
                        case 0:
                            sb.Draw(this.disconnectController[3], new Vector2(102.4f, 18.0f), Color.White);
                            break;
                        case 1:
                            sb.Draw(this.normalController[3], new Vector2(102.4f, 18.0f), Color.White);
                            break;
                        case 2:
                            sb.Draw(this.activeController[3], new Vector2(102.4f, 18.0f), Color.White);
                            break;
                    }
                    this.sb.End();
                }
            }

            // Same closing render state reset as the other player views.
            this.game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            this.game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;
            this.game.Graphics.GraphicsDevice.RenderState.AlphaTestEnable = false;
            this.game.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
        }
    }
}
