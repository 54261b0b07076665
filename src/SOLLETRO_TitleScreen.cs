/*
 * Runs the title screen as a drawable game component: it picks one of eight stage or arena
 * backdrops at random, orbits a camera around it, and shows either a "Press Start Button" prompt
 * or a five-entry menu over it. The constructor sets a 1024 by 600 back buffer and lays out the
 * camera, menu text and background slots. Initialize takes the other screens out of the game's
 * component list and clears their static references, and LoadContent loads the chosen backdrop
 * models, the logo, the font and the controller icons. Each Update moves the camera and any
 * scrolling backdrop parts, then handles input by the static Phase value. In phase 1 a Start press
 * on any of the four pads makes that pad the active device and moves to phase 2, where that pad
 * moves the cursor, B returns to phase 1 and A opens the chosen screen or exits. Draw renders the
 * backdrop models, the four controller status icons and the phase's text, then resets render
 * states that SpriteBatch leaves changed.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNA_tasklist_test;


namespace XNA_TANK
{
    /// <summary>
    /// Keeps all title state in private fields except Phase, which is static and public, so it is
    /// shared by every instance and reachable from outside the class.
    /// </summary>
    public class SOLLETRO_TitleScreen_main : Microsoft.Xna.Framework.DrawableGameComponent
    {

        //General Variable
        private Game1 game;             // 親
        private SpriteFont Font;
        private SpriteBatch sb;

        /// <summary>
        /// 1 shows the Start prompt and 2 shows the menu; Update and Draw act on no other value.
        /// The constructor resets it to 1, so a newly built title screen starts at the prompt.
        /// </summary>
        public static int Phase = 1;    //画面切り替え用変数

        // Title Screen BgGraphic
        private struct BGModel
        {
            /// <summary>
            /// One backdrop piece. A null model makes Draw skip the slot, and world is rebuilt from
            /// pos by Update on each call.
            /// </summary>
            public Model model;
            public Vector3 pos, angle, scale;
            public Matrix world;
        }
        /// <summary>
        /// Backdrop index from 0 to 7, fixed in the constructor. LoadContent, Update and Draw all
        /// switch on it, so the models loaded, their motion and the text colours stay matched only
        /// while it is unchanged.
        /// </summary>
        private int bgmodel_num;
        /// <summary>
        /// Six fixed slots filled per backdrop: stage 2 uses five, stage 5 uses all six, stage 4
        /// uses three, and the other backdrops use only the first.
        /// </summary>
        private BGModel bgmodel1;
        private BGModel bgmodel2;
        private BGModel bgmodel3;
        private BGModel bgmodel4;
        private BGModel bgmodel5;
        private BGModel bgmodel6;

        // Title Screen Logo Graphic
        private struct TitleLogo
        {
            /// <summary>
            /// LoadContent sets both fields to the same texture, and Draw reads only Tex_JP.
            /// </summary>
            public Texture2D Tex_JP, Tex_ENG;
            public Vector2 pos, angle, scale;
        }
        private TitleLogo titlelogo;

        // Title Screen Camera
        private struct TitleCamera
        {
            /// <summary>
            /// The angle Y component drives the orbit in Update; FOV is in degrees.
            /// </summary>
            public Vector3 pos, angle, lookat;
            public float aspectratio, nearClip, farClip, FOV;
            public Matrix mat_View, mat_proj;
        }
        private TitleCamera titlecamera;

        // Menu String
        private struct MenuString
        {
            /// <summary>
            /// Both language fields are given the same text, and Draw reads only str_JP. The origin
            /// field is filled in LoadContent so each string is centred on pos.
            /// </summary>
            public string str_JP, str_ENG;
            public Vector2 pos;
            public float ang;
            public Vector2 scale;
            public Vector2 origin;
        }
        /// <summary>
        /// Selected menu entry in the range 0 to 4; as an int field it starts at 0, the single
        /// player entry.
        /// </summary>
        private int CurrentMenuNum;
        /// <summary>
        /// These values serve both as indexes into menustring and as the range CurrentMenuNum wraps
        /// within, from single (0) to exit (4).
        /// </summary>
        private enum menu
        {
            single = 0,
            multi = 1,
            option = 2,
            help = 3,
            exit = 4
        }
        /// <summary>
        /// Sizes menustring and bounds the loops in the constructor, LoadContent and Draw, so it
        /// has to match the five enum values.
        /// </summary>
        private int MenuCount = 5;
        private MenuString[] menustring;
        private MenuString menu_start;


        // BottomString
        private struct TitleCopyRight
        {
            public const string str_JP = "Copy Right  XNA Talvovo";
            public const string str_ENG = "Copy Right  XNA Talvovo";
            public Vector2 pos;
        }
        private TitleCopyRight titlecopyright;


        // コントローラー入力デバイス
        GamePadState padstate;
        /// <summary>
        /// The reading from the previous Update, compared against padstate to detect fresh up and
        /// down presses in phase 2.
        /// </summary>
        GamePadState LastGamePadStates;
        /// <summary>
        /// Scratch reading reused for each pad's connection check.
        /// </summary>
        GamePadState ispadconnect;
        private Texture2D[] normalController=new Texture2D[4];
        private Texture2D[] activeController=new Texture2D[4];
        private Texture2D[] disconnectController=new Texture2D[4];
        /// <summary>
        /// Per-pad icon choice for Draw: 0 means disconnected, 1 connected and 2 the active control
        /// device. The index is the PlayerIndex cast to int, so pads One to Four map to 0 to 3.
        /// </summary>
        private int[] padstates = new int[4];
        /// <summary>
        /// Counts Update calls since the last accepted Start or cursor move; phase 1 compares it
        /// with Game1.KEYSENSITIVITY before reading Start.
        /// </summary>
        private int cnt_KeySensitivity;


        // Seed
        private int seed;
        private Random rnd;

        // Task_list
        public List<Task_node> task_buffer = new List<Task_node> { };

        // Screen Transion Method
        private enum screenkind : int
        {
            main = 0,
            single = 1,
            multi = 2,
            option = 3,
            help = 4,
            exit = 5
        }


        /// <summary>
        /// Sets up only what needs no loaded content: graphics preferences, empty backdrop slots,
        /// camera matrices, menu layout and the random backdrop choice. The layout below reads the
        /// preferred back buffer size back, so every position is computed for 1024 by 600.
        /// </summary>
        public SOLLETRO_TitleScreen_main(Game1 game)
            : base(game)
        {
            this.game = game;
            game.Graphics.PreferredBackBufferWidth = 1024;
            game.Graphics.PreferredBackBufferHeight = 600;

            // Title BGModel
            bgmodel1.model = null;
            bgmodel1.pos = Vector3.Zero;
            bgmodel1.angle = Vector3.Zero;
            bgmodel1.scale = new Vector3(1.0f, 1.0f, 1.0f);

            bgmodel2.model = null;
            bgmodel2.pos = Vector3.Zero;
            bgmodel2.angle = Vector3.Zero;
            bgmodel2.scale = new Vector3(1.0f, 1.0f, 1.0f);

            bgmodel3.model = null;
            bgmodel3.pos = Vector3.Zero;
            bgmodel3.angle = Vector3.Zero;
            bgmodel3.scale = new Vector3(1.0f, 1.0f, 1.0f);

            bgmodel4.model = null;
            bgmodel4.pos = Vector3.Zero;
            bgmodel4.angle = Vector3.Zero;
            bgmodel4.scale = new Vector3(1.0f, 1.0f, 1.0f);

            bgmodel5.model = null;
            bgmodel5.pos = Vector3.Zero;
            bgmodel5.angle = Vector3.Zero;
            bgmodel5.scale = new Vector3(1.0f, 1.0f, 1.0f);

            bgmodel6.model = null;
            bgmodel6.pos = Vector3.Zero;
            bgmodel6.angle = Vector3.Zero;
            bgmodel6.scale = new Vector3(1.0f, 1.0f, 1.0f);


            // Title ImageFile
            titlelogo.pos = Vector2.Zero;
            titlelogo.angle = Vector2.Zero;
            titlelogo.scale = Vector2.Zero;


            // Title Camera Settings
            titlecamera.pos = new Vector3(0.0f, 1000.0f, 1200.0f);
            titlecamera.angle = Vector3.Zero;
            // 1024 / 600 gives about 1.707. The float casts keep this from being integer division,
            // which would give 1.
            titlecamera.aspectratio = (float)game.Graphics.PreferredBackBufferWidth / (float)game.Graphics.PreferredBackBufferHeight;
            titlecamera.nearClip = 1.0f;
            titlecamera.farClip = 10000.0f;
            // Degrees; MathHelper.ToRadians converts it when the projection is built two lines
            // below.
            titlecamera.FOV = 45.0f;
            titlecamera.lookat = Vector3.Zero;
            // This view matrix is replaced on the first Update, which moves the camera onto its
            // orbit.
            titlecamera.mat_View = Matrix.CreateLookAt(titlecamera.pos, titlecamera.lookat, Vector3.Up);
            titlecamera.mat_proj = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(titlecamera.FOV), titlecamera.aspectratio, titlecamera.nearClip, titlecamera.farClip);


            // Title Menu String

            //MenuSetPosition
            menustring = new MenuString[MenuCount];

            // Starts the menu at about 58% of the height: 600 * 5833 / 10000 = 349.98, so with the
            // 45-pixel step the five entries sit at about 350, 395, 440, 485 and 530.
            float ypos = (float)game.Graphics.PreferredBackBufferHeight * 5833f / 10000f;
            for (int i = 0; i < MenuCount; i++)
            {
                menustring[i].str_JP = "";
                menustring[i].str_ENG = "";
                // X is fixed at 512, the middle of the 1024-pixel width; together with the centre
                // origin, this centres each entry horizontally.
                menustring[i].pos = new Vector2(512, ypos);
                menustring[i].ang = 0.0f;
                menustring[i].scale = new Vector2(1.0f, 1.0f);

                ypos += 45;
            }

            // Each string is stored at its menu enum index, the same index Update dispatches on,
            // so the text shown and the action taken stay paired.
            menustring[(int)menu.single].str_JP = menustring[(int)menu.single].str_ENG = "Single Player Game".ToString();
            menustring[(int)menu.multi].str_JP = menustring[(int)menu.multi].str_ENG = "Multiplayer Game".ToString();
            menustring[(int)menu.option].str_JP = menustring[(int)menu.option].str_ENG = "Option".ToString();
            menustring[(int)menu.help].str_JP = menustring[(int)menu.help].str_ENG = "How to Play".ToString();
            menustring[(int)menu.exit].str_JP = menustring[(int)menu.exit].str_ENG = "Exit Game".ToString();
            menu_start.str_JP = menu_start.str_ENG = "Press Start Button".ToString();
            // 600 * 7 / 10 = 420, which puts the prompt within the vertical band the menu later
            // fills.
            menu_start.pos = new Vector2(512, (float)game.Graphics.PreferredBackBufferHeight*7/ 10);
            menu_start.ang = 0.0f;
            menu_start.scale = new Vector2(1.0f, 1.0f);

            titlecopyright.pos = new Vector2(512, (float)game.Graphics.PreferredBackBufferHeight * 9333 / 10000);



            // TitleScreenBottomString
            titlecopyright = new TitleCopyRight();
            titlecopyright.pos = Vector2.Zero;


            // Set seed
            seed = Environment.TickCount;
            // Seeding from Environment.TickCount and taking Next(8) below gives a backdrop index
            // from 0 to 7, one for each case in LoadContent.
            rnd = new Random(seed);

            // Set BgModel
            bgmodel_num = rnd.Next(8);

            Phase = 1;

        }


        /// <summary>
        /// Runs when the component is initialized. Each other screen is removed from
        /// game.Components and its static Game1 field set to null, so the Call methods below build
        /// fresh instances rather than re-adding old ones.
        /// </summary>
        public override void Initialize()
        {
            //Remove Other Screen_class and Unload its Contents
            game.Components.Remove(Game1.infomationscreen);
            game.Components.Remove(Game1.optionscreen);
            game.Components.Remove(Game1.howtoplayscreen);
            game.Components.Remove(Game1.mapselectscreen);
            game.Components.Remove(Game1.ingame);
            game.Components.Remove(Game1.endingscreen);
            game.Components.Remove(Game1.playerentryscreen);

            Game1.infomationscreen = null;
            Game1.optionscreen = null;
            Game1.howtoplayscreen = null;
            Game1.mapselectscreen = null;
            Game1.ingame = null;
            Game1.endingscreen = null;
            Game1.playerentryscreen = null;

            // Pad one's current reading becomes both padstate and LastGamePadStates, giving the
            // first phase-2 comparison a baseline.
            padstate = new GamePadState();
            padstate = GamePad.GetState(PlayerIndex.One);
            LastGamePadStates = padstate;

            // For a DrawableGameComponent, base.Initialize calls LoadContent, so the backdrop
            // chosen in the constructor is loaded at this point.
            base.Initialize();
        }

        /// <summary>
        /// Loads only the models the chosen backdrop needs and sets each piece's starting position.
        /// Update's switch on the same index then moves them.
        /// </summary>
        protected override void LoadContent()
        {

            base.LoadContent();
            // Title Background Graphic
            switch (bgmodel_num)
            {
                case 0://Stage_01
                    bgmodel1.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage1");
                    bgmodel1.pos = Vector3.Zero;
                    break;
                // Stage 2 places four copies of one wall model 2121.33 apart along the X = Y
                // diagonal, from -3181.995 to 3181.995. Update scrolls them toward the negative
                // end.
                case 1://Stage_02
                    bgmodel1.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage2");
                    bgmodel1.pos = Vector3.Zero;

                    bgmodel2.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage2_wall");
                    bgmodel2.pos = new Vector3(-3181.995f, -3181.995f, 0.0f);

                    bgmodel3.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage2_wall");
                    bgmodel3.pos = new Vector3(-1060.665f, -1060.665f, 0.0f);

                    bgmodel4.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage2_wall");
                    bgmodel4.pos = new Vector3(1060.665f, 1060.665f, 0.0f);

                    bgmodel5.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage2_wall");
                    bgmodel5.pos = new Vector3(3181.995f, 3181.995f, 0.0f);

                    break;
                case 2://Stage_03
                    bgmodel1.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage3");
                    bgmodel1.pos = Vector3.Zero;
                    break;
                // Stage 4 places two wall copies 2000 apart along Y; Update scrolls them down and
                // wraps them over a 4000-unit span.
                case 3://Stage_04

                    bgmodel1.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage4");
                    bgmodel1.pos = Vector3.Zero;

                    bgmodel2.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage4_wall");
                    bgmodel2.pos = new Vector3(0.0f, 0.0f, 0.0f);

                    bgmodel3.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage4_wall");
                    bgmodel3.pos = new Vector3(0.0f, 2000.0f, 0.0f);
                    break;
                // Stage 5 spreads four rail copies from (-3328.195, -2028.195) to (3328.195,
                // 2028.195) and puts a skybox at the origin in slot six.
                case 4://Stage_05
                    bgmodel1.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage5");
                    bgmodel1.pos = Vector3.Zero;

                    bgmodel2.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage5_Rail");
                    bgmodel2.pos = new Vector3(-3328.195f, -2028.195f, 0.0f);

                    bgmodel3.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage5_Rail");
                    bgmodel3.pos = new Vector3(-1976.065f, -676.065f, 0.0f);

                    bgmodel4.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage5_Rail");
                    bgmodel4.pos = new Vector3(1976.065f, 676.065f, 0.0f);

                    bgmodel5.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage5_Rail");
                    bgmodel5.pos = new Vector3(3328.195f, 2028.195f, 0.0f);


                    bgmodel6.model = game.Content.Load<Model>("Content//model//XNA_TANK_Stage5_skybox");
                    bgmodel6.pos = Vector3.Zero;
                    break;
                // Arenas use only slot one. Its position is left at the zero set in the
                // constructor, and Update sets it to zero again on each call.
                case 5://Arena_001
                    bgmodel1.model = game.Content.Load<Model>("Content//model//XNA_TANK_Arena01");
                    break;
                case 6:
                    bgmodel1.model = game.Content.Load<Model>("Content//model//XNA_TANK_Arena02");
                    break;
                case 7:
                    bgmodel1.model = game.Content.Load<Model>("Content//model//XNA_TANK_Arena03");
                    break;
            }

            // Title_Logo
            titlelogo.Tex_JP = titlelogo.Tex_ENG = game.Content.Load<Texture2D>("Content//sprite//title_test");
            // Centres the logo horizontally and places its centre at a third of the height. For a
            // 400 by 200 texture that gives (512 - 200, 200 - 100) = (312, 100). Width / 2 and
            // Height / 2 are integer divisions, so odd sizes round down.
            titlelogo.pos = new Vector2((float)game.Graphics.PreferredBackBufferWidth / 2 - titlelogo.Tex_JP.Width / 2, (float)game.Graphics.PreferredBackBufferHeight / 3 - titlelogo.Tex_JP.Height / 2);

            // Font
            Font = game.Content.Load<SpriteFont>("Content//font//font_24");

            // Has to run after the font is loaded and after the constructor has set the strings.
            // Half the measured size as origin makes DrawString centre each string on its pos, and
            // the 1.2 scale used in Draw enlarges it around that centre.
            for (int i = 0; i < MenuCount; i++)
            {
                menustring[i].origin = Font.MeasureString(menustring[i].str_JP) / 2.0f;
            }
            menu_start.origin = Font.MeasureString(menu_start.str_JP) / 2.0f;

            // Controller_Icon
            activeController[0] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller1_48");
            // Each icon array is indexed by pad number 0 to 3, matching padstates and the four
            // icon slots in Draw.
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

            // Built here because SpriteBatch needs the graphics device.
            sb = new SpriteBatch(game.Graphics.GraphicsDevice);

        }

        /// <summary>
        /// Adds nothing to the base method; everything above was loaded through the shared
        /// game.Content manager.
        /// </summary>
        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        /// <summary>
        /// Works in a fixed order: camera, backdrop motion, phase input, then the counter and
        /// previous-pad bookkeeping at the end, which the next call's edge checks depend on.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Circles the look-at origin at radius 1100 and height 800; at angle 0 the camera sits
            // at (1100, 800, 0).
            titlecamera.pos.X = 1100.0f * (float)Math.Cos(titlecamera.angle.Y);
            titlecamera.pos.Y = 800;
            titlecamera.pos.Z = 1100.0f * (float)Math.Sin(titlecamera.angle.Y);
            titlecamera.mat_View = Matrix.CreateLookAt(titlecamera.pos, titlecamera.lookat, Vector3.Up);
            // Advances 0.5 degrees per call, so one full orbit takes 720 updates.
            titlecamera.angle.Y += MathHelper.ToRadians(0.5f);

            // Rebuilds each used slot's world matrix from its position; the switch has to cover
            // the same cases as LoadContent or loaded models keep a default world.
            switch (bgmodel_num)
            {
                case 0:
                    //Stage_01
                    bgmodel1.pos = Vector3.Zero;
                    bgmodel1.world = Matrix.CreateTranslation(bgmodel1.pos);
                    break;
                case 1:
                    //Stage_02
                    bgmodel1.pos = Vector3.Zero;
                    bgmodel1.world = Matrix.CreateTranslation(bgmodel1.pos);

                    // Each wall steps 10 units down both X and Y per update, and once Y passes
                    // below -3181.995 it jumps to +3181.995. Slot two starts exactly at -3181.995:
                    // the first check moves it to -3191.995, and the second sends it to the far
                    // end in the same update.
                    if (bgmodel2.pos.Y >= -3181.995f)
                    {
                        bgmodel2.pos.Y -= 10;
                        bgmodel2.pos.X -= 10;
                    }
                    if (bgmodel2.pos.Y < -3181.995f)
                    {
                        bgmodel2.pos.Y = 3181.995f;
                        bgmodel2.pos.X = 3181.995f;
                    }
                    bgmodel2.world = Matrix.CreateTranslation(bgmodel2.pos);

                    if (bgmodel3.pos.Y >= -3181.995f)
                    {
                        bgmodel3.pos.Y -= 10;
                        bgmodel3.pos.X -= 10;
                    }
                    if (bgmodel3.pos.Y < -3181.995f)
                    {
                        bgmodel3.pos.Y = 3181.995f;
                        bgmodel3.pos.X = 3181.995f;
                    }
                    bgmodel3.world = Matrix.CreateTranslation(bgmodel3.pos);

                    if (bgmodel4.pos.Y >= -3181.995f)
                    {
                        bgmodel4.pos.Y -= 10;
                        bgmodel4.pos.X -= 10;
                    }
                    if (bgmodel4.pos.Y < -3181.995f)
                    {
                        bgmodel4.pos.Y = 3181.995f;
                        bgmodel4.pos.X = 3181.995f;
                    }
                    bgmodel4.world = Matrix.CreateTranslation(bgmodel4.pos);

                    if (bgmodel5.pos.Y >= -3181.995f)
                    {
                        bgmodel5.pos.Y -= 10;
                        bgmodel5.pos.X -= 10;
                    }
                    if (bgmodel5.pos.Y < -3181.995f)
                    {
                        bgmodel5.pos.Y = 3181.995f;
                        bgmodel5.pos.X = 3181.995f;
                    }
                    bgmodel5.world = Matrix.CreateTranslation(bgmodel5.pos);


                    break;
                case 2:
                    //Stage_03
                    bgmodel1.pos = Vector3.Zero;
                    bgmodel1.world = Matrix.CreateTranslation(bgmodel1.pos);
                    break;
                case 3:
                    //Stage_04
                    bgmodel1.pos = Vector3.Zero;
                    bgmodel1.world = Matrix.CreateTranslation(bgmodel1.pos);

                    // Stage 4 walls move along Y only. Starting from 0, a wall reaches -2000 after
                    // 200 updates, and the <= test in that same update resets it to 2000. The two
                    // walls therefore stay 2000 apart on a 4000-unit loop.
                    if (bgmodel2.pos.Y >= -2000)
                    {
                        bgmodel2.pos.Y -= 10;
                    }
                    if (bgmodel2.pos.Y <= -2000)
                    {
                        bgmodel2.pos.Y = 2000;
                    }
                    bgmodel2.world = Matrix.CreateTranslation(bgmodel2.pos);

                    if (bgmodel3.pos.Y >= -2000)
                    {
                        bgmodel3.pos.Y -= 10;
                    }
                    if (bgmodel3.pos.Y <= -2000)
                    {
                        bgmodel3.pos.Y = 2000;
                    }
                    bgmodel3.world = Matrix.CreateTranslation(bgmodel3.pos);
                    break;
                case 4:
                    //Stage_05
                    bgmodel1.pos = Vector3.Zero;
                    bgmodel1.world = Matrix.CreateTranslation(bgmodel1.pos);


                    // Uses the same diagonal scroll as stage 2. The wrap tests Y only, and the
                    // reset puts the rail at (3328.195, 2028.195) whatever its X was.
                    if (bgmodel2.pos.Y >= -2028.195f)
                    {
                        bgmodel2.pos.Y -= 10;
                        bgmodel2.pos.X -= 10;
                    }
                    if (bgmodel2.pos.Y < -2028.195f)
                    {
                        bgmodel2.pos.X = 3328.195f;
                        bgmodel2.pos.Y = 2028.195f;
                    }
                    bgmodel2.world = Matrix.CreateTranslation(bgmodel2.pos);

                    if (bgmodel3.pos.Y >= -2028.195f)
                    {
                        bgmodel3.pos.Y -= 10;
                        bgmodel3.pos.X -= 10;
                    }
                    if (bgmodel3.pos.Y < -2028.195f)
                    {
                        bgmodel3.pos.X = 3328.195f;
                        bgmodel3.pos.Y = 2028.195f;
                    }
                    bgmodel3.world = Matrix.CreateTranslation(bgmodel3.pos);

                    if (bgmodel4.pos.Y >= -2028.195f)
                    {
                        bgmodel4.pos.Y -= 10;
                        bgmodel4.pos.X -= 10;
                    }
                    if (bgmodel4.pos.Y < -2028.195f)
                    {
                        bgmodel4.pos.X = 3328.195f;
                        bgmodel4.pos.Y = 2028.195f;
                    }
                    bgmodel4.world = Matrix.CreateTranslation(bgmodel4.pos);

                    if (bgmodel5.pos.Y >= -2028.195f)
                    {
                        bgmodel5.pos.Y -= 10;
                        bgmodel5.pos.X -= 10;
                    }
                    if (bgmodel5.pos.Y < -2028.195f)
                    {
                        bgmodel5.pos.X = 3328.195f;
                        bgmodel5.pos.Y = 2028.195f;
                    }
                    bgmodel5.world = Matrix.CreateTranslation(bgmodel5.pos);

                    // The skybox stays fixed at the origin while the rails move.
                    bgmodel6.pos = Vector3.Zero;
                    bgmodel6.world = Matrix.CreateTranslation(bgmodel6.pos);


                    break;
                // All three arenas share one case because each uses only a static slot one.
                case 5:
                case 6:
                case 7:
                    //ArenaGround
                    bgmodel1.pos = Vector3.Zero;
                    bgmodel1.world = Matrix.CreateTranslation(bgmodel1.pos);
                    break;
            }
            // Phase selects the input handling; any value other than 1 or 2 reads no input.
            switch (Phase)
            {
                case 1:
                    // Start is read only once cnt_KeySensitivity has reached Game1.KEYSENSITIVITY,
                    // so it is ignored for that many updates after construction or after the last
                    // accepted press. The first pad found holding Start, in order One to Four,
                    // becomes Game1.ActiveControlDevice, and the break leaves only this loop.
                    for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; p++)
                    {
                        if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                        {
                            GamePadState state = GamePad.GetState(p);
                            if (state.Buttons.Start == ButtonState.Pressed)
                            {
                                cnt_KeySensitivity = 0;
                                Game1.ActiveControlDevice = p;
                                Phase = 2;
                                break;
                            }
                        }
                    }

                        // Refreshes every pad's icon state on each update: 1 if connected, 0 if
                        // not, then 2 for the active device even when it is unplugged.
                        for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; p++)
                    {
                        ispadconnect=GamePad.GetState(p);
                        if(!ispadconnect.IsConnected){
                            padstates[(int)p] = 0;
                        }else{
                            padstates[(int)p] = 1;
                        }
                        if (Game1.ActiveControlDevice == p)
                        {
                            padstates[(int)p] = 2;
                        }
                    }

                    break;
                // Runs the same icon refresh as phase 1, then reads menu input from the active
                // device only.
                case 2:
                    for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four;p++)
                    {
                        ispadconnect = GamePad.GetState(p);
                        if (!ispadconnect.IsConnected)
                        {
                            padstates[(int)p] = 0;
                        }
                        else
                        {
                            padstates[(int)p] = 1;
                        }
                        if (Game1.ActiveControlDevice == p)
                        {
                            padstates[(int)p] = 2;
                        }
                    }
                    // The menu reacts only on updates where the active pad's reading differs from
                    // the stored one, so holding a button with nothing else changing does nothing
                    // more. padstate then takes the new reading.
                    if (padstate != GamePad.GetState(Game1.ActiveControlDevice))
                    {
                        padstate = GamePad.GetState(Game1.ActiveControlDevice);
                        // Up counts on the update where the D-pad up or the left stick's up
                        // direction goes from released in LastGamePadStates to held now. && binds
                        // tighter than ||, so each input is its own edge test.
                        if (padstate.IsButtonDown(Buttons.DPadUp) && LastGamePadStates.IsButtonUp(Buttons.DPadUp) || padstate.IsButtonDown(Buttons.LeftThumbstickUp) && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickUp))
                        {
                            cnt_KeySensitivity = 0;//キー感度リセット
                            game.ReplayCue(ref game.cue_cursor, "cursor02");//カーソルSE

                            // Wraps: pressing up on Single Player (0) gives -1, which becomes Exit
                            // (4).
                            --CurrentMenuNum;
                            if (CurrentMenuNum < (int)menu.single)
                            {
                                CurrentMenuNum = (int)menu.exit;
                            }
                        }
                        if (padstate.IsButtonDown(Buttons.DPadDown) && LastGamePadStates.IsButtonUp(Buttons.DPadDown) || padstate.IsButtonDown(Buttons.LeftThumbstickDown) && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickDown))
                        {
                            cnt_KeySensitivity = 0;//キー感度リセット
                            game.ReplayCue(ref game.cue_cursor, "cursor02");//カーソルSE

                            // Pressing down on Exit (4) gives 5, which wraps to Single Player (0).
                            ++CurrentMenuNum;
                            if (CurrentMenuNum > (int)menu.exit)
                            {
                                CurrentMenuNum = (int)menu.single;
                            }
                        }
                        // A is tested as held rather than as a fresh press. Because this block
                        // runs only on a state change, it fires once per change while A is down,
                        // playing the accept cue before the dispatch.
                        if (padstate.Buttons.A == ButtonState.Pressed)
                        {
                            game.ReplayCue(ref game.cue_accept, "gun09_r");//ゲームスタートSE

                            // Dispatches on the same menu enum values that index menustring, so
                            // the highlighted text matches the action.
                            switch (CurrentMenuNum)
                            {
                                case (int)menu.single:
                                    CallSingleGame();
                                    break;
                                case (int)menu.multi:
                                    CallMapSelectScreen();
                                    break;
                                case (int)menu.option:
                                    CallOptionScreen();
                                    break;
                                case (int)menu.help:
                                    CallHelpScreen();
                                    break;
                                case (int)menu.exit:
                                    game.Exit();
                                    break;
                                default:
                                    break;
                            }
                        }

                        // B returns to the Start prompt. CurrentMenuNum is left as it is, so the
                        // cursor is where it was when Start is pressed again.
                        if(padstate.Buttons.B==ButtonState.Pressed)
                        {
                            Phase = 1;
                        }
                    }
                    break;
                default:
                    break;
            }

            // Counts every update in every phase; an accepted Start or a cursor move is what
            // resets it.
            cnt_KeySensitivity++;
            // Stores this update's padstate for the next edge test. In phase 1 padstate is not
            // refreshed, so this keeps whatever reading was last taken.
            LastGamePadStates = padstate;
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the 3D backdrop first, then the controller icons, then the phase's logo and text,
        /// and finally resets render states for the next frame.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            //バックバッファを黒でクリア
            game.Graphics.GraphicsDevice.Clear(Color.Black);
            // Switched on before the models are drawn and switched off again at the end of Draw.
            game.Graphics.GraphicsDevice.RenderState.AlphaTestEnable = true;

            //Bg3D描画
            if (bgmodel1.model != null)
            {
                // Every non-null slot is drawn the same way, with its own world matrix and the
                // shared camera view and projection. The foreach casts each mesh effect to
                // BasicEffect, so a model built with another effect type throws
                // InvalidCastException here.
                foreach (ModelMesh m in bgmodel1.model.Meshes)
                {
                    foreach (BasicEffect bf in m.Effects)
                    {
                        bf.EnableDefaultLighting();
                        bf.PreferPerPixelLighting = true;

                        //床の設定
                        bf.World = bgmodel1.world;
                        bf.View = titlecamera.mat_View;
                        bf.Projection = titlecamera.mat_proj;
                    }
                    //モデル描画
                    m.Draw();
                }
            }

            if (bgmodel2.model != null)
            {
                foreach (ModelMesh m in bgmodel2.model.Meshes)
                {
                    foreach (BasicEffect bf in m.Effects)
                    {
                        bf.EnableDefaultLighting();
                        bf.PreferPerPixelLighting = true;

                        //床の設定
                        bf.World = bgmodel2.world;
                        bf.View = titlecamera.mat_View;
                        bf.Projection = titlecamera.mat_proj;
                    }
                    //モデル描画
                    m.Draw();
                }
            }

            if (bgmodel3.model != null)
            {
                foreach (ModelMesh m in bgmodel3.model.Meshes)
                {
                    foreach (BasicEffect bf in m.Effects)
                    {
                        bf.EnableDefaultLighting();
                        bf.PreferPerPixelLighting = true;

                        //床の設定
                        bf.World = bgmodel3.world;
                        bf.View = titlecamera.mat_View;
                        bf.Projection = titlecamera.mat_proj;
                    }
                    //モデル描画
                    m.Draw();
                }
            }

            if (bgmodel4.model != null)
            {
                foreach (ModelMesh m in bgmodel4.model.Meshes)
                {
                    foreach (BasicEffect bf in m.Effects)
                    {
                        bf.EnableDefaultLighting();
                        bf.PreferPerPixelLighting = true;

                        //床の設定
                        bf.World = bgmodel4.world;
                        bf.View = titlecamera.mat_View;
                        bf.Projection = titlecamera.mat_proj;
                    }
                    //モデル描画
                    m.Draw();
                }
            }

            if (bgmodel5.model != null)
            {
                foreach (ModelMesh m in bgmodel5.model.Meshes)
                {
                    foreach (BasicEffect bf in m.Effects)
                    {
                        bf.EnableDefaultLighting();
                        bf.PreferPerPixelLighting = true;

                        //床の設定
                        bf.World = bgmodel5.world;
                        bf.View = titlecamera.mat_View;
                        bf.Projection = titlecamera.mat_proj;
                    }
                    //モデル描画
                    m.Draw();
                }
            }

            if (bgmodel6.model != null)
            {
                foreach (ModelMesh m in bgmodel6.model.Meshes)
                {
                    foreach (BasicEffect bf in m.Effects)
                    {
                        bf.EnableDefaultLighting();
                        bf.PreferPerPixelLighting = true;

                        //床の設定
                        bf.World = bgmodel6.world;
                        bf.View = titlecamera.mat_View;
                        bf.Projection = titlecamera.mat_proj;
                    }
                    //モデル描画
                    m.Draw();
                }
            }
            // All four icons share one batch at y = 600 * 3 / 100 = 18, starting at x = 1024 / 10
            // = 102.4 and stepping 48 pixels per pad.
            sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None);
            // A padstates value of 0, 1 or 2 picks the disconnected, connected or active icon; any
            // other value draws nothing for that pad.
            switch (padstates[0])
            {
                case 0:
                    sb.Draw(disconnectController[0], new Vector2((float)game.Graphics.PreferredBackBufferWidth / 10, (float)game.Graphics.PreferredBackBufferHeight * 3 / 100), Color.White);
                    break;
                case 1:
                    sb.Draw(normalController[0], new Vector2((float)game.Graphics.PreferredBackBufferWidth / 10, (float)game.Graphics.PreferredBackBufferHeight * 3 / 100), Color.White);
                    break;
                case 2:
                    sb.Draw(activeController[0], new Vector2((float)game.Graphics.PreferredBackBufferWidth / 10, (float)game.Graphics.PreferredBackBufferHeight * 3 / 100), Color.White);
                    break;
            }
            switch (padstates[1])
            {
                case 0:
                    sb.Draw(disconnectController[1], new Vector2((float)game.Graphics.PreferredBackBufferWidth / 10 + 48, (float)game.Graphics.PreferredBackBufferHeight * 3 / 100), Color.White);
                    break;
                case 1:
                    sb.Draw(normalController[1], new Vector2((float)game.Graphics.PreferredBackBufferWidth / 10 + 48, (float)game.Graphics.PreferredBackBufferHeight * 3 / 100), Color.White);
                    break;
                case 2:
                    sb.Draw(activeController[1], new Vector2((float)game.Graphics.PreferredBackBufferWidth / 10 + 48, (float)game.Graphics.PreferredBackBufferHeight * 3 / 100), Color.White);
                    break;
            }
            switch (padstates[2])
            {
                case 0:
                    sb.Draw(disconnectController[2], new Vector2((float)game.Graphics.PreferredBackBufferWidth / 10 + 96, (float)game.Graphics.PreferredBackBufferHeight * 3 / 100), Color.White);
                    break;
                case 1:
                    sb.Draw(normalController[2], new Vector2((float)game.Graphics.PreferredBackBufferWidth / 10 + 96, (float)game.Graphics.PreferredBackBufferHeight * 3 / 100), Color.White);
                    break;
                case 2:
                    sb.Draw(activeController[2], new Vector2((float)game.Graphics.PreferredBackBufferWidth / 10 + 96, (float)game.Graphics.PreferredBackBufferHeight * 3 / 100), Color.White);
                    break;
            }
            switch (padstates[3])
            {
                case 0:
                    sb.Draw(disconnectController[3], new Vector2((float)game.Graphics.PreferredBackBufferWidth / 10 + 144, (float)game.Graphics.PreferredBackBufferHeight * 3 / 100), Color.White);
                    break;
                case 1:
                    sb.Draw(normalController[3], new Vector2((float)game.Graphics.PreferredBackBufferWidth / 10 + 144, (float)game.Graphics.PreferredBackBufferHeight * 3 / 100), Color.White);
                    break;
                case 2:
                    sb.Draw(activeController[3], new Vector2((float)game.Graphics.PreferredBackBufferWidth / 10 + 144, (float)game.Graphics.PreferredBackBufferHeight * 3 / 100), Color.White);
                    break;
            }
            sb.End();
            // Phase 1 shows the logo with the Start prompt and phase 2 the logo with the menu; any
            // other value leaves only the backdrop and icons.
            switch (Phase)
            {
                case 1:
                    sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None);
                    sb.Draw(titlelogo.Tex_JP, titlelogo.pos, Color.White);

                    // Backdrop 1 gets lighter text colours (LightBlue, and Gray in the menu) than
                    // the others (Blue and Black). The prompt is drawn at 1.2 scale around its
                    // centre origin.
                    if (bgmodel_num == 1)
                    {
                        sb.DrawString(Font, menu_start.str_JP, menu_start.pos, Color.LightBlue, menu_start.ang, menu_start.origin, 1.2f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        sb.DrawString(Font, menu_start.str_JP, menu_start.pos, Color.Blue, menu_start.ang, menu_start.origin, 1.2f, SpriteEffects.None, 0);
                    }

                    sb.End();
                    break;
                case 2:
                    sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None);
                    sb.Draw(titlelogo.Tex_JP, titlelogo.pos, Color.White);

                    for (int i = 0; i < MenuCount; i++)
                    {
                        if (bgmodel_num == 1)
                        {
                            // The selected entry is drawn at 1.2 scale in the highlight colour and
                            // the rest at 1.0; all entries use layer depth 0.5.
                            if (i == CurrentMenuNum)
                            {
                                sb.DrawString(Font, menustring[i].str_JP, menustring[i].pos, Color.LightBlue, menustring[i].ang, menustring[i].origin, 1.2f, SpriteEffects.None, 0.5f);
                            }
                            else
                            {
                                sb.DrawString(Font, menustring[i].str_JP, menustring[i].pos, Color.Gray, menustring[i].ang, menustring[i].origin, 1.0f, SpriteEffects.None, 0.5f);
                            }
                        }
                        else
                        {
                            if (i == CurrentMenuNum)
                            {
                                sb.DrawString(Font, menustring[i].str_JP, menustring[i].pos, Color.Blue, menustring[i].ang, menustring[i].origin, 1.2f, SpriteEffects.None, 0.5f);
                            }
                            else
                            {
                                sb.DrawString(Font, menustring[i].str_JP, menustring[i].pos, Color.Black, menustring[i].ang, menustring[i].origin, 1.0f, SpriteEffects.None, 0.5f);
                            }
                        }
                    }
                    sb.End();
                    break;
                default:
                    break;
            }

            // SpriteBatch with SaveStateMode.None leaves its render states set, so depth
            // buffering, alpha blending, alpha testing and sampler 0 are reset here before the
            // next frame draws models.
            game.Graphics.GraphicsDevice.RenderState.DepthBufferEnable = true;
            game.Graphics.GraphicsDevice.RenderState.AlphaBlendEnable = false;
            game.Graphics.GraphicsDevice.RenderState.AlphaTestEnable = false;
            game.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            base.Draw(gameTime);





        }

        /// <summary>
        /// Reuses the static Game1 instance if one exists and otherwise builds one, then adds it to
        /// game.Components. Because this screen's Initialize sets these fields to null, the first
        /// call after a fresh title screen always builds a new instance.
        /// </summary>
        private void CallSingleGame()
        {
            if (Game1.playerentryscreen == null)
            {
                Game1.playerentryscreen = new SOLLETRO_PlayerEntryScreen(game,0);
            }
            game.Components.Add(Game1.playerentryscreen);
        }
        /// <summary>
        /// Same create-if-null-then-add pattern for the multiplayer entry, opening the map select
        /// screen.
        /// </summary>
        private void CallMapSelectScreen()
        {
            if (Game1.mapselectscreen == null)
            {
                Game1.mapselectscreen = new SOLLETRO_MapSelectScreen(game);
            }
            game.Components.Add(Game1.mapselectscreen);
        }
        /// <summary>
        /// Same pattern for the option screen.
        /// </summary>
        private void CallOptionScreen()
        {
            if (Game1.optionscreen == null)
            {
                Game1.optionscreen = new SOLLETRO_OptionScreen(game);
            }
            game.Components.Add(Game1.optionscreen);
        }
        /// <summary>
        /// Same pattern for the how-to-play screen reached from the help entry.
        /// </summary>
        private void CallHelpScreen()
        {
            if (Game1.howtoplayscreen == null)
            {
                Game1.howtoplayscreen = new SOLLETRO_HowToPlayScreen(game);
            }
            game.Components.Add(Game1.howtoplayscreen);
        }
        /// <summary>
        /// Same pattern for the ending screen.
        /// </summary>
        private void CallEndingScreen()
        {
            if (Game1.endingscreen == null)
            {
                Game1.endingscreen=new SOLLETRO_EndingScreen(game);
            }
            game.Components.Add(Game1.endingscreen);
        }

    }
}
