/*
 * Moves one bullet task each frame along its facing, applies damage and kill scoring to the player
 * tanks it touches, and retires it on a hit, when it leaves the map or when it enters an obstacle
 * box. Add_task builds a Task_node from the firing node: it copies position and angle, stores
 * speed, attack power and owner name as invariant-culture strings in node.data, and sets
 * CValcan_blit_move as node.work. Each call of CValcan_blit_move reads those strings, runs phase 1
 * (move and collide), then phase 2 (impact sound) and phase 3 (clear node_live) one after another
 * in the same call. It then writes the values back.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using XNA_tasklist_test;

namespace XNA_TANK
{
    /// <summary>
    /// Shares one loaded model among every bullet it creates, and reads the in-game task list,
    /// respawn flags and score counters through the stored SOLLETRO_InGame.
    /// </summary>
    public class CValcan_blit
    {
        /// <summary>
        /// Index in node.data that holds the firing node's node_subtype; hit handling compares it
        /// with "Player1" to "Player4" to decide whose score counter goes up.
        /// </summary>
        public const int OWNER = 10;

        Game1 game;
        SOLLETRO_InGame ingame;
        /// <summary>
        /// Loaded once in the constructor, and every node from Add_task gets this same Model
        /// reference.
        /// </summary>
        Model model;
        public CValcan_blit(Game1 game,SOLLETRO_InGame ingame)
        {
            this.game = game;
            this.ingame = ingame;
            // Loads through ingame.Game.Content, so the ingame object must already be tied to a
            // running Game with content available when a CValcan_blit is built.
            model = ingame.Game.Content.Load<Model>("Content//model//valcan_blit");

        }
        //タスクの作成
        public Task_node Add_task(int task_num, Task_node uppernode,float attackPower)
        {
            // Returns the node without inserting it; the caller owns adding it to whatever list
            // runs node.work.
            Task_node node = new Task_node();
            node.node_num = task_num;
            node.node_live = 1;//生きてる
            node.node_type = SOLLETRO_InGame.MODEL;//有用なタスクであることを報告
            node.node_subtype = "Valcan_blit";//サブタイプ名
            node.node_visible = true;//描画時に支障がない
            // The bullet starts at the shooter's position and heading, so uppernode must have its
            // pos, angle and node_subtype set before this call.
            node.pos = uppernode.pos;
            node.angle = uppernode.angle;
            node.scale = new Vector3(0.2f, 0.2f, 0.2f);
            node.coli_cercle.Center = node.pos;
            // The radius follows the uniform scale: 30 × 0.2 gives a collision radius of 6, which
            // the map-bounds check later doubles to 12.
            node.coli_cercle.Radius = 30.0f * node.scale.X;
            
            node.model = model;
            node.phase = 1;
            // Every numeric field is kept as an invariant-culture string, because
            // CValcan_blit_move parses these slots with InvariantCulture; a comma-decimal culture
            // would break the parse.
            node.data[0] = "50.0".ToString(System.Globalization.CultureInfo.InvariantCulture);//移動速度
            node.data[1] = attackPower.ToString(System.Globalization.CultureInfo.InvariantCulture);//残り射程距離
            node.data[2] = attackPower.ToString(System.Globalization.CultureInfo.InvariantCulture);//攻撃力
            // The owner is copied at creation, so a kill is still credited to the shooter even if
            // the firing node changes later.
            node.data[OWNER] = uppernode.node_subtype.ToString(System.Globalization.CultureInfo.InvariantCulture);//攻撃元

            // Once node.work is set, each time the task system invokes it the bullet runs one step
            // of CValcan_blit_move.
            node.work = new dele_work(CValcan_blit_move);
            return node;
        }

        /// <summary>
        /// Phases run in order within one call: 1 moves and marks any hit or exit as 2, 2 plays the
        /// impact cue and sets 3, 3 sets node_live to 0, so a bullet dies in the same call that
        /// detects its collision.
        /// </summary>
        public void CValcan_blit_move(Task_node node)
        {
            // The state is rebuilt from strings every call; a slot that is not a valid
            // invariant-culture number throws here.
            float movespd = float.Parse(node.data[0], System.Globalization.CultureInfo.InvariantCulture);
            double length = double.Parse(node.data[1], System.Globalization.CultureInfo.InvariantCulture);
            double attackpower = double.Parse(node.data[2], System.Globalization.CultureInfo.InvariantCulture);

            // Phase 1 is the in-flight step; a node at 2 or 3 skips all movement and collision.
            if (node.phase == 1)
            {
                
                node.oldpos = node.pos;

                // Rotating the local +Z axis by angle.Y yields the horizontal forward direction;
                // angle.X and angle.Z have no effect on travel.
                Matrix rotation_y = Matrix.CreateRotationY(node.angle.Y);

                Vector3 playerLookLeft = new Vector3(1.0f, 0.0f, 0.0f);
                Vector3 playerLookFront = new Vector3(0.0f, 0.0f, 1.0f);

                playerLookLeft = Vector3.Transform(playerLookLeft, rotation_y);
                playerLookFront = Vector3.Transform(playerLookFront, rotation_y);

                // Advances by movespd world units per call with no time scaling; with the stored
                // 50.0, a heading of 0 moves the bullet from z 0 to z 50.
                node.pos +=  playerLookFront * movespd;

                node.coli_cercle.Center = node.pos;
                // Scale, then rotate, then translate under XNA's row-vector convention, so the
                // model is shrunk about its own origin before it is placed at node.pos.
                node.matWorld[0] = Matrix.CreateScale(node.scale) *
                Matrix.CreateRotationY(node.angle.Y) * Matrix.CreateTranslation(node.pos);

                // The whole task list is scanned even after a hit, so one bullet can damage
                // several targets it overlaps in the same call.
                for (int counter = 0; counter <= ingame.task_buffer.Count - 1;counter++)
                {

                    // A tank that is respawning is skipped entirely, so it takes no damage and the
                    // bullet keeps flying past it.
                    if (ingame.task_buffer[counter].node_subtype == "Player1" &&
 node.coli_cercle.Intersects(ingame.task_buffer[counter].coli_cercle) && !ingame.flg_p1respawn)
                    {
                        double hp = double.Parse(ingame.task_buffer[counter].data[CTank.HP], System.Globalization.CultureInfo.InvariantCulture);
                        // A tank whose FLG_GODMODE string parses to true keeps its HP, yet the
                        // bullet still ends below; the value must be "True" or "False" or
                        // bool.Parse throws.
                        if (!bool.Parse(ingame.task_buffer[counter].data[CTank.FLG_GODMODE]))//フェーズが出現以外だったら
                        {
                            hp -= attackpower;
                        }
                        // Worked case: HP 15 hit by attack 20 becomes -5, so the owner's counter
                        // rises by one and the tank is set to phase 2; HP 100 would just drop to
                        // 80.
                        if (hp <= 0.0)
                        {
                            if (node.data[OWNER] == "Player1")
                            {
                                ingame.cnt_p1score += 1;
                            }
                            if (node.data[OWNER] == "Player2")
                            {
                                ingame.cnt_p2score += 1;
                            }
                            if (node.data[OWNER] == "Player3")
                            {
                                ingame.cnt_p3score += 1;
                            }
                            if (node.data[OWNER] == "Player4")
                            {
                                ingame.cnt_p4score += 1;
                            }
                            ingame.task_buffer[counter].phase = 2;
                        }
                        // HP is written back even when god mode left it unchanged; the stored
                        // number keeps going below zero if later hits land.
                        ingame.task_buffer[counter].data[CTank.HP] = hp.ToString(System.Globalization.CultureInfo.InvariantCulture);

                        // The bullet only moves to phase 2 here; it is not removed yet, so later
                        // entries in this loop are still checked.
                        node.phase = 2;
                    }
                    // Same handling as the Player1 block, but guarded by flg_p2respawn; the
                    // Player3 and Player4 blocks repeat it with their own flags.
                    if (ingame.task_buffer[counter].node_subtype == "Player2" &&
 node.coli_cercle.Intersects(ingame.task_buffer[counter].coli_cercle) && !ingame.flg_p2respawn)
                    {
                        double hp = double.Parse(ingame.task_buffer[counter].data[CTank.HP], System.Globalization.CultureInfo.InvariantCulture);
                        if (!bool.Parse(ingame.task_buffer[counter].data[CTank.FLG_GODMODE]))//フェーズが出現以外だったら
                        {
                            hp -= attackpower;
                        }
                        if (hp <= 0.0)
                        {
                            if (node.data[OWNER] == "Player1")
                            {
                                ingame.cnt_p1score += 1;
                            }
                            if (node.data[OWNER] == "Player2")
                            {
                                ingame.cnt_p2score += 1;
                            }
                            if (node.data[OWNER] == "Player3")
                            {
                                ingame.cnt_p3score += 1;
                            }
                            if (node.data[OWNER] == "Player4")
                            {
                                ingame.cnt_p4score += 1;
                            }
                            ingame.task_buffer[counter].phase = 2;
                        }
                        ingame.task_buffer[counter].data[CTank.HP] = hp.ToString(System.Globalization.CultureInfo.InvariantCulture);

                        node.phase = 2;
                    }
                    if (ingame.task_buffer[counter].node_subtype == "Player3" &&
node.coli_cercle.Intersects(ingame.task_buffer[counter].coli_cercle) && !ingame.flg_p3respawn)
                    {
                        double hp = double.Parse(ingame.task_buffer[counter].data[CTank.HP], System.Globalization.CultureInfo.InvariantCulture);
                        if (!bool.Parse(ingame.task_buffer[counter].data[CTank.FLG_GODMODE]))//フェーズが出現以外だったら
                        {
                            hp -= attackpower;
                        }
                        if (hp <= 0.0)
                        {
                            if (node.data[OWNER] == "Player1")
                            {
                                ingame.cnt_p1score += 1;
                            }
                            if (node.data[OWNER] == "Player2")
                            {
                                ingame.cnt_p2score += 1;
                            }
                            if (node.data[OWNER] == "Player3")
                            {
                                ingame.cnt_p3score += 1;
                            }
                            if (node.data[OWNER] == "Player4")
                            {
                                ingame.cnt_p4score += 1;
                            }
                            ingame.task_buffer[counter].phase = 2;
                        }
                        ingame.task_buffer[counter].data[CTank.HP] = hp.ToString(System.Globalization.CultureInfo.InvariantCulture);


                        node.phase = 2;
                    }
                    if (ingame.task_buffer[counter].node_subtype == "Player4" &&
node.coli_cercle.Intersects(ingame.task_buffer[counter].coli_cercle) && !ingame.flg_p4respawn)
                    {
                        double hp = double.Parse(ingame.task_buffer[counter].data[CTank.HP], System.Globalization.CultureInfo.InvariantCulture);
                        if (!bool.Parse(ingame.task_buffer[counter].data[CTank.FLG_GODMODE]))//フェーズが出現以外だったら
                        {
                            hp -= attackpower;
                        }
                        if (hp <= 0.0)
                        {
                            if (node.data[OWNER] == "Player1")
                            {
                                ingame.cnt_p1score += 1;
                            }
                            if (node.data[OWNER] == "Player2")
                            {
                                ingame.cnt_p2score += 1;
                            }
                            if (node.data[OWNER] == "Player3")
                            {
                                ingame.cnt_p3score += 1;
                            }
                            if (node.data[OWNER] == "Player4")
                            {
                                ingame.cnt_p4score += 1;
                            }
                            ingame.task_buffer[counter].phase = 2;
                        }
                        ingame.task_buffer[counter].data[CTank.HP] = hp.ToString(System.Globalization.CultureInfo.InvariantCulture);


                        node.phase = 2;
                    }
                    // Missile targets have no respawn or god-mode guard; any overlap zeroes their
                    // HP and stops the bullet.
                    if (ingame.task_buffer[counter].node_subtype == "CLastBossMissile" &&
                        node.coli_cercle.Intersects(ingame.task_buffer[counter].coli_cercle))
                    {
                        float hp =float.Parse(ingame.task_buffer[counter].data[CLastBossMissile.HP], System.Globalization.CultureInfo.InvariantCulture);
                        ingame.task_buffer[counter].data[CLastBossMissile.HP] = "0.0".ToString(System.Globalization.CultureInfo.InvariantCulture);

                        node.phase = 2;
                    }
                }


                float[] data = new float[6];
                int data_count;
                data_count = 0;
                // The map task's data[39] holds the playfield bounds as
                // "minX,minY,minZ,maxX,maxY,maxZ" in map-local units.
                string stage_data = ingame.task_buffer[ingame.tasknum_map].data[39];
                string[] Str = stage_data.Split(',');
                string s;

                foreach (string stmp in Str)
                {
                    s = stmp;
                    // More than six comma-separated values overflow the six-slot array and throw;
                    // fewer leave the remaining bounds at 0.
                    data[data_count] = float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                    data_count++;
                }
                BoundingBox mapRect = new BoundingBox();
                // X and Z bounds are pulled inward by twice the radius on each side: a min of -100
                // at map scale 10 gives -1000 + 12 = -988. Y is only scaled.
                mapRect.Min.X = data[0] * ingame.task_buffer[ingame.tasknum_map].scale.X + node.coli_cercle.Radius * 2;
                mapRect.Min.Y = data[1] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                mapRect.Min.Z = data[2] * ingame.task_buffer[ingame.tasknum_map].scale.Z + node.coli_cercle.Radius * 2;
                mapRect.Max.X = data[3] * ingame.task_buffer[ingame.tasknum_map].scale.X - node.coli_cercle.Radius * 2;
                mapRect.Max.Y = data[4] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                mapRect.Max.Z = data[5] * ingame.task_buffer[ingame.tasknum_map].scale.Z - node.coli_cercle.Radius * 2;
                // Leaving the shrunk playfield ends the bullet the same way a hit does, including
                // the impact sound.
                if (!node.coli_cercle.Intersects(mapRect))//弾がマップの範囲内にいないとき
                {
                    node.phase = 2;
                }

                //衝突用オブジェクトに当たってるかどうか
                for (int countbox = 0; countbox <= int.Parse(ingame.task_buffer[ingame.tasknum_map].data[63], System.Globalization.CultureInfo.InvariantCulture) - 1; countbox++)
                {
                    data = new float[6];
                    data_count = 0;
                    // Obstacle boxes sit in data[19] onward, one per index, with the count in
                    // data[63]; a count of 0 skips the loop. Unlike the playfield, these boxes are
                    // not shrunk by the radius.
                    stage_data = ingame.task_buffer[ingame.tasknum_map].data[19 + countbox];
                    Str = stage_data.Split(',');

                    foreach (string stmp in Str)
                    {
                        s = stmp;
                        data[data_count] = float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                        data_count++;
                    }
                    BoundingBox worldBox = new BoundingBox();
                    worldBox.Min.X = data[0] * ingame.task_buffer[ingame.tasknum_map].scale.X;
                    worldBox.Min.Y = data[1] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                    worldBox.Min.Z = data[2] * ingame.task_buffer[ingame.tasknum_map].scale.Z;
                    worldBox.Max.X = data[3] * ingame.task_buffer[ingame.tasknum_map].scale.X;
                    worldBox.Max.Y = data[4] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                    worldBox.Max.Z = data[5] * ingame.task_buffer[ingame.tasknum_map].scale.Z;

                    if (node.coli_cercle.Intersects(worldBox))
                    {
                        node.phase = 2;
                    }
                }

            }
            // Phase 2 is reached only through a collision or exit found in phase 1 of this call;
            // nothing in this method sets it otherwise.
            if (node.phase == 2)
            {
                Random rnd = new Random();

                string seName;
                // Random.Next(1) always returns 0, so the cue name comes out as "metal05".
                switch (rnd.Next(1))
                {
                    case 0:
                        seName = "metal05";
                        break;
                    default:
                        seName = "metal05";
                        break;
                }
                // In single play, the emitter is placed at the bullet's position so the cue is
                // positioned against game.listener; other modes play it without 3D placement.
                if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                {
                    game.emitter.Position = node.pos;
                    Cue soundCue = game.XACTSB.GetCue(seName);
                    soundCue.Apply3D(game.listener, game.emitter);
                    soundCue.Play();
                }
                else
                {
                    game.XACTSB.GetCue(seName).Play();
                }
                // Moving straight to 3 makes the sound play only once per bullet.
                node.phase = 3;
            }
            if (node.phase == 3)
            {
                // Setting node_live to 0 is the only removal signal; node_live is cleared and
                // nothing else is released here.
                node.node_live = 0;

            }
            // The three values are stored back in invariant form; this method does not change
            // them, so they stay as set by Add_task.
            node.data[0] = movespd.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[1] = length.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[2] = attackpower.ToString(System.Globalization.CultureInfo.InvariantCulture);
            
        }
    }
}
