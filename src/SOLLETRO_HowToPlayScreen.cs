/*
 * Shows a paged how-to-play manual: page 0 is a table of contents, pages 1 to 9 are pictures, and
 * pressing B returns to the title screen. Initialize removes the title screen component.
 * LoadContent loads Japanese or English page pictures according to the current culture. Update
 * reads the active gamepad to move the contents cursor and the page number. Draw renders the page
 * that howtoplay_pagenum names, followed by a row of four controller-status icons. Update and Draw
 * share howtoplay_pagenum, CurrentMenuNum and padstates. The counter cnt_KeySensitivity holds off
 * the A, B and Y buttons for a number of frames after each page turn or selection.
 */
namespace XNA_TANK
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using System.Collections.Generic;
    using System.Globalization;

    public class SOLLETRO_HowToPlayScreen : DrawableGameComponent
    {

        // デフォルトのウィンドウサイズ
        private const float WindowsizeX = 1024.0f;
        /// <summary>
        /// Every position in Draw is a fraction of these two sizes, e.g. 0.5 of 600 puts the page
        /// arrows on y 300.
        /// </summary>
        private const float WindowsizeY = 600.0f;
        private Game1 game;
        private SpriteBatch sb;
        /// <summary>
        /// One picture per page number 0 to 9; index 0 is the contents background, so
        /// howtoplay_pagenum indexes this array directly.
        /// </summary>
        private Texture2D[] manual;
        Texture2D manual_arrow_L;
        Texture2D manual_arrow_R;
        Texture2D manual_YButton_string;
        Texture2D manual_BButton_string;
        /// <summary>
        /// Scratch position and origin values, overwritten by every draw call that uses them.
        /// </summary>
        private Vector2 tex_pos;
        private Vector2 tex_origin;

        private CultureInfo culture;
        private SpriteFont font;

        /// <summary>
        /// Contents lines: index 0 is the heading and indexes 1 to 8 are the entries the cursor can
        /// select.
        /// </summary>
        private MenuString[] menustring;
        //Toc:Table of Contents

        private GamePadState padstate;
        /// <summary>
        /// Previous frame's state for edge detection: a direction counts only when it is down now
        /// and was up here.
        /// </summary>
        private GamePadState LastGamePadStates;
        /// <summary>
        /// Scratch state, used only while polling all four pads at the top of Update.
        /// </summary>
        private GamePadState ispadconnect;

        //現在の選択項目
        private int CurrentMenuNum = 1;
        //メニューの項目数
        private int MenuCount = 9;

        //キーの連続入力防止用カウンタ
        private int cnt_KeySensitivity;

        //１画面目の実行用を切り替え

        private int howtoplay_pagenum;

        Texture2D[] normalController = new Texture2D[4];
        Texture2D[] activeController = new Texture2D[4];
        Texture2D[] disconnectController = new Texture2D[4];
        /// <summary>
        /// Per-player icon state: padstates[i] is for PlayerIndex i and holds one of the
        /// Controller_ constants; Update fills it and Draw reads it.
        /// </summary>
        private int[] padstates = new int[4];
        private const int Controller_disconnect = 0;
        private const int Controller_normal = 1;
        private const int Controller_active = 2;
        private enum screenkind
        {
            main,single,multi,option,help,exit
        }

        /// <summary>
        /// Layout for one contents line; after the constructor, only origin is changed, in
        /// LoadContent.
        /// </summary>
        private struct MenuString
        {
            public string str_TOC;  //目次文字列
            public Vector2 pos;     //文字の座標
            public float ang;       //文字の角度
            public Vector2 scale;   //文字の大きさ
            public Vector2 origin;  //文字の中心
        }

        //初期化
        public SOLLETRO_HowToPlayScreen(Game1 game)
            : base(game)
        {

            // The preferred back-buffer size is set to the same constants that Draw's layout is
            // computed from.
            this.game = game;
            this.game.Graphics.PreferredBackBufferWidth = (int)WindowsizeX;
            this.game.Graphics.PreferredBackBufferHeight = (int)WindowsizeY;

            //画像IDの初期化
            manual = new Texture2D[10];

            // Strings receives the current culture before any of its entries are read below.
            Strings.Culture = CultureInfo.CurrentCulture;

            menustring = new MenuString[MenuCount];
            for (int i = 0; i < MenuCount; i++)
            {
                //メニュー文字列の初期化
                menustring[i].str_TOC = "";
                // Rows start at 20% of the height and step 7.5%: entry 0 at y 120, entry 1 at 165,
                // entry 8 at 480, all at x 204.8.
                menustring[i].pos.X = WindowsizeX * 0.2f;
                menustring[i].pos.Y = WindowsizeY * (0.2f + (i * 0.075f));
                menustring[i].ang = 0;
                menustring[i].scale = new Vector2(1f, 1f);
            }

            //メニュー項目の文字列を登録
            menustring[0].str_TOC = Strings.TableOfContents;
            menustring[1].str_TOC = Strings.TankControl;
            menustring[2].str_TOC = Strings.MenuControl;
            menustring[3].str_TOC = Strings.TitleScreen;
            menustring[4].str_TOC = Strings.IngameScreen;
            menustring[5].str_TOC = Strings.MapSelectScreen;
            menustring[6].str_TOC = Strings.PlayerEntryScreen;
            menustring[7].str_TOC = Strings.OptionScreen;
            menustring[8].str_TOC = Strings.AboutBGM;

        }
        /// <summary>
        /// The title screen is removed and its reference is set to null, so CallTitleScreen later
        /// builds a new one. padstate and LastGamePadStates both start as the active pad's current
        /// state, so a button already held on entry causes no state change and no press edge.
        /// </summary>
        public override void Initialize()
        {
            //titlescreenの情報を開放

            this.game.Components.Remove(Game1.titlescreen_main);
            Game1.titlescreen_main = null;

            padstate = new GamePadState();
            padstate = GamePad.GetState(Game1.ActiveControlDevice);
            LastGamePadStates = padstate;

            //言語設定
            culture = System.Globalization.CultureInfo.CurrentCulture;

            // Every visit starts on the contents page.
            howtoplay_pagenum = 0;

            base.Initialize();
        }

        //画像領域の確保
        protected override void LoadContent()
        {
            base.LoadContent();
            this.sb = new SpriteBatch(this.game.Graphics.GraphicsDevice);

            // The font must be loaded before the loop below, which measures each line with it.
            font = this.game.Content.Load<SpriteFont>("Content//font//font_24");



            for (int i = 0; i < MenuCount; i++)
			{
            //メニュー文字の中心座標設定                    
			  menustring[i].origin = font.MeasureString(menustring[i].str_TOC) * 0.5f;
              // The origin is half the text size with X set to zero, so each line is left-aligned
              // at pos.X and centred vertically on pos.Y.
              menustring[i].origin.X = 0;
			}

            manual_arrow_L = this.game.Content.Load<Texture2D>("Content//sprite//Manual//LeftArrow");
            manual_arrow_R = this.game.Content.Load<Texture2D>("Content//sprite//Manual//RightArrow");

            //日本語であれば日本語画面へ
            if (culture.TwoLetterISOLanguageName == "ja")
            {
                // Both branches fill the same ten slots in the same page order and share
                // manual_Back; only the language of the pictures and prompts differs.
                manual[0] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_Back");
                manual[1] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_TankControl_Jp");
                manual[2] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_MenuControl_Jp");
                manual[3] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_title_Jp");
                manual[4] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_ingame_Jp");
                manual[5] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_mapselect_Jp");
                manual[6] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_playerentry01_Jp");
                manual[7] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_playerentry02_Jp");
                manual[8] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_option_Jp");
                manual[9] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_aboutBGM_Jp");

                manual_BButton_string = this.game.Content.Load<Texture2D>("Content//sprite//Manual//Press_B_Button_to_Exit_Jp");
                manual_YButton_string = this.game.Content.Load<Texture2D>("Content//sprite//Manual//Press_Y_Button_to_Index_Jp");
            }
            //日本語以外のときは英語で表示する
            else
            {
                manual[0] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_Back");
                manual[1] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_TankControl_Eng");
                manual[2] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_MenuControl_Eng");
                manual[3] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_title_Eng");
                manual[4] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_ingame_Eng");
                manual[5] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_mapselect_Eng");
                manual[6] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_playerentry01_Eng");
                manual[7] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_playerentry02_Eng");
                manual[8] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_option_Eng");
                manual[9] = this.game.Content.Load<Texture2D>("Content//sprite//Manual//manual_aboutBGM_Eng");

                manual_BButton_string = this.game.Content.Load<Texture2D>("Content//sprite//Manual//Press_B_Button_to_Exit_Eng");
                manual_YButton_string = this.game.Content.Load<Texture2D>("Content//sprite//Manual//Press_Y_Button_to_Index_Eng");
            }

            // Icon slot i is for PlayerIndex i; Draw chooses one of the three textures per slot
            // from padstates.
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

        }

        //画像領域の開放。コンテンツ管理システムに任せているので何もしない
        protected override void UnloadContent()
        {
            base.UnloadContent();
        }
        /// <summary>
        /// コントローラーの入力
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Runs on every Update, before and regardless of input handling. The active device
            // overrides the connection result, e.g. if PlayerIndex.Three is active, padstates[2]
            // becomes Controller_active even when that pad is disconnected.
            for (PlayerIndex i = PlayerIndex.One; i <=PlayerIndex.Four; i++)
            {
                ispadconnect = GamePad.GetState(i);
                if (!ispadconnect.IsConnected)
                {
                    padstates[(int)i] = Controller_disconnect;
                }
                else
                {
                    padstates[(int)i] = Controller_normal;
                }
                if (Game1.ActiveControlDevice == i)
                { //アクティブなコントローラー
                    padstates[(int)i] = Controller_active;
                }
            }

            //padstateが更新されていれば（ボタンが押されていれば）呼び出し
            if (padstate != GamePad.GetState(Game1.ActiveControlDevice))
            {
                // コントローラの状態を取得
                padstate = GamePad.GetState(Game1.ActiveControlDevice);

                #region 選択を移動するルーチン
                //1ページ目でのメニュー項目選択ルーチン
                if (howtoplay_pagenum == 0)
                {
                    //-------- 移動処理 --------

                    // ↑ or Lthumbstickが上方向　で移動
                    if (padstate.IsButtonDown(Buttons.DPadUp) && LastGamePadStates.IsButtonUp(Buttons.DPadUp) ||
                        padstate.IsButtonDown(Buttons.LeftThumbstickUp) && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickUp))
                    {
                        // All input handling runs only when the active pad's state differs from
                        // the stored padstate. A direction counts only on its first frame: down
                        // now and up in LastGamePadStates. && binds tighter than ||, so either the
                        // D-pad or the stick qualifies. The cursor stays in 1 to 8, because the
                        // heading at 0 cannot be selected, so moving up from 1 wraps to 8.
                        CurrentMenuNum--;
                        //一番上の時は一番下に
                        if (CurrentMenuNum < 1)
                        {
                            CurrentMenuNum = 8;
                        }
                    }

                    // ↓　で移動
                    if (padstate.IsButtonDown(Buttons.DPadDown) && LastGamePadStates.IsButtonUp(Buttons.DPadDown) ||
                        padstate.IsButtonDown(Buttons.LeftThumbstickDown) && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickDown))
                    {
                        // Moving down from 8 wraps back to 1.
                        CurrentMenuNum++;

                        //一番下のときは一番上に
                        if (CurrentMenuNum > 8)
                        {
                            CurrentMenuNum = 1;
                        }
                    }
                    // A is read as a level, not an edge, and counts only once the counter has
                    // reached Game1.KEYSENSITIVITY; page turns and selections set the counter to
                    // 0.
                    if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                    {
                        // Entries 1 to 6 open the page with the same number. Entry 7 opens page 8
                        // and entry 8 opens page 9, so page 7 is reached only by turning right
                        // from page 6.
                        switch (CurrentMenuNum)
                        {
                            case 1:
                                if (padstate.Buttons.A == ButtonState.Pressed)
                                {
                                    // Setting the counter to 0 here also makes the B and Y checks
                                    // below ignore this call, so one state change cannot both
                                    // select a page and leave it.
                                    cnt_KeySensitivity = 0;
                                    howtoplay_pagenum = 1;
                                }
                                break;
                            case 2:
                                if (padstate.Buttons.A == ButtonState.Pressed)
                                {
                                    cnt_KeySensitivity = 0;
                                    howtoplay_pagenum = 2;
                                }
                                break;
                            case 3:
                                if (padstate.Buttons.A == ButtonState.Pressed)
                                {

                                    cnt_KeySensitivity = 0;
                                    howtoplay_pagenum = 3;
                                }
                                break;
                            case 4:
                                if (padstate.Buttons.A == ButtonState.Pressed)
                                {
                                    cnt_KeySensitivity = 0;
                                    howtoplay_pagenum = 4;
                                }
                                break;
                            case 5:
                                if (padstate.Buttons.A == ButtonState.Pressed)
                                {
                                    cnt_KeySensitivity = 0;
                                    howtoplay_pagenum = 5;
                                }
                                break;
                            case 6:
                                if (padstate.Buttons.A == ButtonState.Pressed)
                                {
                                    cnt_KeySensitivity = 0;
                                    howtoplay_pagenum = 6;
                                }
                                break;
                            case 7:
                                if (padstate.Buttons.A == ButtonState.Pressed)
                                {
                                    cnt_KeySensitivity = 0;
                                    howtoplay_pagenum = 8;
                                }
                                break;
                            case 8:
                                if (padstate.Buttons.A == ButtonState.Pressed)
                                {
                                    cnt_KeySensitivity = 0;
                                    howtoplay_pagenum = 9;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }//if(howtoplay_pagenum== == 0)


                #endregion 

                //説明画面の移動ルーチン
                if (padstate.IsButtonDown(Buttons.DPadRight) && LastGamePadStates.IsButtonUp(Buttons.DPadRight) ||
                    padstate.IsButtonDown(Buttons.LeftThumbstickRight) && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickRight))
                {
                    // 右方向が押されたら
                    cnt_KeySensitivity = 0;
                    //ページ移動音
                    game.ReplayCue(ref game.cue_cursor, "pi73");

                    //ページ数を増やす
                    howtoplay_pagenum++;

                    //最大値を超える場合戻す
                    if (howtoplay_pagenum >9)
                    {
                        // The page is clamped, not wrapped: right on page 9 stays on 9 but still
                        // plays the cue. This check runs after the selection above, so an A press
                        // and a right press in the same state change land one page past the chosen
                        // one.
                        howtoplay_pagenum = 9;
                    }
                }

                if (padstate.IsButtonDown(Buttons.DPadLeft) && LastGamePadStates.IsButtonUp(Buttons.DPadLeft) ||
                    padstate.IsButtonDown(Buttons.LeftThumbstickLeft)  && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickLeft))
                {
                    // 左方向が押されたら
                    cnt_KeySensitivity = 0;
                    //ページ移動音
                    game.ReplayCue(ref game.cue_cursor, "pi73");

                    //ページ数を減らす
                    howtoplay_pagenum--;

                    //0ページ未満になる場合戻す
                    if (howtoplay_pagenum <0)
                    {
                        // Left on page 0 stays on 0; the cue has already played by this point.
                        howtoplay_pagenum = 0;
                    }

                }
                //キーの連続入力を防ぐためのカウンタ
                if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                {
                    //ボタンBが押されたら
                    if (padstate.Buttons.B == ButtonState.Pressed)
                    {
                        //ここで決定音を出していたがページをめくる音で決定音なので、無し

                        //番号クリア
                        cnt_KeySensitivity = 0;
                        // CallTitleScreen adds the title screen to Components; this method does
                        // not remove this component from Components.
                        CallTitleScreen();
                    }
                }

                if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                {
                    //ボタンYが押されたら
                    if (padstate.Buttons.Y == ButtonState.Pressed)
                    {
                        // Y returns straight to the contents page without resetting the counter or
                        // playing the cue; CurrentMenuNum keeps its last value, so the cursor is
                        // where it was left.
                        howtoplay_pagenum = 0;
                    }
                }
            }//if (padstate != GamePad.GetState(Game1.ActiveControlDevice)) 
            // Counted on every call, whether or not input changed, so the hold-off after a page
            // turn lasts Game1.KEYSENSITIVITY Update calls.
            cnt_KeySensitivity++;
            // Saved after all handling so the next call's edge checks compare against this frame;
            // when the block above was skipped, padstate is unchanged and so is this value.
            this.LastGamePadStates = this.padstate;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            game.Graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

            // Immediate sorting draws in call order, so the page background must be drawn before
            // the text, prompts and arrows placed on top of it.
            this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

            if (howtoplay_pagenum == 0)
            {
                this.sb.Draw(this.manual[0], new Vector2(0f, 0f), Color.White);
                for (int i = 0; i < MenuCount; i++)
                {
                    // The highlight goes to index CurrentMenuNum, which stays in 1 to 8, so the
                    // heading at index 0 is always drawn in black.
                    if (i == CurrentMenuNum)
                    {
                        this.sb.DrawString(font, menustring[i].str_TOC, menustring[i].pos, Color.White,
                                            menustring[i].ang, menustring[i].origin, menustring[i].scale.X, SpriteEffects.None, 0.5f);
                    }
                    else
                    {
                        this.sb.DrawString(font, menustring[i].str_TOC, menustring[i].pos, Color.Black,
                                            menustring[i].ang, menustring[i].origin, menustring[i].scale.X, SpriteEffects.None, 0.5f);
                    }
                }

                tex_pos = new Vector2(WindowsizeX * 0.874f, WindowsizeY * 0.8583f);
                // With its origin X at Width - 1, the B prompt is right-aligned: its right edge
                // sits at x 894.976 and its top at about y 515.
                tex_origin = new Vector2((manual_BButton_string.Width-1), (manual_BButton_string.Height * 0));
                this.sb.Draw(this.manual_BButton_string, tex_pos, null, Color.White, 0f, tex_origin, 1f, SpriteEffects.None, 0.5f);
            }

            if (howtoplay_pagenum != 0)
            {
                // The page number also serves as the manual index, which is valid because Update
                // keeps it within 0 to 9.
                this.sb.Draw(this.manual[howtoplay_pagenum], new Vector2(0f, 0f), Color.White);

                tex_pos = new Vector2(WindowsizeX * 0.124f, WindowsizeY * 0.8583f);
                // The Y prompt is left-aligned at x 126.976, on the same row as the B prompt.
                tex_origin = new Vector2((manual_YButton_string.Width * 0), (manual_YButton_string.Height * 0));
                this.sb.Draw(this.manual_YButton_string, tex_pos, null, Color.White, 0f, tex_origin, 1f, SpriteEffects.None, 0.5f);

                tex_pos = new Vector2(WindowsizeX * 0.874f, WindowsizeY * 0.8583f);
                tex_origin = new Vector2((manual_BButton_string.Width-1), (manual_BButton_string.Height * 0f));
                this.sb.Draw(this.manual_BButton_string, tex_pos, null, Color.White, 0f, tex_origin, 1f, SpriteEffects.None, 0.5f);
            }
            
            // The arrows show which way the page can still turn: page 0 shows only the right
            // arrow, page 9 only the left, and any other page both. The right arrow's right edge
            // is at x 947.2 and the left arrow's left edge at x 76.8, both centred on y 300.
            switch(howtoplay_pagenum)
            {
                case 0:
                    tex_pos = new Vector2(WindowsizeX * 0.925f, WindowsizeY * 0.5f);
                    tex_origin = new Vector2((manual_arrow_R.Width-1), (manual_arrow_R.Height * 0.5f));
                    this.sb.Draw(this.manual_arrow_R, tex_pos, null, Color.White, 0f, tex_origin, 1f, SpriteEffects.None, 0.5f);
                    break;
                case 9:
                    tex_pos = new Vector2(WindowsizeX * 0.075f, WindowsizeY * 0.5f);
                    tex_origin = new Vector2((manual_arrow_L.Width * 0), (manual_arrow_L.Height * 0.5f));
                    this.sb.Draw(this.manual_arrow_L, tex_pos, null, Color.White, 0f, tex_origin, 1f, SpriteEffects.None, 0.5f);
                    break;
                default:
                    tex_pos = new Vector2(WindowsizeX * 0.925f, WindowsizeY * 0.5f);
                    tex_origin = new Vector2((manual_arrow_R.Width-1), (manual_arrow_R.Height * 0.5f));
                    this.sb.Draw(this.manual_arrow_R, tex_pos, null, Color.White, 0f, tex_origin, 1f, SpriteEffects.None, 0.5f);
                    
                    tex_pos = new Vector2(WindowsizeX * 0.075f, WindowsizeY * 0.5f);
                    tex_origin = new Vector2((manual_arrow_L.Width * 0), (manual_arrow_L.Height * 0.5f));
                    this.sb.Draw(this.manual_arrow_L, tex_pos, null, Color.White, 0f, tex_origin, 1f, SpriteEffects.None, 0.5f);

                    break;
            }

            this.sb.End();
            // A second batch draws the controller icons after the page is finished, so they appear
            // on top of it.
            this.sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None);
            // Icons start at x 102.4, y 18 and step 48 pixels per player, so player 4's icon is at
            // x 246.4; any padstates value outside the three constants draws nothing for that
            // slot.
            switch (padstates[0])
            {
                case Controller_disconnect:
                    this.sb.Draw(disconnectController[0], new Vector2(WindowsizeX * 0.1f, WindowsizeY * 0.03f), Color.White);
                    break;
                case Controller_normal:
                    this.sb.Draw(normalController[0], new Vector2(WindowsizeX * 0.1f, WindowsizeY * 0.03f), Color.White);
                    break;
                case Controller_active:
                    this.sb.Draw(activeController[0], new Vector2(WindowsizeX * 0.1f, WindowsizeY * 0.03f), Color.White);
                    break;
            }
            switch (padstates[1])
            {
                case Controller_disconnect:
                    this.sb.Draw(disconnectController[1], new Vector2(WindowsizeX * 0.1f + 48f, WindowsizeY * 0.03f), Color.White);
                    break;
                case Controller_normal:
                    this.sb.Draw(normalController[1], new Vector2(WindowsizeX * 0.1f + 48f, WindowsizeY * 0.03f), Color.White);
                    break;
                case Controller_active:
                    this.sb.Draw(activeController[1], new Vector2(WindowsizeX * 0.1f + 48f, WindowsizeY * 0.03f), Color.White);
                    break;
            }
            switch (padstates[2])
            {
                case Controller_disconnect:
                    this.sb.Draw(disconnectController[2], new Vector2(WindowsizeX * 0.1f + 96f, WindowsizeY * 0.03f), Color.White);
                    break;
                case Controller_normal:
                    this.sb.Draw(normalController[2], new Vector2(WindowsizeX * 0.1f + 96f, WindowsizeY * 0.03f), Color.White);
                    break;
                case Controller_active:
                    this.sb.Draw(activeController[2], new Vector2(WindowsizeX * 0.1f + 96f, WindowsizeY * 0.03f), Color.White);
                    break;
            }
            switch (padstates[3])
            {
                case Controller_disconnect:
                    this.sb.Draw(disconnectController[3], new Vector2(WindowsizeX * 0.1f + 144f, WindowsizeY * 0.03f), Color.White);
                    break;
                case Controller_normal:
                    this.sb.Draw(normalController[3], new Vector2(WindowsizeX * 0.1f + 144f, WindowsizeY * 0.03f), Color.White);
                    break;
                case Controller_active:
                    this.sb.Draw(activeController[3], new Vector2(WindowsizeX * 0.1f + 144f, WindowsizeY * 0.03f), Color.White);
                    break;
            }

            this.sb.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Reuses Game1.titlescreen_main if it is already set, otherwise builds a new one. Because
        /// Initialize set it to null, the first B press normally creates a new title screen.
        /// </summary>
        private void CallTitleScreen()
        {
            if (Game1.titlescreen_main == null)
            {
                Game1.titlescreen_main = new SOLLETRO_TitleScreen_main(game);
            }
            this.game.Components.Add(Game1.titlescreen_main);
        }
    }
}
