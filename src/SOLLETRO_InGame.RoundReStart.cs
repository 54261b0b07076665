/*
 * Rebuilds the playfield at the start of every round. It first resets the round counters and
 * flags, then empties task_buffer and re-registers every task in a fixed order. The map or stage
 * task goes first, followed by the item pickups read from that map's own data strings and any
 * walls, rails or skybox of that stage. Next come the tanks and their cameras for the current game
 * mode, and last the per-player HUD tasks. The tasknum_map and tasknum_p1–p4 fields record buffer
 * indices at the moment each task is added. The item loop and every CCamera rely on those indices,
 * so the append order matters.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Globalization;

namespace XNA_TANK
{
    public partial class SOLLETRO_InGame : Microsoft.Xna.Framework.DrawableGameComponent
    {
        
        /// <summary>
        /// Resets all per-round state and repopulates task_buffer from scratch. Any task that lived
        /// in the buffer during the previous round is gone after this call. Only the objects
        /// created here, plus the shared task templates such as task_item_ammo or task_lifebar,
        /// take part in the new round. Which blocks run is decided by drawmapnum, gamemode,
        /// Game1.ActiveControlDevice and the four Game1.Px_isentried flags. All of these must be
        /// set before the call. The method returns nothing and signals failure only through
        /// exceptions from parsing or indexing.
        /// </summary>
        void RoundReStart()
        {
            //初期化
            flg_p1respawn = false;
            // The four respawn flags are cleared together with the P1 flag above, so no slot
            // starts the new round with its flag still set from the previous one.
            flg_p2respawn = false;
            flg_p3respawn = false;
            flg_p4respawn = false;
            // The countdown is reloaded from timelimit rather than continued, so every round gets
            // the full limit no matter how much time the last round had left.
            cnt_timeleft = timelimit;       //残り時間
            flg_roundover = false;          //ラウンドオーバーフラグ発動
            // The round-over display counter is refilled here while flg_roundover is cleared, so
            // the next time a round ends its display begins from the full roundoverviewtime.
            cnt_roundoverviewtime = roundoverviewtime;
            // view1 is set and view3 cleared, so the round-start display state begins from view1
            // regardless of which of these flags the previous round left set.
            flg_roundstartview1 = true;
            flg_roundstartview3 = false;
            //スコア初期化
            cnt_p1score = 0;
            // All four score counters are zeroed together with P1's. A score earned in one round
            // therefore never carries into the next one from here.
            cnt_p2score = 0;
            cnt_p3score = 0;
            cnt_p4score = 0;
            //エンジン音停止
            StopTankSound(true);

            //DrawTask一時全開放
            task_buffer.Clear();
            //タスクをザコ戦用に変更
            if (gamemode == SINGLE_PLAY && cnt_CurrentStageNum <= MAX_SINGLEPLAY_STAGE_NUM)
            {
                // In single play the map comes from the stage sheet, which is indexed from zero
                // while stage numbers count from one. Stage 1 reads stageoderseet[0]. Past
                // MAX_SINGLEPLAY_STAGE_NUM, and in every multiplayer mode, drawmapnum keeps
                // whatever value it already holds.
                drawmapnum = stageoderseet[cnt_CurrentStageNum - 1].MapNum;
            }

            // Every map and stage reference is dropped before the switch below creates exactly one
            // of them. Afterwards only the field for the selected map, and any wall, rail or
            // skybox that map adds, is non-null.
            task_map01 = null;
            task_map02 = null;
            task_map03 = null;
            task_stage1 = null;
            task_stage2 = null;
            task_stage2_wall = null;
            task_stage3 = null;
            task_stage4 = null;
            task_stage4_wall = null;
            task_stage5 = null;
            task_stage5_Rail = null;
            task_stage5_skybox = null;
            task_last_stage = null;

            //オブジェクトタスク登録
            tasknum_map = task_buffer.Count;
            // Because task_buffer was just cleared, tasknum_map is 0. The map task added in each
            // case lands at index 0, which is where the item loop reads its data from. A
            // drawmapnum outside 0–8 matches no case, so no map, item or wall tasks are added at
            // all.
            switch (drawmapnum)
            {
                // Stage 1 adds only its ground task and the item pickups listed in that task's
                // data. No walls or other fixed objects are added for this map.
                case 0:
                    task_stage1 = new CStage1(this);
                    // Add_task receives task_buffer.Count, which is the index the returned task
                    // will occupy once it is appended. Here that is 0, the same slot tasknum_map
                    // points to.
                    task_buffer.Add(task_stage1.Add_task(task_buffer.Count));
                    {
                        // One four-float buffer is reused for every item line. A line with more
                        // than four comma-separated fields throws IndexOutOfRangeException. A line
                        // with fewer fields leaves the trailing slots holding the previous line's
                        // values, or zeros for the first line.
                        float[] v = new float[4];
                        // The item count is read from the map task's data at ITEM_COUNT. The
                        // condition item_no <= item_count - 1 runs the loop item_count times, so a
                        // count of 0 or less adds no items. A non-numeric count throws
                        // FormatException.
                        for (int item_count = int.Parse(task_buffer[tasknum_map].data[CStage1.ITEM_COUNT], CultureInfo.InvariantCulture), item_no = 0; item_no <= item_count - 1; item_no++)
                        {
                            int i = 0;
                            // Each item is one comma-separated line stored at ITEM_ORDER1 +
                            // item_no. The lines are consecutive, so item 2 is read from
                            // ITEM_ORDER1 + 2. For example, the line "0,100,200,0" fills v with
                            // {0, 100, 200, 0}.
                            foreach (string s in task_buffer[tasknum_map].data[CStage1.ITEM_ORDER1 + item_no].Split(','))
                            {
                                // Parsing with InvariantCulture means the data must always use '.'
                                // as the decimal separator, whatever the machine's locale. A field
                                // that is not a number throws FormatException and aborts the
                                // rebuild.
                                v[i] = float.Parse(s, CultureInfo.InvariantCulture);
                                i++;
                            }
                            // The first field is truncated to an int and used as the item type.
                            // Only type 0 is handled. Lines with any other type are read and then
                            // skipped without adding a task.
                            switch ((int)v[0])
                            {
                                case 0:
                                    // Type 0 adds an ammo pickup from the shared task_item_ammo at
                                    // the position in the remaining three fields. The line
                                    // "0,100,200,0" places a pickup at (100, 200, 0), at the next
                                    // free buffer index.
                                    task_buffer.Add(task_item_ammo.Add_task(task_buffer.Count, new Vector3(v[1], v[2], v[3])));
                                    break;
                            }
                        }
                    }
                    break;

                // Stage 2 uses the same item parsing against CStage2's own ITEM_COUNT and
                // ITEM_ORDER1 keys, then adds four wall pieces.
                case 1:
                    task_stage2 = new CStage2(this);
                    // The stage task lands at index 0 before any item is read, because the loop
                    // below reads its data back through task_buffer[tasknum_map].
                    task_buffer.Add(task_stage2.Add_task(task_buffer.Count));
                    {
                        float[] v = new float[4];
                        for (int item_count = int.Parse(task_buffer[tasknum_map].data[CStage2.ITEM_COUNT], CultureInfo.InvariantCulture), item_no = 0; item_no <= item_count - 1; item_no++)
                        {
                            int i = 0;
                            foreach (string s in task_buffer[tasknum_map].data[CStage2.ITEM_ORDER1 + item_no].Split(','))
                            {
                                v[i] = float.Parse(s, CultureInfo.InvariantCulture);
                                i++;
                            }
                            switch ((int)v[0])
                            {
                                case 0:
                                    task_buffer.Add(task_item_ammo.Add_task(task_buffer.Count, new Vector3(v[1], v[2], v[3])));
                                    break;
                            }
                        }
                    }

                    // The walls are appended after all item pickups, so their buffer indices
                    // depend on how many items the map data listed.
                    task_stage2_wall = new CStage2_wall(this);
                    // The four wall positions lie on the line x = y and are mirrored about the
                    // origin. Neighbouring pieces are 2121.33 apart on each axis: 3181.995 −
                    // 1060.665 = 2121.33, and 1060.665 − (−1060.665) = 2121.33.
                    task_buffer.Add(task_stage2_wall.Add_task(task_buffer.Count, new Vector3(-3181.995f, -3181.995f, 0.0f)));
                    task_buffer.Add(task_stage2_wall.Add_task(task_buffer.Count, new Vector3(-1060.665f, -1060.665f, 0.0f)));
                    task_buffer.Add(task_stage2_wall.Add_task(task_buffer.Count, new Vector3(1060.665f, 1060.665f, 0.0f)));
                    task_buffer.Add(task_stage2_wall.Add_task(task_buffer.Count, new Vector3(3181.995f, 3181.995f, 0.0f)));
                    break;

                // Stage 3 adds its ground task and its listed item pickups only, with no extra
                // fixed objects.
                case 2:
                    task_stage3 = new CStage3(this);
                    task_buffer.Add(task_stage3.Add_task(task_buffer.Count));
                    {
                        float[] v = new float[4];
                        for (int item_count = int.Parse(task_buffer[tasknum_map].data[CStage3.ITEM_COUNT], CultureInfo.InvariantCulture), item_no = 0; item_no <= item_count - 1; item_no++)
                        {
                            int i = 0;
                            foreach (string s in task_buffer[tasknum_map].data[CStage3.ITEM_ORDER1 + item_no].Split(','))
                            {
                                v[i] = float.Parse(s, CultureInfo.InvariantCulture);
                                i++;
                            }
                            switch ((int)v[0])
                            {
                                case 0:
                                    task_buffer.Add(task_item_ammo.Add_task(task_buffer.Count, new Vector3(v[1], v[2], v[3])));
                                    break;
                            }
                        }
                    }
                    break;

                // Stage 4 parses its items in the same way and then adds two wall instances from
                // one CStage4_wall object.
                case 3:
                    task_stage4 = new CStage4(this);
                    task_buffer.Add(task_stage4.Add_task(task_buffer.Count));
                    {
                        float[] v = new float[4];
                        for (int item_count = int.Parse(task_buffer[tasknum_map].data[CStage4.ITEM_COUNT], CultureInfo.InvariantCulture), item_no = 0; item_no <= item_count - 1; item_no++)
                        {
                            int i = 0;
                            foreach (string s in task_buffer[tasknum_map].data[CStage4.ITEM_ORDER1 + item_no].Split(','))
                            {
                                v[i] = float.Parse(s, CultureInfo.InvariantCulture);
                                i++;
                            }
                            switch ((int)v[0])
                            {
                                case 0:
                                    task_buffer.Add(task_item_ammo.Add_task(task_buffer.Count, new Vector3(v[1], v[2], v[3])));
                                    break;
                            }
                        }
                    }

                    // Both wall pieces are created from one CStage4_wall, one at the origin and
                    // one 2000 units along y. They are appended after the items.
                    task_stage4_wall = new CStage4_wall(this);
                    task_buffer.Add(task_stage4_wall.Add_task(task_buffer.Count, new Vector3(0.0f, 0.0f, 0.0f)));
                    task_buffer.Add(task_stage4_wall.Add_task(task_buffer.Count, new Vector3(0.0f, 2000f, 0.0f)));
                    break;

                // Stage 5 adds, in order, its ground task, its item pickups, four rail pieces and
                // a skybox task.
                case 4:
                    task_stage5 = new CStage5(this);
                    task_buffer.Add(task_stage5.Add_task(task_buffer.Count));
                    {
                        float[] v = new float[4];
                        for (int item_count = int.Parse(task_buffer[tasknum_map].data[CStage5.ITEM_COUNT], CultureInfo.InvariantCulture), item_no = 0; item_no <= item_count - 1; item_no++)
                        {
                            int i = 0;
                            foreach (string s in task_buffer[tasknum_map].data[CStage5.ITEM_ORDER1 + item_no].Split(','))
                            {
                                v[i] = float.Parse(s, CultureInfo.InvariantCulture);
                                i++;
                            }
                            switch ((int)v[0])
                            {
                                case 0:
                                    task_buffer.Add(task_item_ammo.Add_task(task_buffer.Count, new Vector3(v[1], v[2], v[3])));
                                    break;
                            }
                        }
                    }

                    // The rail positions form two pairs mirrored through the origin: (−3328.195,
                    // −2028.1951) with (3328.195, 2028.1951), and (−1976.065, −676.065) with
                    // (1976.065, 676.065).
                    task_stage5_Rail = new CStage5_Rail(this);
                    task_buffer.Add(task_stage5_Rail.Add_task(task_buffer.Count, new Vector3(-3328.195f, -2028.1951f, 0.0f)));
                    task_buffer.Add(task_stage5_Rail.Add_task(task_buffer.Count, new Vector3(-1976.065f, -676.065f, 0.0f)));
                    task_buffer.Add(task_stage5_Rail.Add_task(task_buffer.Count, new Vector3(1976.065f, 676.065f, 0.0f)));
                    task_buffer.Add(task_stage5_Rail.Add_task(task_buffer.Count, new Vector3(3328.195f, 2028.1951f, 0.0f)));

                    task_stage5_skybox = new CStage5_skybox(this);
                    // The skybox is registered last for this stage, after every rail, and takes
                    // only the buffer index.
                    task_buffer.Add(task_stage5_skybox.Add_task(task_buffer.Count));
                    break;

                // Unlike the other stage classes, CLast_Stage is constructed with game as well as
                // this. Its item list is parsed in the same way.
                case 5:
                    task_last_stage = new CLast_Stage(game, this);
                    task_buffer.Add(task_last_stage.Add_task(task_buffer.Count));
                    {
                        float[] v = new float[4];
                        for (int item_count = int.Parse(task_buffer[tasknum_map].data[CLast_Stage.ITEM_COUNT], CultureInfo.InvariantCulture), item_no = 0; item_no <= item_count - 1; item_no++)
                        {
                            int i = 0;
                            foreach (string s in task_buffer[tasknum_map].data[CLast_Stage.ITEM_ORDER1 + item_no].Split(','))
                            {
                                v[i] = float.Parse(s, CultureInfo.InvariantCulture);
                                i++;
                            }
                            switch ((int)v[0])
                            {
                                case 0:
                                    task_buffer.Add(task_item_ammo.Add_task(task_buffer.Count, new Vector3(v[1], v[2], v[3])));
                                    break;
                            }
                        }
                    }
                    break;
                // Values 6–8 select the CMap01–CMap03 maps, which register a ground task and
                // parsed item pickups the same way stages 1 and 3 do.
                case 6://map01
                    task_map01 = new CMap01(this);
                    task_buffer.Add(task_map01.Add_task(task_buffer.Count));
                    {
                        float[] v = new float[4];
                        for (int item_count = int.Parse(task_buffer[tasknum_map].data[CMap01.ITEM_COUNT], CultureInfo.InvariantCulture), item_no = 0; item_no <= item_count - 1; item_no++)
                        {
                            int i = 0;
                            foreach (string s in task_buffer[tasknum_map].data[CMap01.ITEM_ORDER1 + item_no].Split(','))
                            {
                                v[i] = float.Parse(s, CultureInfo.InvariantCulture);
                                i++;
                            }
                            switch ((int)v[0])
                            {
                                case 0:
                                    task_buffer.Add(task_item_ammo.Add_task(task_buffer.Count, new Vector3(v[1], v[2], v[3])));
                                    break;
                            }
                        }
                    }
                    break;
                // Same pattern with CMap02's data keys: map at index 0, then one ammo task per
                // type-0 item line.
                case 7://map02
                    task_map02 = new CMap02(this);
                    task_buffer.Add(task_map02.Add_task(task_buffer.Count));
                    {
                        float[] v = new float[4];
                        for (int item_count = int.Parse(task_buffer[tasknum_map].data[CMap02.ITEM_COUNT], CultureInfo.InvariantCulture), item_no = 0; item_no <= item_count - 1; item_no++)
                        {
                            int i = 0;
                            foreach (string s in task_buffer[tasknum_map].data[CMap02.ITEM_ORDER1 + item_no].Split(','))
                            {
                                v[i] = float.Parse(s, CultureInfo.InvariantCulture);
                                i++;
                            }
                            switch ((int)v[0])
                            {
                                case 0:
                                    task_buffer.Add(task_item_ammo.Add_task(task_buffer.Count, new Vector3(v[1], v[2], v[3])));
                                    break;
                            }
                        }
                    }
                    break;
                // Same pattern with CMap03's data keys; nothing else is added for this map.
                case 8://map03
                    task_map03 = new CMap03(this);
                    task_buffer.Add(task_map03.Add_task(task_buffer.Count));
                    {
                        float[] v = new float[4];
                        for (int item_count = int.Parse(task_buffer[tasknum_map].data[CMap03.ITEM_COUNT], CultureInfo.InvariantCulture), item_no = 0; item_no <= item_count - 1; item_no++)
                        {
                            int i = 0;
                            foreach (string s in task_buffer[tasknum_map].data[CMap03.ITEM_ORDER1 + item_no].Split(','))
                            {
                                v[i] = float.Parse(s, CultureInfo.InvariantCulture);
                                i++;
                            }
                            switch ((int)v[0])
                            {
                                case 0:
                                    task_buffer.Add(task_item_ammo.Add_task(task_buffer.Count, new Vector3(v[1], v[2], v[3])));
                                    break;
                            }
                        }
                    }
                    break;
            }

            // Tanks and cameras are registered after the map and items, so their indices start
            // after the last map-related task. Each tasknum_px is captured just before AddTank, so
            // it holds the index the next appended task will take. The CCamera for that slot is
            // built from that index.
            switch (gamemode)
            {
                case SINGLE_PLAY:
                    //プレイヤー戦車タスク登録
                    switch ((int)Game1.ActiveControlDevice)
                    {
                        // With device index 0, the human plays slot 1 and the enemy takes slot 2.
                        // The enemy always uses the slot after the human's, wrapping from 4 back
                        // to 1 in case 3. Device values outside 0–3 add no tanks at all.
                        case 0:
                            tasknum_p1 = task_buffer.Count;
                            // The human slot's control device is the device index plus one. Index
                            // 0 gives device 1, and index 3 gives device 4.
                            Game1.controldevice_p1 = (int)Game1.ActiveControlDevice + 1;
                            // The human tank takes spawn point 0. The enemy below takes spawn
                            // point 1, so the two never share a starting position.
                            AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                            camera1 = new CCamera(this, tasknum_p1);
                            //ザコ戦車タスク登録
                            tasknum_p2 = task_buffer.Count;
                            Game1.controldevice_p2 = 0;
                            // The enemy's tank type comes from the current stage's sheet entry,
                            // indexed with cnt_CurrentStageNum − 1 as above. Its control device is
                            // 0.
                            AddTank(stageoderseet[cnt_CurrentStageNum - 1].EnemyTankNum, 2, CalcRespawnPos(1), Game1.controldevice_p2);
                            camera2 = new CCamera(this, tasknum_p2);
                            break;

                        // Device index 1: the human uses slot 2 with P2_UseTank, and the enemy is
                        // placed in slot 3.
                        case 1:
                            tasknum_p2 = task_buffer.Count;
                            Game1.controldevice_p2 = (int)Game1.ActiveControlDevice + 1;
                            AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(0), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                            camera2 = new CCamera(this, tasknum_p2);
                            //ザコ戦車タスク登録
                            tasknum_p3 = task_buffer.Count;
                            Game1.controldevice_p3 = 0;
                            AddTank(stageoderseet[cnt_CurrentStageNum - 1].EnemyTankNum, 3, CalcRespawnPos(1), Game1.controldevice_p3);
                            camera3 = new CCamera(this, tasknum_p3);
                            break;

                        // Device index 2: the human uses slot 3 with P3_UseTank, and the enemy
                        // goes into slot 4.
                        case 2:
                            tasknum_p3 = task_buffer.Count;
                            Game1.controldevice_p3 = (int)Game1.ActiveControlDevice + 1;
                            AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(0), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                            camera3 = new CCamera(this, tasknum_p3);
                            //ザコ戦車タスク登録
                            tasknum_p4 = task_buffer.Count;
                            Game1.controldevice_p4 = 0;
                            AddTank(stageoderseet[cnt_CurrentStageNum - 1].EnemyTankNum, 4, CalcRespawnPos(1), Game1.controldevice_p4);
                            camera4 = new CCamera(this, tasknum_p4);
                            break;

                        // Device index 3: the human uses slot 4, and the enemy wraps around into
                        // slot 1, so tasknum_p4 is lower than tasknum_p1 in the buffer.
                        case 3:
                            tasknum_p4 = task_buffer.Count;
                            Game1.controldevice_p4 = (int)Game1.ActiveControlDevice + 1;
                            AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(0), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                            camera4 = new CCamera(this, tasknum_p4);
                            //ザコ戦車タスク登録
                            tasknum_p1 = task_buffer.Count;
                            Game1.controldevice_p1 = 0;
                            AddTank(stageoderseet[cnt_CurrentStageNum - 1].EnemyTankNum, 1, CalcRespawnPos(1), Game1.controldevice_p1);
                            camera1 = new CCamera(this, tasknum_p1);
                            break;
                    }
                    break;
                // Team battle always registers all four tanks with spawn points 0–3 in slot order.
                // The else-if chain picks only the first entered slot, P1 before P2 before P3
                // before P4. If no slot is entered, no tank or camera is created.
                case MULTI_PLAY_1://チームバトル
                    // When P1 is entered, P1 gets device 1 and every other slot gets 0, even if
                    // P2–P4 are entered too.
                    if (Game1.P1_isentried)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 1;
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 0;
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 0;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 0;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    else if (Game1.P2_isentried == true)
                    {
                        // Only P2 among the entered players is considered here. P1, P3 and P4 are
                        // set to device 0.
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 0;
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        // controldevice_p2 is not assigned in this branch, so the tank is created
                        // with whatever value it already holds.
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 0;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 0;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    else if (Game1.P3_isentried == true)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 0;
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 0;
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        // As with P2 above, controldevice_p3 is passed as it stands, while the
                        // other three slots are set to 0.
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 0;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    else if (Game1.P4_isentried == true)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 0;
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 0;
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 0;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        // controldevice_p4 is passed without being assigned in this branch; P1–P3
                        // are set to 0 just above.
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    break;
                // These six independent ifs each require exactly two entered slots, one per pair.
                // At most one of them can match. With any other number of entered players, this
                // mode creates no tanks or cameras.
                case MULTI_PLAY_2://プレイヤーVSプレイヤーチーム対抗戦
                    // P1 and P2 entered: each entered slot gets its own number as its device (1
                    // and 2), and P3 and P4 get 0. All four tanks are still created.
                    if (Game1.P1_isentried == true && Game1.P2_isentried == true && Game1.P3_isentried == false && Game1.P4_isentried == false)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 1;                    //キーボードはオフ
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 2;                     //パッドは、P1に接続して、進んだパッドを割り当てるようにする。
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 0;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 0;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    // P1 and P3 entered: devices 1 and 3 for those slots and 0 for P2 and P4. Each
                    // slot keeps its fixed spawn index.
                    if (Game1.P1_isentried == true && Game1.P2_isentried == false && Game1.P3_isentried == true && Game1.P4_isentried == false)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 1;                    //キーボードはオフ
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 0;                     //パッドは、P1に接続して、進んだパッドを割り当てるようにする。
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 3;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 0;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    // P1 and P4 entered: P4 takes device 4, and P2 and P3 stay at 0.
                    if (Game1.P1_isentried == true && Game1.P2_isentried == false && Game1.P3_isentried == false && Game1.P4_isentried == true)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 1;                    //キーボードはオフ
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 0;                     //パッドは、P1に接続して、進んだパッドを割り当てるようにする。
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 0;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 4;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    // P2 and P3 entered: P1 is set to 0, and the entered slots take devices 2 and
                    // 3.
                    if (Game1.P1_isentried == false && Game1.P2_isentried == true && Game1.P3_isentried == true && Game1.P4_isentried == false)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 0;                    //キーボードはオフ
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 2;                     //パッドは、P2に接続して、進んだパッドを割り当てるようにする。
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 3;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 0;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    // P2 and P4 entered: devices 2 and 4, with P1 and P3 at 0.
                    if (Game1.P1_isentried == false && Game1.P2_isentried == true && Game1.P3_isentried == false && Game1.P4_isentried == true)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 0;                    //キーボードはオフ
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 2;                     //パッドは、P2に接続して、進んだパッドを割り当てるようにする。
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 0;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 4;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    // P3 and P4 entered: devices 3 and 4, with the first two slots at 0.
                    if (Game1.P1_isentried == false && Game1.P2_isentried == false && Game1.P3_isentried == true && Game1.P4_isentried == true)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 0;                    //キーボードはオフ
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 0;                     //パッドは、P1に接続して、進んだパッドを割り当てるようにする。
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 3;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 4;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    break;
                // Mixed-team mode matches exactly three entered slots through four mutually
                // exclusive ifs. Any other count creates no tanks. The entered slots get their own
                // slot numbers as devices, and the single left-out slot gets 0.
                case MULTI_PLAY_3://プレイヤーVSプレイヤー混成チーム戦
                    if (Game1.P1_isentried == true && Game1.P2_isentried == true && Game1.P3_isentried == true && Game1.P4_isentried == false)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 1;                    //キーボードはオフ
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 2;
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 3;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 0;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    // P1, P2 and P4 entered: P3 is the slot with device 0.
                    if (Game1.P1_isentried == true && Game1.P2_isentried == true && Game1.P3_isentried == false && Game1.P4_isentried == true)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 1;                    //キーボードはオフ
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 2;
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 0;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 4;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    // P1, P3 and P4 entered: P2 alone is set to 0.
                    if (Game1.P1_isentried == true && Game1.P2_isentried == false && Game1.P3_isentried == true && Game1.P4_isentried == true)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 1;                    //キーボードはオフ
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 0;
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 3;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 4;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    // P2, P3 and P4 entered: P1 is set to 0, and the others keep devices 2–4.
                    if (Game1.P1_isentried == false && Game1.P2_isentried == true && Game1.P3_isentried == true && Game1.P4_isentried == true)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 0;                    //キーボードはオフ
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 2;
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 3;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 4;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    break;
                // Every slot is handled on its own here, so all four tanks and cameras are created
                // in every case. Each entered slot gets its slot number as its device and each
                // unentered slot gets 0.
                case MULTI_PLAY_4://alll パッド専用

                    if (Game1.P1_isentried)
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 1;                    //キーボードはオフ
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                    }
                    else
                    {
                        tasknum_p1 = task_buffer.Count;
                        Game1.controldevice_p1 = 0;                    //キーボードはオフ
                        AddTank(Game1.P1_UseTank, 1, CalcRespawnPos(0), Game1.controldevice_p1);    //戦車はこちらで決められるようにする
                        camera1 = new CCamera(this, tasknum_p1);
                    }
                    // P2's device is 2 when entered and 0 otherwise. Its spawn index is always 1.
                    if (Game1.P2_isentried)
                    {
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 2;
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                    }
                    else
                    {
                        tasknum_p2 = task_buffer.Count;
                        Game1.controldevice_p2 = 0;
                        AddTank(Game1.P2_UseTank, 2, CalcRespawnPos(1), Game1.controldevice_p2);    //戦車はこちらで決められるようにする
                        camera2 = new CCamera(this, tasknum_p2);
                    }
                    // P3 uses device 3 when entered and 0 when not, with spawn index 2.
                    if (Game1.P3_isentried)
                    {
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 3;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                    }
                    else
                    {
                        tasknum_p3 = task_buffer.Count;
                        Game1.controldevice_p3 = 0;
                        AddTank(Game1.P3_UseTank, 3, CalcRespawnPos(2), Game1.controldevice_p3);    //戦車はこちらで決められるようにする
                        camera3 = new CCamera(this, tasknum_p3);
                    }
                    // P4 uses device 4 when entered and 0 otherwise, with spawn index 3.
                    if (Game1.P4_isentried)
                    {
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 4;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    else
                    {
                        tasknum_p4 = task_buffer.Count;
                        Game1.controldevice_p4 = 0;
                        AddTank(Game1.P4_UseTank, 4, CalcRespawnPos(3), Game1.controldevice_p4);    //戦車はこちらで決められるようにする
                        camera4 = new CCamera(this, tasknum_p4);
                    }
                    break;
            }
            // The single-play HUD is built for the one human slot only. The player argument is the
            // device index plus one, and the trailing layout argument is 0. Every HUD task is
            // appended after all tanks, so HUD indices never come before tank indices.
            if (gamemode == SINGLE_PLAY)
            {
                // エフェクトタスク登録
                //固定カメラ仕様
                task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, (int)Game1.ActiveControlDevice + 1));
                //コントローラアイコンタスクをキーボードONかで判定して追加
                task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 18, 0), (int)Game1.ActiveControlDevice + 1, 0));

                // ライフバーUIタスク登録
                task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), (int)Game1.ActiveControlDevice + 1, 0));
                //コントローラ1を選択されたタンクを表示
                switch ((int)Game1.ActiveControlDevice)
                {
                    // This switch picks the human slot's chosen tank for the life bar, matching
                    // the slot the tank switch above gave the human. A device index outside 0–3
                    // adds no bar.
                    case 0:
                        // The x position centres the back texture in the window: window width / 2
                        // − texture width / 2. For a hypothetical 800-wide window and a 300-wide
                        // texture, that gives 400 − 150 = 250. The bar and frame reuse the back's
                        // width, so all three line up.
                        task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), (int)Game1.ActiveControlDevice + 1, TankOderSeet[Game1.P1_UseTank], 0));
                        break;
                    case 1:
                        task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), (int)Game1.ActiveControlDevice + 1, TankOderSeet[Game1.P2_UseTank], 0));
                        break;
                    case 2:
                        task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), (int)Game1.ActiveControlDevice + 1, TankOderSeet[Game1.P3_UseTank], 0));
                        break;
                    case 3:
                        task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), (int)Game1.ActiveControlDevice + 1, TankOderSeet[Game1.P4_UseTank], 0));
                        break;

                }
                // The frame is appended after the back and the bar. In task_buffer the order is
                // back, then bar, then frame, at the same position.
                task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), (int)Game1.ActiveControlDevice + 1, 0));

                // MGAmmoUIタスク登録
                task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(757.76f, 438, 0), (int)Game1.ActiveControlDevice + 1, 0));

                // VulcanGuageUIタスク登録
                task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(757.76f, 510, 0), (int)Game1.ActiveControlDevice + 1, 0));
                // The gauge sits inside its frame, offset by 791.552 − 757.76 = 33.792 on x and
                // 525.6 − 510 = 15.6 on y, and is added right after the frame.
                task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(791.552f, 525.6f, 0), (int)Game1.ActiveControlDevice + 1, 0));
            }
            // In team battle every entered slot gets its own HUD set, using the trailing layout
            // argument 1. These ifs are independent, unlike the else-if chain that set up the
            // tanks.
            if (gamemode == MULTI_PLAY_1)
            {
                // The P1 set registers, in order, crosshair, controller icon, life-bar back, bar,
                // frame, ammo count, and then vulcan frame and gauge.
                if (Game1.P1_isentried == true)//P1-CP？ON
                {
                    // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 1));

                    //コントローラアイコンタスクをキーボードONかで判定して追加
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 18, 0), 1, 1));

                    // ライフバーUIタスク登録
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), 1, 1));

                    //コントローラ1を選択されたタンクを表示
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), 1, TankOderSeet[Game1.P1_UseTank], 1));

                    // The frame uses the back texture's width for centring, like the back and the
                    // bar, so all three share one x position.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), 1, 1));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(757.76f, 438, 0), 1, 1));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(757.76f, 510, 0), 1, 1));
                    // The gauge offset from its frame is the same as in single play: 33.792 on x
                    // and 15.6 on y.
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(791.552f, 525.6f, 0), 1, 1));
                }
                // The P2 set has the same eight tasks and positions as P1's, tagged with player 2.
                if (Game1.P2_isentried == true)//P2-CP？ON
                {
                    // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 2));

                    //コントローラアイコンタスクをキーボードONかで判定して追加
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 18, 0), 2, 1));

                    // ライフバーUIタスク登録
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), 2, 1));

                    //コントローラ1を選択されたタンクを表示

                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), 2, TankOderSeet[Game1.P2_UseTank], 1));



                    // P2's frame follows its bar at the same centred x and y 30.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), 2, 1));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(757.76f, 438, 0), 2, 1));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(757.76f, 510, 0), 2, 1));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(791.552f, 525.6f, 0), 2, 1));
                }
                // The P3 set mirrors the others, tagged with player 3, and takes its life-bar tank
                // from P3_UseTank.
                if (Game1.P3_isentried == true)//P3-CP？ON
                {
                    // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 3));

                    //コントローラアイコンタスクをキーボードONかで判定して追加
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 18, 0), 3, 1));

                    // ライフバーUIタスク登録
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), 3, 1));

                    //コントローラ1を選択されたタンクを表示
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), 3, TankOderSeet[Game1.P3_UseTank], 1));


                    // P3's frame is appended after its bar so the three life-bar layers stay in
                    // back, bar, frame order.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), 3, 1));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(757.76f, 438, 0), 3, 1));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(757.76f, 510, 0), 3, 1));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(791.552f, 525.6f, 0), 3, 1));

                }
                // The P4 set is identical in layout, tagged with player 4.
                if (Game1.P4_isentried == true)//P4-CP？ON
                {
                    // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 4));

                    //コントローラアイコンタスクをキーボードONかで判定して追加
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 18, 0), 4, 1));

                    // ライフバーUIタスク登録
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), 4, 1));

                    //コントローラ1を選択されたタンクを表示
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), 4, TankOderSeet[Game1.P4_UseTank], 1));


                    // P4's frame closes the life-bar trio at the shared centred position.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 30, 0), 4, 1));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(757.76f, 438, 0), 4, 1));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(757.76f, 510, 0), 4, 1));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(791.552f, 525.6f, 0), 4, 1));

                }
            }
            // The two-human head-to-head HUD adds each task type twice, once per entered slot,
            // with layout argument 2. Bars sit at y 48, and the ammo and vulcan displays are
            // placed at three quarters of the window width. Only the six two-slot patterns add
            // anything.
            if (gamemode == MULTI_PLAY_2)
            {
                //P1P2参加の敵P3P4
                if (Game1.P1_isentried == true && Game1.P2_isentried == true && Game1.P3_isentried == false && Game1.P4_isentried == false)
                {
                    // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 1));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 2));

                    // In this first pattern the life-bar backs are added before the controller
                    // icons. The other five patterns add the icons first, so buffer order differs
                    // between patterns.
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 1, 2));
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 2, 2));

                    //コントローラアイコンタスクをキーボードONかで判定して追加
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 30, 0), 1, 2));
                    // The controller icons for two-player layouts sit at y 30, lower than the
                    // single-view y of 18.
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 30, 0), 2, 2));

                    // ライフバーUIタスク登録
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 1, TankOderSeet[Game1.P1_UseTank], 2));
                    // Each bar takes its tank entry from its own slot's UseTank, so the two
                    // entered slots can show different tanks.
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 2, TankOderSeet[Game1.P2_UseTank], 2));

                    // The frames are appended after both bars, keeping the back, bar, frame order
                    // per slot.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 1, 2));
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 2, 2));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 219, 0), 1, 2));
                    // The ammo count x is WINDOWSIZE_X × 0.75. For a hypothetical width of 800,
                    // that puts it at 600.
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 219, 0), 2, 2));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 255, 0), 1, 2));
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 255, 0), 2, 2));
                    // The gauge sits 7.8 below its frame at y 255. Its x is a fixed 801.792 rather
                    // than a fraction of the window width.
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(801.792f, 262.8f, 0), 1, 2));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(801.792f, 262.8f, 0), 2, 2));
                }

                //P1P3参加の敵P2P4
                if (Game1.P1_isentried == true && Game1.P2_isentried == false && Game1.P3_isentried == true && Game1.P4_isentried == false)
                {
                    // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 1));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 3));

                    //コントローラアイコンタスクをキーボードONかで判定して追加
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 30, 0), 1, 2));
                    // P1 and P3 pattern: the icons come before the backs, and every task is tagged
                    // with slot 1 or 3.
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 30, 0), 3, 2));

                    // ライフバーUIタスク登録
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 1, 2));
                    // The life-bar backs for slots 1 and 3 share the centred x and y 48.
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 3, 2));

                    // The bars read TankOderSeet through P1_UseTank and P3_UseTank respectively.
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 1, TankOderSeet[Game1.P1_UseTank], 2));
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 3, TankOderSeet[Game1.P3_UseTank], 2));

                    // The frames are added for the same two slots, after the bars.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 1, 2));
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 3, 2));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 219, 0), 1, 2));
                    // The second ammo counter belongs to slot 3, at the same three-quarter
                    // position.
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 219, 0), 3, 2));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 255, 0), 1, 2));
                    // The vulcan frames for slots 1 and 3 are placed at y 255.
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 255, 0), 3, 2));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(801.792f, 262.8f, 0), 1, 2));
                    // The gauges follow both frames, at the fixed x 801.792.
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(801.792f, 262.8f, 0), 3, 2));

                }

                //P1P4参加の敵P2P3
                if (Game1.P1_isentried == true && Game1.P2_isentried == false && Game1.P3_isentried == false && Game1.P4_isentried == true)
                {
                    // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 1));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 4));

                    //コントローラアイコンタスクをキーボードONかで判定して追加
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 30, 0), 1, 2));
                    // P1 and P4 pattern: the icons for slots 1 and 4 at x 133.12 and y 30.
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 30, 0), 4, 2));
                    // ライフバーUIタスク登録
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 1, 2));
                    // Slot 4's life-bar back uses the same centred layout as slot 1's.
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 4, 2));
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 1, TankOderSeet[Game1.P1_UseTank], 2));
                    // Slot 4's bar shows the entry for P4_UseTank.
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 4, TankOderSeet[Game1.P4_UseTank], 2));

                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 1, 2));
                    // The frames for slots 1 and 4 come after their bars.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 4, 2));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 219, 0), 1, 2));
                    // Slot 4's ammo counter is placed at three quarters of the window width.
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 219, 0), 4, 2));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 255, 0), 1, 2));
                    // Slot 4's vulcan frame is at y 255.
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 255, 0), 4, 2));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(801.792f, 262.8f, 0), 1, 2));
                    // Slot 4's gauge is appended last in this pattern.
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(801.792f, 262.8f, 0), 4, 2));
                }

                //P2P3参加の敵P1P4
                if (Game1.P1_isentried == false && Game1.P2_isentried == true && Game1.P3_isentried == true && Game1.P4_isentried == false)
                {   // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 2));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 3));

                    //コントローラアイコンタスクをキーボードONかで判定して追加
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 30, 0), 2, 2));
                    // P2 and P3 pattern: the icons for slots 2 and 3.
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 30, 0), 3, 2));

                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 2, 2));
                    // The backs for slots 2 and 3 are at y 48.
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 3, 2));

                    // ライフバーUIタスク登録
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 2, TankOderSeet[Game1.P2_UseTank], 2));
                    // The bars read the tank entries from P2_UseTank and P3_UseTank.
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 3, TankOderSeet[Game1.P3_UseTank], 2));

                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 2, 2));
                    // The frames follow, in slot order 2 then 3.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 3, 2));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 219, 0), 2, 2));
                    // The ammo counters for slots 2 and 3 share the three-quarter x.
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 219, 0), 3, 2));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 255, 0), 2, 2));
                    // The vulcan frames for the two slots are at y 255.
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 255, 0), 3, 2));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(801.792f, 262.8f, 0), 2, 2));
                    // The gauges for slots 2 and 3 are offset 7.8 below their frames.
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(801.792f, 262.8f, 0), 3, 2));

                }

                //P2P4参加の敵P1P3
                if (Game1.P1_isentried == false && Game1.P2_isentried == true && Game1.P3_isentried == false && Game1.P4_isentried == true)
                {
                    // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 2));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 4));

                    //コントローラアイコンタスクをキーボードONかで判定して追加
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 30, 0), 2, 2));
                    // P2 and P4 pattern: the icons for slots 2 and 4.
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 30, 0), 4, 2));

                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 2, 2));
                    // The life-bar backs for slots 2 and 4.
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 4, 2));

                    // ライフバーUIタスク登録
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 2, TankOderSeet[Game1.P2_UseTank], 2));
                    // The bars take their tank entries from P2_UseTank and P4_UseTank.
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 4, TankOderSeet[Game1.P4_UseTank], 2));

                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 2, 2));
                    // The frames for slots 2 and 4 come after their bars.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 4, 2));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 219, 0), 2, 2));
                    // The ammo counters for slots 2 and 4.
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 219, 0), 4, 2));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 255, 0), 2, 2));
                    // The vulcan frames for slots 2 and 4.
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 255, 0), 4, 2));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(801.792f, 262.8f, 0), 2, 2));
                    // The gauges for slots 2 and 4 close this pattern.
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(801.792f, 262.8f, 0), 4, 2));

                }

                //P3P4参加の敵P1P2
                if (Game1.P1_isentried == false && Game1.P2_isentried == false && Game1.P3_isentried == true && Game1.P4_isentried == true)
                {   // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 3));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 4));

                    //コントローラアイコンタスクをキーボードONかで判定して追加
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 30, 0), 3, 2));
                    // P3 and P4 pattern: the icons for the last two slots.
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(133.12f, 30, 0), 4, 2));

                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 3, 2));
                    // The backs for slots 3 and 4 at the centred x and y 48.
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 4, 2));

                    // ライフバーUIタスク登録
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 3, TankOderSeet[Game1.P3_UseTank], 2));
                    // The bars read the tank entries from P3_UseTank and P4_UseTank.
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 4, TankOderSeet[Game1.P4_UseTank], 2));

                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 3, 2));
                    // The frames for slots 3 and 4.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 2 - task_lifebar_back.texture.Width / 2, 48, 0), 4, 2));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 219, 0), 3, 2));
                    // The ammo counters for slots 3 and 4.
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 219, 0), 4, 2));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 255, 0), 3, 2));
                    // The vulcan frames for slots 3 and 4.
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X * 0.75f, 255, 0), 4, 2));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(801.792f, 262.8f, 0), 3, 2));
                    // The gauges for slots 3 and 4 end the two-player HUD setup.
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(801.792f, 262.8f, 0), 4, 2));
                }
            }
            // The three-human HUD uses layout argument 3 and quarter-width positions. Icons sit at
            // x 46.08, the ammo and vulcan displays at x 348.16, and bars at y 48. Only the four
            // exact three-slot patterns add tasks; the one slot left out gets none.
            if (gamemode == MULTI_PLAY_3)
            {
                //P1P2P3参加の敵P4
                if (Game1.P1_isentried == true && Game1.P2_isentried == true && Game1.P3_isentried == true && Game1.P4_isentried == false)
                {
                    // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 1));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 2));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 3));

                    //コントローラアイコンタスクをキーボードONかで判定して追加
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 1, 3));
                    // Slots 1, 2 and 3 each get an icon at the same local position. Only the slot
                    // argument tells them apart.
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 2, 3));
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 3, 3));

                    // ライフバーUIタスク登録
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 1, 3));
                    // The bar x is window width / 4 − texture width / 4. For a hypothetical
                    // 800-wide window and a 300-wide texture, that gives 200 − 75 = 125, one
                    // quarter of the two-player centred value.
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 2, 3));
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 3, 3));
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 1, TankOderSeet[Game1.P1_UseTank], 3));
                    // Each bar reads its own slot's UseTank entry from TankOderSeet.
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 2, TankOderSeet[Game1.P2_UseTank], 3));
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 3, TankOderSeet[Game1.P3_UseTank], 3));

                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 1, 3));
                    // The frames reuse the quarter-width formula based on the back texture, so
                    // they stay aligned with the backs and bars.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 2, 3));
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 3, 3));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 1, 3));
                    // The ammo counters sit at the fixed x 348.16 and y 219 for every entered
                    // slot.
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 2, 3));
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 3, 3));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 1, 3));
                    // The vulcan frames are at y 255, 36 below the ammo counters.
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 2, 3));
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 3, 3));

                    // The gauges are offset from their frames by 365.056 − 348.16 = 16.896 on x
                    // and 7.8 on y.
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 1, 3));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 2, 3));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 3, 3));

                }

                //P1P2P4参加の敵P3
                if (Game1.P1_isentried == true && Game1.P2_isentried == true && Game1.P3_isentried == false && Game1.P4_isentried == true)
                {
                    // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 1));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 2));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 4));

                    //コントローラアイコンタスクをキーボードONかで判定して追加
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 1, 3));
                    // P1, P2 and P4 pattern: slot 4's icon replaces slot 3's.
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 2, 3));
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 4, 3));

                    // ライフバーUIタスク登録
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 1, 3));
                    // The backs for slots 1, 2 and 4.
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 2, 3));
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 4, 3));
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 1, TankOderSeet[Game1.P1_UseTank], 3));
                    // The bars take their entries from P1, P2 and P4_UseTank.
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 2, TankOderSeet[Game1.P2_UseTank], 3));
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 4, TankOderSeet[Game1.P4_UseTank], 3));

                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 1, 3));
                    // The frames follow the bars for the same three slots.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 2, 3));
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 4, 3));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 1, 3));
                    // The ammo counters for slots 1, 2 and 4.
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 2, 3));
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 4, 3));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 1, 3));
                    // The vulcan frames for slots 1, 2 and 4.
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 2, 3));
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 4, 3));

                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 1, 3));
                    // The gauges for slots 1, 2 and 4 complete the pattern.
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 2, 3));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 4, 3));

                }

                //P1P3P4参加の敵P2
                if (Game1.P1_isentried == true && Game1.P2_isentried == false && Game1.P3_isentried == true && Game1.P4_isentried == true)
                {
                    // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 1));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 3));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 4));

                    // P1, P3 and P4 pattern: the icons at x 46.08, with slot 2 left out.
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 1, 3));
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 3, 3));
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 4, 3));

                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 1, 3));
                    // The backs for slots 1, 3 and 4.
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 3, 3));
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 4, 3));

                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 1, TankOderSeet[Game1.P1_UseTank], 3));
                    // The bars use the tank entries from P1, P3 and P4_UseTank.
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 3, TankOderSeet[Game1.P3_UseTank], 3));
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 4, TankOderSeet[Game1.P4_UseTank], 3));

                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 1, 3));
                    // The frames are aligned with the quarter-width backs.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 3, 3));
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 4, 3));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 1, 3));
                    // The ammo counters for slots 1, 3 and 4.
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 3, 3));
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 4, 3));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 1, 3));
                    // The vulcan frames for the same three slots.
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 3, 3));
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 4, 3));

                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 1, 3));
                    // The gauges at the 16.896 x offset from their frames.
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 3, 3));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 4, 3));
                }

                //P2P3P4参加の敵P1
                if (Game1.P1_isentried == false && Game1.P2_isentried == true && Game1.P3_isentried == true && Game1.P4_isentried == true)
                {
                    // エフェクトタスク登録
                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 2));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 3));

                    //固定カメラ仕様
                    task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 4));

                    //コントローラーアイコンタスクをキーボードONかで判定して追加
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 2, 3));
                    // P2, P3 and P4 pattern: icons for every slot except 1.
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 3, 3));
                    task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 4, 3));

                    // ライフバーUIタスク登録
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 2, 3));
                    // The backs for slots 2, 3 and 4.
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 3, 3));
                    task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 4, 3));

                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 2, TankOderSeet[Game1.P2_UseTank], 3));
                    // The bars take their entries from P2, P3 and P4_UseTank.
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 3, TankOderSeet[Game1.P3_UseTank], 3));
                    task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 4, TankOderSeet[Game1.P4_UseTank], 3));

                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 2, 3));
                    // The frames for slots 2, 3 and 4.
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 3, 3));
                    task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 4, 3));

                    // MGAmmoUIタスク登録
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 2, 3));
                    // The ammo counters for slots 2, 3 and 4.
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 3, 3));
                    task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 4, 3));

                    // VulcanGuageUIタスク登録
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 2, 3));
                    // The vulcan frames for slots 2, 3 and 4.
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 3, 3));
                    task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 4, 3));

                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 2, 3));
                    // The gauges for slots 2, 3 and 4.
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 3, 3));
                    task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 4, 3));
                }
            }
            // In the all-pad mode all four slots get a full HUD set with layout argument 4. The
            // entry flags are not checked, matching the tank setup above, which creates all four
            // tanks in this mode.
            if (gamemode == MULTI_PLAY_4)
            {
                // エフェクトタスク登録
                //固定カメラ仕様
                task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 1));

                //固定カメラ仕様
                task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 2));

                //固定カメラ仕様
                task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 3));

                //固定カメラ仕様
                task_buffer.Add(task_effect_cresshair1.Add_task(task_buffer.Count, 4));

                //コントローラアイコンタスクをキーボードONかで判定して追加
                task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 1, 4));
                // The icons for slots 2–4 are at the same local position as slot 1's, told apart
                // only by the slot argument.
                task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 2, 4));
                task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 3, 4));
                task_buffer.Add(task_controller_icon.Add_task(task_buffer.Count, new Vector3(46.08f, 30, 0), 4, 4));

                // ライフバーUIタスク登録
                task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 1, 4));
                // The life-bar backs for all four slots use the quarter-width formula at y 48.
                task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 2, 4));
                task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 3, 4));
                task_buffer.Add(task_lifebar_back.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 4, 4));

                task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 1, TankOderSeet[Game1.P1_UseTank], 4));
                // Each bar reads its own slot's UseTank entry, so all four chosen tanks are shown.
                task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 2, TankOderSeet[Game1.P2_UseTank], 4));
                task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 3, TankOderSeet[Game1.P3_UseTank], 4));
                task_buffer.Add(task_lifebar.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 4, TankOderSeet[Game1.P4_UseTank], 4));

                task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 1, 4));
                // The frames are added for every slot after all four bars.
                task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 2, 4));
                task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 3, 4));
                task_buffer.Add(task_lifebar_frame.Add_task(task_buffer.Count, new Vector3(WINDOWSIZE_X / 4 - task_lifebar_back.texture.Width / 4, 48, 0), 4, 4));

                // MGAmmoUIタスク登録
                task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 1, 4));
                // The ammo counters for every slot are at x 348.16 and y 219.
                task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 2, 4));
                task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 3, 4));
                task_buffer.Add(task_ammocnt.Add_task(task_buffer.Count, new Vector3(348.16f, 219, 0), 4, 4));

                // VulcanGuageUIタスク登録
                task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 1, 4));
                // The vulcan frames for every slot are at y 255.
                task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 2, 4));
                task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 3, 4));
                task_buffer.Add(task_valcan_frame.Add_task(task_buffer.Count, new Vector3(348.16f, 255, 0), 4, 4));

                task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 1, 4));
                // The gauges for all four slots are the final tasks appended by the rebuild.
                task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 2, 4));
                task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 3, 4));
                task_buffer.Add(task_valcan_gauge.Add_task(task_buffer.Count, new Vector3(365.056f, 262.8f, 0), 4, 4));
            }
        }


    }
}
