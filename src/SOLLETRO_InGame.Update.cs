/*
 * Runs one frame of in-round logic for the tank game component. Each frame it records pad
 * connection states and pauses when an entered player's pad drops. It advances a three-phase
 * round-start sequence that ends by starting the background music, handles the Start-button pause
 * toggle, and counts down the time limit and respawn timers. It then checks the round-end rules,
 * runs every task in task_buffer, drops finished tasks, re-finds the map, player and boss indices,
 * and points each camera at its player. Once flg_roundover is set, a separate block stops input
 * and music, keeps only effect tasks animating, and after a countdown moves to the next stage or
 * map.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

using XNA_tasklist_test;


namespace XNA_TANK
{
    public partial class SOLLETRO_InGame : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Flags and counters are shared across frames and with Draw and the rest of the class, so
        /// the order of the blocks matters. The round-over block at the end runs in the same frame
        /// that sets flg_roundover, because it is a separate if placed after the in-round block.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            //
            //プレイ人数により名前空間を変えるようにしました。
            //
            for (PlayerIndex pad_index = PlayerIndex.One; pad_index <= PlayerIndex.Four; pad_index++)
            {
                // padstate is a scratch field that is overwritten many times in this method, so
                // its value only means something right after each GetState call.
                padstate = GamePad.GetState(pad_index);

                // padstates records 0 for a disconnected pad and 1 for a connected one.
                if (padstate.IsConnected == false)
                {
                    // The slot index is the PlayerIndex cast to int, so PlayerIndex.One goes to
                    // slot 0 and Four goes to slot 3.
                    padstates[(int)pad_index] = 0;
                    //名前空間の中身を0にする
                }
                else
                {
                    // This 1 can be replaced just below if this pad is the active control device.
                    padstates[(int)pad_index] = 1;
                    //名前空間の中身を1にする
                }

                // The active control device always ends up as 2, even when it is disconnected. For
                // example, if ActiveControlDevice is Two and that pad is unplugged, slot 1 first
                // gets 0 and then 2.
                if (Game1.ActiveControlDevice == pad_index)
                {
                    padstates[(int)pad_index] = 2;
                    //名前空間の中身を2にする
                }
            }



            //
            //パッドが切断されたらポーズする処理とアクティブな操作デバイスが切断されたら
            //確認なしでポーズする
            //一番最後にいれる必要が無い
            //
            
            //プレイヤー１が参加していれば
            if (Game1.P1_isentried == true)
            {
                //パッドステートを1Pのやつに
                padstate = GamePad.GetState(PlayerIndex.One);

                //コントローラが外されたらポーズする
                if (padstate.IsConnected == false && pauseKeyDown == false)
                {
                    // This only ever sets paused to true, so plugging the pad back in does not
                    // resume the game; the Start toggle has to do that. No pause is forced while
                    // pauseKeyDown is true, that is, while Start is held on the active device.
                    paused = true;
                }
            }

            //プレイヤー２が参加していれば
            if (Game1.P2_isentried == true)
            {
                //パッドステートを２Pのやつに
                padstate = GamePad.GetState(PlayerIndex.Two);

                //コントローラが外されたらポーズする
                if (padstate.IsConnected == false && pauseKeyDown == false)
                {
                    // This is the same disconnect check for player 2, and it applies only when
                    // P2_isentried is true.
                    paused = true;
                }
            }

            //プレイヤー３が参加していれば
            if (Game1.P3_isentried == true)
            {
                //パッドステートを3Pのやつに
                padstate = GamePad.GetState(PlayerIndex.Three);
                //コントローラが外されたらポーズする
                if (padstate.IsConnected == false && pauseKeyDown == false)
                {
                    // This is the same disconnect check for player 3.
                    paused = true;
                }
            }

            //プレイヤー４が参加していれば
            if (Game1.P4_isentried == true)
            {
                //パッドステートを4Pのやつに
                padstate = GamePad.GetState(PlayerIndex.Four);
                //コントローラが外されたらポーズする
                if (padstate.IsConnected == false && pauseKeyDown == false)
                {
                    // This is the same disconnect check for player 4. All four checks run every
                    // frame, including during round over.
                    paused = true;
                }
            }


            #region タイトルとセレクトのラウンド開始時にザンネン色の処理

            // The round-start sequence runs in single play only while the game is not paused, so
            // pausing freezes all three phase timers where they are.
            if (gamemode == SINGLE_PLAY && paused != true)
            {
                
                // The phases are tested one after another in the same frame. When phase 1 ends and
                // sets phase 2, the phase 2 block below subtracts this frame's elapsed time
                // straight away.
                if (flg_roundstartview1 == true)
                {
                    // The factor of 2 makes this timer run at double speed. With the reset value
                    // of 5000, phase 1 lasts about 2500 ms of game time.
                    cnt_roundstartviewtime1 -= gameTime.ElapsedGameTime.TotalMilliseconds * 2;
                    // After the timer drops to zero or below, control hands over to phase 2 and
                    // the counter is set back to 5000 for the next round start.
                    if (cnt_roundstartviewtime1 <= 0)
                    {
                        //タイトルに描画してたやつを切るスイッチ９
                        flg_roundstartview1 = false;

                        //新しい画面にタイトルの染まり色を描画する
                        flg_roundstartview2 = true;
                        // Phase 3 is cleared here so that only phase 2 is active after the
                        // handover.
                        flg_roundstartview3 = false;

                        //次使うときように初期化
                        cnt_roundstartviewtime1 = 5000;
                    }
                }

                // Phase 2 also runs at double speed, so from its reset value of 5000 it lasts
                // about 2500 ms.
                if (flg_roundstartview2 == true)
                {
                    // This is the double-rate countdown for phase 2.
                    cnt_roundstartviewtime2 -= gameTime.ElapsedGameTime.TotalMilliseconds * 2;
                    if (cnt_roundstartviewtime2 <= 0)
                    {
                        //タイトルに描画してたやつを切るスイッチ９
                        flg_roundstartview1 = false;
                        // Phase 3 is entered next, and it is the only phase that ends by starting
                        // music.
                        flg_roundstartview2 = false;

                        //新しい画面にタイトルの染まり色を描画する
                        flg_roundstartview3 = true;

                        //次使うときように初期化
                        cnt_roundstartviewtime2 = 5000;
                    }
                }

                // Phase 3 counts down at normal speed. From its reset value of 1000 it lasts 1000
                // ms, so a full sequence after a reset takes about 6000 ms.
                if (flg_roundstartview3 == true)
                {
                    // This subtraction has no doubling, unlike phases 1 and 2.
                    cnt_roundstartviewtime3 -= gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (cnt_roundstartviewtime3 <= 0)
                    {
                        //タイトルに描画してたやつを切るスイッチ９
                        flg_roundstartview1 = false;
                        flg_roundstartview2 = false;
                        // When all three flags are false, the timers and round-end checks in the
                        // in-round block start running again.
                        flg_roundstartview3 = false;

                        //次使うときように初期化
                        cnt_roundstartviewtime3 = 1000;

                        // songnum stays 0 when there are no media sources or no songs. The
                        // music-restart code later reuses this value.
                        songnum = 0;
                        //曲数が存在したらランダムに選出して流す。
                        if (mediaSources.Count > 0)
                        {
                            // Both the media source list and the song library have to be non-empty
                            // before anything is played.
                            if (medialib.Songs.Count > 0)
                            {
                                //ランダムに曲を流す番号を
                                //生成する。
                                // 　　　生成される値は0~曲数-1
                                songnum = rnd.Next(0, medialib.Songs.Count);
                                // With shuffle on, songnum only picks the first song; later songs
                                // come in shuffled order and the list repeats.
                                MediaPlayer.IsShuffled = true;
                                MediaPlayer.IsRepeating = true;
                                // The stored BGM volume is divided by 10, so a setting of 7 gives
                                // a MediaPlayer volume of 0.7.
                                MediaPlayer.Volume = game.BGM_Volume / 10.0f;

                                // This plays the whole song collection starting at the randomly
                                // chosen index.
                                MediaPlayer.Play(medialib.Songs, songnum);
                            }
                        }
                    }
                }
            }

            #endregion



            #region バトルとチーム戦のラウンド開始時にザンネン色の処理

            // This repeats the single-play round-start sequence for the four multiplayer modes.
            // The two copies have to be kept in step, because both drive the same flags and
            // timers.
            if ((gamemode == MULTI_PLAY_1 || gamemode == MULTI_PLAY_2 || gamemode == MULTI_PLAY_3 || gamemode == MULTI_PLAY_4) && paused != true)                           //どっちかだったら
            {
                
                if (flg_roundstartview1 == true)
                {
                    // This is the double-rate phase 1 countdown, identical to the single-play
                    // copy.
                    cnt_roundstartviewtime1 -= gameTime.ElapsedGameTime.TotalMilliseconds * 2;
                    // This hands over from phase 1 to phase 2 and resets the counter to 5000.
                    if (cnt_roundstartviewtime1 <= 0)
                    {
                        //タイトルに描画してたやつを切るスイッチ９
                        flg_roundstartview1 = false;

                        //新しい画面にタイトルの染まり色を描画する
                        flg_roundstartview2 = true;
                        // Phase 3 is cleared at the handover, the same as in the single-play
                        // block.
                        flg_roundstartview3 = false;

                        //次使うときように初期化
                        cnt_roundstartviewtime1 = 5000;
                    }
                }

                // This is the double-rate phase 2 countdown.
                if (flg_roundstartview2 == true)
                {
                    // About 2500 ms of game time passes before phase 3 starts.
                    cnt_roundstartviewtime2 -= gameTime.ElapsedGameTime.TotalMilliseconds * 2;
                    if (cnt_roundstartviewtime2 <= 0)
                    {
                        //タイトルに描画してたやつを切るスイッチ９
                        flg_roundstartview1 = false;
                        // Phases 1 and 2 are both turned off before phase 3 is turned on.
                        flg_roundstartview2 = false;

                        //新しい画面にタイトルの染まり色を描画する
                        flg_roundstartview3 = true;

                        //次使うときように初期化
                        cnt_roundstartviewtime2 = 5000;
                    }
                }

                // This is the normal-rate phase 3 countdown of 1000 ms, which ends by starting the
                // music.
                if (flg_roundstartview3 == true)
                {
                    // This subtraction is not doubled.
                    cnt_roundstartviewtime3 -= gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (cnt_roundstartviewtime3 <= 0)
                    {
                        //タイトルに描画してたやつを切るスイッチ９
                        flg_roundstartview1 = false;
                        flg_roundstartview2 = false;
                        // Clearing all three flags lets the in-round timers run again.
                        flg_roundstartview3 = false;

                        //次使うときように初期化
                        cnt_roundstartviewtime3 = 1000;

                        // songnum is set back to 0 so the later restart has a valid index when no
                        // songs are available.
                        songnum = 0;
                        //曲数が存在したらランダムに選出して流す。
                        if (mediaSources.Count > 0)
                        {
                            // Songs are only chosen and played when the library holds at least
                            // one.
                            if (medialib.Songs.Count > 0)
                            {
                                //ランダムに曲を流す番号を
                                //生成する。
                                // 　　　生成される値は0~曲数-1
                                songnum = rnd.Next(0, medialib.Songs.Count);
                                // Shuffle and repeat are set the same way as in single play.
                                MediaPlayer.IsShuffled = true;
                                MediaPlayer.IsRepeating = true;
                                // The volume is scaled by 10, the same as in single play.
                                MediaPlayer.Volume = game.BGM_Volume / 10.0f;

                                // The song collection starts playing at songnum.
                                MediaPlayer.Play(medialib.Songs, songnum);
                            }
                        }
                    }
                }
            }

            #endregion



            #region 操作を受付る条件と行動の設計図
            // Everything in this block is skipped once the round is over; the round-over block
            // handles Start and Back on its own.
            if (!flg_roundover)
            {
                #region ContorollerPadUpdate

                // Only the active control device can toggle pause.
                padstate = GamePad.GetState(Game1.ActiveControlDevice);

                //もしスタートキーが押されていれば
                if (padstate.Buttons.Start == ButtonState.Pressed)
                {
                    // Holding Start only sets pauseKeyDown. The toggle happens on the frame Start
                    // is released, so holding the button cannot flip the pause state every frame.
                    pauseKeyDown = true;
                }
                else if (pauseKeyDown)
                {
                    //もし上記のポーズキーが
                    //フラグが押されたのを検出し
                    //、今離されたら
                    pauseKeyDown = false;
                    // One press-and-release flips paused exactly once.
                    paused = !paused;
                    // This resumes paused music whichever way the toggle went. If the game just
                    // paused, the pause handling further down sees the music Playing and pauses it
                    // again in the same frame.
                    if (MediaPlayer.State == MediaState.Paused) { MediaPlayer.Resume(); }
                }

                #endregion



                #region ラウンド終了条件を考える

                #region 終了条件1　制限時間　

                // This score-view block runs every in-round frame, whether or not the game is
                // paused.
                if (flg_roundover != true)
                {
                    //1P
                    padstate = GamePad.GetState(PlayerIndex.One);
                    //フラグおろし
                    flg_showscore[0] = false;
                    // flg_showscore[0] is cleared first and then set again only while Back is
                    // held, so the score view lasts only as long as the button is down.
                    if (padstate.Buttons.Back == ButtonState.Pressed)
                    {

                        flg_showscore[0] = true;
                    }


                    //2P
                    padstate = GamePad.GetState(PlayerIndex.Two);
                    // The keyboard stands in for pads 2 to 4: F10 for player 2, F11 for player 3
                    // and F12 for player 4.
                    P2_keystate = Keyboard.GetState();
                    //フラグおろし
                    flg_showscore[1] = false;
                    // Either the pad's Back button or F10 raises player 2's score-view flag.
                    if (padstate.Buttons.Back == ButtonState.Pressed || P2_keystate.IsKeyDown(Keys.F10))
                    {

                        flg_showscore[1] = true;
                    }


                    //3P
                    padstate = GamePad.GetState(PlayerIndex.Three);
                    // This reads the keyboard again, in the same way as for player 2.
                    P3_keystate = Keyboard.GetState();
                    //フラグおろし
                    flg_showscore[2] = false;
                    // Either the pad's Back button or F11 raises player 3's flag.
                    if (padstate.Buttons.Back == ButtonState.Pressed || P3_keystate.IsKeyDown(Keys.F11))
                    {

                        flg_showscore[2] = true;
                    }


                    //4P
                    padstate = GamePad.GetState(PlayerIndex.Four);
                    // This reads the keyboard for player 4.
                    P4_keystate = Keyboard.GetState();
                    //フラグおろし
                    flg_showscore[3] = false;
                    // Either the pad's Back button or F12 raises player 4's flag.
                    if (padstate.Buttons.Back == ButtonState.Pressed || P4_keystate.IsKeyDown(Keys.F12))
                    {

                        flg_showscore[3] = true;
                    }

                    //四つのプレイヤーのスコアじゃ
                    int[] data = new int[4];
                    // The casts to int drop any fractional part, for example 2.9 becomes 2, before
                    // the scores are ranked.
                    data[0] = (int)cnt_p1score;
                    data[1] = (int)cnt_p2score;
                    data[2] = (int)cnt_p3score;
                    data[3] = (int)cnt_p4score;

                    // rankseet is worked out again every in-round frame from the four truncated
                    // scores, in player order 1 to 4.
                    rankseet = CGameMath.CalcPlayerRanking(data);
                }
                #endregion

                #endregion



                #region ポーズ条件

                //PointＬXboxのガイドメッセージが出ていればポーズする
                if (Guide.IsVisible)
                {
                    // An open Guide forces a pause, and closing it does not unpause the game.
                    paused = true;
                }

                //ポーズ時の処理
                if (paused == true)
                {
                    //戦車の連続再生止める
                    StopTankSound(false);

                    //現在再生してるなら
                    if (MediaPlayer.State == MediaState.Playing)
                    {
                        //BGMをストップ
                        MediaPlayer.Pause();
                    }
                    // Vibration on all four pads is set to zero on every paused frame, not only on
                    // the first one.
                    GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
                    GamePad.SetVibration(PlayerIndex.Two, 0f, 0f);
                    GamePad.SetVibration(PlayerIndex.Three, 0f, 0f);
                    GamePad.SetVibration(PlayerIndex.Four, 0f, 0f);


                    //操作コントローラをとばして見る
                    padstate = GamePad.GetState(Game1.ActiveControlDevice);

                    //ゲームモード値により処理を分ける
                    GamePadState state = GamePad.GetState(Game1.ActiveControlDevice);
                    // Back on the active device while paused leaves the round. Single play goes to
                    // the title screen and the multiplayer modes go to map select; any other
                    // gamemode value does nothing.
                    if (state.Buttons.Back == ButtonState.Pressed)
                    {
                        // The switch chooses where to go based on the current game mode.
                        switch (gamemode)
                        {
                            case SINGLE_PLAY:
                                {
                                    //戦車の連続再生止める
                                    StopTankSound(true);
                                    // This returns to the title screen after the tank sound is
                                    // stopped.
                                    CallTitleScreen();
                                }
                                break;
                            // All four multiplayer modes share the same exit.
                            case MULTI_PLAY_1:
                            case MULTI_PLAY_2:
                            case MULTI_PLAY_3:
                            case MULTI_PLAY_4:
                                {
                                    //戦車の連続再生止める
                                    StopTankSound(true);
                                    // This goes back to map selection after the tank sound is
                                    // stopped.
                                    CallMapSelectScreen();
                                }
                                break;
                        }
                    }
                }

                #endregion



                #region ポーズ処理

                // While unpaused, the task buffer below runs every frame. The inner block holding
                // timers, respawns, round-end checks and music is held back until the round-start
                // sequence has finished.
                if (paused != true)
                {

                    //タイトルとセレクトのラウンド開始時に処理をストップする
                    if (flg_roundstartview1 != true &&//３つのラウンド開始処理が１つも
                        flg_roundstartview2 != true &&//行われていなければ
                        flg_roundstartview3 != true)
                    {

                        #region ゲームミリセコンドを引く処理

                        //ゲームタイムを引くための変数の中に
                        //格納されたミリセコンドの値を代入する
                        double msec = gameTime.ElapsedGameTime.TotalMilliseconds;

                        //制限時間の処理
                        if (gamemode == SINGLE_PLAY || Game1.selecttimelimit_num != 0)
                        {
                            //ラウンド開始時処理の判定に
                            //かからなければ処理
                            if (flg_roundstartview1 != true &&
                                flg_roundstartview2 != true &&
                                flg_roundstartview3 != true)
                            {
                                //制限時間引く
                                cnt_timeleft -= msec;
                            }
                        }
                        #endregion

                        #region リスポーン完了までの時間減

                        //プレイヤー１がリスポーン中なら
                        if (flg_p1respawn == true)
                        {
                            // Respawn timers count down only while their player's respawn flag is
                            // set. They are frozen during pause and during the round-start
                            // sequence.
                            cnt_p1respawntime -= msec;
                        }
                        //プレイヤー２がリスポーン中なら
                        if (flg_p2respawn == true)
                        {
                            // This is the respawn countdown for player 2.
                            cnt_p2respawntime -= msec;
                        }
                        //プレイヤー３がリスポーン中なら
                        if (flg_p3respawn == true)
                        {
                            // This is the respawn countdown for player 3.
                            cnt_p3respawntime -= msec;
                        }
                        //プレイヤー４がリスポーン中なら
                        if (flg_p4respawn == true)
                        {
                            // This is the respawn countdown for player 4.
                            cnt_p4respawntime -= msec;
                        }
                        #endregion


                        #region 時間が来たら終わらせるよ

                        // A selecttimelimit_num of 0 means there is no time limit in multiplayer;
                        // single play always has one.
                        if (gamemode == SINGLE_PLAY || Game1.selecttimelimit_num != 0)
                        {
                            // When the time runs out the round ends. The rest of this block still
                            // runs in this frame, and the round-over block follows in the same
                            // frame.
                            if (cnt_timeleft <= 0)
                            {
                                flg_roundover = true;
                                // The remaining time is clamped so it never shows as a negative
                                // value.
                                cnt_timeleft = 0;
                            }
                        }

                        #endregion

                        //リスポーンまでの時間が減るので、０になったらリスポーンを許可する
                        if (flg_p1respawn == true &&
                            cnt_p1respawntime <= 0)
                        {
                            //タスクバッファに入ってるタスク数を取得する
                            tasknum_p1 = task_buffer.Count;

                            if (gamemode == SINGLE_PLAY)
                            {
                                // tasknum_p1 was taken as the buffer count before AddTank, so
                                // task_buffer[tasknum_p1] below depends on AddTank appending the
                                // new tank at the end of the list.
                                AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(), Game1.controldevice_p1);
                            }
                            else if (gamemode == MULTI_PLAY_1 ||
                                     gamemode == MULTI_PLAY_2 ||
                                     gamemode == MULTI_PLAY_3 ||
                                     gamemode == MULTI_PLAY_4)
                            {
                                // In multiplayer a new camera is made for the new tank's index. In
                                // single play the existing camera1 is reused.
                                AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(), Game1.controldevice_p1);

                                //カメラの座標を入れる
                                camera1 = new XNA_TANK.CCamera(this, tasknum_p1);
                            }

                            //フラグおろし
                            flg_p1respawn = false;
                            // The timer goes back to 5000 ms, ready for the next time this player
                            // respawns.
                            cnt_p1respawntime = 5000;

                            //カメラの座標を常に更新する
                            camera1.OverViewReference = new Vector3(0, 300, 1);           //初期位置

                            // Single play positions the respawn cue in 3D at the new tank's
                            // position; multiplayer plays the same cue without 3D placement.
                            if (gamemode == SINGLE_PLAY)
                            {
                                //座標えらんで
                                game.emitter.Position = task_buffer[tasknum_p1].pos;

                                //キュー
                                Cue RespawnSound = game.XACTSB.GetCue("mecha23_a");

                                //腕に３Dお音をつけて
                                RespawnSound.Apply3D(game.listener, game.emitter);

                                //再生なっと
                                RespawnSound.Play();
                            }
                            else
                            {
                                //キュー
                                Cue RespawnSound = game.XACTSB.GetCue("mecha23_a");

                                //再生なっと
                                RespawnSound.Play();
                            }


                        }

                        // Player 2 respawns once the flag is set and the timer has reached zero or
                        // below.
                        if (flg_p2respawn == true &&
                            cnt_p2respawntime <= 0)
                        {
                            //タスクバッファに入ってるタスク数を取得する
                            tasknum_p2 = task_buffer.Count;


                            // In single play, slot 2 is used for the stage's enemy tank.
                            if (gamemode == SINGLE_PLAY)
                            {
                                // cnt_CurrentStageNum starts at 1, so stage 1 reads
                                // stageoderseet[0].
                                AddTank(stageoderseet[cnt_CurrentStageNum-1].EnemyTankNum, 2, CalcRespawnPos(), Game1.controldevice_p2);
                            }
                            else if (gamemode == MULTI_PLAY_1 ||
                                gamemode == MULTI_PLAY_2 ||
                                gamemode == MULTI_PLAY_3 ||
                                gamemode == MULTI_PLAY_4)
                            {
                                // In multiplayer, slot 2 uses player 2's chosen tank and gets a
                                // new camera.
                                AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(), Game1.controldevice_p2);

                                //カメラの座標を入れる
                                camera2 = new XNA_TANK.CCamera(this, tasknum_p2);
                            }

                            //フラグおろし
                            flg_p2respawn = false;
                            // The respawn timer is reset to 5000 ms for the next death.
                            cnt_p2respawntime = 5000;

                            //カメラの座標を常に更新する
                            camera2.OverViewReference = new Vector3(0, 300, 1);           //初期位置

                            // Single play gives this cue 3D placement; the other modes play it
                            // flat.
                            if (gamemode == SINGLE_PLAY)
                            {
                                //座標えらんで
                                game.emitter.Position = task_buffer[tasknum_p2].pos;

                                //キュー
                                Cue RespawnSound = game.XACTSB.GetCue("mecha23_a");

                                //腕に３Dお音をつけて
                                RespawnSound.Apply3D(game.listener, game.emitter);

                                //再生なっと
                                RespawnSound.Play();
                            }
                            else
                            {
                                //キュー
                                Cue RespawnSound = game.XACTSB.GetCue("mecha23_a");

                                //再生なっと
                                RespawnSound.Play();
                            }
                        }

                        // A tank for player 3 is only added in the multiplayer modes. The flag,
                        // timer and camera lines below run in every mode.
                        if (flg_p3respawn == true &&
                            cnt_p3respawntime <= 0)
                        {
                            //タスクバッファに入ってるタスク数を取得する
                            tasknum_p3 = task_buffer.Count;

                            // This is the multiplayer check for player 3's respawn.
                            if (gamemode == MULTI_PLAY_1 ||
                                gamemode == MULTI_PLAY_2 ||
                                gamemode == MULTI_PLAY_3 ||
                                gamemode == MULTI_PLAY_4)
                            {
                                // This adds player 3's chosen tank at the respawn position.
                                AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(), Game1.controldevice_p3);

                                //カメラの座標を入れる
                                camera3 = new XNA_TANK.CCamera(this, tasknum_p3);
                            }

                            //フラグおろし
                            flg_p3respawn = false;
                            // The respawn timer is reset to 5000 ms.
                            cnt_p3respawntime = 5000;

                            //カメラの座標を常に更新する
                            camera3.OverViewReference = new Vector3(0, 300, 1);           //初期位置

                            if (gamemode == SINGLE_PLAY)
                            {
                                //座標えらんで
                                game.emitter.Position = task_buffer[tasknum_p3].pos;

                                //キュー
                                Cue RespawnSound = game.XACTSB.GetCue("mecha23_a");

                                //腕に３Dお音をつけて
                                RespawnSound.Apply3D(game.listener, game.emitter);

                                //再生なっと
                                RespawnSound.Play();
                            }
                            else
                            {
                                //キュー
                                Cue RespawnSound = game.XACTSB.GetCue("mecha23_a");

                                //再生なっと
                                RespawnSound.Play();
                            }
                        }
                        
                        // A tank for player 4 is likewise only added in the multiplayer modes.
                        if (flg_p4respawn == true &&
                            cnt_p4respawntime <= 0)
                        {
                            //タスクバッファに入ってるタスク数を取得する
                            tasknum_p4 = task_buffer.Count;

                            if (gamemode == MULTI_PLAY_1 ||
                                gamemode == MULTI_PLAY_2 ||
                                gamemode == MULTI_PLAY_3 ||
                                gamemode == MULTI_PLAY_4)
                            {
                                // This adds player 4's chosen tank and creates a new camera for
                                // it.
                                AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(), Game1.controldevice_p4);

                                //カメラの座標を入れる
                                camera4 = new XNA_TANK.CCamera(this, tasknum_p4);
                            }

                            


                            //フラグおろし
                            flg_p4respawn = false;
                            // The respawn timer is reset to 5000 ms.
                            cnt_p4respawntime = 5000;

                            //カメラの座標を常に更新する
                            camera4.OverViewReference = new Vector3(0, 300, 1);           //初期位置

                            // The cue is given 3D placement only in single play.
                            if (gamemode == SINGLE_PLAY)
                            {
                                //座標えらんで
                                game.emitter.Position = task_buffer[tasknum_p4].pos;

                                //キュー
                                Cue RespawnSound = game.XACTSB.GetCue("mecha23_a");

                                //腕に３Dお音をつけて
                                RespawnSound.Apply3D(game.listener, game.emitter);

                                //再生なっと
                                RespawnSound.Play();
                            }
                            else
                            {
                                //キュー
                                Cue RespawnSound = game.XACTSB.GetCue("mecha23_a");

                                //再生なっと
                                RespawnSound.Play();
                            }
                        }
                        

                        #region ラウンド終了条件を考える

                        #region 終了条件2　ラウンド回数

                        // In single play the round ends as soon as one of two scores reaches 1.
                        // Which pair is checked depends on the active device: One checks p1 and
                        // p2, Two checks p2 and p3, Three checks p3 and p4, and Four checks p4 and
                        // p1.
                        if (gamemode == SINGLE_PLAY)
                        {
                            // Both branches set the same flag, so the else-if behaves like an or.
                            if (Game1.ActiveControlDevice == PlayerIndex.One)
                            {
                                if (cnt_p1score >= 1)
                                {
                                    flg_roundover = true;
                                }
                                else if (cnt_p2score >= 1)
                                {
                                    flg_roundover = true;
                                }
                            }

                            // With the active device on Two, a score of 1 for either p2 or p3 ends
                            // the round.
                            if (Game1.ActiveControlDevice == PlayerIndex.Two)
                            {
                                if (cnt_p2score >= 1)
                                {
                                    flg_roundover = true;
                                }
                                else if (cnt_p3score >= 1)
                                {
                                    flg_roundover = true;
                                }
                            }

                            // With the active device on Three, a score of 1 for either p3 or p4
                            // ends the round. For example, p4 reaching 1 sets flg_roundover.
                            if (Game1.ActiveControlDevice == PlayerIndex.Three)
                            {
                                if (cnt_p3score >= 1)
                                {
                                    flg_roundover = true;
                                }
                                else if (cnt_p4score >= 1)
                                {
                                    flg_roundover = true;
                                }
                            }

                            // With the active device on Four, the check wraps around to p1.
                            if (Game1.ActiveControlDevice == PlayerIndex.Four)
                            {
                                if (cnt_p4score >= 1)
                                {
                                    flg_roundover = true;
                                }
                                else if (cnt_p1score >= 1)
                                {
                                    flg_roundover = true;
                                }
                            }
                        }

                        #endregion


                        #region 終了条件3　先取点

                        // In multiplayer, a selectkillcount_num of 0 turns the score limit off.
                        if ((gamemode == MULTI_PLAY_1 ||
                            gamemode == MULTI_PLAY_2 ||
                            gamemode == MULTI_PLAY_3 ||
                            gamemode == MULTI_PLAY_4) &&
                            Game1.selectkillcount_num != 0)
                        {
                            // The round ends when any one of the four scores reaches
                            // MAX_ROUNDSCORE.
                            if (cnt_p1score >= MAX_ROUNDSCORE ||
                                cnt_p2score >= MAX_ROUNDSCORE ||
                                cnt_p3score >= MAX_ROUNDSCORE ||
                                cnt_p4score >= MAX_ROUNDSCORE)
                            {
                                flg_roundover = true;
                            }
                        }


                        #endregion


                        ////フラグがOrffだったらフラグを立てて、再び流し開始
                        if (MediaPlayer.GameHasControl == false)
                        {
                            // flg_CSTisON remembers that the game lost control of MediaPlayer.
                            flg_CSTisON = true;
                        }
                        ////曲がとまってたら再生
                        if (MediaPlayer.GameHasControl == true &&
                            MediaPlayer.State == MediaState.Stopped &&
                            flg_CSTisON == true)
                        {
                            // Once control comes back and playback has stopped, the song list
                            // restarts once at songnum and the flag is cleared, so it does not
                            // restart again every frame.
                            MediaPlayer.Play(medialib.Songs, songnum);
                            flg_CSTisON = false;
                        }

                        #endregion

                    }
                    
                    #region タスクバッファと描画制御 

                    //リストの中身だけ動かす
                    for (int i = 0; i <= task_buffer.Count - 1; i++)
                    {
                        // Each task's work delegate receives the task itself. Because Count is
                        // read again on every pass, tasks added during this loop are also run in
                        // this frame.
                        task_buffer[i].work(task_buffer[i]);
                    }


                    //死んでるやつ（ノードライブが０にしているやつをリストから消す）
                    for (int i = 0; i <= task_buffer.Count - 1; i++)
                    {
                        // Finished tasks are removed after all work has run, so a task that ends
                        // this frame still gets its last update.
                        if (task_buffer[i].node_live == 0)
                        {
                            task_buffer.RemoveAt(i);
                            // i is stepped back so the element that moved into slot i is checked
                            // too. For example, with [dead, dead, alive], both dead entries are
                            // removed from slot 0 in turn.
                            i--;
                        }
                    }

                    //タスクバッファに入ってるタスクの
                    //名前をチェックする
                    for (int i = 0; i <= task_buffer.Count - 1; i++)
                    {
                        //ステージ名を伝える
                        if (task_buffer[i].node_subtype == "map01" ||
                            task_buffer[i].node_subtype == "Stage1" ||
                            task_buffer[i].node_subtype == "map02" ||
                            task_buffer[i].node_subtype == "Stage2" ||
                            task_buffer[i].node_subtype == "map03" ||
                            task_buffer[i].node_subtype == "Stage3" ||
                            task_buffer[i].node_subtype == "Stage4" ||
                            task_buffer[i].node_subtype == "Stage5" ||
                            task_buffer[i].node_subtype == "Last_Stage")
                        {
                            // Removals shift positions, so the stored indices have to be found
                            // again on every frame. If more than one map task exists, the last
                            // match wins.
                            tasknum_map = i;
                        }

                        //プレイヤー達の場所を伝える
                        if (task_buffer[i].node_subtype == "Player1") { tasknum_p1 = i; }
                        // If a player's task is missing, its stored index keeps its old value.
                        if (task_buffer[i].node_subtype == "Player2") { tasknum_p2 = i; }
                        if (task_buffer[i].node_subtype == "Player3") { tasknum_p3 = i; }
                        if (task_buffer[i].node_subtype == "Player4") { tasknum_p4 = i; }
                        if (task_buffer[i].node_subtype == "LastBoss") { tasknum_lastboss = i; }


                    }
                    



                    //各プレイヤーのカメラを追従させる
                    {
                        //プレイヤー達の場所を伝える
                        //プレイヤー１
                        if (flg_p1respawn != true)
                        {
                            // An index of 0 counts as "no player", so a player task sitting at
                            // position 0 would not be followed by the camera.
                            if (tasknum_p1 != 0)
                            {

                                //カメラ０の照準座標を変える
                                camera1.ChaseTargetNodeNum = tasknum_p1;
                                // The camera takes the tank's current position and angle each
                                // frame before Reset is called.
                                camera1.ChaseTargetPosition = task_buffer[tasknum_p1].pos;
                                camera1.ChaseTargetDirection = task_buffer[tasknum_p1].angle;
                                camera1.ChaseTargetUPVector = Vector3.Up;
                                camera1.Reset();
                            }
                        }

                        //プレイヤー２
                        if (flg_p2respawn != true)
                        {
                            // Player 2's camera follows only when player 2 is not respawning and
                            // has a non-zero index.
                            if (tasknum_p2 != 0)
                            {
                                //カメラ１の照準座標を変える
                                camera2.ChaseTargetNodeNum = tasknum_p2;
                                // The target position and direction are read from the re-found
                                // index.
                                camera2.ChaseTargetPosition = task_buffer[tasknum_p2].pos;
                                camera2.ChaseTargetDirection = task_buffer[tasknum_p2].angle;
                                camera2.ChaseTargetUPVector = Vector3.Up;
                                camera2.Reset();
                            }
                        }

                        //プレイヤー３
                        if (flg_p3respawn != true)
                        {
                            // Player 3's camera follows under the same conditions.
                            if (tasknum_p3 != 0)
                            {
                                //カメラ２の照準座標を変える
                                camera3.ChaseTargetNodeNum = tasknum_p3;
                                // This copies player 3's position into camera3.
                                camera3.ChaseTargetPosition = task_buffer[tasknum_p3].pos;
                                camera3.ChaseTargetDirection = task_buffer[tasknum_p3].angle;
                                camera3.ChaseTargetUPVector = Vector3.Up;
                                camera3.Reset();
                            }
                        }

                        //プレイヤー４
                        if (flg_p4respawn != true)
                        {
                            // Player 4's camera follows under the same conditions.
                            if (tasknum_p4 != 0)
                            {
                                //カメラ３の照準座標を変える
                                camera4.ChaseTargetNodeNum = tasknum_p4;
                                // This copies player 4's position into camera4.
                                camera4.ChaseTargetPosition = task_buffer[tasknum_p4].pos;
                                camera4.ChaseTargetDirection = task_buffer[tasknum_p4].angle;
                                camera4.ChaseTargetUPVector = Vector3.Up;
                                camera4.Reset();
                            }
                        }
                    }

                    #endregion

                }
                #endregion

            }
            #endregion



            #region ラウンド終了以降の操作をする判定と設計
            // This runs in the same frame that ended the round, and in every frame after it, until
            // RoundReStart or a screen change takes over.
            if (flg_roundover)
            {
                //パッドステートを操作デバイスのやつに
                padstate = GamePad.GetState(Game1.ActiveControlDevice);

                // This is the same press-then-release Start toggle, because the in-round block
                // that normally handles it is skipped now.
                if (padstate.Buttons.Start == ButtonState.Pressed)
                {
                    pauseKeyDown = true;
                }
                else if (pauseKeyDown)
                {
                    //もし上記のポーズキーが
                    //フラグが押されたのを検出し
                    //、今離されたら
                    pauseKeyDown = false;
                    // This flips paused once when Start is released.
                    paused = !paused;
                    if (MediaPlayer.State == MediaState.Paused) { MediaPlayer.Resume(); }
                }



                if (Guide.IsVisible)
                {
                    // An open Guide forces a pause during round over as well.
                    paused = true;
                }

                // Vibration is set to zero on all pads every frame of round over.
                GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
                GamePad.SetVibration(PlayerIndex.Two, 0f, 0f);
                GamePad.SetVibration(PlayerIndex.Three, 0f, 0f);
                GamePad.SetVibration(PlayerIndex.Four, 0f, 0f);

                // The tank sound is stopped every frame, using the same false argument as the
                // in-round pause.
                StopTankSound(false);


                {
                    // The music is stopped every frame during round over, whether or not the game
                    // is paused.
                    MediaPlayer.Stop();
                    //ポーズされていない
                    if (!paused)
                    {
                        #region 続ける

                        /////リスポーンさせる////
                        double msec = gameTime.ElapsedGameTime.TotalMilliseconds;
                        // The round-over countdown runs only while not paused.
                        cnt_roundoverviewtime -= msec;
                        if (cnt_roundoverviewtime <= 0)
                        {
                            // flg_ReturntoTitle and gamemode are checked in separate ifs, so more
                            // than one branch can run in the same frame.
                            if (flg_ReturntoTitle)
                            {
                                CallTitleScreen();
                            }

                            if (!flg_ReturntoTitle)
                            {
                                //ゲームモードが１プレイだったら
                                if (gamemode == 0)
                                {
                                    // In gamemode 0 each finished round moves on one stage.
                                    cnt_CurrentStageNum += 1;

                                    // When the stage number becomes 3 in trial mode, the
                                    // marketplace opens for the active device.
                                    if (cnt_CurrentStageNum == 3)
                                    {
                                        // The trial check happens only at this stage number.
                                        if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                                        {
                                            // If the marketplace cannot be shown because of a
                                            // privilege exception, the sign-in panel opens with
                                            // one pane and online profiles only.
                                            try
                                            {
                                                // コントローラ
                                                Microsoft.Xna.Framework.GamerServices.Guide.
                                                ShowMarketplace(XNA_TANK.Game1.ActiveControlDevice);
                                            }
                                            catch (Microsoft.Xna.Framework.GamerServices.GamerPrivilegeException)
                                            {
                                                // サインインパネルを表示
                                                Microsoft.Xna.Framework.GamerServices.Guide.
                                                ShowSignIn(1, true);
                                                //１　コントローラの数
                                            }
                                        }
                                    }

                                    // Going past MAX_SINGLEPLAY_STAGE_NUM shows the ending;
                                    // otherwise the next stage restarts with the new number.
                                    if (cnt_CurrentStageNum > MAX_SINGLEPLAY_STAGE_NUM)
                                    {
                                        CallEndingScreen();
                                    }

                                    else
                                    {
                                        // This restarts the round on the new stage.
                                        RoundReStart();
                                    }
                                }
                            }







                            ///ゲームモードが１プレイモードじゃなかったら
                            if (gamemode != 0)
                            {
                                // In the other modes, trial mode opens the marketplace after every
                                // round.
                                if (Guide.IsTrialMode)
                                {
                                    try
                                    {
                                        // コントローラ
                                        Microsoft.Xna.Framework.GamerServices.Guide.
                                        ShowMarketplace(XNA_TANK.Game1.ActiveControlDevice);
                                    }
                                    catch (Microsoft.Xna.Framework.GamerServices.GamerPrivilegeException)
                                    {
                                        // サインインパネルを表示
                                        Microsoft.Xna.Framework.GamerServices.Guide.
                                        ShowSignIn(1, true);
                                        //１　コントローラの数
                                    }
                                }

                            
                             {
                                // The map number moves forward by one and skips 5, so 4 goes
                                // straight to 6.
                                drawmapnum += 1;
                                if (drawmapnum == 5) { drawmapnum = 6; }
                                // The map number wraps to 0 once it passes MAX_MAP_NUM - 1. For
                                // example, if MAX_MAP_NUM were 8, map 7 would lead back to 0.
                                if (drawmapnum > MAX_MAP_NUM - 1) { drawmapnum = 0; }
                                // This restarts the round on the next map.
                                RoundReStart();
                             }
                            }
                        }
                        #endregion
                    }

                    //ポーズされている
                    else if (paused)
                    {
                        //操作コントローラをとばして見る
                        padstate = GamePad.GetState(Game1.ActiveControlDevice);

                        //ゲームモード値により処理を分ける
                        GamePadState state = GamePad.GetState(Game1.ActiveControlDevice);
                        // Back while paused during round over leaves in the same way as during
                        // play: the title screen for single play and map select for multiplayer.
                        if (state.Buttons.Back == ButtonState.Pressed)
                        {
                            // Any other gamemode value does nothing here.
                            switch (gamemode)
                            {
                                case SINGLE_PLAY:
                                    {
                                        //戦車の連続再生止める
                                        StopTankSound(true);
                                        // This returns to the title screen.
                                        CallTitleScreen();
                                    }
                                    break;
                                // All four multiplayer modes share this exit.
                                case MULTI_PLAY_1:
                                case MULTI_PLAY_2:
                                case MULTI_PLAY_3:
                                case MULTI_PLAY_4:
                                    {
                                        //戦車の連続再生止める
                                        StopTankSound(true);
                                        // This goes to map select.
                                        CallMapSelectScreen();
                                    }
                                    break;
                            }
                        }
                    }
                }





                //ポーズしてたら、処理を止める
                if (paused != true)
                {

                    //タスクバッファに入ってるタスク数分のタスク数を回す
                    for (int i = 0; i <= task_buffer.Count - 1; i++)
                    {
                        //爆発グラフィックの再生制御を呼ぶ
                        if (task_buffer[i].node_subtype == "explosion1")
                        {
                            // After the round ends, only these four effect types keep running, so
                            // explosions, flashes and smoke finish while the tanks stay frozen.
                            task_buffer[i].work(task_buffer[i]);
                        }


                        //マズルフラッシュの再生制御を呼ぶ
                        if (task_buffer[i].node_subtype == "muzzleflash1")
                        {
                            // The muzzle flash task keeps running.
                            task_buffer[i].work(task_buffer[i]);
                        }


                        //スモークの再生制御を呼ぶ
                        if (task_buffer[i].node_subtype == "smoke1")
                        {
                            // The smoke task keeps running.
                            task_buffer[i].work(task_buffer[i]);
                        }


                        //戦車の爆発グラフィックの再生カウント制御を呼ぶ
                        if (task_buffer[i].node_subtype == "Tank_Dath1")
                        {
                            // The tank destruction effect keeps running.
                            task_buffer[i].work(task_buffer[i]);
                        }
                    }

                    //死んでるやつ（ノードライブが０にしているやつをリストから消す）
                    for (int i = 0; i <= task_buffer.Count - 1; i++)
                    {
                        if (task_buffer[i].node_live == 0)
                        {
                            // Effects that have finished are removed, and i is stepped back so no
                            // entry is skipped.
                            task_buffer.RemoveAt(i);
                            i--;
                        }
                    }


                    //タスクバッファに入ってるタスクの
                    //名前をチェックする
                    for (int i = 0; i <= task_buffer.Count - 1; i++)
                    {
                        //ステージ名を伝える
                        if (task_buffer[i].node_subtype == "map01" ||
                            task_buffer[i].node_subtype == "Stage1" ||
                            task_buffer[i].node_subtype == "map02" ||
                            task_buffer[i].node_subtype == "Stage2" ||
                            task_buffer[i].node_subtype == "map03" ||
                            task_buffer[i].node_subtype == "Stage3" ||
                            task_buffer[i].node_subtype == "Stage4" ||
                            task_buffer[i].node_subtype == "Stage5" ||
                            task_buffer[i].node_subtype == "Last_Stage")
                        {
                            // The indices are found again after removal, in the same way as during
                            // play. The cameras are not updated during round over.
                            tasknum_map = i;
                        }

                        //プレイヤー達の場所を伝える
                        if (task_buffer[i].node_subtype == "Player1") { tasknum_p1 = i; }
                        // Player 2's index is found again.
                        if (task_buffer[i].node_subtype == "Player2") { tasknum_p2 = i; }
                        if (task_buffer[i].node_subtype == "Player3") { tasknum_p3 = i; }
                        if (task_buffer[i].node_subtype == "Player4") { tasknum_p4 = i; }
                        // The boss index is found again in the same pass.
                        if (task_buffer[i].node_subtype == "LastBoss") { tasknum_lastboss = i; }


                    }

                }







            }
            #endregion

             
            //親クラスのアップデート呼出し
            base.Update(gameTime);
        }
    }
}
