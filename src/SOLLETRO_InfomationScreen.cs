/*
 * Shows an information screen as a game component. Initialize removes the title screen component,
 * and LoadContent picks a manual image by the current culture. Update moves through two phases. In
 * phase 0 it waits: after 2 seconds it accepts an A press on any of the four pads, and after 10
 * seconds it moves on by itself. In phase 1 it raises a fade level each update and, once the level
 * passes 1, adds the title screen component back. Draw follows the same phase and overlays the
 * fade mask only in phase 1.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNA_tasklist_test;
using System.Globalization;

namespace XNA_TANK
{
    //**********************************************
    //Infomation Game Component
    //**********************************************
    public class SOLLETRO_InfomationScreen : DrawableGameComponent
    {
        /// <summary>
        /// Back buffer size that the constructor requests.
        /// </summary>
        private const float WindowsizeX = 1024.0f;
        private const float WindowsizeY = 600f;

        //-----------------------------------
        //Variable
        //-----------------------------------

        //graphics
        private Game1 game;
        private SpriteBatch sb;
        private Texture2D manual;
        private Texture2D fademask;
        
        //culture
        private CultureInfo culture;

        //Input
        private double elapsedTime_viewtime = 0;
        private int Phase = 0;
        private float fadelevel = 0;

        private GamePadState padstate;
        private GamePadState LastGamePadStates;
        /// <summary>
        /// Counts updates since the last accepted press. A press is taken only once this count
        /// reaches Game1.KEYSENSITIVITY.
        /// </summary>
        private int cnt_KeySensitivity = 0;  //Sensiteve

        //******************************************
        //Function
        //******************************************
        public SOLLETRO_InfomationScreen(Game1 game)
            : base(game)
        {
            this.game = game;
            //change window size
            game.Graphics.PreferredBackBufferWidth = (int)WindowsizeX; game.Graphics.PreferredBackBufferHeight = (int)WindowsizeY; 
        }

        public override void Initialize()
        {
            //remove title component
            game.Components.Remove(Game1.titlescreen_main); Game1.titlescreen_main = null;

            //Padstate init for 2nd start
            padstate = new GamePadState();
            // Reads the active device's pad, so the first saved state matches its current buttons.
            padstate = GamePad.GetState(Game1.ActiveControlDevice);
            LastGamePadStates = padstate;
  
            //culture info
            culture=CultureInfo.CurrentCulture;
            
            base.Initialize();
        }
        //------------------------------------
        //load content
        //------------------------------------
        protected override void LoadContent()
        {
            base.LoadContent();
            //For SpriteBatch
            sb = new SpriteBatch(game.Graphics.GraphicsDevice);

            // A culture whose language is Japanese gets the Japanese manual; every other culture
            // gets the English one.
            if (culture.TwoLetterISOLanguageName == "ja")
                manual = game.Content.Load<Texture2D>("Content//sprite//Manual//manual_infomation_Jp");
            else
            manual = game.Content.Load<Texture2D>("Content//sprite//Manual//manual_infomation_Eng");

            fademask = game.Content.Load<Texture2D>("Content//sprite//FadeMask");

        }
        //------------------------------------
        //Unload content
        //------------------------------------
        protected override void UnloadContent()
        {
            base.UnloadContent();
        }
        //------------------------------------
        //Update
        //------------------------------------
        public override void Update(GameTime gameTime)
        {
            switch (Phase)
            {
                case 0:  //wait
                    elapsedTime_viewtime += gameTime.ElapsedGameTime.TotalSeconds;
                    #region A Button_SKIP
                    //Skip
                    //Joypad
                    if (elapsedTime_viewtime >= 2){		//2秒後に可能

                        PlayerIndex i;
                        // Every pad is polled, so an A press on any of the four controllers skips
                        // the wait. After the loop, padstate holds the state of pad Four.
                        for (i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                        {
                            padstate = GamePad.GetState(i);
                            if (cnt_KeySensitivity >= Game1.KEYSENSITIVITY)
                            {
                                if (padstate.Buttons.A == ButtonState.Pressed)
                                {
                                    cnt_KeySensitivity = 0;
                                    Phase = 1;
                                }
                            }
                        }
                    }
                    // Incremented on every phase 0 update, including before the 2-second mark, so
                    // time spent waiting counts toward the threshold.
                    cnt_KeySensitivity++;

                    LastGamePadStates = padstate;
                    #endregion
                    //10秒経過したらフェードへ(Manual Screen)
                    if (elapsedTime_viewtime >=10) Phase = 1;
                    break;
                case 1: //Manual and Fade
                    // At 0.02 per update, the level passes 1 after about 50 updates.
                    fadelevel += 0.02f;
                    if (fadelevel > 1) { CallTitleScreen(); }
                    break;
            }

            base.Update(gameTime);
        }
        //------------------------------------
        //Draw
        //------------------------------------
        public override void Draw(GameTime gameTime)
        {
            game.Graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

            //SpriteBatch 
            sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate,SaveStateMode.None);

            switch (Phase)
            {
                case 0: 
                    sb.Draw(manual, new Vector2(0, 0), Color.White);
                    break;
                case 1:
                    sb.Draw(manual, new Vector2(0, 0), Color.White);
                    // The mask's alpha follows fadelevel, so the mask grows more opaque as phase 1
                    // runs.
                    sb.Draw(fademask, new Vector2(0, 0), new Color(1,1,1,fadelevel));
                    break;
            }
            sb.End();
            
            base.Draw(gameTime);
        }

        private void CallTitleScreen()
        {
            // Reuses the stored title screen instance if there is one; otherwise creates a new
            // one.
            if (Game1.titlescreen_main == null) Game1.titlescreen_main = new SOLLETRO_TitleScreen_main(game);
            game.Components.Add(Game1.titlescreen_main);
        }
        
    }
}
