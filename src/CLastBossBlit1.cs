/*
 * Drives a growing beam fired from the last boss. On each update the beam re-anchors itself 360
 * units ahead of the boss, tests ten spheres strung along its axis against player tanks and the
 * map bounds, and spawns explosions where it stops. Add_task copies the parent node's transform
 * and seeds the data slots. CLastBossBlit1_move parses those slots, advances a phase machine (1
 * active, 2 impact, 3 dead) and writes them back. Damage, invincibility and score are applied
 * directly to tank nodes and counters in ingame, and the impact point is carried between calls in
 * the col_target field.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using XNA_tasklist_test;

namespace XNA_TANK
{
    public class CLastBossBlit1
    {
        /// <summary>
        /// This data slot holds the parent's node_subtype. Only the value "LastBoss" makes a kill
        /// add to a score counter.
        /// </summary>
        public const int OWNER = 10;

        Game1 game;
        SOLLETRO_InGame ingame;

        Model model;

        /// <summary>
        /// Scratch sphere shared by every node this instance updates. During hit tests it holds the
        /// current player's collision sphere, and afterwards the impact point where phase 2 places
        /// the explosion. It keeps its value across calls.
        /// </summary>
        BoundingSphere col_target;

        public CLastBossBlit1(Game1 game, SOLLETRO_InGame ingame)
        {
            this.game = game;
            this.ingame = ingame; 
            // One model is loaded here and shared by every beam node this instance creates.
            this.model = ingame.Game.Content.Load<Model>("Content//model//beam");
        }

        public Task_node Add_task(int task_num, Task_node uppernode)
        {
            Task_node node = new Task_node();

            node.node_num = task_num;
            node.node_live = 1;
            node.node_type = SOLLETRO_InGame.MODEL;
            node.node_subtype = "LastBossBlit1";
            node.node_visible = true;
            // The node starts with the parent's full transform. Phase 1 overwrites position,
            // rotation and axes from the boss node on every update, so these values matter only
            // before the first update.
            node.pos = uppernode.pos;
            node.angle = uppernode.angle;
            node.q_angle = uppernode.q_angle;
            node.scale = uppernode.scale;
            // Alpha doubles as a charge timer. Hits are tested only once it reaches 1.0, and each
            // phase 1 update adds 1/60, so starting from 0.1 this takes about 54 updates.
            node.alpha = 0.1f;
            node.Forward = uppernode.Forward;
            node.Backward = uppernode.Backward;
            node.Left = uppernode.Left;
            node.Right = uppernode.Right;
            node.Up = uppernode.Up;
            node.Down = uppernode.Down;
            node.coli_cercle.Center = node.pos;
            node.coli_cercle.Radius = 100.0f * node.scale.X;
            node.model = model;
            node.phase = 1;

            node.data[0] = "50.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                  //ミサイルの寿命
            node.data[1] = "50.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                  //ミサイルの進行速度
            // The value in data[2] is subtracted from a tank's HP on each hit.
            node.data[2] = "50.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                  //ミサイルの減少体力
            // This is a countdown from 300. The beam's X and Y scale is (300 - value) / 300, so it
            // starts at zero width and reaches 1.0 when the count reaches 0.
            node.data[3] = "300".ToString(System.Globalization.CultureInfo.InvariantCulture);                    //ミサイル最大サイズ

            node.data[OWNER] = uppernode.node_subtype.ToString(System.Globalization.CultureInfo.InvariantCulture);                               //ミサイルの所有者

            // Ten offsets along the beam axis, 150 units apart and starting at 146.78. Each sphere
            // is placed at pos + Forward * Z. They are stored via Vector3.ToString and read back
            // with CGameMath.StringToVec3.
            node.data[20] = new Vector3(0.0f, 0.0f, 146.78f).ToString().ToString(System.Globalization.CultureInfo.InvariantCulture);             //レーザーの座標郡格納
            node.data[21] = new Vector3(0.0f, 0.0f, 296.78f).ToString().ToString(System.Globalization.CultureInfo.InvariantCulture);             //レーザーの座標郡格納
            node.data[22] = new Vector3(0.0f, 0.0f, 446.78f).ToString().ToString(System.Globalization.CultureInfo.InvariantCulture);             //レーザーの座標郡格納
            node.data[23] = new Vector3(0.0f, 0.0f, 596.78f).ToString().ToString(System.Globalization.CultureInfo.InvariantCulture);             //レーザーの座標郡格納
            node.data[24] = new Vector3(0.0f, 0.0f, 746.78f).ToString().ToString(System.Globalization.CultureInfo.InvariantCulture);             //レーザーの座標郡格納
            node.data[25] = new Vector3(0.0f, 0.0f, 896.78f).ToString().ToString(System.Globalization.CultureInfo.InvariantCulture);            //レーザーの座標郡格納
            node.data[26] = new Vector3(0.0f, 0.0f, 1046.78f).ToString().ToString(System.Globalization.CultureInfo.InvariantCulture);            //レーザーの座標郡格納
            node.data[27] = new Vector3(0.0f, 0.0f, 1196.78f).ToString().ToString(System.Globalization.CultureInfo.InvariantCulture);            //レーザーの座標郡格納
            node.data[28] = new Vector3(0.0f, 0.0f, 1346.78f).ToString().ToString(System.Globalization.CultureInfo.InvariantCulture);            //レーザーの座標郡格納
            node.data[29] = new Vector3(0.0f, 0.0f, 1496.78f).ToString().ToString(System.Globalization.CultureInfo.InvariantCulture);            //レーザーの座標郡格納


            node.work = CLastBossBlit1_move;

            return node;
        }
        public void CLastBossBlit1_move(Task_node node)
        {
            float lifetime = float.Parse(node.data[0], System.Globalization.CultureInfo.InvariantCulture);
            double speed = double.Parse(node.data[1], System.Globalization.CultureInfo.InvariantCulture);
            double dmg = double.Parse(node.data[2], System.Globalization.CultureInfo.InvariantCulture);
            int scale = int.Parse(node.data[3], System.Globalization.CultureInfo.InvariantCulture);

            Vector3[] float_z = new Vector3[10];

            for (int i = 0; i <= 9; i++)
            {
                float_z[i] = CGameMath.StringToVec3(node.data[i + 20]);
            }

            // Phase 1 follows the boss and grows the beam, then, once it is charged, tests players
            // and map bounds. A hit or a sphere leaving the map switches to phase 2, which runs in
            // this same call.
            if (node.phase == 1)
            {
                node.q_angle = ingame.task_buffer[ingame.tasknum_lastboss].q_angle;
                // The rotation is taken from the boss node and renormalized before it builds the
                // world matrix.
                node.q_angle.Normalize();
                node.Forward = ingame.task_buffer[ingame.tasknum_lastboss].Forward;
                node.Backward = Vector3.Negate(node.Forward);
                Vector3 upy = Vector3.UnitY;
                Vector3 tmp_f = node.Forward;
                // Left is Forward flattened onto the XZ plane (Y removed, then normalized) crossed
                // with world up, so Left and Right stay horizontal when the boss pitches. Up is
                // fixed to world Y.
                tmp_f = tmp_f - (Vector3.Dot(tmp_f, upy) * upy);
                tmp_f = Vector3.Normalize(tmp_f);
                Vector3 tmp_l = Vector3.Cross(upy, tmp_f);
                node.Left = tmp_l;
                node.Right = Vector3.Negate(node.Left);
                node.Up = Vector3.UnitY;
                node.Down = Vector3.Negate(node.Up);
                node.pos = ingame.task_buffer[ingame.tasknum_lastboss].pos;
                // The beam origin sits 360 units ahead of the boss along its forward vector.
                node.pos = node.pos + (node.Forward * 360.0f);
                // Example: after 54 updates the count is 246, which gives (300-246)/300 = 0.18 on
                // X and Y, so each collision sphere has radius 18. Z stays 1. Once the count drops
                // below 0, the width grows past 1.
                node.scale = new Vector3((0.0f - (scale - 300.0f) / 300.0f), (0.0f - (scale - 300.0f) / 300.0f), 1.0f);
                // The order is scale, then rotation, then translation, so the beam is sized in
                // model space before it is turned and placed.
                node.matWorld[0] = Matrix.CreateScale(node.scale) * (Matrix.CreateFromQuaternion(node.q_angle) * Matrix.CreateTranslation(node.pos));

                if (node.alpha >= 1.0f)
                {
                    // Every node in the buffer is scanned. The four player blocks differ only in
                    // which tasknum_pN supplies the target sphere and which score counter is
                    // credited.
                    for (int tgt_loop = 0; tgt_loop <= (ingame.task_buffer.Count - 1); tgt_loop++)
                    {
                        // The subtype check picks the node whose HP and flags change, while the
                        // tested sphere comes from tasknum_p1. Both must refer to the same tank
                        // for damage to land on the tank that was touched.
                        if (ingame.task_buffer[tgt_loop].node_subtype == "Player1")
                        {
                            for (int i = 0; i <= 9; i++)
                            {
                                // Each of the ten spheres is moved along Forward by its stored Z
                                // and tested in turn. The first one that touches ends this loop.
                                float temp_z = CGameMath.StringToVec3(node.data[i + 20]).Z;
                                node.coli_cercle.Center = node.pos;
                                node.coli_cercle.Center = node.coli_cercle.Center + (node.Forward * temp_z);
                                node.coli_cercle.Radius = (100.0f * node.scale.X);

                                col_target.Center = ingame.task_buffer[ingame.tasknum_p1].coli_cercle.Center;
                                col_target.Radius = ingame.task_buffer[ingame.tasknum_p1].coli_cercle.Radius;

                                //接触判定
                                if (node.coli_cercle.Intersects(col_target))
                                {

                                    //ダメージ処理
                                    double destruct = double.Parse(ingame.task_buffer[tgt_loop].data[CTank.HP], System.Globalization.CultureInfo.InvariantCulture);
                                    // If the tank is already invincible, the sphere loop for it
                                    // ends without damage and the beam stays in phase 1.
                                    if (bool.Parse(ingame.task_buffer[tgt_loop].data[CTank.FLG_GODMODE]))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // Example: HP 120 minus damage 50 leaves 70. HP 50 would
                                        // drop to 0, which counts as destroyed and sets the tank
                                        // to phase 2.
                                        destruct = destruct - dmg;
                                        if (destruct <= 0)
                                        {
                                            // A Player1 kill credits cnt_p2score. The other blocks
                                            // credit cnt_p3score, cnt_p4score and cnt_p1score for
                                            // Player2, Player3 and Player4.
                                            if (node.data[OWNER] == "LastBoss") ingame.cnt_p2score++;
                                            ingame.task_buffer[tgt_loop].phase = 2;
                                        }
                                    }
                                    ingame.task_buffer[tgt_loop].data[CTank.HP] = destruct.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    if (destruct <= 0)
                                    {
                                        ingame.task_buffer[tgt_loop].phase = 2;
                                    }
                                    // Every hit, fatal or not, makes the tank invincible with
                                    // CNT_GODMODETIME 300 and alpha 0.5. The beam then moves to
                                    // phase 2.
                                    ingame.task_buffer[tgt_loop].data[CTank.FLG_GODMODE] = (true).ToString();
                                    ingame.task_buffer[tgt_loop].data[CTank.CNT_GODMODETIME] = (300).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    ingame.task_buffer[tgt_loop].alpha = 0.5f;

                                    node.phase = 2;
                                    break;
                                }
                            }
                        }
                        // The same test for Player2, using tasknum_p2's sphere and crediting
                        // cnt_p3score.
                        if (ingame.task_buffer[tgt_loop].node_subtype == "Player2")
                        {
                            for (int i = 0; i <= 9; i++)
                            {
                                float temp_z = CGameMath.StringToVec3(node.data[i + 20]).Z;
                                node.coli_cercle.Center = node.pos;
                                node.coli_cercle.Center = node.coli_cercle.Center + (node.Forward * temp_z);
                                node.coli_cercle.Radius = (100.0f * node.scale.X);

                                col_target.Center = ingame.task_buffer[ingame.tasknum_p2].coli_cercle.Center;
                                col_target.Radius = ingame.task_buffer[ingame.tasknum_p2].coli_cercle.Radius;

                                //接触判定
                                if (node.coli_cercle.Intersects(col_target))
                                {

                                    //ダメージ処理
                                    double destruct = double.Parse(ingame.task_buffer[tgt_loop].data[CTank.HP], System.Globalization.CultureInfo.InvariantCulture);
                                    if (bool.Parse(ingame.task_buffer[tgt_loop].data[CTank.FLG_GODMODE]))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        destruct = destruct - dmg;
                                        if (destruct <= 0)
                                        {
                                            if (node.data[OWNER] == "LastBoss") ingame.cnt_p3score++;
                                            ingame.task_buffer[tgt_loop].phase = 2;
                                        }
                                    }
                                    ingame.task_buffer[tgt_loop].data[CTank.HP] = destruct.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    if (destruct <= 0)
                                    {
                                        ingame.task_buffer[tgt_loop].phase = 2;
                                    }
                                    ingame.task_buffer[tgt_loop].data[CTank.FLG_GODMODE] = (true).ToString();
                                    ingame.task_buffer[tgt_loop].data[CTank.CNT_GODMODETIME] = (300).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    ingame.task_buffer[tgt_loop].alpha = 0.5f;

                                    node.phase = 2;
                                    break;
                                }
                            }
                        }
                        // The same test for Player3, using tasknum_p3's sphere and crediting
                        // cnt_p4score.
                        if (ingame.task_buffer[tgt_loop].node_subtype == "Player3")
                        {
                            for (int i = 0; i <= 9; i++)
                            {
                                float temp_z = CGameMath.StringToVec3(node.data[i + 20]).Z;
                                node.coli_cercle.Center = node.pos;
                                node.coli_cercle.Center = node.coli_cercle.Center + (node.Forward * temp_z);
                                node.coli_cercle.Radius = (100.0f * node.scale.X);

                                col_target.Center = ingame.task_buffer[ingame.tasknum_p3].coli_cercle.Center;
                                col_target.Radius = ingame.task_buffer[ingame.tasknum_p3].coli_cercle.Radius;

                                //接触判定
                                if (node.coli_cercle.Intersects(col_target))
                                {

                                    //ダメージ処理
                                    double destruct = double.Parse(ingame.task_buffer[tgt_loop].data[CTank.HP], System.Globalization.CultureInfo.InvariantCulture);
                                    if (bool.Parse(ingame.task_buffer[tgt_loop].data[CTank.FLG_GODMODE]))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        destruct = destruct - dmg;
                                        if (destruct <= 0)
                                        {
                                            if (node.data[OWNER] == "LastBoss") ingame.cnt_p4score++;
                                            ingame.task_buffer[tgt_loop].phase = 2;
                                        }
                                    }
                                    ingame.task_buffer[tgt_loop].data[CTank.HP] = destruct.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    if (destruct <= 0)
                                    {
                                        ingame.task_buffer[tgt_loop].phase = 2;
                                    }
                                    ingame.task_buffer[tgt_loop].data[CTank.FLG_GODMODE] = (true).ToString();
                                    ingame.task_buffer[tgt_loop].data[CTank.CNT_GODMODETIME] = (300).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    ingame.task_buffer[tgt_loop].alpha = 0.5f;

                                    node.phase = 2;
                                    break;
                                }
                            }
                        }
                        // The same test for Player4, using tasknum_p4's sphere and crediting
                        // cnt_p1score.
                        if (ingame.task_buffer[tgt_loop].node_subtype == "Player4")
                        {
                            for (int i = 0; i <= 9; i++)
                            {
                                float temp_z = CGameMath.StringToVec3(node.data[i + 20]).Z;
                                node.coli_cercle.Center = node.pos;
                                node.coli_cercle.Center = node.coli_cercle.Center + (node.Forward * temp_z);
                                node.coli_cercle.Radius = (100.0f * node.scale.X);

                                col_target.Center = ingame.task_buffer[ingame.tasknum_p4].coli_cercle.Center;
                                col_target.Radius = ingame.task_buffer[ingame.tasknum_p4].coli_cercle.Radius;

                                //接触判定
                                if (node.coli_cercle.Intersects(col_target))
                                {

                                    //ダメージ処理
                                    double destruct = double.Parse(ingame.task_buffer[tgt_loop].data[CTank.HP], System.Globalization.CultureInfo.InvariantCulture);
                                    if (bool.Parse(ingame.task_buffer[tgt_loop].data[CTank.FLG_GODMODE]))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        destruct = destruct - dmg;
                                        if (destruct <= 0)
                                        {
                                            if (node.data[OWNER] == "LastBoss") ingame.cnt_p1score++;
                                            ingame.task_buffer[tgt_loop].phase = 2;
                                        }
                                    }
                                    ingame.task_buffer[tgt_loop].data[CTank.HP] = destruct.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    if (destruct <= 0)
                                    {
                                        ingame.task_buffer[tgt_loop].phase = 2;
                                    }
                                    ingame.task_buffer[tgt_loop].data[CTank.FLG_GODMODE] = (true).ToString();
                                    ingame.task_buffer[tgt_loop].data[CTank.CNT_GODMODETIME] = (300).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    ingame.task_buffer[tgt_loop].alpha = 0.5f;

                                    node.phase = 2;
                                    break;
                                }
                            }
                        }
                    }

                    // Map bounds come from the map node's data[39] as six comma-separated numbers:
                    // min X, Y, Z, then max X, Y, Z. More than six values would overrun float_co.
                    float[] float_co = new float[6];
                    int counter = 0;
                    string[] data = ingame.task_buffer[ingame.tasknum_map].data[39].Split(',');
                    foreach (string f in data)
                    {
                        float_co[counter] = float.Parse(f, System.Globalization.CultureInfo.InvariantCulture);
                        counter += 1;
                    }

                    //当たり判定用の範囲
                    BoundingBox Max_rec = new BoundingBox();
                    // The box is scaled by the map node's scale and pulled in by two sphere radii
                    // on X and Z, so the beam stops before its spheres reach the edge. Example:
                    // bounds of ±1000 at scale 1 with radius 18 give X and Z from -964 to 964. Y
                    // is not inset.
                    Max_rec.Min.X = float_co[0] * ingame.task_buffer[ingame.tasknum_map].scale.X + (node.coli_cercle.Radius * 2);
                    Max_rec.Min.Y = float_co[1] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                    Max_rec.Min.Z = float_co[2] * ingame.task_buffer[ingame.tasknum_map].scale.Z + (node.coli_cercle.Radius * 2);
                    Max_rec.Max.X = float_co[3] * ingame.task_buffer[ingame.tasknum_map].scale.X - (node.coli_cercle.Radius * 2);
                    Max_rec.Max.Y = float_co[4] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                    Max_rec.Max.Z = float_co[5] * ingame.task_buffer[ingame.tasknum_map].scale.Z - (node.coli_cercle.Radius * 2);

                    // Only the centres are moved here; the radius set during the player tests is
                    // reused. The first sphere that does not touch the box records its centre as
                    // the impact point.
                    for (int i = 0; i <= 9; i++)
                    {
                        float temp_z = CGameMath.StringToVec3(node.data[i + 20]).Z;
                        node.coli_cercle.Center = node.pos;
                        node.coli_cercle.Center = node.coli_cercle.Center + (node.Forward * temp_z);

                        if (!(node.coli_cercle.Intersects(Max_rec)))
                        {
                            col_target.Center = node.coli_cercle.Center;
                            node.phase = 2;
                            break;
                        }
                    }


                }

                // The size countdown drops by one on every phase 1 update, hit or not, and the
                // charge alpha rises by 1/60.
                scale -= 1;
                node.alpha = node.alpha + 0.016666668f;                
            }

            // Phase 2 spawns an explosion each time it runs. A beam that keeps hitting, or whose
            // spheres stay outside the map, re-enters phase 2 on every update.
            if (node.phase == 2)
            {
                // The impact point is clamped to ±1000 on X and Z. The explosion is then appended
                // to task_buffer with the current count as its index.
                col_target.Center.X = MathHelper.Clamp(col_target.Center.X, -1000.0f, 1000.0f);
                col_target.Center.Z = MathHelper.Clamp(col_target.Center.Z, -1000.0f, 1000.0f);
                ingame.task_buffer.Add(ingame.task_effect_explosion1.Add_task(ingame.task_buffer.Count, col_target.Center));
                // The sound plays only on updates where the countdown is a multiple of 30, such as
                // 240 or 210.
                int cnt = scale % 30;
                if (cnt == 0)
                {
                    // Single-player mode plays positional audio from the beam origin relative to
                    // game.listener. Other modes play the cue without 3D placement.
                    if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                    {
                        game.emitter.Position = node.pos;
                        Cue sound = game.XACTSB.GetCue("bom32");
                        sound.Apply3D(game.listener, game.emitter);
                        sound.Play();
                    }
                    else
                    {
                        game.XACTSB.GetCue("bom32").Play();
                    }
                }
                // After an impact the beam returns to phase 1 and keeps firing until the countdown
                // is 0 or less. It is then marked dead in this same call.
                if (scale <= 0)
                {
                    node.phase = 3;
                }
                else
                {
                    node.phase = 1;
                }
            }
            if (node.phase == 3)
            {
                node.node_live = 0;
            }


            // The locals are written back as invariant strings so the decremented countdown
            // carries into the next update.
            node.data[0] = lifetime.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[1] = speed.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[2] = dmg.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[3] = scale.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
