/*
 * Runs the pre-match settings menu, where the player on Game1.ActiveControlDevice moves a cursor
 * over five rows to pick a map, a round time and a kill limit, then goes on to player entry or
 * back to the title screen. The constructor lays out the rows. Initialize clears the other screens
 * and seeds the shared selections, and LoadContent loads fonts, map previews and controller icons.
 * Each Update polls all four pads for the connection icons, then acts on input only when the
 * active pad's state has changed and a frame counter allows it. The choices live in static Game1
 * fields and are copied into static SOLLETRO_InGame fields when Next is accepted.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using System.Globalization;

namespace XNA_TANK
{
    /// <summary>
    /// Screen component that owns the cursor and pad state; screens are switched by adding and
    /// removing components on game.Components.
    /// </summary>
    public class SOLLETRO_MapSelectScreen : DrawableGameComponent
    {
        /// <summary>
        /// Back-buffer size asked for in the constructor; the fixed pixel positions used in Draw
        /// are laid out for this 1024 by 600 area.
        /// </summary>
        const int WindowsizeX = 1024;
        const int WindowsizeY = 600;

        /// <summary>
        /// Held as Game1 to reach its graphics manager, content manager, component list and sound
        /// cues.
        /// </summary>
        Game1 game;

        SpriteFont Font12;
        SpriteFont Font14;
        SpriteFont Font24;
        Vector2 fontpos;
        Vector2 fontorigin;
        Texture2D BackGround;

        /// <summary>
        /// Created at the end of LoadContent, so Draw needs content to be loaded first.
        /// </summary>
        SpriteBatch sb;

        //メニューアイテム数
        int MenuCount = 6;
        //現在のメニュー
        int CurrentMenuNum;
        //メニュー用構造体
        struct MenuString
        {
            /// <summary>
            /// Both language fields get the same English text in the constructor, and Draw reads
            /// only str_JP.
            /// </summary>
            public string str_JP;
            public string str_ENG;
            /// <summary>
            /// The constructor places rows 100 pixels apart from y 90, so Map is at 90, RoundTime
            /// at 190, MaxKillCount at 290, Next at 390 and ReturntoTitle at 490.
            /// </summary>
            public Vector2 pos;
            public float ang;
            public Vector2 scale;
            public Vector2 origin;
        }
        MenuString[] menustring;

        /// <summary>
        /// Values match menustring slots and CurrentMenuNum; cursor movement in Update wraps over 0
        /// to 4, so only these five rows can be selected.
        /// </summary>
        enum optionmenu
        {
            Map = 0,
            RoundTime,
            MaxKillCount,
            Next,
            ReturntoTitle,
        }

        //プレビュー画像数
        int PreviewMapCount = 9;
        struct MapPreviewTexture
        {
            /// <summary>
            /// The slot at index 5 is left null in both trial and full builds, and Draw reads the
            /// selected sprite's size directly, so Game1.selectmap_num must never be 5.
            /// </summary>
            public Texture2D sprite;
            public Vector2 pos;
            public Vector2 scale;
            public Vector2 origin;
        }
        /// <summary>
        /// Indexed directly by Game1.selectmap_num, which Update keeps in 0 to 8 while skipping 5.
        /// </summary>
        MapPreviewTexture[] mappreview;

        /// <summary>
        /// Names the first seven preview slots; slots 7 and 8 are reached as map7 + 1 and map7 + 2.
        /// </summary>
        enum mappreviewnum
        {
            map1 = 0,
            map2,
            map3,
            map4,
            map5,
            map6,
            map7,
        }

        //コントローラー認識用構造体
        Texture2D[] normalController = new Texture2D[4];
        /// <summary>
        /// Each icon set is indexed by player number; Draw picks one set per pad from padstates.
        /// </summary>
        Texture2D[] activeController = new Texture2D[4];
        Texture2D[] disconnectController = new Texture2D[4];

        /// <summary>
        /// Icon code per pad, rewritten every Update: 0 disconnected, 1 connected, 2 the active
        /// control device.
        /// </summary>
        int[] padstates = new int[4];

        /// <summary>
        /// Last state read from the active device; Update refreshes it, and handles input, only on
        /// frames where the live state differs from it.
        /// </summary>
        GamePadState padstate;
        /// <summary>
        /// State from the end of the previous frame, so a button counts only on the frame it goes
        /// from up to down.
        /// </summary>
        GamePadState LastGamePadStates;
        /// <summary>
        /// Scratch state used only to test each pad's connection in Update.
        /// </summary>
        GamePadState ispadconnect;
        /// <summary>
        /// Frames since the last accepted action; each handled press sets it to 0 and Update adds 1
        /// every frame, so more input waits until it reaches Game1.KEYSENSITIVITY.
        /// </summary>
        int cnt_KeySensitivity;

        public SOLLETRO_MapSelectScreen(Game1 game)
            : base(game)
        {
            this.game = game;

            game.Graphics.PreferredBackBufferWidth = WindowsizeX;
            game.Graphics.PreferredBackBufferHeight = WindowsizeY;

            //いろいろ初期化
            menustring = new MenuString[MenuCount];

            float ypos = 90f;
            // Gives every row empty text, zero rotation and origin and unit scale, adding 100 to y
            // for each next row.
            for (int i = 0; i < MenuCount; i++)
            {
                menustring[i].str_JP = "";
                menustring[i].str_ENG = "";
                menustring[i].pos = new Vector2(102.4f, ypos);
                menustring[i].ang = 0f;
                menustring[i].scale = new Vector2(1f, 1f);
                menustring[i].origin = Vector2.Zero;

                ypos += 100f;
            }

            // Both strings take the same English text; ToString with the invariant culture returns
            // the string unchanged.
            menustring[(int)optionmenu.Map].str_JP = menustring[(int)optionmenu.Map].str_ENG = "Select Map".ToString(CultureInfo.InvariantCulture);
            menustring[(int)optionmenu.RoundTime].str_JP  = menustring[(int)optionmenu.RoundTime].str_ENG = "Round Time".ToString(CultureInfo.InvariantCulture);
            menustring[(int)optionmenu.MaxKillCount].str_JP = menustring[(int)optionmenu.MaxKillCount].str_ENG = "Max Kill Count".ToString(CultureInfo.InvariantCulture);
            menustring[(int)optionmenu.Next].str_JP = menustring[(int)optionmenu.Next].str_ENG = "Next".ToString(CultureInfo.InvariantCulture);
            menustring[(int)optionmenu.ReturntoTitle].str_JP = menustring[(int)optionmenu.ReturntoTitle].str_ENG = "Return to Title".ToString(CultureInfo.InvariantCulture);

            // Position, origin and scale are set here, while Draw works out its own position and
            // origin for the preview.
            mappreview = new MapPreviewTexture[PreviewMapCount];
            for (int i = 0; i < PreviewMapCount; i++)
            {
                mappreview[i].pos = new Vector2(100f, 100f);
                mappreview[i].origin = new Vector2(64f, 64f);
                mappreview[i].scale = new Vector2(1f, 1f);
            }
        }

        /// <summary>
        /// Removes the title, player entry and in-game components and clears their static slots, so
        /// the Call methods below build fresh screens instead of re-adding old ones, then resets
        /// the cursor and the shared selections.
        /// </summary>
        public override void Initialize()
        {
            //プロセスを始める前に タイトル や プレイヤーエントリー画面 のオブジェクトが存在したら消す
            game.Components.Remove(Game1.titlescreen_main);
            game.Components.Remove(Game1.playerentryscreen);
            game.Components.Remove(Game1.ingame);

            //あとにも影響が出るとあれなのでnull入れとく
            Game1.titlescreen_main = null;
            Game1.playerentryscreen = null;
            Game1.ingame = null;

            //ゲームパッド初期化
            padstate = new GamePadState();
            padstate = GamePad.GetState(Game1.ActiveControlDevice);
            LastGamePadStates = padstate;

            CurrentMenuNum = 0;

            // Defaults: map index 0, time index 2, shown as 10 min (2 × 5), and kill index 1,
            // shown as 5 POINT (1 × 5).
            Game1.selectmap_num = 0;
            Game1.selecttimelimit_num = 2;
            Game1.selectkillcount_num = 1;

            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();

            Font12 = game.Content.Load<SpriteFont>("Content//font//font_12");
            Font14 = game.Content.Load<SpriteFont>("Content//font//font_14");
            Font24 = game.Content.Load<SpriteFont>("Content//font//font_24");

            mappreview[(int)mappreviewnum.map1].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_stg01");   //アリーナで対人戦
            mappreview[(int)mappreviewnum.map2].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_stg02");   //対空・対地戦闘
            // Trial and full builds load different images for slots 2 to 8, but both load slots 0
            // and 1 from the same assets and both leave slot 5 null.
            if (Guide.IsTrialMode == true)
            {
                mappreview[(int)mappreviewnum.map3].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_stg03_trial");   //陣取り2ショットキル
                mappreview[(int)mappreviewnum.map4].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_stg04_trial");   //陣取り2ショットキル
                mappreview[(int)mappreviewnum.map5].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_stg05_trial");   //陣取り2ショットキル
                mappreview[(int)mappreviewnum.map6].sprite = null; //海
                mappreview[(int)mappreviewnum.map7].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_arena01_trial");   //アリーナ1
                mappreview[(int)mappreviewnum.map7+1].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_arena02_trial");   //アリーナ2
                mappreview[(int)mappreviewnum.map7+2].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_arena03_trial");   //アリーナ3
            }
            else
            {
                mappreview[(int)mappreviewnum.map3].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_stg03");   //陣取り2ショットキル
                mappreview[(int)mappreviewnum.map4].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_stg04");   //陣取り2ショットキル
                mappreview[(int)mappreviewnum.map5].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_stg05");   //陣取り2ショットキル
                mappreview[(int)mappreviewnum.map6].sprite = null; //海
                mappreview[(int)mappreviewnum.map7].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_arena01");   //アリーナ1
                mappreview[(int)mappreviewnum.map7 + 1].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_arena02");   //アリーナ2
                mappreview[(int)mappreviewnum.map7 + 2].sprite = game.Content.Load<Texture2D>("Content//sprite//MapPreview_arena03");   //アリーナ3
            }

            BackGround = game.Content.Load<Texture2D>("Content//sprite//MapSelectScreenBG");

            // Icon index matches the player number used as the padstates index.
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

            sb = new SpriteBatch(game.Graphics.GraphicsDevice);
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // Refreshes every pad's icon code each frame, whether or not any input changed.
            for (PlayerIndex player = PlayerIndex.One; player <= PlayerIndex.Four; player++)
            {
                ispadconnect = GamePad.GetState(player);
                if (ispadconnect.IsConnected)
                {
                    padstates[(int)player] = 1;
                }
                else
                {
                    padstates[(int)player] = 0;
                }

                // The active device gets code 2 even when it reports disconnected, so its icon
                // stays highlighted.
                if (Game1.ActiveControlDevice == player)
                {
                    padstates[(int)player] = 2;
                }
            }

            // Input is looked at only when the active pad's state differs from the stored one, so
            // an unchanged state, such as a button held still, does not repeat an action.
            if (padstate != GamePad.GetState(Game1.ActiveControlDevice))
            {
                padstate = GamePad.GetState(Game1.ActiveControlDevice);

                //ボタン押しっぱなしで反応する速度を調整
                if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                {
                    // Up or down on the D-pad or left stick acts only on its up-to-down edge; A,
                    // B, left and right are checked only when neither up nor down fired.
                    if ((padstate.IsButtonDown(Buttons.DPadUp) && LastGamePadStates.IsButtonUp(Buttons.DPadUp)) ||
                        (padstate.IsButtonDown(Buttons.LeftThumbstickUp) && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickUp)))
                    {
                        cnt_KeySensitivity = 0;
                        game.ReplayCue(ref game.cue_cursor, "cursor02");

                        // Up moves toward row 0. In trial mode rows 1 and 2 are skipped, so from
                        // Next (3) the cursor goes to 2 and is moved straight to 0; below 0 it
                        // wraps to ReturntoTitle (4).
                        CurrentMenuNum--;
                        if (Guide.IsTrialMode == true)
                        {
                            if (CurrentMenuNum == 2 || CurrentMenuNum == 1)
                            {
                                CurrentMenuNum = 0;
                            }
                        }

                        if (CurrentMenuNum < 0)
                        {
                            CurrentMenuNum = 4;
                        }
                    }
                    else if ((padstate.IsButtonDown(Buttons.DPadDown) && LastGamePadStates.IsButtonUp(Buttons.DPadDown)) ||
                        (padstate.IsButtonDown(Buttons.LeftThumbstickDown) && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickDown)))
                    {
                        cnt_KeySensitivity = 0;
                        game.ReplayCue(ref game.cue_cursor, "cursor02");

                        // Down in trial mode moves from Map (0) to 1 and then on to Next (3); past
                        // 4 the cursor wraps to 0.
                        CurrentMenuNum++;
                        if (Guide.IsTrialMode == true)
                        {
                            if (CurrentMenuNum == 2 || CurrentMenuNum == 1)
                            {
                                CurrentMenuNum = 3;
                            }
                        }

                        if (CurrentMenuNum > 4)
                        {
                            CurrentMenuNum = 0;
                        }
                    }
                    else
                    {
                        //Aボタンが押されているとき
                        if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                        {
                            // A acts on its press edge: on a value row it steps that value forward
                            // with wraparound, on Next it sets up the match and on ReturntoTitle
                            // it switches screens.
                            if (padstate.Buttons.A == ButtonState.Pressed && LastGamePadStates.Buttons.A == ButtonState.Released)
                            {
                                cnt_KeySensitivity = 0;

                                switch (CurrentMenuNum)
                                {
                                    case (int)optionmenu.Map:
                                        Game1.selectmap_num++;
                                        // Index 5 is skipped because its preview slot is null, and
                                        // modulo 9 wraps past the end: 4 becomes 5 and then 6, and
                                        // 8 becomes 9 and then 0.
                                        if (Game1.selectmap_num == 5) Game1.selectmap_num = 6;
                                        Game1.selectmap_num %= 9;
                                        game.ReplayCue(ref game.cue_accept, "gun09_r");
                                        break;
                                    case (int)optionmenu.RoundTime:
                                        Game1.selecttimelimit_num++;
                                        // Thirteen choices, 0 to 12: 0 is shown as Unlimited and n
                                        // as n × 5 minutes, so 12 shows 60 min.
                                        Game1.selecttimelimit_num %= 13;
                                        game.ReplayCue(ref game.cue_accept, "gun09_r");
                                        break;
                                    case (int)optionmenu.MaxKillCount:
                                        Game1.selectkillcount_num++;
                                        // Eleven choices, 0 to 10: 0 is shown as Unlimited and n
                                        // as n × 5 points, so 10 shows 50 POINT.
                                        Game1.selectkillcount_num %= 11;
                                        game.ReplayCue(ref game.cue_accept, "gun09_r");
                                        break;
                                    case (int)optionmenu.Next:
                                        // In trial mode only maps 0 and 1 can start; any later map
                                        // plays the beep cue and the screen stays put.
                                        if (Guide.IsTrialMode == true && Game1.selectmap_num > (int)mappreviewnum.map2)
                                        {
                                            game.ReplayCue(ref game.cue_accept, "beep00");
                                        }
                                        else
                                        {
                                            // Kill limit in points, for example index 4 gives 20.
                                            SOLLETRO_InGame.MAX_ROUNDSCORE = Game1.selectkillcount_num * 5;
                                            // Time index in milliseconds: index 2 gives 2 × 5 × 60
                                            // × 1000 = 600000, ten minutes, and index 0 gives 0,
                                            // the value Draw labels Unlimited. The limit and the
                                            // remaining-time counter both start from it.
                                            SOLLETRO_InGame.timelimit = Game1.selecttimelimit_num * 5 * 60 * 1000;
                                            SOLLETRO_InGame.cnt_timeleft = Game1.selecttimelimit_num * 5 * 60 * 1000;

                                            // Each player slot is given SOLLETRO_InGame's matching
                                            // pad constant before the entry screen is shown.
                                            Game1.controldevice_p1 = SOLLETRO_InGame.GAMEPAD1;
                                            Game1.controldevice_p2 = SOLLETRO_InGame.GAMEPAD2;
                                            Game1.controldevice_p3 = SOLLETRO_InGame.GAMEPAD3;
                                            Game1.controldevice_p4 = SOLLETRO_InGame.GAMEPAD4;
                                            
                                            game.ReplayCue(ref game.cue_accept, "gun09_r");
                                            CallPlayerEntryScreen();
                                        }
                                        break;
                                    // Unlike the other rows, this one plays no sound cue.
                                    case (int)optionmenu.ReturntoTitle:
                                        CallTitleScreen();
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                        //Bボタンが押されているとき
                        if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                        {
                            // B only needs the button down, not the up-to-down edge, though it
                            // still needs the counter and a change in pad state.
                            if (padstate.Buttons.B == ButtonState.Pressed)
                            {
                                cnt_KeySensitivity = 0;
                                CallTitleScreen();
                            }
                        }

                        //右キーが押されたとき
                        if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                        {
                            // Right steps Map, RoundTime and MaxKillCount forward over the same
                            // ranges as A, wrapping by comparison instead of modulo. On Next or
                            // ReturntoTitle it does nothing but still resets the counter. Each
                            // handled press sets the counter to 0, so later checks in the same
                            // frame are skipped as long as Game1.KEYSENSITIVITY is above 0.
                            if ((padstate.IsButtonDown(Buttons.DPadRight) && LastGamePadStates.IsButtonUp(Buttons.DPadRight)) ||
                                (padstate.IsButtonDown(Buttons.LeftThumbstickRight) && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickRight)))
                            {
                                cnt_KeySensitivity = 0;
                                switch (CurrentMenuNum)
                                {
                                    case (int)optionmenu.Map:
                                        game.ReplayCue(ref game.cue_accept, "gun09_r");
                                        Game1.selectmap_num++;
                                        if (Game1.selectmap_num == 5) Game1.selectmap_num = 6;
                                        if (Game1.selectmap_num > 8) Game1.selectmap_num = 0;
                                        break;
                                    case (int)optionmenu.RoundTime:
                                        game.ReplayCue(ref game.cue_accept, "gun09_r");
                                        Game1.selecttimelimit_num++;
                                        if (Game1.selecttimelimit_num > 12) Game1.selecttimelimit_num = 0;
                                        break;
                                    case (int)optionmenu.MaxKillCount:
                                        game.ReplayCue(ref game.cue_accept, "gun09_r");
                                        Game1.selectkillcount_num++;
                                        if (Game1.selectkillcount_num > 10) Game1.selectkillcount_num = 0;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                        //左キーが押されたとき
                        if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                        {
                            if ((padstate.IsButtonDown(Buttons.DPadLeft) && LastGamePadStates.IsButtonUp(Buttons.DPadLeft)) ||
                                (padstate.IsButtonDown(Buttons.LeftThumbstickLeft) && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickLeft)))
                            {
                                cnt_KeySensitivity = 0;
                                switch (CurrentMenuNum)
                                {
                                    case (int)optionmenu.Map:
                                        game.ReplayCue(ref game.cue_accept, "gun09_r");
                                        Game1.selectmap_num--;
                                        // Left also skips index 5, so 6 goes to 4, and below 0 it
                                        // wraps to 8.
                                        if (Game1.selectmap_num == 5) Game1.selectmap_num = 4;
                                        if (Game1.selectmap_num < 0) Game1.selectmap_num = 8;
                                        break;
                                    case (int)optionmenu.RoundTime:
                                        game.ReplayCue(ref game.cue_accept, "gun09_r");
                                        Game1.selecttimelimit_num--;
                                        // Below 0 wraps to 12, the 60 min setting.
                                        if (Game1.selecttimelimit_num < 0) Game1.selecttimelimit_num = 12;
                                        break;
                                    case (int)optionmenu.MaxKillCount:
                                        game.ReplayCue(ref game.cue_accept, "gun09_r");
                                        Game1.selectkillcount_num--;
                                        // Below 0 wraps to 10, the 50 POINT setting.
                                        if (Game1.selectkillcount_num < 0) Game1.selectkillcount_num = 10;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            // The counter climbs every frame whether or not input was handled. LastGamePadStates
            // takes padstate, which itself changes only on frames where the pad changed.
            cnt_KeySensitivity++;
            LastGamePadStates = padstate;

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            game.Graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

            // The first batch, immediate and saving device state, draws the background, rows,
            // preview and values; the pad icons use a second batch.
            sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);

            sb.Draw(BackGround, new Vector2(0, 0), Color.White);

            for (int i = 0; i < MenuCount; i++)
            {
                // The selected row is drawn in blue at 1.2 scale and the others in black at 1.
                if (i == CurrentMenuNum)
                {
                    sb.DrawString(Font24, menustring[i].str_JP,
                          menustring[i].pos, Color.Blue,
                          menustring[i].ang, menustring[i].origin,
                          1.2f, SpriteEffects.None, 0.5f);
                }
                else
                {
                    sb.DrawString(Font24, menustring[i].str_JP,
                          menustring[i].pos, Color.Black,
                          menustring[i].ang, menustring[i].origin,
                          1f, SpriteEffects.None, 0.5f);
                }
            }

            //プレビュー描画
            fontpos = new Vector2(700, 116);
            // The origin is half the full texture size, which puts the texture's centre at (700,
            // 116), while only the 127 by 127 region from its top-left corner is drawn.
            fontorigin = new Vector2(mappreview[Game1.selectmap_num].sprite.Width / 2f, mappreview[Game1.selectmap_num].sprite.Height / 2f);
            sb.Draw(mappreview[Game1.selectmap_num].sprite, fontpos,
                    new Rectangle(0, 0, 127, 127), Color.White, 0,
                    fontorigin, new Vector2(1, 1), SpriteEffects.None, 0.5f);
            // Reset to zero so the value labels below are placed by their top-left corner.
            fontorigin = new Vector2(0, 0);

            //制限時間数値表示
            if (Game1.selecttimelimit_num == 0)
            {
                // Drawn at x 640 on the RoundTime row's y: index 0 shows Unlimited, and for
                // example index 2 shows "10 min".
                sb.DrawString(Font24, "Unlimited", new Vector2(640, menustring[(int)optionmenu.RoundTime].pos.Y),
                    Color.Black, 0, fontorigin, 1, SpriteEffects.None, 0.5f);
            }
            else
            {
                sb.DrawString(Font24, (Game1.selecttimelimit_num * 5).ToString() + " min".ToString(CultureInfo.InvariantCulture), 
                    new Vector2(640, menustring[(int)optionmenu.RoundTime].pos.Y),
                    Color.Black, 0, fontorigin, 1, SpriteEffects.None, 0.5f);
            }

            //MaxKillCount数値表示
            fontpos.Y += 35;
            // Same layout on the MaxKillCount row: index 0 shows Unlimited, and for example index
            // 1 shows "5 POINT".
            if (Game1.selectkillcount_num == 0)
            {
                sb.DrawString(Font24, ("Unlimited").ToString(CultureInfo.InvariantCulture), 
                    new Vector2(640, menustring[(int)optionmenu.MaxKillCount].pos.Y),
                    Color.Black, 0, fontorigin, 1, SpriteEffects.None, 0.5f);
            }
            else
            {
                sb.DrawString(Font24, (Game1.selectkillcount_num * 5).ToString() + " POINT".ToString(CultureInfo.InvariantCulture), 
                    new Vector2(640, menustring[(int)optionmenu.MaxKillCount].pos.Y),
                    Color.Black, 0, fontorigin, 1, SpriteEffects.None, 0.5f);
            
            }

            sb.End();

            // Second batch, sorted back to front, draws the four pad icons 48 pixels apart from x
            // 102.4 at y 18, above the first row.
            sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None);

            // Code 0, 1 or 2 picks the disconnected, connected or active icon; any other value
            // draws nothing for that pad.
            switch (padstates[0])
            {
                case 0:
                    sb.Draw(disconnectController[0], new Vector2(102.4f, 18), Color.White);
                    break;
                case 1:
                    sb.Draw(normalController[0], new Vector2(102.4f, 18), Color.White);
                    break;
                case 2:
                    sb.Draw(activeController[0], new Vector2(102.4f, 18), Color.White);
                    break;
                default:
                    break;
            }

            switch (padstates[1])
            {
                case 0:
                    sb.Draw(disconnectController[1], new Vector2(150.4f, 18), Color.White);
                    break;
                case 1:
                    sb.Draw(normalController[1], new Vector2(150.4f, 18), Color.White);
                    break;
                case 2:
                    sb.Draw(activeController[1], new Vector2(150.4f, 18), Color.White);
                    break;
                default:
                    break;
            }

            switch (padstates[2])
            {
                case 0:
                    sb.Draw(disconnectController[2], new Vector2(198.4f, 18), Color.White);
                    break;
                case 1:
                    sb.Draw(normalController[2], new Vector2(198.4f, 18), Color.White);
                    break;
                case 2:
                    sb.Draw(activeController[2], new Vector2(198.4f, 18), Color.White);
                    break;
                default:
                    break;
            }

            switch (padstates[3])
            {
                case 0:
                    sb.Draw(disconnectController[3], new Vector2(246.4f, 18), Color.White);
                    break;
                case 1:
                    sb.Draw(normalController[3], new Vector2(246.4f, 18), Color.White);
                    break;
                case 2:
                    sb.Draw(activeController[3], new Vector2(246.4f, 18), Color.White);
                    break;
                default:
                    break;
            }

            sb.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Reuses the static entry screen if one exists, or else builds one from game and 2, then
        /// adds it to the components; this screen does not remove itself here.
        /// </summary>
        private void CallPlayerEntryScreen()
        {
            if (Game1.playerentryscreen == null)
            {
                Game1.playerentryscreen = new SOLLETRO_PlayerEntryScreen(game, 2);
            }
            game.Components.Add(Game1.playerentryscreen);
        }
        /// <summary>
        /// Reuses the static title screen if one exists, or else builds a new one, then adds it to
        /// the components without removing this screen.
        /// </summary>
        private void CallTitleScreen()
        {
            if (Game1.titlescreen_main == null)
            {
                Game1.titlescreen_main = new SOLLETRO_TitleScreen_main(game);
            }
            game.Components.Add(Game1.titlescreen_main);
        }
    }
}
