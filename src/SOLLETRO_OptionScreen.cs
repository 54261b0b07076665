/*
 * Runs the options menu: pad input moves a three-item cursor, steps the SE and BGM volumes through
 * 0–10, and returns to the title screen. It draws the menu, the two volume gauges and an icon for
 * each of the four controllers. Initialize removes the other screen components and nulls their
 * static references. Update reads only Game1.ActiveControlDevice and acts only on frames where
 * that pad's state changed. An input must also wait until cnt_KeySensitivity reaches
 * Game1.KEYSENSITIVITY, and each accepted input resets it. Volumes live on game, so Draw reads the
 * same values that Update changes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Media;
using XNA_tasklist_test;


namespace XNA_TANK
{
    /// <summary>
    /// Registered as a game component, so the framework calls Update and Draw once it is added to
    /// game.Components.
    /// </summary>
    public class SOLLETRO_OptionScreen : DrawableGameComponent
    {
        private const int WindowsizeX = 1024;
        private const int WindowsizeY = 600;

        Game1 game;

        /// <summary>
        /// Eleven gauge textures, one per volume level 0 to 10, indexed directly by game.SE_Volume
        /// and game.BGM_Volume in Draw.
        /// </summary>
        Texture2D[] Tex_VolumeGauge;
        Texture2D BackGround;
        SpriteFont Font;
        Vector2 fontpos, fontorigin;
        SpriteBatch sb;



        /// <summary>
        /// Index of the highlighted row in menustring, kept in 0 to MenuCount - 1 by the
        /// wrap-around in Update.
        /// </summary>
        int CurrentMenuNum;//選択中の項目

        //メニュー項目ごとの属性
        struct MenuString
        {
            /// <summary>
            /// Draw renders only str_JP; str_ENG is filled in but not read anywhere in this class.
            /// </summary>
            public string str_JP;
            public string str_ENG;
            public Vector2 pos;
            public float ang;
            public Vector2 scale;
            public Vector2 origin;
        };

        //enum
        enum controllerType
        {
            PAD1,
            PAD2,
            PAD3,
            PAD4,
            Keyboard
        }

        /// <summary>
        /// The enum values double as indexes into menustring and as case labels for CurrentMenuNum,
        /// so their order must match the rows drawn top to bottom.
        /// </summary>
        enum optionmenu
        {
            SE_Volume,
            BGM_Volume,
            ReturntoTitle
        }
        //変数宣言
        private MenuString[] menustring;
        /// <summary>
        /// Must equal the number of optionmenu entries, since the constructor and the wrap logic
        /// index menustring by both.
        /// </summary>
        const int MenuCount = 3;//項目数
        /// <summary>
        /// padstate is the last state acted upon, and LastGamePadStates is the state from before
        /// this Update; comparing the two gives press edges rather than held buttons.
        /// </summary>
        GamePadState padstate;
        GamePadState LastGamePadStates;
        GamePadState ispadconnect;

        /// <summary>
        /// Counts Update calls since the last accepted input; it starts at 0, so input is ignored
        /// for the first Game1.KEYSENSITIVITY frames after this screen is created.
        /// </summary>
        int cnt_KeySensitivity;
        Texture2D[] normalController = new Texture2D[4];
        Texture2D[] activeController = new Texture2D[4];
        Texture2D[] disconnectController = new Texture2D[4];
        /// <summary>
        /// Refilled every Update and read by Draw to pick which of the three icon sets to show for
        /// each pad slot.
        /// </summary>
        int[] padstates = new int[4];// 0非接続　1接続　2アクティブ

        /// <summary>
        /// Sets the preferred back buffer to 1024×600 and lays out the menu rows; textures come
        /// later in LoadContent.
        /// </summary>
        public SOLLETRO_OptionScreen(Game1 game)
            : base(game)
        {
            this.game = game;
            game.Graphics.PreferredBackBufferWidth = WindowsizeX;
            game.Graphics.PreferredBackBufferHeight = WindowsizeY;
            //項目内容を設定
            menustring = new MenuString[MenuCount];
            // Rows start at y 250 and step 64 pixels, so the three items sit at y 250, 314 and
            // 378, all at x 160.
            float cnt_y = 250;
            for (int i = 0; i < MenuCount; i++)
            {
                menustring[i].str_JP = "";
                menustring[i].str_ENG = "";
                menustring[i].pos = new Vector2(160, cnt_y);
                menustring[i].ang = 0.0f;
                menustring[i].scale = new Vector2(1.0f, 1.0f);
                menustring[i].origin = Vector2.Zero;
                cnt_y += 64;
            }
            // Both language fields receive the same English text, so the label shown does not
            // depend on which field Draw uses.
            menustring[(int)optionmenu.SE_Volume].str_JP = menustring[(int)optionmenu.SE_Volume].str_ENG = "SE Volume".ToString(System.Globalization.CultureInfo.InvariantCulture);
            menustring[(int)optionmenu.BGM_Volume].str_JP = menustring[(int)optionmenu.BGM_Volume].str_ENG = "BGM Volume".ToString(System.Globalization.CultureInfo.InvariantCulture);
            menustring[(int)optionmenu.ReturntoTitle].str_JP = menustring[(int)optionmenu.ReturntoTitle].str_ENG = "Return to Title".ToString(System.Globalization.CultureInfo.InvariantCulture);

        }
        public override void Initialize()
        {
            // Drops the other screens from the component list and clears their static references,
            // so CallTitleScreen later finds titlescreen_main null and builds a fresh one.
            base.Game.Components.Remove(Game1.titlescreen_main);
            base.Game.Components.Remove(Game1.howtoplayscreen);
            base.Game.Components.Remove(Game1.mapselectscreen);
            base.Game.Components.Remove(Game1.ingame);
            Game1.titlescreen_main = null;
            Game1.howtoplayscreen = null;
            Game1.mapselectscreen = null;
            Game1.ingame = null;


            // Seeding both states from the current pad means a button already held when the screen
            // opens does not count as a new press.
            padstate = new GamePadState();
            padstate = GamePad.GetState(Game1.ActiveControlDevice);
            LastGamePadStates = padstate;
            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            Font = game.Content.Load<SpriteFont>("Content//font//font_24"); //フォントを読み込む
            BackGround = game.Content.Load<Texture2D>("Content//sprite//MapSelectScreenBG"); //背景を読み込む
            sb = new SpriteBatch(game.Graphics.GraphicsDevice);
            // Eleven gauges are loaded by building each asset name from its index, for example
            // "HUD_Volume7" for level 7.
            Tex_VolumeGauge = new Texture2D[11];

            for (int num = 0; num <= 10; num++)
            {
                Tex_VolumeGauge[num] = game.Content.Load<Texture2D>("Content//sprite//HUD_Volume" + num.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            // Each controller array is indexed by controllerType, so PAD1 through PAD4 map to
            // slots 0 through 3, matching the (int)PlayerIndex values used in Update.
            activeController[(int)controllerType.PAD1] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller1_48");
            activeController[(int)controllerType.PAD2] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller2_48");
            activeController[(int)controllerType.PAD3] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller3_48");
            activeController[(int)controllerType.PAD4] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller4_48");
            normalController[(int)controllerType.PAD1] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller1_48");
            normalController[(int)controllerType.PAD2] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller2_48");
            normalController[(int)controllerType.PAD3] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller3_48");
            normalController[(int)controllerType.PAD4] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller4_48");
            disconnectController[(int)controllerType.PAD1] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller1_48");
            disconnectController[(int)controllerType.PAD2] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller2_48");
            disconnectController[(int)controllerType.PAD3] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller3_48");
            disconnectController[(int)controllerType.PAD4] = game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller4_48");
        }

        /// <summary>
        /// Input handling sits inside a state-change test; if the pad state does not change, the
        /// counter keeps rising and nothing else happens until the state changes.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            //コントローラの接続を判定
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                // Each of the four slots is polled every frame, so the icons follow plugging and
                // unplugging without any other trigger.
                ispadconnect = GamePad.GetState(index);
                if (!ispadconnect.IsConnected)
                {
                    padstates[(int)index] = 0;//非接続
                }
                else
                {
                    padstates[(int)index] = 1;//接続してるがキーボードで操作してる
                }
                // The active device is marked 2 even if it reports disconnected, so the active
                // icon wins over the disconnected one.
                if (Game1.ActiveControlDevice == index)
                {
                    padstates[(int)index] = 2;//アクティブ
                }
            }



            //前回の状態と違う時
            if (padstate != GamePad.GetState(Game1.ActiveControlDevice))
            {
                // Taking a fresh state and storing it means the next Update sees no change until
                // the pad moves again, so one press is handled once.
                padstate = GamePad.GetState(Game1.ActiveControlDevice);

                // Each input group repeats this guard; once one group resets the counter to 0,
                // later groups in the same Update fail it provided Game1.KEYSENSITIVITY is above
                // zero, so only one action runs per frame.
                if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                {
                    //上キー
                    if (padstate.IsButtonDown(Buttons.DPadUp) && LastGamePadStates.IsButtonUp(Buttons.DPadUp) ||
                        padstate.IsButtonDown(Buttons.LeftThumbstickUp) && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickUp))
                    {
                        cnt_KeySensitivity = 0;
                        game.ReplayCue(ref game.cue_cursor, "cursor02");
                        CurrentMenuNum--;//選択項目をひとつ減らす
                        // Wraps from the top row to the last: moving up from 0 gives 2.
                        if (CurrentMenuNum < 0)//選択項目が０より小さくなったら
                        {
                            CurrentMenuNum = MenuCount - 1;//最後に設定
                        }
                    }

                    //下キー
                    if (padstate.IsButtonDown(Buttons.DPadDown) && LastGamePadStates.IsButtonUp(Buttons.DPadDown) ||
                        padstate.IsButtonDown(Buttons.LeftThumbstickDown) && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickDown))
                    {
                        cnt_KeySensitivity = 0;
                        game.ReplayCue(ref game.cue_cursor, "cursor02");
                        CurrentMenuNum++;//選択項目をひとつ増やす
                        if (CurrentMenuNum > (MenuCount - 1))//選択項目が（項目数-1）より大きくなったら
                        {
                            CurrentMenuNum = 0;//トップに戻す
                        }
                    }
                }
                if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                {
                    //右キー
                    if (padstate.IsButtonDown(Buttons.DPadRight) && LastGamePadStates.IsButtonUp(Buttons.DPadRight) ||
                        padstate.IsButtonDown(Buttons.LeftThumbstickRight) && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickRight))
                    {
                        cnt_KeySensitivity = 0;
                        // Right on the Return to Title row matches no case, so only the counter
                        // reset and nothing else happens.
                        switch (CurrentMenuNum)
                        {
                            case (int)optionmenu.SE_Volume:
                                game.SE_Volume++;
                                // Steps wrap: 10 plus one becomes 0 rather than stopping at the
                                // maximum.
                                if (game.SE_Volume > 10)
                                {
                                    game.SE_Volume = 0;
                                }
                                // The 0–10 step becomes a 0.0–1.0 volume for the SE category, so
                                // level 7 sets 0.7.
                                game.SE_Category.SetVolume((float)game.SE_Volume / 10);
                                game.ReplayCue(ref game.cue_cursor, "pi73");
                                break;
                            case (int)optionmenu.BGM_Volume:
                                game.BGM_Volume++;
                                if (game.BGM_Volume > 10)
                                {
                                    game.BGM_Volume = 0;
                                }
                                game.ReplayCue(ref game.cue_cursor, "pi73");
                                break;
                        }
                    }
                }
                if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                {
                    //左キー
                    if (padstate.IsButtonDown(Buttons.DPadLeft) && LastGamePadStates.IsButtonUp(Buttons.DPadLeft) ||
                        padstate.IsButtonDown(Buttons.LeftThumbstickLeft) && LastGamePadStates.IsButtonUp(Buttons.LeftThumbstickLeft))
                    {
                        cnt_KeySensitivity = 0;
                        switch (CurrentMenuNum)
                        {
                            case (int)optionmenu.SE_Volume:
                                game.SE_Volume--;
                                if (game.SE_Volume < 0)
                                {
                                    game.SE_Volume = 10;
                                }
                                game.SE_Category.SetVolume((float)game.SE_Volume / 10);
                                game.ReplayCue(ref game.cue_cursor, "pi73");
                                break;
                            case (int)optionmenu.BGM_Volume:
                                game.BGM_Volume--;
                                if (game.BGM_Volume < 0)
                                {
                                    game.BGM_Volume = 10;
                                }
                                game.ReplayCue(ref game.cue_cursor, "pi73");
                                break;
                        }
                    }
                }
                // The A check tests Pressed rather than a press edge; it still runs once per press
                // because this whole block runs only on frames where the pad state changed.
                if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                {
                    //Aボタン
                    if (padstate.Buttons.A == ButtonState.Pressed)
                    {
                        cnt_KeySensitivity = 0;
                        switch (CurrentMenuNum)
                        {
                            case (int)optionmenu.ReturntoTitle:
                                game.ReplayCue(ref game.cue_accept, "gun09_r");
                                CallTitleScreen();
                                break;
                        }
                    }
                }
                // B returns to the title from any row, without the accept sound that A plays.
                if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                {
                    //Bボタン
                    if (padstate.Buttons.B == ButtonState.Pressed)
                    {
                        cnt_KeySensitivity = 0;
                        CallTitleScreen();
                    }
                }
            }

            // Increments every frame, including frames with no pad change, so the delay is
            // measured in Update calls.
            cnt_KeySensitivity++;
            // Copies the state now current so the next Update's edge tests compare against this
            // frame.
            LastGamePadStates = padstate;//パッドの情報を取り置く
            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime)
        {
            // Clears with a solid color before the background texture is drawn over it.
            game.Graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

            // The first batch holds the background, menu text and volume gauges; the controller
            // icons go in a second batch after it ends.
            sb.Begin(SpriteBlendMode.AlphaBlend,
            SpriteSortMode.Immediate, SaveStateMode.SaveState);
            sb.Draw(BackGround, new Vector2(0, 0), Color.White);
            int i = 0;
            // The selected row is drawn blue at scale 1.2 and the rest black at 1.0, both from the
            // row's own position and origin.
            for (i = 0; i < MenuCount; i++)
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
            // The two gauges sit at x 550, at y 240 for SE and 306 for BGM, beside their labels.
            fontpos = new Vector2(550f, 240f);
            fontorigin = new Vector2(0f, 0f);
            // Indexing by the volume needs the value to stay within 0 to 10, which the wrap logic
            // in Update keeps.
            sb.Draw(Tex_VolumeGauge[game.SE_Volume], fontpos, Color.White);

            fontpos.Y += 66f;
            sb.Draw(Tex_VolumeGauge[game.BGM_Volume], fontpos, Color.White);
            sb.End();

            // A second batch draws the four controller icons across the top of the screen.
            sb.Begin(SpriteBlendMode.AlphaBlend,
            SpriteSortMode.BackToFront, SaveStateMode.None);

            // Icons are 48 pixels apart starting at x 102.4 (102.4, 150.4, 198.4, 246.4) at y 18;
            // a padstates value outside 0 to 2 draws nothing for that slot.
            switch (padstates[0])
            {
                case 0:
                    sb.Draw(disconnectController[0], new Vector2(102.4f, 18f), Color.White);
                    break;
                case 1:
                    sb.Draw(normalController[0], new Vector2(102.4f, 18f), Color.White);
                    break;
                case 2:
                    sb.Draw(activeController[0], new Vector2(102.4f, 18f), Color.White);
                    break;
            }
            switch (padstates[1])
            {
                case 0:
                    sb.Draw(disconnectController[1], new Vector2(150.4f, 18f), Color.White);
                    break;
                case 1:
                    sb.Draw(normalController[1], new Vector2(150.4f, 18f), Color.White);
                    break;
                case 2:
                    sb.Draw(activeController[1], new Vector2(150.4f, 18f), Color.White);
                    break;
            }
            switch (padstates[2])
            {
                case 0:
                    sb.Draw(disconnectController[2], new Vector2(198.4f, 18f), Color.White);
                    break;
                case 1:
                    sb.Draw(normalController[2], new Vector2(198.4f, 18f), Color.White);
                    break;
                case 2:
                    sb.Draw(activeController[2], new Vector2(198.4f, 18f), Color.White);
                    break;
            }
            switch (padstates[3])
            {
                case 0:
                    sb.Draw(disconnectController[3], new Vector2(246.4f, 18f), Color.White);
                    break;
                case 1:
                    sb.Draw(normalController[3], new Vector2(246.4f, 18f), Color.White);
                    break;
                case 2:
                    sb.Draw(activeController[3], new Vector2(246.4f, 18f), Color.White);
                    break;
            }


            sb.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Adds the title screen component and reuses any instance still stored in
        /// Game1.titlescreen_main instead of building a new one.
        /// </summary>
        void CallTitleScreen()
        {
            // Initialize set this reference to null, so the first call from this screen creates a
            // new title screen.
            if (Game1.titlescreen_main == null)
            {
                Game1.titlescreen_main = new SOLLETRO_TitleScreen_main(game);
            }
            game.Components.Add(Game1.titlescreen_main);
        }


    }
}
