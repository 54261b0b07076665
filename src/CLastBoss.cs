/*
 * Runs the last boss as a task node. Add_task builds a node with the model loaded by the
 * constructor, a collision sphere and a string array of counters, and makes CLastBoss_move the
 * node's per-frame work. Each call of CLastBoss_move parses those strings into locals, turns the
 * boss toward the active player and runs one of three randomly chosen attacks by adding laser,
 * machine-gun or missile nodes to ingame.task_buffer. It also emits smoke at low health and then
 * writes every local back as invariant-culture text, so node.data is the only per-boss state
 * carried between frames. The node's phase moves from 1 (active) to 2 (explosion and engine stop)
 * to 3 (a short countdown before node_live is cleared). The engine cue is kept in
 * ingame.SE_BossMove, which the constructor sets and the move method replaces whenever it stops
 * playing.
 */
using System;
using System.Linq;

//自作ヘルパーを使用
using XNA_tasklist_test;

//XNA系ライブラリを使用 
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace XNA_TANK
{
    /// <summary>
    /// An instance holds the loaded model and the random source that all of its nodes share; each
    /// boss's own counters live in its node's data strings.
    /// </summary>
    public class CLastBoss
    {
        //HP 敵のHP
        public const int HP = 9;
        //　CNT_MAXWAPON1_FIRESPEED 何発発射したらリロード（休み）
        public const int CNT_MAXWAPON1_FIRESPEED = 300;
        /// <summary>
        /// Seeds the missile fire time slot data[22] in Add_task.
        /// </summary>
        public const int CNT_MAXWAPON1_FIRETIME = 300;  // 何カウントだけ発射するか
        /// <summary>
        /// Number of machine-gun rounds spawned on each firing frame; the burst loop in attack 2
        /// runs this many times.
        /// </summary>
        public const int CNT_MAXWAPON2_FIRESPEED = 3;    // 何発発射したらリロード（休み）
        public const int CNT_MAXWAPON2_FIRETIME = 300;  // 何カウントだけ発射するか
        /// <summary>
        /// Frames between missile launches. After each launch missile_interval is set to this value
        /// and counts down once per attacking frame, so a 300-frame fire time launches at frames 0,
        /// 30, ..., 270, ten missiles in all.
        /// </summary>
        public const int CNT_MAXWAPON3_FIRESPEED = 30; // 何カウントごとにミサイル発射
        public const int CNT_MAXWAPON3_FIRETIME = 300;  // 何カウントだけ発射するか
        //CNT_MAXATTACK2ATTACK_INTERVAL	連続で攻撃する場合のインターバルを設定する
        public const int CNT_MAXATTACK2ATTACK_INTERVAL = 600;

        //以下ゲーム変数
        Game1 game;
        SOLLETRO_InGame ingame;

        //共通変数
        Model model;

        public static Cue cue_sb;
        public static double distance;

        //行動パターン
        private int seed;
        /// <summary>
        /// Recreated from Environment.TickCount each time a pattern is rolled, then reused in that
        /// frame and later frames for gun spread, sound choice and missile side. Those uses happen
        /// only under patterns 1 and 2, which this class sets only through that roll, so rnd has
        /// been assigned by then.
        /// </summary>
        private Random rnd;

        //コンストラクタ
        public CLastBoss(Game1 game, SOLLETRO_InGame ingame)
        {
            this.game = game;
            this.ingame = ingame;
            // Loaded once per instance; every node built by Add_task points at this same model.
            model = ingame.Game.Content.Load<Model>("Content//model//LastBoss");

            //SE
            ingame.SE_BossMove = game.XACTSB.GetCue("mecha21");
        }

        //タスク追加　CLastBoss関数
        public Task_node Add_task(int task_num, string node_subtype, Vector3 init_pos, int padnum)//　init_pos敵のポジション、padnumプレイヤータスク番号
        {
            // Builds a new boss node at init_pos, with task_num as its node number and
            // node_subtype passed through. The data slots are filled with the counters that
            // CLastBoss_move reads back by index every frame.
            Task_node node = new Task_node();
            node.node_num = task_num;
            node.node_live = 1;
            node.node_type = SOLLETRO_InGame.MODEL;
            node.node_subtype = node_subtype;
            node.node_visible = true;
            node.pos = init_pos;
            node.angle = Vector3.Zero;
            node.q_angle = Quaternion.Identity;
            node.q_oldangle = Quaternion.Identity;
            node.scale = new Vector3(1.0f, 1.0f, 1.0f);
            node.Forward = Vector3.Forward;
            node.Backward = Vector3.Backward;

            node.Right = Vector3.Right;
            node.Left = Vector3.Left;

            node.Up = Vector3.Up;
            node.Down = Vector3.Down;

            node.model = model;

            {
                //フェーズ
                node.phase = 1;
                //当たり判定
                node.coli_cercle.Center = node.pos;
                // The radius scales with X only; with the unit scale set above it is 342, centred
                // on the start position.
                node.coli_cercle.Radius = 342.0f * node.scale.X;
                //テールレーザー発射間隔
                node.data[0] = 300.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //レーザー発射時間
                node.data[1] = CNT_MAXWAPON1_FIRESPEED.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //旋回速度
                node.data[2] = 0.01f.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //撃破カウンター（フレーム）
                node.data[3] = 0.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //マルチプレイ時のホスト以外でのこいつの撃破判定
                node.data[4] = "false".ToString();
                //角度X　同期用のために使用
                node.data[5] = "0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);
                //角度Y 同期用のために使用
                node.data[6] = "0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);
                //角度Z　同期用のために使用
                node.data[7] = "0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);
                //HPバーの数値
                node.data[8] = "0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);
                //体力
                node.data[HP] = "500.0".ToString(System.Globalization.CultureInfo.InvariantCulture);
                //狙う先のプレイヤー番号
                node.data[10] = padnum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //煙を出す間隔
                node.data[11] = CNT_MAXATTACK2ATTACK_INTERVAL.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //煙カウンター
                node.data[12] = 0.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //攻撃状態
                node.data[15] = 0.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //攻撃に移るまでのインターバル
                node.data[16] = 0.ToString(System.Globalization.CultureInfo.InvariantCulture);	
                //撃破モーション
                node.data[18] = 0.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //対空機銃発射間隔
                node.data[19] = 3.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //対空機銃発射時間
                node.data[20] = CNT_MAXWAPON1_FIRESPEED.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //ミサイル発射間隔
                node.data[21] = CNT_MAXWAPON3_FIRESPEED.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //ミサイル発射時間
                node.data[22] = CNT_MAXWAPON1_FIRETIME.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //行動パターンの番号
                node.data[23] = 0.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            //タスク状態
            node.work = CLastBoss_move;
            //まずは見る位置の調整
            node.q_angle = CGameMath.LookAtTarget(Vector3.Zero, new Vector3(0.0f, 0.0f, 850.0f), node.q_angle, 1.0f);

            // Before returning, q_angle has been turned from the origin toward (0, 0, 850) at rate
            // 1.0, whatever init_pos is. The first move frame turns from there toward the player.
            return node;
        }

        //タスク詳細　”CLastBoss”
        public void CLastBoss_move(Task_node node)
        {
            //テールレーザー発射間隔
            int laser_interval = int.Parse(node.data[0], System.Globalization.CultureInfo.InvariantCulture);

            // Every counter is parsed here at the start of the frame and written back at the end,
            // and the slot indices must match Add_task. A slot that does not parse as its type
            // throws at this point.
            float laser_firetime = float.Parse(node.data[1], System.Globalization.CultureInfo.InvariantCulture);

            float RotationAngle = float.Parse(node.data[2], System.Globalization.CultureInfo.InvariantCulture);
            // The values from destroy_cnt through padnum (data[3] to data[10]) are written back
            // unchanged by this method; hp is only read, to choose the smoke rate.
            long destroy_cnt = long.Parse(node.data[3]);

            bool stateflg = bool.Parse(node.data[4]);

            float angle_x = float.Parse(node.data[5], System.Globalization.CultureInfo.InvariantCulture);
            float angle_y = float.Parse(node.data[6], System.Globalization.CultureInfo.InvariantCulture);
            float angle_z = float.Parse(node.data[7], System.Globalization.CultureInfo.InvariantCulture);

            float hp_gauge = float.Parse(node.data[8], System.Globalization.CultureInfo.InvariantCulture);

            double hp = double.Parse(node.data[HP], System.Globalization.CultureInfo.InvariantCulture);
            int padnum = int.Parse(node.data[10], System.Globalization.CultureInfo.InvariantCulture);

            int smoke_interval = int.Parse(node.data[11], System.Globalization.CultureInfo.InvariantCulture);
            int smoke_cnt = int.Parse(node.data[12], System.Globalization.CultureInfo.InvariantCulture);
            int attackstatus = int.Parse(node.data[15], System.Globalization.CultureInfo.InvariantCulture);
            int attackInterval = int.Parse(node.data[16], System.Globalization.CultureInfo.InvariantCulture);
            int deadmotion = int.Parse(node.data[18], System.Globalization.CultureInfo.InvariantCulture);

            int valcan_interval = int.Parse(node.data[19], System.Globalization.CultureInfo.InvariantCulture);
            int valcan_firetime = int.Parse(node.data[20], System.Globalization.CultureInfo.InvariantCulture);
            int missile_interval = int.Parse(node.data[21], System.Globalization.CultureInfo.InvariantCulture);
            int missile_firetime = int.Parse(node.data[22], System.Globalization.CultureInfo.InvariantCulture);
            int attackpattern = int.Parse(node.data[23], System.Globalization.CultureInfo.InvariantCulture);

            // Phase 1 is the living boss: sound, turning, attacks, smoke and the world matrix are
            // all handled only here.
            if (node.phase == 1)
            {
                //エンジン音鳴らす
                if (ingame.SE_BossMove.IsPlaying == false)
                {
                    // A new cue is fetched each time the previous one stops, which keeps the
                    // engine sound looping. In single play, emitter and listener are both placed
                    // at the boss position and applied before the cue plays.
                    ingame.SE_BossMove = game.XACTSB.GetCue("mecha21");
                    if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                    {
                        //エンジン音は３Ｄ
                        game.emitter.Position = node.pos;
                        game.listener.Position = node.pos;
                        ingame.SE_BossMove.Apply3D(game.listener, game.emitter);
                    }
                    ingame.SE_BossMove.Play();
                }

                //見る速度調整
                if (attackstatus == 0)//攻撃開始前
                {
                    // Before the first attack, the turn rate is 0.01 under pattern 0 and 1.0 under
                    // patterns 1 and 2; any other pattern value keeps the rate read from data[2].
                    switch (attackpattern)
                    {
                        case 0:
                            RotationAngle = 0.01f;
                            break;
                        case 1:
                            RotationAngle = 1.0f;
                            break;
                        case 2:
                            RotationAngle = 1.0f;
                            break;
                    }
                }

                if (attackstatus == 1)//攻撃中
                {
                    switch (attackpattern)
                    {
                        case 0:
                            // (300 - firetime) / 70 is truncated to an integer, so the rate rises
                            // in steps as the laser time runs down: firetime 300 gives 0, 230
                            // gives 0.01, 160 gives 0.02, 90 gives 0.03, and 20 or less gives
                            // 0.04.
                            RotationAngle = 0.01f * (int)((300.0f - laser_firetime) / 70.0f);//レーザー発射中は少しずつ速く
                            break;
                        case 1:
                            RotationAngle = 1.0f;
                            break;
                        case 2:
                            RotationAngle = 1.0f;
                            break;
                    }
                }

                //グローバル値を現在の角度のクォータニオンに格納
                node.q_oldangle = node.q_angle;

                //カメラの位置から自分（敵）の位置・見たい物体への向きを再計算する。
                Vector3 vepos = Vector3.Zero;
                // vetarget is found once per frame and reused by all three attacks below.
                Vector3 vetarget = Vector3.Zero;
                //2人プレイモードへの切り替え用
                vepos = node.pos;
                // The target follows the active control device. It is that player's task position,
                // or that player's last standing position while the respawn flag is set.
                switch (Game1.ActiveControlDevice)
                {
                    case PlayerIndex.One:
                        if (ingame.flg_p1respawn == false)
                        {
                            vetarget = ingame.task_buffer[ingame.tasknum_p1].pos;
                        }
                        else
                        {
                            vetarget = ingame.p1_laststandpos;
                        }
                        break;
                    case PlayerIndex.Two:
                        if (ingame.flg_p2respawn == false)
                        {
                            vetarget = ingame.task_buffer[ingame.tasknum_p2].pos;
                        }
                        else
                        {
                            vetarget = ingame.p2_laststandpos;
                        }
                        break;
                    case PlayerIndex.Three:
                        if (ingame.flg_p3respawn == false)
                        {
                            vetarget = ingame.task_buffer[ingame.tasknum_p3].pos;
                        }
                        else
                        {
                            vetarget = ingame.p3_laststandpos;
                        }
                        break;
                    case PlayerIndex.Four:
                        if (ingame.flg_p4respawn == false)
                        {
                            vetarget = ingame.task_buffer[ingame.tasknum_p4].pos;
                        }
                        else
                        {
                            vetarget = ingame.p4_laststandpos;
                        }
                        break;
                }

                //クォータニオンの計算を行う
                node.q_angle = CGameMath.LookAtTarget(vepos, vetarget, node.q_angle, RotationAngle);
                // Keeps q_angle at unit length, which CreateFromQuaternion in the world matrix
                // expects after many incremental turns.
                node.q_angle.Normalize();

                //向きを再計算
                node.Forward = Vector3.Transform(Vector3.Forward, node.q_angle);
                // Negating the rotated Vector3.Forward, (0, 0, -1), makes node.Forward the rotated
                // +Z axis. The laser and missile spawn points and the Backward vector all derive
                // from it.
                node.Forward = -node.Forward;
                node.Backward = Vector3.Negate(node.Forward);	//後ろ（進行方向の逆を算出する

                //左右の算出
                Vector3 vec1 = Vector3.UnitY;
                Vector3 vec2 = node.Forward;
                // Removes the vertical part of Forward so that Left and Right stay horizontal. For
                // example, (0, 0.6, 0.8) becomes (0, 0, 0.8), then (0, 0, 1) after normalizing.
                // Forward must not be straight up or down, or nothing is left to normalize.
                vec2 = vec2 - Vector3.Dot(vec2, vec1) * vec1;
                vec2 = Vector3.Normalize(vec2);
                // Cross(UnitY, h) gives the horizontal left side. For h = (0, 0, -1) it is (-1, 0,
                // 0), which equals Vector3.Left.
                Vector3 vec3 = Vector3.Cross(vec1, vec2);

                node.Left = vec3;	//左
                node.Right = Vector3.Negate(node.Left);	//右（左向きの逆：算出

                //上下の算出
                node.Up = Vector3.UnitY;	//上（そのまま
                // Up stays the world Y axis instead of being rotated, so any pitch in q_angle does
                // not tilt Up or Down.
                node.Down = Vector3.Negate(node.Up);	//下（上向きの逆：算出




                // Runs on the frame just after attackInterval was reset to 600. It rolls pattern
                // 0, 1 or 2 and rearms that weapon with a 300-frame fire time and a zero interval,
                // so the weapon fires in this same frame. While any round-start view flag is set
                // the countdown below is skipped, so a held 600 gets a new roll every frame.
                if (attackInterval == CNT_MAXATTACK2ATTACK_INTERVAL)//攻撃の終わり待ち
                {
                    seed = Environment.TickCount;
                    rnd = new Random(seed);
                    attackpattern = rnd.Next(3);
                    switch (attackpattern)
                    {
                        case 0:
                            laser_firetime = 300.0f;//レーザー発射時間
                            laser_interval = 0;//テールレーザーカウンター
                            break;

                        case 1:
                            valcan_firetime = 300;//対空機銃発射時間
                            valcan_interval = 0;//対空機銃カウンター
                            break;

                        case 2:
                            missile_firetime = 300;//ミサイル発射時間
                            missile_interval = 0;//ミサイルカウンター
                            break;
                    }
                }

                //攻撃１
                if (!ingame.flg_roundstartview1 && !ingame.flg_roundstartview2 && !ingame.flg_roundstartview3)
                {
                    // Laser attack. The interval and fire time both start at 0 and 300, count down
                    // by one per attacking frame, and the interval is set to 300 after the shot.
                    // They reach zero together, so each roll spawns exactly one laser.
                    if (attackpattern == 0 && laser_interval == 0)
                    {
                        if (laser_firetime > 0.0f)
                        {
                            //ミサイルの種類
                            Task_node node0 = new Task_node();
                            node0.node_num = node.node_num;
                            node0.node_subtype = node.node_subtype;

                            node0.Forward = node.Forward;
                            node0.Backward = node.Backward;

                            node0.Right = node.Right;
                            node0.Left = node.Left;

                            node0.Up = node.Up;
                            node0.Down = node.Down;
                            node0.pos = node.pos;//発射位置
                            // The spawn point is 360 units ahead of the boss along Forward. node0
                            // carries only the values the laser spawner needs: number, subtype,
                            // facing vectors and rotation.
                            node0.pos += node0.Forward * 360.0f;

                            node0.angle = node.angle;
                            node0.q_angle = node.q_angle;

                            // The buffer's current count is passed as the new task's number, and
                            // the result is appended to the same buffer.
                            ingame.task_buffer.Add(ingame.task_lastbossblit1.Add_task(ingame.task_buffer.Count, node0));

                            laser_interval = 300;

                            // In single play the shot is heard in 3D, from the boss toward the
                            // active player's camera chase target; other game modes play the cue
                            // without positioning. The gun and missile sounds below follow the
                            // same rule.
                            if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                            {
                                switch (Game1.ActiveControlDevice)
                                {
                                    case PlayerIndex.One:
                                        game.emitter.Position = node.pos;
                                        game.listener.Position = ingame.camera1.ChaseTargetPosition;
                                        game.XACTSB.PlayCue("gun17", game.listener, game.emitter);
                                        break;
                                    case PlayerIndex.Two:
                                        game.emitter.Position = node.pos;
                                        game.listener.Position = ingame.camera2.ChaseTargetPosition;
                                        game.XACTSB.PlayCue("gun17", game.listener, game.emitter);
                                        break;
                                    case PlayerIndex.Three:
                                        game.emitter.Position = node.pos;
                                        game.listener.Position = ingame.camera3.ChaseTargetPosition;
                                        game.XACTSB.PlayCue("gun17", game.listener, game.emitter);
                                        break;
                                    case PlayerIndex.Four:
                                        game.emitter.Position = node.pos;
                                        game.listener.Position = ingame.camera4.ChaseTargetPosition;
                                        game.XACTSB.PlayCue("gun17", game.listener, game.emitter);
                                        break;
                                }
                            }
                            else
                            {
                                game.XACTSB.GetCue("gun17").Play();
                            }
                        }
                    }
                }
                //攻撃２
                if (!ingame.flg_roundstartview1 && !ingame.flg_roundstartview2 && !ingame.flg_roundstartview3)
                {
                    // Machine-gun attack. Each firing frame spawns CNT_MAXWAPON2_FIRESPEED rounds
                    // and sets a 3-frame reload, so a fresh 300-frame fire time gives bursts at
                    // frames 0, 3, ..., 297: 100 bursts, or 300 rounds.
                    if (attackpattern == 1 && valcan_interval == 0)
                    {
                        if (valcan_firetime > 0)
                        {
                            Task_node node1 = new Task_node();
                            for (int i = 0; i < CNT_MAXWAPON2_FIRESPEED; i++)//バルカン連射
                            {
                                //バルカンの処理
                                node1.node_num = node.node_num;

                                node1.node_subtype = node.node_subtype;
                                Vector3 spread_offset = new Vector3();
                                // Next(-300, 300) returns -300 to 299 on each axis, so each round
                                // aims at a random point in a 600-unit cube around the target.
                                spread_offset.X = rnd.Next(-300, 300);
                                spread_offset.Y = rnd.Next(-300, 300);
                                spread_offset.Z = rnd.Next(-300, 300);
                                Vector3 vefpos = vetarget + spread_offset;
                                // Forward is the normalized direction from the boss to that offset
                                // point. Backward and the side vectors stay those of the boss and
                                // are not recomputed for the spread.
                                node1.Forward = vefpos - vepos;
                                node1.Forward.Normalize();
                                node1.Backward = node.Backward;

                                node1.Right = node.Right;
                                node1.Left = node.Left;

                                node1.Up = node.Up;
                                node1.Down = node.Down;
                                //上部バルカンの位置計算
                                node1.pos = node.pos;//発射位置
                                // The spawn point uses the unspread boss-to-target direction, so
                                // every round in a burst starts 360 units from the boss centre
                                // toward the player. The laser instead uses node.Forward.
                                Vector3 shot_dir = vetarget - vepos;
                                shot_dir.Normalize();
                                node1.pos += shot_dir * 360.0f;
                                node1.angle = node.angle;
                                node1.q_angle = node.q_angle;

                                ingame.task_buffer.Add(ingame.task_lastbossvalcanblit.Add_task(ingame.task_buffer.Count, node1));
                            }
                            //上部バルカンリロード
                            valcan_interval = 3;

                            // rnd.Next(2) returns only 0 or 1, so the default branch exists only
                            // to keep sesound definitely assigned under the language rules.
                            int rand_se = rnd.Next(2);
                            string sesound;

                            switch (rand_se)
                            {
                                case 0:
                                    sesound = "gun00";
                                    break;
                                case 1:
                                    sesound = "gun00_b";
                                    break;
                                default:
                                    sesound = "gun00";
                                    break;
                            }

                            if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)//ゲームモードが０だったら
                            {
                                switch (Game1.ActiveControlDevice)
                                {
                                    case PlayerIndex.One:
                                        game.emitter.Position = node.pos;
                                        game.listener.Position = ingame.camera1.ChaseTargetPosition;
                                        game.XACTSB.PlayCue(sesound, game.listener, game.emitter);
                                        break;
                                    case PlayerIndex.Two:
                                        game.emitter.Position = node.pos;
                                        game.listener.Position = ingame.camera2.ChaseTargetPosition;
                                        game.XACTSB.PlayCue(sesound, game.listener, game.emitter);
                                        break;
                                    case PlayerIndex.Three:
                                        game.emitter.Position = node.pos;
                                        game.listener.Position = ingame.camera3.ChaseTargetPosition;
                                        game.XACTSB.PlayCue(sesound, game.listener, game.emitter);
                                        break;
                                    case PlayerIndex.Four:
                                        game.emitter.Position = node.pos;
                                        game.listener.Position = ingame.camera4.ChaseTargetPosition;
                                        game.XACTSB.PlayCue(sesound, game.listener, game.emitter);
                                        break;
                                }
                            }
                            else
                            {
                                game.XACTSB.GetCue(sesound).Play();
                            }
                        }
                    }
                }
                //攻撃３
                if (!ingame.flg_roundstartview1 && !ingame.flg_roundstartview2 && !ingame.flg_roundstartview3)
                {
                    // Missile attack, gated like the others by its interval reaching zero while
                    // fire time remains.
                    if (attackpattern == 2 && missile_interval == 0)//ミサイル誘導
                    {
                        if (missile_firetime > 0)
                        {
                            //ミサイルの種類
                            Task_node node2 = new Task_node();
                            node2.node_num = node.node_num;
                            node2.node_subtype = node.node_subtype;

                            node2.Forward = node.Forward;
                            node2.Backward = node.Backward;

                            node2.Right = node.Right;
                            node2.Left = node.Left;

                            node2.Up = node.Up;
                            node2.Down = node.Down;
                            //ミサイルの位置計算
                            node2.pos = node.pos;//発射位置
                            // Each missile starts 360 units to the boss's left or right, with
                            // equal odds from rnd.Next(2).
                            int rand_side = rnd.Next(2);
                            switch (rand_side)
                            {
                                case 0:
                                    node2.pos += node2.Left * 360.0f;//箱から
                                    break;
                                case 1:
                                    node2.pos += node2.Right * 360.0f;//箱から
                                    break;
                            }

                            node2.angle = node.angle;
                            // The orientation is reset and aimed from the launch point itself
                            // toward the target at rate 1.0, so a missile launched from the side
                            // points at the player rather than along the boss's Forward.
                            node2.q_angle = Quaternion.Identity;
                            node2.q_angle = CGameMath.LookAtTarget(node2.pos, vetarget, node2.q_angle, 1.0f);

                            ingame.task_buffer.Add(ingame.task_lastbossmissile.Add_task(ingame.task_buffer.Count, node2));

                            //ミサイルリロード
                            missile_interval = CNT_MAXWAPON3_FIRESPEED;

                            int rand_se = rnd.Next(2);
                            string sesound1;

                            switch (rand_se)
                            {
                                case 0:
                                    sesound1 = "gun00";
                                    break;
                                case 1:
                                    sesound1 = "gun00_b";
                                    break;
                                default:
                                    sesound1 = "gun00";
                                    break;
                            }


                            if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                            {
                                switch (Game1.ActiveControlDevice)
                                {
                                    case PlayerIndex.One:
                                        game.emitter.Position = node.pos;
                                        game.listener.Position = ingame.camera1.ChaseTargetPosition;
                                        game.XACTSB.PlayCue(sesound1, game.listener, game.emitter);
                                        break;
                                    case PlayerIndex.Two:
                                        game.emitter.Position = node.pos;
                                        game.listener.Position = ingame.camera2.ChaseTargetPosition;
                                        game.XACTSB.PlayCue(sesound1, game.listener, game.emitter);
                                        break;
                                    case PlayerIndex.Three:
                                        game.emitter.Position = node.pos;
                                        game.listener.Position = ingame.camera3.ChaseTargetPosition;
                                        game.XACTSB.PlayCue(sesound1, game.listener, game.emitter);
                                        break;
                                    case PlayerIndex.Four:
                                        game.emitter.Position = node.pos;
                                        game.listener.Position = ingame.camera4.ChaseTargetPosition;
                                        game.XACTSB.PlayCue(sesound1, game.listener, game.emitter);
                                        break;
                                }
                            }
                            else
                            {
                                game.XACTSB.GetCue(sesound1).Play();
                            }
                        }
                    }
                }

                //攻撃中
                if (!ingame.flg_roundstartview1 && !ingame.flg_roundstartview2 && !ingame.flg_roundstartview3)
                {
                    // Weapon counters run down only while attackstatus is 1, and each stops at
                    // zero instead of going negative.
                    if (attackstatus == 1)
                    {
                        if (laser_interval > 0)
                        {
                            laser_interval--;
                        }
                        if (laser_firetime > 0.0f)
                        {
                            laser_firetime--;
                        }
                        if (valcan_interval > 0)
                        {
                            valcan_interval--;
                        }
                        if (valcan_firetime > 0)
                        {
                            valcan_firetime--;
                        }
                        if (missile_interval > 0)
                        {
                            missile_interval--;
                        }
                        if (missile_firetime > 0)
                        {
                            missile_firetime--;
                        }
                    }
                    //攻撃待機
                    if (attackInterval > 0)
                    {
                        attackInterval--;
                    }

                    // When the wait reaches zero, the current pattern's fire time is refilled, the
                    // wait restarts at 600 and attacking begins. Since data[16] starts at 0, this
                    // happens on the first frame with the round-start views off. attackstatus
                    // never returns to 0 in this method.
                    if (attackInterval <= 0)//時間で状態を変更
                    {
                        switch (attackpattern)
                        {
                            case 0:
                                laser_firetime = 300.0f;
                                break;

                            case 1:
                                valcan_firetime = 300;
                                break;

                            case 2:
                                missile_firetime = 300;
                                break;
                        }
                        attackInterval = CNT_MAXATTACK2ATTACK_INTERVAL;
                        attackstatus = 1;
                    }
                }
                //被ダメ
                if (hp <= 50)
                {
                    // Smoke intervals by health: at least 40 and under 50 gives 180 frames, the
                    // 30s give 120, the 20s give 60, the 10s give 30, and 0 to under 10 gives 15.
                    // At exactly 50 or below 0 no band matches and the last interval stays, which
                    // is 600 from Add_task if no band was hit yet.
                    if (hp >= 40 && hp < 50)
                    {
                        smoke_interval = 180;
                    }
                    if (hp >= 30 && hp < 40)
                    {
                        smoke_interval = 120;
                    }
                    if (hp >= 20 && hp < 30)
                    {
                        smoke_interval = 60;
                    }
                    if (hp >= 10 && hp < 20)
                    {
                        smoke_interval = 30;
                    }
                    if (hp >= 0 && hp < 10)
                    {
                        smoke_interval = 15;
                    }

                    // smoke_cnt counts frames since the last puff. With hp 25 the interval is 60,
                    // so a puff appears every 60 frames.
                    smoke_cnt++;

                    if (smoke_cnt >= smoke_interval)
                    {


                        // ran.Next(50) - 25 gives -25 to 24 on each axis around the boss position.
                        Random ran = new Random();
                        Vector3 smoke_offset = new Vector3();
                        smoke_offset.X = (ran.Next(50) - 25);
                        smoke_offset.Y = (ran.Next(50) - 25);
                        smoke_offset.Z = (ran.Next(50) - 25);

                        //タスクの追加（２）→けむり
                        ingame.task_buffer.Add(ingame.task_effect_smoke1.Add_task(ingame.task_buffer.Count,
                            node.pos + smoke_offset,
                            0.0f,	//角度
                            0.5f,	//大きさ
                            1.0f,	//スピード
                            Vector3.Up,	//揺れる方向
                            1.5f	//揺れる強さ
                            ));

                        smoke_cnt = 0;
                    }
                }

                //３Ｄマトリクス 行列の生成処理
                node.matWorld[0] = Matrix.CreateScale(node.scale) * Matrix.CreateFromQuaternion(node.q_angle) * Matrix.CreateTranslation(node.pos);
            }

            //タンク爆発
            if (node.phase == 2)
            {
                // Phase 2 lasts a single frame. It spawns the death explosion at the boss
                // position, stops the engine cue and moves to phase 3, whose block then also runs
                // in this same frame.
                ingame.task_buffer.Add(ingame.task_effect_TankDath1.Add_task(ingame.task_buffer.Count, node.pos));
                //戦車のエンジン音停止
                ingame.SE_BossMove.Stop(AudioStopOptions.AsAuthored);

                node.phase = 3;
            }

            if (node.phase == 3)
            {
                // deadmotion is checked before it is incremented. Starting from 0, the node is
                // marked dead on the frame it reads 121, which is the 122nd frame in phase 3.
                if (deadmotion > 120)
                {
                    node.node_live = 0;//消去準備
                }

                // Like every other local, deadmotion reaches the next frame only through the
                // write-back into node.data that follows.
                deadmotion++;
            }

            //文字列に変換して保存
            //テールレーザー発射間隔
            node.data[0] = laser_interval.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //レーザー発射時間
            node.data[1] = laser_firetime.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //旋回速度
            node.data[2] = RotationAngle.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //撃破カウンター（フレーム）
            node.data[3] = destroy_cnt.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //マルチプレイ時のホスト以外でのこいつの撃破判定
            node.data[4] = stateflg.ToString();
            //角度X　同期用のために使用
            node.data[5] = angle_x.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //角度Y 同期用のために使用
            node.data[6] = angle_y.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //角度Z　同期用のために使用
            node.data[7] = angle_z.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //HPバーの数値
            node.data[8] = hp_gauge.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //体力
            node.data[HP] = hp.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //狙う先のプレイヤー番号
            node.data[10] = padnum.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //煙を出す間隔
            node.data[11] = smoke_interval.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //煙カウンター
            node.data[12] = smoke_cnt.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //攻撃状態
            node.data[15] = attackstatus.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //攻撃に移るまでのインターバル
            node.data[16] = attackInterval.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //撃破モーション
            node.data[18] = deadmotion.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //対空機銃発射間隔
            node.data[19] = valcan_interval.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //対空機銃発射時間
            node.data[20] = valcan_firetime.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //ミサイル発射間隔
            node.data[21] = missile_interval.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //ミサイル発射時間
            node.data[22] = missile_firetime.ToString(System.Globalization.CultureInfo.InvariantCulture);
            //行動パターンの番号
            node.data[23] = attackpattern.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Maps the active control device to the matching PLAYERn constant; padnum stays 0 if no
        /// case matches.
        /// </summary>
        private int ChoiceTargetPlayer()
        {
            int padnum = 0;

            switch (Game1.ActiveControlDevice)
            {
                case PlayerIndex.One:
                    padnum = SOLLETRO_InGame.PLAYER1;
                    break;

                case PlayerIndex.Two:
                    padnum = SOLLETRO_InGame.PLAYER2;
                    break;

                case PlayerIndex.Three:
                    padnum = SOLLETRO_InGame.PLAYER3;
                    break;

                case PlayerIndex.Four:
                    padnum = SOLLETRO_InGame.PLAYER4;
                    break;
            }
            return padnum;
        }
    }
}
