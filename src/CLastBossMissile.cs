/*
 * Creates and flies a homing missile as a task node. Add_task copies position and heading from the
 * firing node, stores speed, counters, damage, HP and shooter in the node's text data slots, and
 * hooks CLastBossMissile_move as its per-frame work. Each call parses those slots and, on a
 * 60-frame cycle while homing steps remain, re-aims at the tank of the active player index. It
 * then moves the missile, drops smoke, and tests it against tanks, the map bounds and the
 * obstacles read from the map task, then writes the counters back. A hit, an exit or zero HP sets
 * phase 2, which spawns an explosion and a sound and ends the node in the same call.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Globalization;
using XNA_tasklist_test;
using XNA_TANK;

namespace XNA_TANK
{
    public class CLastBossMissile
    {

        //体力
        public const int HP = 9;
        /// <summary>
        /// HP and OWNER are slot indexes into data, not values; both lie outside slots 0–5, which
        /// the move method rewrites every frame.
        /// </summary>
        public const int OWNER = 10;
        /// <summary>
        /// Loaded once here and assigned to every node Add_task builds, so all missiles share one
        /// Model reference.
        /// </summary>
        private Model model;
        Game1 game;
        SOLLETRO_InGame ingame;

        /// <summary>
        /// game supplies the sound bank, listener and emitter used when a missile explodes; ingame
        /// supplies content loading and the task buffer the move method scans.
        /// </summary>
        public CLastBossMissile(Game1 game, SOLLETRO_InGame ingame)
        {
            this.game = game;
            this.ingame = ingame;
            //モデルの読み込み
            this.model = ingame.Game.Content.Load<Model>("Content//model//micro_missile");
        }

        /// <summary>
        /// Returns the new node without adding it to ingame.task_buffer; uppernode is the firing
        /// task, whose position, angles, Forward and node_subtype seed the missile.
        /// </summary>
        public Task_node Add_task(int task_num, Task_node uppernode)
        {
            Task_node t = new Task_node();
            t.node_num = task_num;
            t.node_live = 1;
            t.node_type = SOLLETRO_InGame.MODEL;  //task
            t.node_subtype = "CLastBossMissile";
            t.node_visible = true;
            t.pos = uppernode.pos; //位置
            t.angle = uppernode.angle;
            t.q_angle = uppernode.q_angle;
            t.scale = new Vector3(10, 10, 10);
            t.Forward = uppernode.Forward;
            t.coli_cercle.Center = t.pos;//車体に合わせた球
            // The collision sphere follows the model scale: 0.89 × 10 = 8.9 units.
            t.coli_cercle.Radius = 0.89f * t.scale.X;
            t.model = this.model;
            // Phase 1 is flight, phase 2 the explosion step and phase 3 removal, as the move
            // method handles them.
            t.phase = 1;
            // Tuning is kept as invariant-culture text and parsed back every frame: speed 7.5
            // units per frame along Forward, damage 5.0, a 60-frame retarget counter, 5 retarget
            // steps and a 30-frame smoke interval.
            t.data[0] = "7.5".ToString(CultureInfo.InvariantCulture); //移動速度
            t.data[1] = "5.0".ToString(CultureInfo.InvariantCulture); //追尾時間　引数[10] 7倍
            t.data[2] = "5.0".ToString(CultureInfo.InvariantCulture); //攻撃力
            t.data[3] = "60".ToString(CultureInfo.InvariantCulture); //Update用カウンタ
            t.data[4] = "5".ToString(CultureInfo.InvariantCulture); //誘導開始までの時間
            t.data[5] = "30".ToString(CultureInfo.InvariantCulture); //煙発生のインターバル
            t.data[HP] = "0.5".ToString(CultureInfo.InvariantCulture); //追加：ミサイルの体力
            // Only the exact text "LastBoss" here makes a kill add a point in the move method.
            t.data[OWNER] = uppernode.node_subtype.ToString(CultureInfo.InvariantCulture); //追加：　誰が撃ったのかの識別用

            t.work = this.CLastBossMissile_move;

            return t;

        }  // end of public Task_node Add_task(int task_num, Task_node uppernode)

        /// <summary>
        /// Runs once per frame for this node. The counters persist between frames only through the
        /// write-back of slots 0–5 at the end.
        /// </summary>
        public void CLastBossMissile_move(Task_node node)
        {
            /*必要なデータの読み込み*/
            float speed = float.Parse(node.data[0], CultureInfo.InvariantCulture);
            double time = double.Parse(node.data[1], CultureInfo.InvariantCulture);
            double damage = double.Parse(node.data[2], CultureInfo.InvariantCulture);
            int cnt_update = int.Parse(node.data[3], CultureInfo.InvariantCulture);
            int cnt_homing = int.Parse(node.data[4], CultureInfo.InvariantCulture);
            int cnt_smoke = int.Parse(node.data[5], CultureInfo.InvariantCulture);
            float hp = float.Parse(node.data[HP], CultureInfo.InvariantCulture);

            if (node.phase == 1)
            {
                node.oldpos = node.pos;

                // HP is only read here. At zero or below, the missile still moves and tests
                // collisions this frame, then explodes in the phase 2 block of the same call.
                if (hp <= 0)
                {
                    node.phase = 2;
                }
     
                // Both counters drop by one on every flight frame. For example, cnt_update goes 60
                // → 59 on the first call and reaches 0 on the 60th.
                cnt_update--;
                cnt_smoke--;

                Vector3 my_pos = node.pos, target = Vector3.Zero;

              // Each case reads a different player's task index but runs the same steps. Re-aiming
              // happens only on frames where cnt_update has reached 0: the 60th, 120th and so on.
              // Each time cnt_homing falls by one, from 5 down to 0, so there are at most five
              // re-aims.
              switch (Game1.ActiveControlDevice)
              {
                  case PlayerIndex.One:
                      target = ingame.task_buffer[ingame.tasknum_p1].pos;
                      if (cnt_homing > 0 && cnt_update <= 0)
                      {
                          // The direction comes from the position before this frame's move.
                          // Forward keeps its value between re-aims, so the missile flies straight
                          // between them.
                          node.Forward = (target - my_pos);
                          node.Forward.Normalize();
                          cnt_homing--;
                      }
                      break;
                  case PlayerIndex.Two:
                      target = ingame.task_buffer[ingame.tasknum_p2].pos;
                      if (cnt_homing > 0 && cnt_update <= 0)
                      {
                          node.Forward = (target - my_pos);
                          node.Forward.Normalize();
                          cnt_homing--;
                      }
                      break;
                  case PlayerIndex.Three:
                      target = ingame.task_buffer[ingame.tasknum_p3].pos;
                      if (cnt_homing > 0 && cnt_update <= 0)
                      {
                          node.Forward = (target - my_pos);
                          node.Forward.Normalize();
                          cnt_homing--;
                      }
                      break;
                  case PlayerIndex.Four:
                      target = ingame.task_buffer[ingame.tasknum_p4].pos;
                      if (cnt_homing > 0 && cnt_update <= 0)
                      {
                          node.Forward = (target - my_pos);
                          node.Forward.Normalize();
                          cnt_homing--;
                      }
                      break;
              }
  

                /*移動*/
                node.pos = node.pos + (node.Forward * speed);

                // The missile never goes below height 15; a dive toward a lower target slides
                // along that floor.
                if (node.pos.Y <= 15)
                {
                    node.pos.Y = 15;
                }

                /*当たり判定の移動*/
                node.coli_cercle.Center = node.pos;

                //誘導開始カウンタが0より大きいとき
                if (cnt_homing > 0)
                {
                    //ミサイルを進行方向に向ける
                    node.q_angle = LookAtTarget(my_pos, target, node.q_angle, (float)1 / (cnt_homing));

                }//end of if (cnt_homing > 0)

                //Update用カウンタが0のとき、60に戻す
                if (cnt_update == 0)
                {
                    // Reset only at exactly 0, which happens on the same frame the re-aim ran, and
                    // starts the next 60-frame cycle.
                    cnt_update = 60;
                }

                //煙発生インターバルが0の時、煙追加
                if (cnt_smoke == 0)
                {
                    // Every 30 frames a smoke task is appended 10 units along node.Backward from
                    // the missile. The collision loop below re-reads task_buffer.Count on each
                    // pass, so the new task is also visited.
                    ingame.task_buffer.Add(ingame.task_effect_smoke1.Add_task(ingame.task_buffer.Count,
                                                                              node.pos + (node.Backward * 10),
                                                                              0f,
                                                                              0.5f,
                                                                              1f,
                                                                              Vector3.Zero,
                                                                              1.5f));
                    //煙発生のインターバルを30に戻す
                    cnt_smoke = 30;
                }

                /*ワールド変換*/
                node.matWorld[0] = Matrix.CreateScale(node.scale)
                                 * Matrix.CreateFromQuaternion(node.q_angle)
                                 * Matrix.CreateTranslation(node.pos);




                /*タンクと接触判定*/
                for (int taskcnt = 0; taskcnt <= ingame.task_buffer.Count - 1; taskcnt++)
                {

                    /*プレイヤー１*/
                    if (ingame.task_buffer[taskcnt].node_subtype == "Player1" &&
                        node.coli_cercle.Intersects(ingame.task_buffer[taskcnt].coli_cercle) &&
                        ingame.flg_p1respawn == false)
                    {
                        //プレイヤーのタンクの体力
                        double p1hp = double.Parse(ingame.task_buffer[taskcnt].data[CTank.HP], CultureInfo.InvariantCulture);

                        //バリア使用の最中ではない場合のみダメージ
                        if (bool.Parse(ingame.task_buffer[taskcnt].data[CTank.FLG_GODMODE]) == false)
                        {
                            // Example: a tank at 12.0 drops to 7.0, and one at 5.0 drops to 0.0,
                            // which counts as a loss because the test below is <= 0. A tank in god
                            // mode loses nothing, but the missile is still spent, because phase 2
                            // is set either way.
                            p1hp = p1hp - damage;
                        }

                        /*体力に0以下になったとき(死亡した場合)*/
                        if (p1hp <= 0)
                        {
                            //ラストボスが撃った場合のみ
                            if (node.data[OWNER] == "LastBoss")
                            {
                                //得点を加算
                                ingame.cnt_p2score = ingame.cnt_p2score + 1;
                            }

                            //自タンクをロストさせる
                            ingame.task_buffer[taskcnt].phase = 2;
                        }

                        //被弾した相手のタンクの体力更新
                        ingame.task_buffer[taskcnt].data[CTank.HP]
                            = p1hp.ToString(CultureInfo.InvariantCulture);

                        /*敵の弾を消す*/
                        node.phase = 2;
                      

                    }

                    /*プレイヤー２*/
                    if (ingame.task_buffer[taskcnt].node_subtype == "Player2" &&
                        node.coli_cercle.Intersects(ingame.task_buffer[taskcnt].coli_cercle) &&
                        ingame.flg_p2respawn == false)
                    {
                        //プレイヤーのタンクの体力
                        double p2hp = double.Parse(ingame.task_buffer[taskcnt].data[CTank.HP], CultureInfo.InvariantCulture);

                            //バリア使用の最中ではない場合のみダメージ
                            if (bool.Parse(ingame.task_buffer[taskcnt].data[CTank.FLG_GODMODE]) == false)
                            {
                                // The loop does not stop after a hit, so a missile touching two
                                // tanks in one frame damages both.
                                p2hp = p2hp - damage;
                            }

                            /*体力に0以下になったとき(死亡した場合)*/
                            if (p2hp <= 0)
                            {
                                //ラストボスが撃った場合のみ
                                if (node.data[OWNER] == "LastBoss")
                                {
                                    //得点を加算
                                    ingame.cnt_p3score = ingame.cnt_p3score + 1;
                                }

                                //自タンクをロストさせる
                                ingame.task_buffer[taskcnt].phase = 2;
                            }

                            //被弾した相手のタンクの体力更新
                            ingame.task_buffer[taskcnt].data[CTank.HP]
                                = p2hp.ToString(CultureInfo.InvariantCulture);

                            /*敵の弾を消す*/
                            node.phase = 2;

                        }
                    
                    /*プレイヤー３*/
                    if (ingame.task_buffer[taskcnt].node_subtype == "Player3" &&
                        node.coli_cercle.Intersects(ingame.task_buffer[taskcnt].coli_cercle) &&
                        ingame.flg_p3respawn == false)
                    {
                        //プレイヤーのタンクの体力
                        double p3hp = double.Parse(ingame.task_buffer[taskcnt].data[CTank.HP], CultureInfo.InvariantCulture);

                            //バリア使用の最中ではない場合のみダメージ
                            if (bool.Parse(ingame.task_buffer[taskcnt].data[CTank.FLG_GODMODE]) == false)
                            {
                                // While flg_p3respawn is true the tank is skipped entirely: it
                                // takes no damage and does not stop the missile.
                                p3hp = p3hp - damage;
                            }

                            /*体力に0以下になったとき(死亡した場合)*/
                            if (p3hp <= 0)
                            {
                                //ラストボスが撃った場合のみ
                                if (node.data[OWNER] == "LastBoss")
                                {
                                    //得点を加算
                                    ingame.cnt_p4score = ingame.cnt_p4score + 1;
                                }

                                //自タンクをロストさせる
                                ingame.task_buffer[taskcnt].phase = 2;
                            }

                            //被弾した相手のタンクの体力更新
                            ingame.task_buffer[taskcnt].data[CTank.HP]
                                = p3hp.ToString(CultureInfo.InvariantCulture);

                            /*敵の弾を消す*/
                            node.phase = 2;

                        }
                    
                    /*プレイヤー４*/
                    if (ingame.task_buffer[taskcnt].node_subtype == "Player4" &&
                        node.coli_cercle.Intersects(ingame.task_buffer[taskcnt].coli_cercle) &&
                        ingame.flg_p4respawn == false)
                    {
                        //プレイヤーのタンクの体力
                        double p4hp = double.Parse(ingame.task_buffer[taskcnt].data[CTank.HP], CultureInfo.InvariantCulture);

                            //バリア使用の最中ではない場合のみダメージ
                            if (bool.Parse(ingame.task_buffer[taskcnt].data[CTank.FLG_GODMODE]) == false)
                            {
                                // HP is stored back as invariant text even when unchanged, so the
                                // double.Parse above reads it the same way next time.
                                p4hp = p4hp - damage;
                            }

                            /*体力に0以下になったとき(死亡した場合)*/
                            if (p4hp <= 0)
                            {
                                //ラストボスが撃った場合のみ
                                if (node.data[OWNER] == "LastBoss")
                                {
                                    //得点を加算
                                    ingame.cnt_p1score = ingame.cnt_p1score + 1;
                                }

                                //自タンクをロストさせる
                                ingame.task_buffer[taskcnt].phase = 2;
                            }

                            //被弾した相手のタンクの体力更新
                            ingame.task_buffer[taskcnt].data[CTank.HP]
                                = p4hp.ToString(CultureInfo.InvariantCulture);

                            /*敵の弾を消す*/
                            node.phase = 2;

                        }
                    

                }//end of for (int taskcnt = 0; taskcnt <= task_buffer.Count - 1; taskcnt++)
                
                    /*マップ外へ出たとき*/
                    float[] map = new float[6];
                    // data[39] of the map task must hold six comma-separated numbers: min X,Y,Z,
                    // then max X,Y,Z. Fewer leave zeros in map, and more than six throw
                    // IndexOutOfRangeException.
                    int mapcnt = 0;

                    foreach (String sa in ingame.task_buffer[ingame.tasknum_map].data[39].Split(','))
                    {
                        map[mapcnt] = float.Parse(sa, CultureInfo.InvariantCulture);
                        mapcnt++;
                    }//後はマップの四隅との衝突判定、　当たり判定の大きさはタンクに併せた球体で

                    /*マップ座標生成*/
                    BoundingBox boundingBoxMap =
                            new BoundingBox(new Vector3(map[0] * ingame.task_buffer[ingame.tasknum_map].scale.X + node.coli_cercle.Radius * 2,
                                                        map[1] * ingame.task_buffer[ingame.tasknum_map].scale.Y,
                                                        map[2] * ingame.task_buffer[ingame.tasknum_map].scale.Z + node.coli_cercle.Radius * 2),
                                            new Vector3(map[3] * ingame.task_buffer[ingame.tasknum_map].scale.X - node.coli_cercle.Radius * 2,
                                                        map[4] * ingame.task_buffer[ingame.tasknum_map].scale.Y,
                                                        map[5] * ingame.task_buffer[ingame.tasknum_map].scale.Z - node.coli_cercle.Radius * 2)
                                           );

                    // Only X and Z are pulled in, by two radii each. With bounds of ±1000, scale 1
                    // and radius 8.9, the box spans −982.2..982.2, so the missile ends once its
                    // centre passes ±991.1 on X or Z.
                    if (node.coli_cercle.Intersects(boundingBoxMap) == false)
                    {
                        node.phase = 2;
                    }


                    /*障害物に当たったとき*/
                    for (int i = 0; i <= int.Parse(ingame.task_buffer[ingame.tasknum_map].data[63]) - 1; i++)
                    {
                        // The count comes from data[63], and box i from data[19 + i] in the same
                        // min/max order, scaled by the map's scale. A count of 4 reads slots
                        // 19–22.
                        float[] obs = new float[6];
                        int obscnt = 0;

                        foreach (String sa in ingame.task_buffer[ingame.tasknum_map].data[19 + i].Split(','))
                        {
                            obs[obscnt] = float.Parse(sa, CultureInfo.InvariantCulture);
                            obscnt++;
                        }

                        /*当たり判定生成*/
                        BoundingBox boundingBoxT
                            = new BoundingBox(new Vector3(obs[0] * ingame.task_buffer[ingame.tasknum_map].scale.X,
                                                          obs[1] * ingame.task_buffer[ingame.tasknum_map].scale.Y,
                                                          obs[2] * ingame.task_buffer[ingame.tasknum_map].scale.Z),
                                              new Vector3(obs[3] * ingame.task_buffer[ingame.tasknum_map].scale.X,
                                                          obs[4] * ingame.task_buffer[ingame.tasknum_map].scale.Y,
                                                          obs[5] * ingame.task_buffer[ingame.tasknum_map].scale.Z)
                                             );

                        // Touching any obstacle box ends the missile. The CMap03 boxes span height
                        // 0 to 200, so a missile above 200 passes over them.
                        if (node.coli_cercle.Intersects(boundingBoxT))
                        {
                            //敵の弾を消す用のphase
                            node.phase = 2;
                        }

                    }//障害物
                


            }

            /*ミサイル消滅時のエフェクト、爆発音*/
            if (node.phase == 2)
            {
                //爆発エフェクト追加
                ingame.task_buffer.Add(ingame.task_effect_explosion1.Add_task(ingame.task_buffer.Count, node.pos));
                //サウンド
                if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                {
                    // In single play the cue is placed at the explosion through the shared emitter
                    // and listener. Other modes play it without 3D positioning.
                    game.emitter.Position = node.pos;
                    //爆発音　ミサイル被弾
                    Cue bom = game.XACTSB.GetCue("bom32");
                    bom.Apply3D(game.listener, game.emitter);
                    bom.Play();
                }
                else
                {
                    game.XACTSB.GetCue("bom32").Play();
                }
                // Moving straight to phase 3 means this explosion block runs only once for the
                // node.
                node.phase = 3;
            }

            /*ミサイルの消去*/
            if (node.phase == 3)
            {
                node.node_live = 0;
            }

            /*データの書き戻し*/
            node.data[0] = speed.ToString(CultureInfo.InvariantCulture);
            // Slots 0–5 are the only ones written back; data[HP] and data[OWNER] keep whatever
            // they hold.
            node.data[1] = time.ToString(CultureInfo.InvariantCulture);
            node.data[2] = damage.ToString(CultureInfo.InvariantCulture);
            node.data[3] = cnt_update.ToString(CultureInfo.InvariantCulture);
            node.data[4] = cnt_homing.ToString(CultureInfo.InvariantCulture);
            node.data[5] = cnt_smoke.ToString(CultureInfo.InvariantCulture);
    

        }// end of void CLastBossMissile_move

        /// <summary>
        /// Returns currentAngle moved by turnSpeed toward the orientation that CreateWorld builds
        /// with its forward axis from target toward origin. Flight calls it with 1/cnt_homing: 0.2
        /// at five steps left, 0.5 at two, and 1.0 at one, which snaps fully. At zero steps it is
        /// not called, so 1/0 is never formed.
        /// </summary>
        private Quaternion LookAtTarget(Vector3 origin, Vector3 target, Quaternion currentAngle, float turnSpeed)
        {
            //同じ位置なら向く先がないので今の向きのまま
            if (origin == target) return currentAngle;
            Vector3 forwardVector = Vector3.Normalize(origin - target);

            Vector3 up;

            //forwardVectorが上方向と並行したら
            if (Math.Abs(Vector3.Dot(forwardVector, Vector3.Up)) == 1) //1:確実に平行
            {
                // Only an exactly vertical direction takes this branch. There Vector3.Up cannot
                // serve as the up vector, so a perpendicular one comes from the cross product with
                // Vector3.Forward.
                up = Vector3.Cross(Vector3.Forward, forwardVector);
            }
            //並行してなかったら
            else
            {
                up = Vector3.Up;
            }

            Matrix LookWorld = Matrix.CreateWorld(Vector3.Zero, forwardVector, up);
            Quaternion lookQ = Quaternion.CreateFromRotationMatrix(LookWorld);
            return Quaternion.Lerp(currentAngle, lookQ, turnSpeed);

        }


    } // end of class CLastBossMissile
} // end of namespace XNA_TANK
