/*
 * Renders one frame of the tank match and sets up the per-tank stat table. Draw clears the whole
 * back buffer, then for each human player points the viewport at that player's screen region and
 * calls DrawPlayerView. DrawPlayerView feeds task_buffer nodes through DrawScene, drawing 3D nodes
 * first and then only that player's HUD sprites. Afterwards Draw lays full-screen overlays on top:
 * round-start text, the timer, and the round-over or pause panel. Last, it restores device render
 * states for the next draw.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;//基底クラス使えるようにするのに使用
using Microsoft.Xna.Framework.Input;//入力に使用
using Microsoft.Xna.Framework.Audio;
using System.Collections.Generic;//使用してるかは不明..

//追加-20130331-パーティクル関係

//追加-20130708-シーン遷移関係
using XNA_tasklist_test;

namespace XNA_TANK//XNA戦車ゲー
{

    public partial class SOLLETRO_InGame : DrawableGameComponent //表示するゲームコンポーネント
    {

        //戦車の発進順番
        private void InitTankOderSeet()
        {

            // Fills slots 0 to 4 of TankOderSeet, so the array must already have at least five
            // entries; TankKind matches the slot index in each entry.
            TankOderSeet[0].TankKind = 0; //戦車の種類
            TankOderSeet[0].Speed = 6.25f; //速度
            TankOderSeet[0].RotationSpeed =0.0262f; //回転値
            TankOderSeet[0].Attack1Power = 15.0f; // 攻撃１の威力
            TankOderSeet[0].Attack2Power = 0.5f;  // 攻撃２の威力
            TankOderSeet[0].Attack2HeatVal = 2f; //攻撃２の加算熱量
            TankOderSeet[0].HP = 100.0f; // 体力
            TankOderSeet[0].Attack1Pos = new Vector3(0.0f, 17.267f, 71.209f); // 制御パーツ破壊時の座標
            TankOderSeet[0].Attack2Pos = new Vector3(19.477f, 2.668f, 59.367f); // 制御パーツ破壊時の座標

            TankOderSeet[1].TankKind = 1; //戦車の種類
            TankOderSeet[1].Speed = 6.25f; //速度
            TankOderSeet[1].RotationSpeed = 0.0131f; //回転値
            TankOderSeet[1].Attack1Power = 22.5f; // 攻撃１の威力
            TankOderSeet[1].Attack2Power = 0.5f;  // 攻撃２の威力
            TankOderSeet[1].Attack2HeatVal = 2f; //攻撃２の加算熱量
            TankOderSeet[1].HP = 125.0f; // 体力
            TankOderSeet[1].Attack1Pos = new Vector3(0.0f, 9.839f, 32.953f); // 制御パーツ破壊時の座標
            TankOderSeet[1].Attack2Pos = new Vector3(20.596f, 11.949f, 59.367f); // 制御パーツ破壊時の座標

            TankOderSeet[2].TankKind = 2; //戦車の種類
            TankOderSeet[2].Speed = 9.375f; //速度
            TankOderSeet[2].RotationSpeed = 0.0393f; //回転値
            TankOderSeet[2].Attack1Power = 11.25f; // 攻撃１の威力
            TankOderSeet[2].Attack2Power = 0.25f;  // 攻撃２の威力
            TankOderSeet[2].Attack2HeatVal = 1.5f; //攻撃２の加算熱量
            TankOderSeet[2].HP = 80.0000011920929; // 体力
            TankOderSeet[2].Attack1Pos = new Vector3(0.0f, 17.045f, 21.034f); // 制御パーツ破壊時の座標
            TankOderSeet[2].Attack2Pos = new Vector3(19.098f, 7.528f, 53.388f); // 制御パーツ破壊時の座標

            TankOderSeet[3].TankKind = 3; //戦車の種類
            TankOderSeet[3].Speed = 6.25f; //速度
            TankOderSeet[3].RotationSpeed = 0.03275f; //回転値
            TankOderSeet[3].Attack1Power = 18.75f; // 攻撃１の威力
            TankOderSeet[3].Attack2Power = 0.625f;  // 攻撃２の威力
            TankOderSeet[3].Attack2HeatVal = 3f; //攻撃２の加算熱量
            TankOderSeet[3].HP = 100.0f; // 体力
            // Slot 3 reuses the same two part positions as slot 0 and differs only in handling and
            // attack values.
            TankOderSeet[3].Attack1Pos = new Vector3(0.0f, 17.267f, 71.209f); // 制御パーツ破壊時の座標
            TankOderSeet[3].Attack2Pos = new Vector3(19.477f, 2.668f, 59.367f); // 制御パーツ破壊時の座標

            TankOderSeet[4].TankKind = 4; //戦車の種類
            TankOderSeet[4].Speed = 7.8125f; //速度
            TankOderSeet[4].RotationSpeed = 0.03275f; //回転値
            TankOderSeet[4].Attack1Power = 18.75f; // 攻撃１の威力
            TankOderSeet[4].Attack2Power = 0.625f;  // 攻撃２の威力
            TankOderSeet[4].Attack2HeatVal = 2f; //攻撃２の加算熱量
            TankOderSeet[4].HP = 100.0f; // 体力
            TankOderSeet[4].Attack1Pos = new Vector3(0.0f, 22.581f, 21.829f); // 制御パーツ破壊時の座標
            TankOderSeet[4].Attack2Pos = new Vector3(11.008f, 21.351f, 29.975f); // 制御パーツ破壊時の座標
        }

        //DrawScene
        protected void DrawScene(GameTime gameTime, CCamera camera, Matrix projection, int task_No,int player_num)
        {
            /*プリミティブを描画*/
            if (task_buffer[task_No].node_visible == true)
            {
                // Nodes with node_visible false are skipped before this point; the node type picks
                // a 3D mesh path, a 2D sprite path, or a billboard path.
                switch (task_buffer[task_No].node_type)
                {
                    case MODEL: //3Dモデル描画

                        // Every BasicEffect on every mesh gets the same lighting, alpha and
                        // matrices before mesh.Draw, so all parts of a model share one placement.
                        foreach (ModelMesh mesh in task_buffer[task_No].model.Meshes)
                        {
                            foreach (BasicEffect effect in mesh.Effects)
                            {
                                /*主にModelを描画*/
                                effect.EnableDefaultLighting(); //デフォルトのライティング(光源なし描画なしになるのでfalse
                                effect.PreferPerPixelLighting = true;

                                // Alpha only fades the model because DrawPlayerView turns on
                                // source-alpha blending before calling here.
                                effect.Alpha = task_buffer[task_No].alpha;
                                //ここはモデル毎設定-20130318-本来は別のクラス内に格納しておくようにする。
                                effect.World = task_buffer[task_No].matWorld[0];
                                effect.View = camera.View;
                                effect.Projection = projection;
                              
                            }
                            mesh.Draw();
                        }

                        break;

                    case SPRITE: //2Dスプライト描画

                        // Each sprite node opens and closes its own batch, so it is drawn at once
                        // between 3D nodes rather than being batched with other sprites.
                        sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

                        Vector2 pos = new Vector2(task_buffer[task_No].pos.X, task_buffer[task_No].pos.Y);

                        // The source rect picks part of the texture, the origin stays at the
                        // top-left, and scale X/Y stretch it. Depth has no effect on order under
                        // Immediate sorting.
                        sb.Draw(task_buffer[task_No].sprite, pos, task_buffer[task_No].rect, Color.White,
                            0f,
                            new Vector2(0f, 0f),
                            new Vector2(task_buffer[task_No].scale.X, task_buffer[task_No].scale.Y),
                           SpriteEffects.None, task_buffer[task_No].Depth);

                        sb.End();

                        break;

                    case 2: //二次元テキスト

                        

                        break;

                    case BUILBOARD: //3D立体テキスト

                        foreach (ModelMesh mesh in task_buffer[task_No].model.Meshes)
                        {
                            foreach (BasicEffect effect in mesh.Effects)
                            {
                                // The billboard mesh is textured with the node's sprite rather
                                // than the texture stored in the model.
                                effect.TextureEnabled = true; //テクスチャを貼り付ける
                                effect.Texture = task_buffer[task_No].sprite;//あるいはモデル内のテクスチャを送る
                                effect.Alpha = task_buffer[task_No].alpha;

                                // Each player's view takes its own world matrix from matWorld, so
                                // one node can be placed differently per camera. If player_num
                                // matches no case, World keeps whatever the effect held before.
                                switch (player_num)
                                {
                                    case PLAYER1: 
                                        effect.World = task_buffer[task_No].matWorld[0];
                                        break;
                                    case PLAYER2: 
                                        effect.World = task_buffer[task_No].matWorld[1];
                                        break;
                                    case PLAYER3 :
                                        effect.World = task_buffer[task_No].matWorld[2];
                                        break;
                                    case PLAYER4:
                                        effect.World = task_buffer[task_No].matWorld[3];
                                        break;
                                }

                                effect.View = camera.View;
                                effect.Projection = projection;
                            }

                            mesh.Draw();
                        }

                        break;

                    default: //ここには来ないはず。
                        break;
                }
            }//if (visible == true)
        }

        //Draw
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice device = game.Graphics.GraphicsDevice;

            //バックバッファを黒でクリア
            device.Viewport = defaultViewport;
            // The viewport is set back to the full screen before Clear, so the whole back buffer
            // is blacked out and not just the last split region.
            device.Clear(Color.Black);

            //人が操作するプレイヤーの画面を描画（0・1:全画面 2:上下 3・4:4分割）
            Viewport[] quarters = { upleftViewport, uprightViewport, downleftViewport, downrightViewport };
            // In two-player split mode, the first human player found gets the top half and any
            // later human player gets the bottom half.
            bool upper = true;
            for (int player = PLAYER1; player <= PLAYER4; player++)
            {
                // Slots with no human player get no 3D view. Only in MULTI_PLAY_3 is their empty
                // quarter filled with the background texture.
                if (!IsHumanPlayer(player))
                {
                    if (gamemode == MULTI_PLAY_3)
                    {
                        //空いた画面には背景
                        device.Viewport = quarters[player - 1];
                        sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                        sb.Draw(tex_BG, new Rectangle(0, 0, device.Viewport.Width, device.Viewport.Height), Color.White);
                        sb.End();
                    }
                    continue;
                }

                switch (gamemode)
                {
                    case SINGLE_PLAY:
                    case MULTI_PLAY_1:
                        device.Viewport = defaultViewport;
                        break;
                    case MULTI_PLAY_2:
                        device.Viewport = upper ? UpViewport : BottomViewport;
                        upper = false;
                        break;
                    default:
                        // In every other mode, each player number maps to a fixed quarter: player
                        // 1 top-left, 2 top-right, 3 bottom-left, 4 bottom-right.
                        device.Viewport = quarters[player - 1];
                        break;
                }
                DrawPlayerView(gameTime, player);
            }

            //画面全体の表示
            device.Viewport = defaultViewport;
            // Overlays are drawn after all player views, over the full-screen viewport, so they
            // sit on top of every split region.
            sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);

            //ラウンド開始
            if (flg_roundstartview1)
            {
                sb.Draw(tex_FadeMask, new Vector2(0, 0), new Color(1, 1, 1, 0.5f));
                // In single play this shows the stage number, and in versus modes the round text.
                // It is centred at 40% of the screen height.
                DrawCenteredString(font_24, gamemode == SINGLE_PLAY ? "Stage " + cnt_CurrentStageNum : "Round Start", 0.4f, Color.White);
            }
            if (flg_roundstartview2) DrawCenteredString(font_24, "Ready", 0.4f, Color.White);
            if (flg_roundstartview3) DrawCenteredString(font_24, "Go!", 0.4f, Color.White);

            //残り時間
            if (gamemode == SINGLE_PLAY || Game1.selecttimelimit_num != 0)
            {
                // cnt_timeleft is divided by 1000 to get whole seconds. For example, 125500 gives
                // 125 seconds, printed as "Time 2:05" with the seconds padded to two digits.
                int seconds = (int)(cnt_timeleft / 1000);
                string time = "Time " + seconds / 60 + ":" + (seconds % 60).ToString("00", System.Globalization.CultureInfo.InvariantCulture);
                sb.DrawString(font_14, time, new Vector2(defaultViewport.Width / 2f - font_14.MeasureString(time).X / 2, 2), Color.White);
            }

            //ラウンド終了・ポーズ
            if (flg_roundover || paused)
            {
                sb.Draw(tex_FadeMask, new Vector2(0, 0), new Color(1, 1, 1, 0.5f));
                // Round over and pause share the dimmed mask. The title sits at 25% height, and
                // the score lines below it go from 0.41 (player 1) to 0.59 (player 4).
                DrawCenteredString(font_24, paused ? "Pause" : "Round Over", 0.25f, Color.White);
                long[] scores = { cnt_p1score, cnt_p2score, cnt_p3score, cnt_p4score };
                for (int player = PLAYER1; player <= PLAYER4; player++)
                {
                    // Scores appear only on round over, not on pause. In single play, a CPU slot
                    // is listed only if its score is above zero; in versus modes all four are
                    // listed.
                    if (flg_roundover && (gamemode != SINGLE_PLAY || IsHumanPlayer(player) || scores[player - 1] > 0))
                    {
                        DrawCenteredString(font_14, player + "P : " + scores[player - 1], 0.35f + player * 0.06f, Color.White);
                    }
                }
                if (paused)
                {
                    DrawCenteredString(font_12, "Press Start Button to Resume  /  Press Back Button to Quit", 0.7f, Color.White);

                    for (int i = 0; i < 4; i++)
                    {
                        //参加しているパッドが抜けたとき
                        if (IsHumanPlayer(i + 1) && padstates[i] == 0)
                        {
                            DrawCenteredString(font_14, "Controller Disconnected", 0.5f, Color.Red);
                        }
                        // Pad state 0 shows the disconnected icon, 2 the active icon, and anything
                        // else the normal icon.
                        Texture2D icon = padstates[i] == 0 ? disconnectController[i] : padstates[i] == 2 ? activeController[i] : normalController[i];
                        // Four 48-pixel steps start 96 pixels left of centre. On a 1280-wide
                        // screen, the icons land at x = 544, 592, 640 and 688.
                        sb.Draw(icon, new Vector2(defaultViewport.Width / 2f - 96 + i * 48, defaultViewport.Height * 0.78f), Color.White);
                    }
                }
            }
            sb.End();

            //次の描画のためにステートを戻す
            device.RenderState.DepthBufferEnable = true;
            device.RenderState.AlphaBlendEnable = false;
            device.RenderState.AlphaTestEnable = false;
            device.SamplerStates[0] = SamplerState.LinearWrap;

            base.Draw(gameTime);
        }

        //1プレイヤー分の画面（3D・HUD・スコア）
        private void DrawPlayerView(GameTime gameTime, int player)
        {
            GraphicsDevice device = game.Graphics.GraphicsDevice;
            // Player numbers index the four cameras at player - 1, so player 1 uses camera1.
            CCamera[] cameras = { camera1, camera2, camera3, camera4 };
            CCamera camera = cameras[player - 1];

            // ステート設定
            device.RenderState.DepthBufferEnable = true;
            device.RenderState.AlphaBlendEnable = true;
            device.RenderState.SourceBlend = Blend.SourceAlpha;
            device.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
            device.SamplerStates[0] = SamplerState.LinearWrap;

            //3Dモデル・ビルボード
            for (int i = 0; i < task_buffer.Count; i++)
            {
                // This first pass draws only MODEL and BUILBOARD nodes, so all 3D content is in
                // place before any HUD sprite.
                if (task_buffer[i].node_type == MODEL || task_buffer[i].node_type == BUILBOARD)
                {
                    DrawScene(gameTime, camera, camera.Projection, i, player);
                }
            }

            //ヘッドアップディスプレイ（そのプレイヤーのもの）
            for (int i = 0; i < task_buffer.Count; i++)
            {
                // This second pass draws only SPRITE nodes whose OWNER_PLAYER entry equals this
                // player's number as an invariant-culture string. A sprite owned by player 2
                // therefore appears only in player 2's region.
                if (task_buffer[i].node_type == SPRITE && task_buffer[i].data[OWNER_PLAYER] == player.ToString(System.Globalization.CultureInfo.InvariantCulture))
                {
                    DrawScene(gameTime, camera, camera.Projection, i, player);
                }
            }

            //スコア表示
            if (flg_showscore[player - 1])
            {
                long[] scores = { cnt_p1score, cnt_p2score, cnt_p3score, cnt_p4score };
                sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                // The score sits 16 pixels from the left edge at the vertical middle of the
                // current viewport, which is this player's region and not the full screen.
                sb.DrawString(font_14, player + "P Score : " + scores[player - 1], new Vector2(16, device.Viewport.Height / 2f), Color.Yellow);
                sb.End();
            }
        }

        //人が操作しているか（1人用はアクティブなパッド、対戦は参加したパッド）
        private bool IsHumanPlayer(int player)
        {
            // In single play, only the slot one past the active control device counts as human;
            // for example, device 0 maps to player 1. In versus modes, the per-pad entry flags
            // decide.
            if (gamemode == SINGLE_PLAY) return player == (int)Game1.ActiveControlDevice + 1;
            bool[] entried = { Game1.P1_isentried, Game1.P2_isentried, Game1.P3_isentried, Game1.P4_isentried };
            return entried[player - 1];
        }

        private void DrawCenteredString(SpriteFont font, string text, float height, Color color)
        {
            // Using half the measured text size as the origin centres the string on the point.
            // With a 720-pixel-tall screen and height 0.4, the text centre sits at x = half the
            // width, y = 288.
            Vector2 origin = font.MeasureString(text) / 2;
            sb.DrawString(font, text, new Vector2(defaultViewport.Width / 2f, defaultViewport.Height * height), color, 0, origin, 1, SpriteEffects.None, 0);
        }

        //StopTankSound
        private void StopTankSound(bool dispose)
        {
            // Each cue is stopped only if it exists and is playing or paused. AsAuthored lets the
            // stop follow the cue's authored release rather than cutting it off at once.
            if (SE_P1Move != null) { if (SE_P1Move.IsPlaying || SE_P1Move.IsPaused) { SE_P1Move.Stop(AudioStopOptions.AsAuthored); } }
            if (SE_P2Move != null) { if (SE_P2Move.IsPlaying || SE_P2Move.IsPaused) { SE_P2Move.Stop(AudioStopOptions.AsAuthored); } }
            if (SE_P3Move != null) { if (SE_P3Move.IsPlaying || SE_P3Move.IsPaused) { SE_P3Move.Stop(AudioStopOptions.AsAuthored); } }
            if (SE_P4Move != null) { if (SE_P4Move.IsPlaying || SE_P4Move.IsPaused) { SE_P4Move.Stop(AudioStopOptions.AsAuthored); } }
            
            // The boss movement cue is stopped the same way as the four player cues.
            if (SE_BossMove != null) {if (SE_BossMove.IsPlaying || SE_BossMove.IsPaused) { SE_BossMove.Stop(AudioStopOptions.AsAuthored); } }
        }
    }
}
