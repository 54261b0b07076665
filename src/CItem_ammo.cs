/*
 * Places an ammo-box pickup in the world as a task-list node that spins, refills a touching tank's
 * ammo, then hides and comes back after a delay. The constructor loads the box model once.
 * Add_task builds a node with collision bounds around its position and binds CItem_ammo_move as
 * its work delegate. Each call of that method spins the box and tests it against the player nodes
 * in ingame.task_buffer. On contact it raises that player's AMMO_CNT string by the recovery
 * amount, up to 5. The picking counter in data[2] both blocks further pickups and times the
 * reappearance, and it is the only value the method writes back.
 */
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNA_tasklist_test;

namespace XNA_TANK
{
    //弾補給クラスを宣言
    public class CItem_ammo
    {
        /// <summary>
        /// Used here only for its XACTSB sound bank to play the pickup cue; content is loaded
        /// through ingame.Game instead.
        /// </summary>
        Game1 game;
        /// <summary>
        /// Source of the game mode, the four respawn flags and the players' task numbers read on
        /// every update.
        /// </summary>
        SOLLETRO_InGame ingame;

        /// <summary>
        /// Shared by every box this instance creates; each node holds a reference to it.
        /// </summary>
        Microsoft.Xna.Framework.Graphics.Model model;

        //--------------------------------
        //補給クラスを初期化
        //--------------------------------
        public CItem_ammo(Game1 game, SOLLETRO_InGame ingame)
        {
            this.game = game;
            this.ingame = ingame;

            model = ingame.Game.Content.Load<Model>("Content//model//item_ammobox");
        }

        //--------------------------------
        //補給をタスクリストに登録する
        //--------------------------------
        public Task_node Add_task(int task_num, Vector3 pos)
        {
            // The node is returned, not registered; the caller must add it to the task list.
            Task_node node = new Task_node();

            node.node_num = task_num;
            node.node_live = 1;

            node.node_type = SOLLETRO_InGame.MODEL;
            node.node_subtype = "item_ammo";
            node.node_visible = true;

            node.pos = pos;
            node.angle = Vector3.Zero;
            // The uniform scale of 5 is used twice: in the world matrix on each update and to size
            // the collision radius below.
            node.scale = new Vector3(5.0f, 5.0f, 5.0f);
            node.model = model;
            node.sprite = null;
            // Center is copied from pos once here. The move method never changes pos, so the
            // bounds stay on the drawn box.
            node.coli_cercle.Center = node.pos;
            // The radius follows the scale at creation only: 0.718 × 5 = 3.59 units. A later
            // change to node.scale does not resize it.
            node.coli_cercle.Radius = 0.718f * node.scale.X;

            node.phase = 1;

            // data[0] is the ammo added per pickup. data[2] is the pickup counter: 0 means
            // available, any positive value means taken and counting toward reappearance.
            node.data[0] = "3";      //回復量
            node.data[1] = "900";    //凍結秒数
            node.data[2] = "0";      //ピックフラグ

            //急速移動ワーク
            node.work = new dele_work(CItem_ammo_move);

            return node;
        }

        //---------------------------------------------
        //弾補給クラス　移動作業
        //---------------------------------------------
        public void CItem_ammo_move(Task_node node)
        {
            // recovery is parsed on each call but never rewritten; it keeps the value set in
            // Add_task.
            int recovery = int.Parse(node.data[0], CultureInfo.InvariantCulture);
            int freeze_time = int.Parse(node.data[1], CultureInfo.InvariantCulture);
            int picking = int.Parse(node.data[2], CultureInfo.InvariantCulture);

            if (node.phase == 1)
            {
                // One degree of spin per update. When the angle reaches 360 degrees it snaps back
                // to 0, which looks the same and keeps the value from growing.
                node.angle.Y = node.angle.Y + MathHelper.ToRadians(1);
                if (node.angle.Y >= MathHelper.ToRadians(360))
                {
                    node.angle.Y = 0;
                }

                //--------------------------------
                //ゲームモードで分岐
                //--------------------------------
                //モード0	タイマン
                //モード1	1対1対1対1
                //モード2	2対2
                //モード3	2対1対1
                //モード4	3対1
                //--------------------------------
                switch (ingame.gamemode)
                {
                    //========================
                    //モード０	タイマン
                    //========================
                    case SOLLETRO_InGame.SINGLE_PLAY:
                        {
                            //ピックフラグが無ければ
                            if (picking == 0)
                            {
                                //アクティブ制御キーへ変換
                                if (Game1.ActiveControlDevice == PlayerIndex.One)
                                {
                                    //プレイヤー1がリスポーンしていなくて、プレイヤー1と接触したら
                                    if (ingame.flg_p1respawn == false &&
                                        node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p1].coli_cercle) == true)
                                    {
                                        //プレイヤー１の回復
                                        int ammo = int.Parse(ingame.task_buffer[ingame.tasknum_p1].data[CTank.AMMO_CNT], CultureInfo.InvariantCulture);
                                        // In single play, who can take the box depends on
                                        // Game1.ActiveControlDevice. Each controller index checks
                                        // its own player first and one neighbour second: One
                                        // checks p1 then p2, Two checks p2 then p3, Three checks
                                        // p3 then p4, and Four checks p4 then p1. The else-if
                                        // serves at most one player per update, and a player whose
                                        // respawn flag is set is skipped.
                                        ammo = ammo + recovery;

                                        //効果音
                                        game.XACTSB.GetCue("kachi42").Play();

                                        //上限抑制
                                        if (ammo > 5)
                                        {
                                            // The cap applies after adding: ammo 4 + 3 = 7 becomes
                                            // 5. A tank already at 5 still takes the box and hears
                                            // the cue (5 + 3 = 8, capped to 5).
                                            ammo = 5;
                                        }

                                        //データ戻し
                                        ingame.task_buffer[ingame.tasknum_p1].data[CTank.AMMO_CNT] = ammo.ToString(CultureInfo.InvariantCulture);

                                        //ピックフラグ
                                        picking = 1;

                                        //ボックスを見えないようにする
                                        node.node_visible = false;
                                    }
                                    //プレイヤー２がリスポーンしていなくて、プレイヤー2と接触したら
                                    else if (ingame.flg_p2respawn == false &&
                                        node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p2].coli_cercle) == true)
                                    {
                                        //プレイヤー２の回復
                                        int ammo = int.Parse(ingame.task_buffer[ingame.tasknum_p2].data[CTank.AMMO_CNT], CultureInfo.InvariantCulture);
                                        // Fallback for controller One, reached only when player 1
                                        // is respawning or not touching the box.
                                        ammo = ammo + recovery;

                                        //効果音
                                        game.XACTSB.GetCue("kachi42").Play();

                                        //上限抑制
                                        if (ammo > 5)
                                        {
                                            // Same cap of 5 as for player 1.
                                            ammo = 5;
                                        }

                                        //データ戻し
                                        ingame.task_buffer[ingame.tasknum_p2].data[CTank.AMMO_CNT] = ammo.ToString(CultureInfo.InvariantCulture);

                                        //ピックフラグ
                                        picking = 1;

                                        //ボックスを見えないようにする
                                        node.node_visible = false;
                                    }
                                }

                                //アクティブ制御キーへ変換
                                else if (Game1.ActiveControlDevice == PlayerIndex.Two)
                                {
                                    //プレイヤー2がリスポーンしていなくて、プレイヤー2と接触したら
                                    if (ingame.flg_p2respawn == false &&
                                        node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p2].coli_cercle) == true)
                                    {
                                        //プレイヤー２の回復
                                        int ammo = int.Parse(ingame.task_buffer[ingame.tasknum_p2].data[CTank.AMMO_CNT], CultureInfo.InvariantCulture);
                                        // Controller Two: player 2 is tested first, player 3
                                        // second.
                                        ammo = ammo + recovery;

                                        //効果音
                                        game.XACTSB.GetCue("kachi42").Play();

                                        //上限抑制
                                        if (ammo > 5)
                                        {
                                            // Same read, add, cap and write sequence as the other
                                            // players.
                                            ammo = 5;
                                        }

                                        //データ戻し
                                        ingame.task_buffer[ingame.tasknum_p2].data[CTank.AMMO_CNT] = ammo.ToString(CultureInfo.InvariantCulture);

                                        //ピックフラグ
                                        picking = 1;

                                        //ボックスを見えないようにする
                                        node.node_visible = false;
                                    }
                                    //プレイヤー３がリスポーンしていなくて、プレイヤー3と接触したら
                                    else if (ingame.flg_p3respawn == false &&
                                        node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p3].coli_cercle) == true)
                                    {
                                        //プレイヤー３の回復
                                        int ammo = int.Parse(ingame.task_buffer[ingame.tasknum_p3].data[CTank.AMMO_CNT], CultureInfo.InvariantCulture);
                                        // Reached only if player 2 did not take the box on this
                                        // update.
                                        ammo = ammo + recovery;

                                        //効果音
                                        game.XACTSB.GetCue("kachi42").Play();

                                        //上限抑制
                                        if (ammo > 5)
                                        {
                                            ammo = 5;
                                        }

                                        //データ戻し
                                        ingame.task_buffer[ingame.tasknum_p3].data[CTank.AMMO_CNT] = ammo.ToString(CultureInfo.InvariantCulture);

                                        //ピックフラグ
                                        picking = 1;

                                        //ボックスを見えないようにする
                                        node.node_visible = false;
                                    }
                                }

                                //アクティブ制御キーへ変換
                                else if (Game1.ActiveControlDevice == PlayerIndex.Three)
                                {
                                    //プレイヤー3がリスポーンしていなくて、プレイヤー3と接触したら
                                    if (ingame.flg_p3respawn == false &&
                                        node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p3].coli_cercle) == true)
                                    {
                                        //プレイヤー3の回復
                                        int ammo = int.Parse(ingame.task_buffer[ingame.tasknum_p3].data[CTank.AMMO_CNT], CultureInfo.InvariantCulture);
                                        // Controller Three: player 3 is tested first, player 4
                                        // second.
                                        ammo = ammo + recovery;

                                        //効果音
                                        game.XACTSB.GetCue("kachi42").Play();

                                        //上限抑制
                                        if (ammo > 5)
                                        {
                                            ammo = 5;
                                        }

                                        //データ戻し
                                        ingame.task_buffer[ingame.tasknum_p3].data[CTank.AMMO_CNT] = ammo.ToString(CultureInfo.InvariantCulture);

                                        //ピックフラグ
                                        picking = 1;

                                        //ボックスを見えないようにする
                                        node.node_visible = false;
                                    }
                                    //プレイヤー4がリスポーンしていなくて、プレイヤー4と接触したら
                                    else if (ingame.flg_p4respawn == false &&
                                        node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p4].coli_cercle) == true)
                                    {
                                        //プレイヤー4の回復
                                        int ammo = int.Parse(ingame.task_buffer[ingame.tasknum_p4].data[CTank.AMMO_CNT], CultureInfo.InvariantCulture);
                                        // Player 4 is the fallback for controller Three.
                                        ammo = ammo + recovery;

                                        //効果音
                                        game.XACTSB.GetCue("kachi42").Play();

                                        //上限抑制
                                        if (ammo > 5)
                                        {
                                            ammo = 5;
                                        }

                                        //データ戻し
                                        ingame.task_buffer[ingame.tasknum_p4].data[CTank.AMMO_CNT] = ammo.ToString(CultureInfo.InvariantCulture);

                                        //ピックフラグ
                                        picking = 1;

                                        //ボックスを見えないようにする
                                        node.node_visible = false;
                                    }
                                }

                                //アクティブ制御キーへ変換
                                else if (Game1.ActiveControlDevice == PlayerIndex.Four)
                                {
                                    //プレイヤー4がリスポーンしていなくて、プレイヤー4と接触したら
                                    if (ingame.flg_p4respawn == false &&
                                        node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p4].coli_cercle) == true)
                                    {
                                        //プレイヤー4の回復
                                        int ammo = int.Parse(ingame.task_buffer[ingame.tasknum_p4].data[CTank.AMMO_CNT], CultureInfo.InvariantCulture);
                                        // Controller Four: player 4 is tested first, then the
                                        // check wraps round to player 1.
                                        ammo = ammo + recovery;

                                        //効果音
                                        game.XACTSB.GetCue("kachi42").Play();

                                        //上限抑制
                                        if (ammo > 5)
                                        {
                                            ammo = 5;
                                        }

                                        //データ戻し
                                        ingame.task_buffer[ingame.tasknum_p4].data[CTank.AMMO_CNT] = ammo.ToString(CultureInfo.InvariantCulture);

                                        //ピックフラグ
                                        picking = 1;

                                        //ボックスを見えないようにする
                                        node.node_visible = false;
                                    }
                                    //プレイヤー１がリスポーンしていなくて、プレイヤー1と接触したら
                                    else if (ingame.flg_p1respawn == false &&
                                        node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p1].coli_cercle) == true)
                                    {
                                        //プレイヤー１の回復
                                        int ammo = int.Parse(ingame.task_buffer[ingame.tasknum_p1].data[CTank.AMMO_CNT], CultureInfo.InvariantCulture);
                                        // Player 1 as fallback closes the cycle: One to 2, Two to
                                        // 3, Three to 4, Four to 1.
                                        ammo = ammo + recovery;

                                        //効果音
                                        game.XACTSB.GetCue("kachi42").Play();

                                        //上限抑制
                                        if (ammo > 5)
                                        {
                                            ammo = 5;
                                        }

                                        //データ戻し
                                        ingame.task_buffer[ingame.tasknum_p1].data[CTank.AMMO_CNT] = ammo.ToString(CultureInfo.InvariantCulture);

                                        //ピックフラグ
                                        picking = 1;

                                        //ボックスを見えないようにする
                                        node.node_visible = false;
                                    }
                                }
                            }
                            // If ActiveControlDevice matches none of the four indices, no pickup
                            // is tested, but the spin, timer and matrix below still run.
                            break;
                        }

                    //=============================
                    //モード１	1対1対1対1
                    //モード２	2対2
                    //モード３	2対1対1
                    //モード４	3対1
                    //=============================
                    case SOLLETRO_InGame.MULTI_PLAY_1:
                    // All multiplayer modes share one path. Players 1 to 4 are tested in fixed
                    // order, and the first one that is not respawning and touches the box takes
                    // it. When two tanks touch it on the same update, player 1 beats 2, 2 beats 3,
                    // and so on.
                    case SOLLETRO_InGame.MULTI_PLAY_2:
                    case SOLLETRO_InGame.MULTI_PLAY_3:
                    case SOLLETRO_InGame.MULTI_PLAY_4:
                        {
                            //ピックフラグが無ければ
                            if (picking == 0)
                            {
                                //プレイヤー１がリスポーンしていなくて、プレイヤー1と接触したら
                                if (ingame.flg_p1respawn == false &&
                                    node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p1].coli_cercle) == true)
                                {
                                    //プレイヤー１の回復
                                    int ammo = int.Parse(ingame.task_buffer[ingame.tasknum_p1].data[CTank.AMMO_CNT], CultureInfo.InvariantCulture);
                                    // AMMO_CNT lives as an invariant-culture string in the
                                    // player's node, so it is parsed, raised, capped and written
                                    // back as a string rather than changed in place.
                                    ammo = ammo + recovery;

                                    //効果音
                                    game.XACTSB.GetCue("kachi42").Play();

                                    //上限抑制
                                    if (ammo > 5)
                                    {
                                        ammo = 5;
                                    }

                                    //データ戻し
                                    ingame.task_buffer[ingame.tasknum_p1].data[CTank.AMMO_CNT] = ammo.ToString(CultureInfo.InvariantCulture);

                                    //ピックフラグ
                                    picking = 1;

                                    //ボックスを見えないようにする
                                    node.node_visible = false;
                                }
                                //プレイヤー２がリスポーンしていなくて、プレイヤー2と接触したら
                                else if (ingame.flg_p2respawn == false &&
                                    node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p2].coli_cercle) == true)
                                {
                                    //プレイヤー２の回復
                                    int ammo = int.Parse(ingame.task_buffer[ingame.tasknum_p2].data[CTank.AMMO_CNT], CultureInfo.InvariantCulture);
                                    // Reached only when player 1 did not take the box on this
                                    // update.
                                    ammo = ammo + recovery;

                                    //効果音
                                    game.XACTSB.GetCue("kachi42").Play();

                                    //上限抑制
                                    if (ammo > 5)
                                    {
                                        ammo = 5;
                                    }

                                    //データ戻し
                                    ingame.task_buffer[ingame.tasknum_p2].data[CTank.AMMO_CNT] = ammo.ToString(CultureInfo.InvariantCulture);

                                    //ピックフラグ
                                    picking = 1;

                                    //ボックスを見えないようにする
                                    node.node_visible = false;
                                }
                                //プレイヤー３がリスポーンしていなくて、プレイヤー3と接触したら
                                else if (ingame.flg_p3respawn == false &&
                                    node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p3].coli_cercle) == true)
                                {
                                    //プレイヤー３の回復
                                    int ammo = int.Parse(ingame.task_buffer[ingame.tasknum_p3].data[CTank.AMMO_CNT], CultureInfo.InvariantCulture);
                                    // Reached only when neither player 1 nor player 2 took the
                                    // box.
                                    ammo = ammo + recovery;

                                    //効果音
                                    game.XACTSB.GetCue("kachi42").Play();

                                    //上限抑制
                                    if (ammo > 5)
                                    {
                                        ammo = 5;
                                    }

                                    //データ戻し
                                    ingame.task_buffer[ingame.tasknum_p3].data[CTank.AMMO_CNT] = ammo.ToString(CultureInfo.InvariantCulture);

                                    //ピックフラグ
                                    picking = 1;

                                    //ボックスを見えないようにする
                                    node.node_visible = false;
                                }
                                //プレイヤー４がリスポーンしていなくて、プレイヤー4と接触したら
                                else if (ingame.flg_p4respawn == false &&
                                    node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p4].coli_cercle) == true)
                                {
                                    //プレイヤー4の回復
                                    int ammo = int.Parse(ingame.task_buffer[ingame.tasknum_p4].data[CTank.AMMO_CNT], CultureInfo.InvariantCulture);
                                    // Player 4 is tested last and gets the box only if no
                                    // lower-numbered player qualified.
                                    ammo = ammo + recovery;

                                    //効果音
                                    game.XACTSB.GetCue("kachi42").Play();

                                    //上限抑制
                                    if (ammo > 5)
                                    {
                                        ammo = 5;
                                    }

                                    //データ戻し
                                    ingame.task_buffer[ingame.tasknum_p4].data[CTank.AMMO_CNT] = ammo.ToString(CultureInfo.InvariantCulture);

                                    //ピックフラグ
                                    picking = 1;

                                    //ボックスを見えないようにする
                                    node.node_visible = false;
                                }
                            }
                            // Game modes outside the listed cases skip pickup entirely; the spin
                            // and the reappearance timer still run.
                            break;
                        }

                }
                //--------------------------------
                //ボックスがピックされた状態なら
                //--------------------------------
                if (picking > 0)
                {
                    //ピッキングタイマー開始
                    picking++;

                    //60秒後（60フレーム/秒×60秒=3600）
                    if (picking > 3600)
                    {
                        // A pickup sets picking to 1, and this block raises it to 2 in the same
                        // update. It then grows by one per update and passes 3600 on the 3599th
                        // update after the pickup, when it resets to 0. Because every pickup test
                        // requires picking == 0, the box cannot be taken while hidden.
                        picking = 0;
                        // Visibility and availability return together, so a shown box can always
                        // be picked up.
                        node.node_visible = true;
                    }
                }

                //--------------------------------
                //回転
                //--------------------------------
                node.matWorld[0] = Matrix.CreateScale(node.scale) *
                    Matrix.CreateRotationY(node.angle.Y) *
                    Matrix.CreateTranslation(node.pos);
            }

            //--------------------------------
            //クラス待機中
            //--------------------------------
            if (node.phase == 2)
            {
                // This method never sets phase 2. If the node arrives in phase 2, it moves to
                // phase 3 and then to node_live 0 within this one call.
                node.phase = 3;
            }

            //--------------------------------
            //削除
            //--------------------------------
            if (node.phase == 3)
            {
                // node_live 0 marks the node dead. The phase-1 work above, including the world
                // matrix, does not run in phases 2 and 3.
                node.node_live = 0;
            }

            // The write runs in every phase, so the counter carries over to the next update.
            node.data[2] = picking.ToString(CultureInfo.InvariantCulture);
        }
    }
}
