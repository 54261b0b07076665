/*
 * Creates and drives straight-flying bullet tasks: Add_task builds a Task_node aimed like its
 * shooter, and CBlit1_move, set as its work callback, advances it through a phase value. In phase
 * 1 the bullet moves forward and is tested against player tanks, the boss, the map's outer bounds
 * and its obstacle boxes, all found in the shared ingame.task_buffer list. A hit, or leaving the
 * arena, leads to phase 2, which queues an explosion task and plays a sound, and then to phase 3,
 * which clears node_live in the same call. Per-bullet numbers live in node.data as
 * invariant-culture strings, parsed on entry and written back on exit.
 */
namespace XNA_TANK
{
    using System;
    using System.Globalization;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;
    using XNA_tasklist_test;

    /// <summary>
    /// Every node from Add_task shares the one model loaded at construction. data[OWNER] (index 10)
    /// keeps the shooter's node_subtype, so a kill can be credited to "Player1" to "Player4".
    /// </summary>
    public class CBlit1
    {
        /// <summary>
        /// ブリット1オーナー番号データオーダー定数
        /// </summary>
        public const int OWNER = 10;  

        /// <summary>
        /// ゲームクラスへの参照
        /// </summary>
        private Game1 game;

        /// <summary>
        /// ゲームインゲームクラスへの参照
        /// </summary>
        private SOLLETRO_InGame ingame;

        private Model model;

        /// <summary>
        /// Both references are kept so CBlit1_move can reach the task list, respawn flags and
        /// scores in ingame, and the sound bank, emitter and listener in game.
        /// </summary>
        public CBlit1(Game1 game, SOLLETRO_InGame ingame)
        {
            this.game = game;
            this.ingame = ingame;

            this.model = ingame.Game.Content.Load<Model>("Content//model//test_blit1");
        }

        /// <summary>
        /// Builds a bullet in phase 1 at uppernode's position and angle. uppernode should be the
        /// firing task, since its node_subtype becomes the owner used for scoring. task_num is
        /// stored as node_num; adding the node to the task list is left to the caller. attackPower
        /// goes into both data[1] and data[2], and damage is later taken from data[2].
        /// </summary>
        public Task_node Add_task(int task_num, Task_node uppernode, float attackPower)
        {
            Task_node node = new Task_node();

            node.node_num = task_num;
            node.node_live = 1;
            node.node_type = SOLLETRO_InGame.MODEL;
            node.node_subtype = "Blit1";
            node.node_visible = true;
            node.pos = uppernode.pos;
            node.angle = uppernode.angle;
            // The collision radius below is 16 times scale.X, so 0.25 gives a 4-unit sphere; this
            // radius also sets how far the outer-bounds box is shrunk in CBlit1_move.
            node.scale = new Vector3(0.25f, 0.25f, 0.25f);

            node.coli_cercle.Center = node.pos;
            node.coli_cercle.Radius = 16.0f * node.scale.X;

            node.model = this.model;

            node.phase = 1;

            // data[0] is the distance moved per call along the facing direction.
            node.data[0] = "50.0".ToString(CultureInfo.InvariantCulture); //ブリット速度
            node.data[1] = attackPower.ToString(CultureInfo.InvariantCulture); //ブリット攻撃力
            node.data[2] = attackPower.ToString(CultureInfo.InvariantCulture); //ブリット保存用
            // Compared with the exact strings "Player1" to "Player4" when a target's HP reaches
            // zero; any other subtype earns no score.
            node.data[OWNER] = uppernode.node_subtype;

            node.work = this.CBlit1_move;

            return node;
        }

        /// <summary>
        /// One update step for a bullet node. The phase checks run one after another, not as
        /// else-if, so a bullet that hits in phase 1 passes through phase 2 and phase 3 in the same
        /// call and is removed at once.
        /// </summary>
        public void CBlit1_move(Task_node node) //null:タスクノードポインタ
        {
            float speed = float.Parse(node.data[0], CultureInfo.InvariantCulture);
            double power = double.Parse(node.data[1], CultureInfo.InvariantCulture);
            double powsav = double.Parse(node.data[2], CultureInfo.InvariantCulture);

            if (node.phase == 1)
            {
                // The position before this call's move is kept so that the phase 2 explosion
                // appears where the bullet was, not past the target or inside the wall.
                node.oldpos = node.pos;
                //戦車走行関連
                Matrix pmatRotation = Matrix.CreateRotationY(node.angle.Y);//回転行列

                Vector3 vec_t, vec_f; //移動ベクトル 上下左右用 , 前後用
                vec_t = new Vector3(1, 0, 0); // X軸方向の移動ベクトル
                vec_f = new Vector3(0, 0, 1);  // Z軸方向の移動ベクトル
                vec_t = Vector3.Transform(vec_t, pmatRotation); //左右キー X軸方向
                // Only the forward vector moves the bullet. With angle.Y = 0 it stays (0,0,1), so
                // a speed of 50 moves the bullet 50 units along +Z; with angle.Y = π/2 the
                // rotation turns it into (1,0,0), so the move is 50 along +X.
                vec_f = Vector3.Transform(vec_f, pmatRotation); //前後キー      移動ベクトル更新
                
                //ブリット飛躍移動
                node.pos += vec_f * speed;

                //ブリット短形位置座標に更新
                node.coli_cercle.Center = node.pos;

                //ブリット3D行列ワールド空間座標値代入
                node.matWorld[0] = Matrix.CreateScale(node.scale) * //拡大行列
                                       (Matrix.CreateRotationY(node.angle.Y) * //Z軸回転(方向転換)
                                       Matrix.CreateTranslation(node.pos));   //移動行列 の 合成 

                // Every task in task_buffer is scanned, and the loop does not stop after a hit, so
                // one bullet can damage several overlapping targets in the same call. Tanks are
                // matched by exact node_subtype and skipped while their respawn flag is set.
                int count; //プレイヤー数繰り返しカウント
                double buffer;

                //プレイヤー1の判定
                for (count = 0; count <= (ingame.task_buffer.Count - 1); count++)
                {
                    if (ingame.task_buffer[count].node_subtype == "Player1" &&
                        node.coli_cercle.Intersects(ingame.task_buffer[count].coli_cercle)
                         && !ingame.flg_p1respawn)
                    {
                        // HP is read as text from the tank's data at CTank.HP. When FLG_GODMODE
                        // parses as true, HP is left as is, but the zero check still runs and the
                        // bullet is still used up. Example: HP "30" hit with powsav 12 is stored
                        // as "18"; with powsav 40 it becomes -10, the owner scores and the tank is
                        // set to phase 2.
                        buffer = double.Parse(
                            ingame.task_buffer[count].data[CTank.HP],
                            CultureInfo.InvariantCulture
                            );

                        //danger充電が無効ならば
                        if(!bool.Parse(
                            ingame.task_buffer[count].data[CTank.FLG_GODMODE]
                            )
                           ) //ギャップ(空白)を消すために反転処理でif文を使用
                        {
                            buffer -= powsav;
                        }

                        //ダメージ処理
                        if (buffer <= 0) 
                        {
                            //得点計算
                            if (node.data[OWNER] == "Player1") ingame.cnt_p1score += 1;
                            if (node.data[OWNER] == "Player2") ingame.cnt_p2score += 1;
                            if (node.data[OWNER] == "Player3") ingame.cnt_p3score += 1;
                            if (node.data[OWNER] == "Player4") ingame.cnt_p4score += 1;

                            //プレイヤー爆発タスクパラメータ生成
                            ingame.task_buffer[count].phase = 2;
                        }

                        // Stored without clamping, so HP can go negative, as in the -10 above.
                        ingame.task_buffer[count].data[CTank.HP] = 
                            buffer.ToString(CultureInfo.InvariantCulture); //保存

                        node.phase = 2; //戦車ブリット消滅タスク

                    }

                    //プレイヤー2の判定
                    if (ingame.task_buffer[count].node_subtype == "Player2" &&
                        node.coli_cercle.Intersects(ingame.task_buffer[count].coli_cercle)
                         && !ingame.flg_p2respawn)
                    {
                        // Same steps as the Player1 block, for the task named "Player2" while
                        // flg_p2respawn is false; the Player3 and Player4 blocks follow the same
                        // pattern.
                        buffer = double.Parse(
                            ingame.task_buffer[count].data[CTank.HP],
                            CultureInfo.InvariantCulture
                            );

                        //danger充電が無効ならば
                        if (!bool.Parse(
                                ingame.task_buffer[count].data[CTank.FLG_GODMODE]
                            )
                        ) //ギャップ(空白)を消すために反転処理でif文を使用
                        {
                            buffer -= powsav;
                        }

                        //ダメージ処理
                        if (buffer <= 0)
                        {
                            //得点計算
                            if (node.data[OWNER] == "Player1") ingame.cnt_p1score += 1;
                            if (node.data[OWNER] == "Player2") ingame.cnt_p2score += 1;
                            if (node.data[OWNER] == "Player3") ingame.cnt_p3score += 1;
                            if (node.data[OWNER] == "Player4") ingame.cnt_p4score += 1;

                            //プレイヤー爆発タスクパラメータ生成
                            ingame.task_buffer[count].phase = 2;
                        }

                        ingame.task_buffer[count].data[CTank.HP] =
                            buffer.ToString(CultureInfo.InvariantCulture); //保存

                        node.phase = 2; //戦車ブリット消滅タスク
                                    
                    }

                    //プレイヤー3の判定
                    if (ingame.task_buffer[count].node_subtype == "Player3" &&
                        node.coli_cercle.Intersects(ingame.task_buffer[count].coli_cercle)
                         && !ingame.flg_p3respawn)
                    {
                        buffer = double.Parse(
                            ingame.task_buffer[count].data[CTank.HP],
                            CultureInfo.InvariantCulture
                            );

                        //danger充電が無効ならば
                        if (!bool.Parse(
                                ingame.task_buffer[count].data[CTank.FLG_GODMODE]
                            )
                        ) //ギャップ(空白)を消すために反転処理でif文を使用
                        {
                            buffer -= powsav;
                        }

                        //ダメージ処理
                        if (buffer <= 0)
                        {
                            //得点計算
                            if (node.data[OWNER] == "Player1") ingame.cnt_p1score += 1;
                            if (node.data[OWNER] == "Player2") ingame.cnt_p2score += 1;
                            if (node.data[OWNER] == "Player3") ingame.cnt_p3score += 1;
                            if (node.data[OWNER] == "Player4") ingame.cnt_p4score += 1;

                            //プレイヤー爆発タスクパラメータ生成
                            ingame.task_buffer[count].phase = 2;
                        }

                        ingame.task_buffer[count].data[CTank.HP] =
                            buffer.ToString(CultureInfo.InvariantCulture); //保存

                        node.phase = 2; //戦車ブリット消滅タスク
                                    
                    }

                    //プレイヤー4の判定
                    if (ingame.task_buffer[count].node_subtype == "Player4" &&
                        node.coli_cercle.Intersects(ingame.task_buffer[count].coli_cercle) 
                        && !ingame.flg_p4respawn)
                    {
                        buffer = double.Parse(
                            ingame.task_buffer[count].data[CTank.HP],
                            CultureInfo.InvariantCulture
                            );

                        //danger充電が無効ならば
                        if (!bool.Parse(
                                ingame.task_buffer[count].data[CTank.FLG_GODMODE]
                            )
                        ) //ギャップ(空白)を消すために反転処理でif文を使用
                        {
                            buffer -= powsav;
                        }

                        //ダメージ処理
                        if (buffer <= 0)
                        {
                            //得点計算
                            if (node.data[OWNER] == "Player1") ingame.cnt_p1score += 1;
                            if (node.data[OWNER] == "Player2") ingame.cnt_p2score += 1;
                            if (node.data[OWNER] == "Player3") ingame.cnt_p3score += 1;
                            if (node.data[OWNER] == "Player4") ingame.cnt_p4score += 1;

                            //プレイヤー爆発タスクパラメータ生成
                            ingame.task_buffer[count].phase = 2;
                        }

                        ingame.task_buffer[count].data[CTank.HP] =
                            buffer.ToString(CultureInfo.InvariantCulture); //保存

                        node.phase = 2; //戦車ブリット消滅タスク
                                    
                    }

                    //BOSSの判定
                    if (ingame.task_buffer[count].node_subtype == "LastBoss" &&
                        node.coli_cercle.Intersects(ingame.task_buffer[count].coli_cercle))
                    {
                        // The boss takes its HP from the CLastBoss.HP index and has no respawn or
                        // god-mode check, so every intersecting bullet subtracts powsav.
                        buffer = double.Parse(
                            ingame.task_buffer[count].data[CLastBoss.HP],
                            CultureInfo.InvariantCulture
                            );

                        buffer -= powsav;

                        //ダメージ処理
                        if (buffer <= 0)
                        {
                            //得点計算
                            if (node.data[OWNER] == "Player1") ingame.cnt_p1score += 1;
                            if (node.data[OWNER] == "Player2") ingame.cnt_p2score += 1;
                            if (node.data[OWNER] == "Player3") ingame.cnt_p3score += 1;
                            if (node.data[OWNER] == "Player4") ingame.cnt_p4score += 1;

                            //プレイヤー爆発タスクパラメータ生成
                            ingame.task_buffer[count].phase = 2;
                        }

                        ingame.task_buffer[count].data[CLastBoss.HP] =
                            buffer.ToString(CultureInfo.InvariantCulture); //保存

                        node.phase = 2; //戦車ブリット消滅タスク

                    }
                }

                float[] point = new float[6]; //短形アイテムの座標保存

                //マップ外判定
                int j = 0; //実数チャレンジ変数
                // The map task at tasknum_map holds its outer bounds in data[39] as six
                // comma-separated numbers, minimum X, Y, Z then maximum X, Y, Z, which fill
                // point[0] to point[5] in order.
                foreach (string temp in ingame.task_buffer[ingame.tasknum_map].data[39].Split(','))
                {
                    point[j] = float.Parse(temp, CultureInfo.InvariantCulture);

                        j++;
                }

                    //短形当たり判定作成
                BoundingBox rects = new BoundingBox();  //短形当たり判定クラス
                // The X and Z limits are pulled in by the bullet's diameter, but Y is not. With
                // data[39] at -1000 to 1000, map scale 1 and radius 4, X and Z run from -992 to
                // 992, so the sphere stops touching the box once its centre passes 996.
                rects.Min.X = point[0] * ingame.task_buffer[ingame.tasknum_map].scale.X + node.coli_cercle.Radius * 2.0f; //短形当たり判定始点x
                rects.Min.Y = point[1] * ingame.task_buffer[ingame.tasknum_map].scale.Y; //始点y
                rects.Min.Z = point[2] * ingame.task_buffer[ingame.tasknum_map].scale.Z + node.coli_cercle.Radius * 2.0f;  //始点z
                rects.Max.X = point[3] * ingame.task_buffer[ingame.tasknum_map].scale.X - node.coli_cercle.Radius * 2.0f; //短形当たり判定終点x
                rects.Max.Y = point[4] * ingame.task_buffer[ingame.tasknum_map].scale.Y; //終点y
                rects.Max.Z = point[5] * ingame.task_buffer[ingame.tasknum_map].scale.Z - node.coli_cercle.Radius * 2.0f;//終点z

                    //衝突判定
                if (!node.coli_cercle.Intersects(rects))
                {
                    // Leaving the shrunk box removes the bullet even when nothing was hit.
                    node.phase = 2;   //消滅処理へ移行
                }


                // The obstacle count comes from data[63] of the map node, and obstacle k is read
                // from data[19 + k] in the same six-value min/max format. With a count of 5 the
                // boxes come from data[19] to data[23]; a count of 0 skips the loop.
                int k;
                //マップ短形アイテム判定
                for(k = 0; k <= int.Parse(ingame.task_buffer[ingame.tasknum_map].data[63], CultureInfo.InvariantCulture) - 1; k++)
                {
                    float[] point2 = new float[6]; //短形アイテムの座標保存

                    j = 0; //実数チャレンジ変数
                    foreach (string temp in 
                        ingame.task_buffer[ingame.tasknum_map].data[19 + k].Split(','))
                    {
                        point2[j] = float.Parse(temp, CultureInfo.InvariantCulture);

                        j++;
                    }

                    //短形当たり判定作成
                    BoundingBox rect = new BoundingBox();  //短形当たり判定クラス
                    // Obstacle boxes are scaled by the map's scale but not shrunk, so even grazing
                    // an edge counts as a hit.
                    rect.Min.X = point2[0] * ingame.task_buffer[ingame.tasknum_map].scale.X; //短形当たり判定始点x
                    rect.Min.Y = point2[1] * ingame.task_buffer[ingame.tasknum_map].scale.Y; //始点y
                    rect.Min.Z = point2[2] * ingame.task_buffer[ingame.tasknum_map].scale.Z;  //始点z
                    rect.Max.X = point2[3] * ingame.task_buffer[ingame.tasknum_map].scale.X; //短形当たり判定終点x
                    rect.Max.Y = point2[4] * ingame.task_buffer[ingame.tasknum_map].scale.Y; //終点y
                    rect.Max.Z = point2[5] * ingame.task_buffer[ingame.tasknum_map].scale.Z;//終点z

                    //衝突判定
                    if (node.coli_cercle.Intersects(rect))
                    {
                        node.phase = 2;   //消滅処理へ移行
                    }
                }
            }

            // The explosion task gets the current list size as its number, is appended to
            // task_buffer and is placed at oldpos.
            if (node.phase == 2)
            {
                //爆発表示タスク
                ingame.task_buffer.Add(ingame.task_effect_explosion1.Add_task(
                    ingame.task_buffer.Count, node.oldpos));

                Cue cue;
                // In single play the cue is placed in 3D at the bullet's current position through
                // the shared emitter and listener; in other modes "bom32" plays without 3D
                // placement.
                if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                {
                    this.game.emitter.Position = node.pos;
                    cue = this.game.XACTSB.GetCue("bom32");
                    cue.Apply3D(this.game.listener, this.game.emitter);
                    cue.Play();
                }
                else
                {
                    this.game.XACTSB.GetCue("bom32").Play();
                }

                //ブリット消滅処理へ移行
                node.phase = 3;
            }

            //消滅処理からの分岐
            if (node.phase == 3)
            {
                // Clearing node_live marks the bullet dead. phase stays 3, so any later call would
                // only repeat this step.
                node.node_live = 0;
            }

            // Speed and power never change in this method, but writing them back rewrites their
            // text, e.g. "50.0" becomes "50".
            node.data[0] = speed.ToString(CultureInfo.InvariantCulture);
            node.data[1] = power.ToString(CultureInfo.InvariantCulture);
            node.data[2] = powsav.ToString(CultureInfo.InvariantCulture);
        }

    }


}
