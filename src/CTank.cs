/*
 * Runs one tank in the game's task list, whether a gamepad or the CPU logic drives it. Add_task
 * builds the tank's Task_node, fills its data array with per-tank state as invariant-culture
 * strings and hooks CTank_move as its work delegate. Each CTank_move call parses those strings
 * into locals, gathers inputs, moves and fires, resolves collisions against other tanks, the arena
 * box and map boxes, then writes every slot back. The node's phase steps from active (1) through a
 * death step (2) to timed removal (3). Shared state lives on the SOLLETRO_InGame object:
 * task_buffer, player task indices, respawn flags, cameras and per-player engine cues.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using XNA_tasklist_test;

namespace XNA_TANK
{
    /// <summary>
    /// Keeps no per-tank state between frames apart from its random generator. Everything that must
    /// persist lives in each node's data strings, which CTank_move round-trips, and the remaining
    /// fields are scratch values that are reset inside that call before use.
    /// </summary>
    public class CTank
    {
        /// <summary>
        /// Named indices into Task_node.data. Other slots are addressed by bare numbers. The same
        /// index appears in Add_task, in the parse block at the top of CTank_move and in the
        /// write-back at its end, so moving a slot means changing all three places.
        /// </summary>
        public const int CNT_TANKDELLTIME = 18;
        public const int CNT_VALCAN_INTERVAL = 19;
        public const int CNT_VALCAN_HEAT_LEVEL = 21;
        /// <summary>
        /// Holds the text of a bool. bool.Parse ignores case, so both the "True" written for
        /// FLG_GODMODE and the "false" written here parse correctly.
        /// </summary>
        public const int FLG_ISOVERHEAT = 22;
        /// <summary>
        /// Starts as "True" with CNT_GODMODETIME at 300, so a new tank skips tank-to-tank contact
        /// until that counter runs out near the end of CTank_move.
        /// </summary>
        public const int FLG_GODMODE = 23;
        public const int CNT_GODMODETIME = 24;
        /// <summary>
        /// Hit points as text. CTank_move reads this value to choose the CPU standoff range and the
        /// smoke rate, but it never writes a new value into the slot.
        /// </summary>
        public const int HP = 9;
        /// <summary>
        /// Main-gun rounds. The count starts at 5 and drops by one per attack-1 shot; a CPU tank
        /// with none left steers toward visible "item_ammo" nodes.
        /// </summary>
        public const int AMMO_CNT = 17;

        /// <summary>
        /// Owns the sound bank XACTSB and the shared 3D audio emitter and listener, which each tank
        /// repositions before it plays a positional sound.
        /// </summary>
        Game1 game;
        /// <summary>
        /// The running match. It holds task_buffer, which contains every node including this tank,
        /// the map and the player tanks, together with the player task indices, respawn flags,
        /// cameras, game mode and the per-player engine cues that this class replaces and plays.
        /// </summary>
        SOLLETRO_InGame ingame;
        /// <summary>
        /// Distance from a CPU tank to its target. It is recomputed just before range keeping and
        /// read only inside CTank_move.
        /// </summary>
        double distance;
        /// <summary>
        /// Per-frame control inputs: left stick for movement, right stick for turning, and the
        /// right and left triggers for attacks 1 and 2, or the values the CPU logic writes instead.
        /// All are cleared at the start of every CTank_move call.
        /// </summary>
        Vector2 moveval, turnval;
        float attackval1, attackval2;
        /// <summary>
        /// Seeded from Environment.TickCount at construction. It supplies random target picks in
        /// multi play and the smoke offsets and angles.
        /// </summary>
        int seed;
        Random rnd;
        /// <summary>
        /// Scratch state for the CPU line-of-fire test: the ray, the nearest hit distance found so
        /// far, and whether that nearest hit is a tank rather than a map box.
        /// </summary>
        Ray ray;
        float raypick_lengs;
        bool IsPickTank;

        /// <summary>
        /// Only stores the two references and sets up the random generator and the scratch pick
        /// state; no node exists until Add_task is called.
        /// </summary>
        public CTank(Game1 game, SOLLETRO_InGame ingame)
        {
            this.game = game;
            this.ingame = ingame;
            seed = Environment.TickCount;
            rnd = new Random(seed);
            ray = new Ray();
            raypick_lengs = float.MaxValue;
            IsPickTank = false;
        }

        /// <summary>
        /// Builds a tank node at init_pos that turns to face the world origin, loads the model
        /// chosen by tankoder.TankKind, fetches an engine cue for the player slot named by
        /// node_subtype and fills the data slots from tankoder and fixed starting values. task_num
        /// becomes node_num, which CTank_move compares with the player task indices; padnum goes
        /// into slot 10 and selects gamepad 1 to 4 or CPU control.
        /// </summary>
        public Task_node Add_task(int task_num, string node_subtype, Vector3 init_pos, int padnum, SOLLETRO_InGame.TankOder tankoder)
        {
            Task_node node_buffer = new Task_node();
            
            node_buffer.node_num = task_num;
            node_buffer.node_live = 1;
            node_buffer.node_type = SOLLETRO_InGame.MODEL;
            node_buffer.node_subtype = node_subtype;
            node_buffer.node_visible = true;

            node_buffer.pos = init_pos;
            // A turn limit of 180 never clamps, because wrapped differences lie within ±π, so the
            // full yaw toward Vector3.Zero is added at once. Example: a tank spawned at (100,0,0)
            // from yaw 0 receives yaw -π/2, which points the rotated local +Z axis along -X,
            // toward the origin.
            node_buffer.angle.Y += TurnToFace(node_buffer.pos, Vector3.Zero, node_buffer.angle.Y, 180);
            node_buffer.angle.X = 0;
            node_buffer.angle.Z = 0;
            // Scale 10 also sets the collision radius below: 4 × 10 gives 40. CTank_move doubles
            // that radius to inset the arena box.
            node_buffer.scale = new Vector3(10, 10, 10);
            // Half transparency matches the god mode that starts in slot 23; CTank_move sets alpha
            // back to 1 when that period ends.
            node_buffer.alpha = 0.5f;
            node_buffer.model = null;
            // Phase 1 is the active state that most of CTank_move handles; phases 2 and 3 are the
            // death step and the removal countdown.
            node_buffer.phase = 1;
            node_buffer.coli_cercle.Center = node_buffer.pos;
            node_buffer.coli_cercle.Radius = 4.0f * node_buffer.scale.X;

            // TankKind values 0 to 4 select a model; any other value leaves model null.
            switch (tankoder.TankKind)
            {
                case 0:
                    node_buffer.model = ingame.Game.Content.Load<Model>("Content//model//TANK01");
                    break;
                case 1:
                    node_buffer.model = ingame.Game.Content.Load<Model>("Content//model//TANK02");
                    break;
                case 2:
                    node_buffer.model = ingame.Game.Content.Load<Model>("Content//model//TANK03");
                    break;
                case 3:
                    node_buffer.model = ingame.Game.Content.Load<Model>("Content//model//TANK01BL");
                    break;
                case 4:
                    node_buffer.model = ingame.Game.Content.Load<Model>("Content//model//TANK04");
                    break;
            }

            // The cue for this player slot is only fetched here, not played. CTank_move starts it
            // on the first active frame, because IsPlaying is false for a cue that has never been
            // played. A node_subtype other than Player1 to Player4 gets no cue.
            if (node_buffer.node_subtype == "Player1")
            {
                ingame.SE_P1Move = game.XACTSB.GetCue("mecha21");
            }

            if (node_buffer.node_subtype == "Player2")
            {
                ingame.SE_P2Move = game.XACTSB.GetCue("mecha21");                
            }

            if (node_buffer.node_subtype == "Player3")
            {
                ingame.SE_P3Move = game.XACTSB.GetCue("mecha21");
            }

            if (node_buffer.node_subtype == "Player4")
            {
                ingame.SE_P4Move = game.XACTSB.GetCue("mecha21");
            }

            // Slot 0 is the attack-1 cooldown a, in frames. A starting value of 60 means the first
            // main-gun shot can come no earlier than the 61st active frame.
            node_buffer.data[0] = 60.ToString(System.Globalization.CultureInfo.InvariantCulture);                                   //     a : int            node buffer1
            // Slots 1 and 2 come from tankoder: b multiplies stick input into movement, and c is
            // the turn per frame in radians.
            node_buffer.data[1] = tankoder.Speed.ToString(System.Globalization.CultureInfo.InvariantCulture);                      //     b : float
            node_buffer.data[2] = tankoder.RotationSpeed.ToString(System.Globalization.CultureInfo.InvariantCulture);              //     c : float
            // Slot 3 is the rumble countdown d, in frames.
            node_buffer.data[3] = 0.ToString(System.Globalization.CultureInfo.InvariantCulture);                                    //     d : Time tick   
            // Slot 4 is the hover direction flag e; false means the tank first sinks toward height
            // 1.
            node_buffer.data[4] = "false";                                                                                          //     e : bool  
            // Slots 5 to 8 hold damped velocities: 5 and 7 for motion along the rotated local X
            // axis, 6 and 8 for motion along the rotated local Z axis.
            node_buffer.data[5] = "0.0";                                                                                            //     f : float 
            node_buffer.data[6] = "0.0";                                                                                            //     g : float
            node_buffer.data[7] = "0.0";                                                                                            //     h : float
            node_buffer.data[8] = "0.0";                                                                                            //     i : float
            node_buffer.data[HP] = tankoder.HP.ToString(System.Globalization.CultureInfo.InvariantCulture);                                     //    j : hp HP
            // Slot 10 is the controller number k. Values 1 to 4 read that gamepad, and the value
            // equal to SOLLETRO_InGame.CPU runs the CPU logic.
            node_buffer.data[10] = padnum.ToString(System.Globalization.CultureInfo.InvariantCulture);                       // k : control player num 
            // Slot 11 is the smoke interval in frames and slot 12 is its counter; the interval is
            // replaced once HP drops to 50 or below.
            node_buffer.data[11] = 600.ToString(System.Globalization.CultureInfo.InvariantCulture);                                 // l : AI up rand
            node_buffer.data[12] = 0.ToString(System.Globalization.CultureInfo.InvariantCulture);                                    // m : AI up cnt
            // Slots 13 and 14 drive the sidestep: 13 is the sideways direction (-1, 0 or 1) and 14
            // is the number of frames left.
            node_buffer.data[13] = 0.ToString(System.Globalization.CultureInfo.InvariantCulture);                                    // n : AI move mode v
            node_buffer.data[14] = 0.ToString(System.Globalization.CultureInfo.InvariantCulture);                                    // o : AI move v
            node_buffer.data[15] = 0.ToString(System.Globalization.CultureInfo.InvariantCulture);                                    // p : AI nazo v
            // Slot 16 is the previous frame's collision state. It is compared with the current
            // frame's state so that the crash sound plays only on a change.
            node_buffer.data[16] = "false";                                                                                         // p : hit
            node_buffer.data[AMMO_CNT] = 5.ToString(System.Globalization.CultureInfo.InvariantCulture);                                   // q : ATTACK 1 ammo
            // Slot 18 counts frames in phase 3; the node is marked dead once the count passes 120.
            node_buffer.data[CNT_TANKDELLTIME] = 0.ToString(System.Globalization.CultureInfo.InvariantCulture);                                   // r : Dell TIME
            // Slot 19 is the attack-2 cooldown s, in frames. Slot 20 flips between 1 and -1 to
            // swap the attack-2 muzzle side on each shot.
            node_buffer.data[CNT_VALCAN_INTERVAL] = 6.ToString(System.Globalization.CultureInfo.InvariantCulture);                                   // s : atttack interval
            node_buffer.data[20] = 1.ToString(System.Globalization.CultureInfo.InvariantCulture);                                   // t : valcan x
            // Slot 21 is attack-2 heat, from 0 to 100; slot 32 holds how much heat each shot adds.
            node_buffer.data[CNT_VALCAN_HEAT_LEVEL] = "0.0";                                                                                           // u : valcan heat level
            node_buffer.data[FLG_ISOVERHEAT] = "false";                                                                                         // v : valcan isoverheat
            node_buffer.data[FLG_GODMODE] = "True";                                                                                          // w : God Mode
            node_buffer.data[CNT_GODMODETIME] = 300.ToString(System.Globalization.CultureInfo.InvariantCulture);                                // x : God Mode Cnt
            // Slot 25 is the CPU target's player number, and slots 26 and 27 are the retarget
            // period and its counter. The counter starts equal to the period, so a CPU tank picks
            // a target on its first active frame.
            node_buffer.data[25] = (1).ToString(System.Globalization.CultureInfo.InvariantCulture);                                // y : ActivePlayerNum
            node_buffer.data[26] = 600.ToString(System.Globalization.CultureInfo.InvariantCulture);                                // z : AI Move Change RandTime
            node_buffer.data[27] = 600.ToString(System.Globalization.CultureInfo.InvariantCulture);                                // aa : AI Move Change Time
            node_buffer.data[28] = 300.ToString(System.Globalization.CultureInfo.InvariantCulture);                                // ab : AI_Attack_2_IntervalTime
            node_buffer.data[29] = 300.ToString(System.Globalization.CultureInfo.InvariantCulture);                                // ac : AI_Attack_2_IntervalTime Cnt
            // The attack offsets are stored with Vector3.ToString and read back with
            // CGameMath.StringToVec3, so the text must stay in a form that method parses.
            node_buffer.data[30] = tankoder.Attack1Pos.ToString();                                                                  // ad : ATTACK Ray & Pos
            node_buffer.data[31] = tankoder.Attack2Pos.ToString();                                                                  // ae : ATTACK Ray & Pos
            node_buffer.data[32] = tankoder.Attack2HeatVal.ToString(System.Globalization.CultureInfo.InvariantCulture);             // af : Attack2 Heat val
            node_buffer.data[33] = tankoder.Attack1Power.ToString(System.Globalization.CultureInfo.InvariantCulture);                       // ag : Attack1 power
            node_buffer.data[34] = tankoder.Attack2Power.ToString(System.Globalization.CultureInfo.InvariantCulture);                       // ah : Attack2 power
            
            // Setting work is what ties this node to CTank_move. The node is returned to the
            // caller and is not added to task_buffer here.
            node_buffer.work = CTank_move;
            
            return node_buffer;
        }

        /// <summary>
        /// Per-frame update for one tank node. It parses every data slot into a local named after
        /// the slot's letter and clears the input fields. It then runs the phase-1 logic (input,
        /// movement, firing, collision, hover, timers and world matrix), followed by the phase-2
        /// death step and the phase-3 countdown, and finally writes the locals back. A malformed
        /// slot throws during parsing, before anything is changed. Phases are tested by separate if
        /// statements, so a node moved to phase 3 during phase 2 also runs the phase-3 block in the
        /// same call.
        /// </summary>
        public void CTank_move(Task_node node)
        {

            int a = int.Parse(node.data[0], System.Globalization.CultureInfo.InvariantCulture);                     //0
            float b = float.Parse(node.data[1], System.Globalization.CultureInfo.InvariantCulture);                //1     f.Speed
            float c = float.Parse(node.data[2], System.Globalization.CultureInfo.InvariantCulture);                //2     f.turnspeed
            long d = long.Parse(node.data[3]);                                                                                     //3     
            bool e = bool.Parse(node.data[4]);                                                                                     //4        
            float f = float.Parse(node.data[5], System.Globalization.CultureInfo.InvariantCulture);                //5
            float g = float.Parse(node.data[6], System.Globalization.CultureInfo.InvariantCulture);                 //6
            float h = float.Parse(node.data[7], System.Globalization.CultureInfo.InvariantCulture);                 //7
            float i = float.Parse(node.data[8], System.Globalization.CultureInfo.InvariantCulture);                 //8
            double j = double.Parse(node.data[HP], System.Globalization.CultureInfo.InvariantCulture);               //9   HP
            int k = int.Parse(node.data[10], System.Globalization.CultureInfo.InvariantCulture);                    //10 player NUM ACTIVE 
            int l = int.Parse(node.data[11], System.Globalization.CultureInfo.InvariantCulture);                    //11 AI Move random time up
            int m = int.Parse(node.data[12], System.Globalization.CultureInfo.InvariantCulture);                    //12 AI Move Cnt
            int n = int.Parse(node.data[13], System.Globalization.CultureInfo.InvariantCulture);                    //13 AI Move Mode
            int o = int.Parse(node.data[14], System.Globalization.CultureInfo.InvariantCulture);                    //14 AI Move tick
            int.Parse(node.data[15], System.Globalization.CultureInfo.InvariantCulture);                                                //15 AI nazo
            bool p = bool.Parse(node.data[16]);                                                                                //16 HIT
            int q = int.Parse(node.data[AMMO_CNT], System.Globalization.CultureInfo.InvariantCulture);                    //17 Attack 1 (beef) Ammo
            int r = int.Parse(node.data[CNT_TANKDELLTIME], System.Globalization.CultureInfo.InvariantCulture);                    //18 Dell
            int s = int.Parse(node.data[CNT_VALCAN_INTERVAL], System.Globalization.CultureInfo.InvariantCulture);                    //19 attack 1 INTERVAL
            int t = int.Parse(node.data[20], System.Globalization.CultureInfo.InvariantCulture);                    //20 valcan X
            float u = float.Parse(node.data[CNT_VALCAN_HEAT_LEVEL], System.Globalization.CultureInfo.InvariantCulture);                //21 valcan heat level
            bool v = bool.Parse(node.data[FLG_ISOVERHEAT]);                                                                                //22 valcan
            bool w = bool.Parse(node.data[FLG_GODMODE]);                                                                                //23 GOD MODE
            double x = double.Parse(node.data[CNT_GODMODETIME], System.Globalization.CultureInfo.InvariantCulture);              //24 GOD MODE Cnt
            int y = int.Parse(node.data[25], System.Globalization.CultureInfo.InvariantCulture);                    //25 AI TargetNum
            int z = int.Parse(node.data[26], System.Globalization.CultureInfo.InvariantCulture);                    //26 AI Move Rand Time
            int aa = int.Parse(node.data[27], System.Globalization.CultureInfo.InvariantCulture);                   //27 AI Move Change Cnt
            int ab = int.Parse(node.data[28], System.Globalization.CultureInfo.InvariantCulture);                   //28 AI_Attack_2_IntervalTime
            int ac = int.Parse(node.data[29], System.Globalization.CultureInfo.InvariantCulture);                   //29 AI_Attack_2_IntervalTime Cnt
            Vector3 ad = CGameMath.StringToVec3(node.data[30]);                                                                     //30 Attack1 Ray & Pos
            Vector3 ae = CGameMath.StringToVec3(node.data[31]);                                                                     //31 Attack2 Ray & Pos
            float af = float.Parse(node.data[32], System.Globalization.CultureInfo.InvariantCulture);                //32 attack2 HeatVal
            float ag = float.Parse(node.data[33], System.Globalization.CultureInfo.InvariantCulture);                //33 attack1 power
            float ah = float.Parse(node.data[34], System.Globalization.CultureInfo.InvariantCulture);                //34 attack2 power

            // Clearing the inputs here means that a k outside 1 to 4 that is also not CPU, or a
            // finished round, leaves the tank with no stick or trigger input at all.
            moveval = Vector2.Zero;
            turnval = Vector2.Zero;
            attackval1 = 0.0f;
            attackval2 = 0.0f;

            if (node.phase == 1)
            {

                // Yaw rotates two basis vectors: Forward from local +X and Right from local +Z. At
                // yaw 0 they are (1,0,0) and (0,0,1). At yaw -π/2, XNA's Y rotation turns Forward
                // into (0,0,1) and Right into (-1,0,0). Movement, firing offsets and the node's
                // direction vectors are all built from these two.
                Matrix RotationMat = Matrix.CreateRotationY(node.angle.Y);
                Vector3 Forward = new Vector3(1, 0, 0);
                Vector3 Right = new Vector3(0, 0, 1);

                Forward = Vector3.Transform(Forward, RotationMat);
                Right = Vector3.Transform(Right, RotationMat);

                                
                // Keeps each player's engine sound going: when that player's stored cue is not
                // playing, a fresh cue replaces it and starts. In single play the emitter and
                // listener are both placed at the tank before Apply3D, so the sound sits on the
                // listener itself.
                if (!SOLLETRO_InGame.flg_roundover)
                {

                    if (node.node_subtype == "Player1" && !ingame.SE_P1Move.IsPlaying)
                    {
                        
                        ingame.SE_P1Move = game.XACTSB.GetCue("mecha21");
                        if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                        {
                            game.emitter.Position = node.pos;
                            game.listener.Position = node.pos;
                            ingame.SE_P1Move.Apply3D(game.listener, game.emitter);
                        }
                        ingame.SE_P1Move.Play();
                    }

                    if (node.node_subtype == "Player2" && !ingame.SE_P2Move.IsPlaying)
                    {
                        
                        ingame.SE_P2Move = game.XACTSB.GetCue("mecha21");
                        if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                        {
                            game.emitter.Position = node.pos;
                            game.listener.Position = node.pos;
                            ingame.SE_P2Move.Apply3D(game.listener, game.emitter);
                        }
                        ingame.SE_P2Move.Play();
                    }

                    if (node.node_subtype == "Player3" && !ingame.SE_P3Move.IsPlaying)
                    {
                        
                        ingame.SE_P3Move = game.XACTSB.GetCue("mecha21");
                        if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                        {
                            game.emitter.Position = node.pos;
                            game.listener.Position = node.pos;
                            ingame.SE_P3Move.Apply3D(game.listener, game.emitter);
                        }
                        ingame.SE_P3Move.Play();
                    }

                    if (node.node_subtype == "Player4" && !ingame.SE_P4Move.IsPlaying)
                    {
                        
                        ingame.SE_P4Move = game.XACTSB.GetCue("mecha21");
                        if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                        {
                            game.emitter.Position = node.pos;
                            game.listener.Position = node.pos;
                            ingame.SE_P4Move.Apply3D(game.listener, game.emitter);
                        }
                        ingame.SE_P4Move.Play();
                    }

                }
                


                // Human input: k chooses the gamepad whose left stick moves the tank, whose right
                // stick turns it, and whose right and left triggers fire attacks 1 and 2.
                // GetState(0) reads the same pad as PlayerIndex.One.
                if (!SOLLETRO_InGame.flg_roundover)
                {
                    //act player action
                    switch (k)
                    {
                        case 1:
                            moveval = GamePad.GetState(0).ThumbSticks.Left;
                            turnval = GamePad.GetState(0).ThumbSticks.Right;
                            attackval1 = GamePad.GetState(0).Triggers.Right;
                            attackval2 = GamePad.GetState(0).Triggers.Left;
                            break;
                        case 2:
                            moveval = GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left;
                            turnval = GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right;
                            attackval1 = GamePad.GetState(PlayerIndex.Two).Triggers.Right;
                            attackval2 = GamePad.GetState(PlayerIndex.Two).Triggers.Left;
                            break;
                        case 3:
                            moveval = GamePad.GetState(PlayerIndex.Three).ThumbSticks.Left;
                            turnval = GamePad.GetState(PlayerIndex.Three).ThumbSticks.Right;
                            attackval1 = GamePad.GetState(PlayerIndex.Three).Triggers.Right;
                            attackval2 = GamePad.GetState(PlayerIndex.Three).Triggers.Left;
                            break;
                        case 4:
                            moveval = GamePad.GetState(PlayerIndex.Four).ThumbSticks.Left;
                            turnval = GamePad.GetState(PlayerIndex.Four).ThumbSticks.Right;
                            attackval1 = GamePad.GetState(PlayerIndex.Four).Triggers.Right;
                            attackval2 = GamePad.GetState(PlayerIndex.Four).Triggers.Left;
                            break;
                    }

                    // CPU control writes into the inputs cleared above; none of this block runs
                    // for pads 1 to 4.
                    if (k == SOLLETRO_InGame.CPU)
                    {
                        // Retargets every z frames: aa rises by one per CPU frame and is reset
                        // here. With both values starting at 600, the first frame retargets and
                        // then every 600th frame after it.
                        if (aa >= z)
                        {
                            // me stays PLAYER1 when node_subtype matches none of the four player
                            // names.
                            int me = SOLLETRO_InGame.PLAYER1;
                            if (node.node_subtype == "Player1") { me = SOLLETRO_InGame.PLAYER1; }
                            if (node.node_subtype == "Player2") { me = SOLLETRO_InGame.PLAYER2; }
                            if (node.node_subtype == "Player3") { me = SOLLETRO_InGame.PLAYER3; }
                            if (node.node_subtype == "Player4") { me = SOLLETRO_InGame.PLAYER4; }

                            y = ChoiceTargetPlayer(me);

                            aa = 0;
                        }

                        //ai p2~p4
                        Vector3 targetpos = Vector3.Zero;
                        // If the target is respawning, or y matches none of the four players,
                        // targetpos stays at the origin, and the tank then steers toward and keeps
                        // range against the origin.
                        switch (y)
                        {
                            case SOLLETRO_InGame.PLAYER1:
                                if (!ingame.flg_p1respawn) { targetpos = ingame.task_buffer[ingame.tasknum_p1].pos; }
                                break;
                            case SOLLETRO_InGame.PLAYER2:
                                if (!ingame.flg_p2respawn) { targetpos = ingame.task_buffer[ingame.tasknum_p2].pos; }
                                break;
                            case SOLLETRO_InGame.PLAYER3:
                                if (!ingame.flg_p3respawn) { targetpos = ingame.task_buffer[ingame.tasknum_p3].pos; }
                                break;
                            case SOLLETRO_InGame.PLAYER4:
                                if (!ingame.flg_p4respawn) { targetpos = ingame.task_buffer[ingame.tasknum_p4].pos; }
                                break;
                        }
                        // Only the sign of the turn is used. A negative turnvect sets turnval.X to
                        // 1, which later subtracts c from the yaw, so the tank turns a full c
                        // radians per frame toward the target, or not at all when the difference
                        // is exactly zero.
                        float turnvect = TurnToFace(node.pos, targetpos, node.angle.Y, c);
                        if (turnvect < 0) { turnval.X = 1; }
                        if (turnvect > 0) { turnval.X = -1; }

                        //Count ammo items
                        int cnt = 0;
                        // cnt counts every item_ammo node, visible or not. A count of zero lets
                        // the range-keeping block below run even during a sidestep.
                        for (int h2 = 0; h2 <= ingame.task_buffer.Count - 1; h2++)
                        {
                            if (ingame.task_buffer[h2].node_subtype == "item_ammo") { cnt++; }
                        }

                        //Ammo Check
                        if (q <= 0)
                        {
                            // Out of main-gun ammo: the tank steers toward the first visible ammo
                            // item in task_buffer order. It moves at full speed when 100 or more
                            // units away and at quarter speed when closer, then stops scanning. A
                            // distance of exactly zero also stops the scan, without changing the
                            // input.
                            for (int h2 = 0; h2 <= ingame.task_buffer.Count - 1; h2++)
                            {
                                if (ingame.task_buffer[h2].node_subtype == "item_ammo" && ingame.task_buffer[h2].node_visible)
                                {
                                    Vector3 muni_pos = new Vector3(ingame.task_buffer[h2].coli_cercle.Center.X, ingame.task_buffer[h2].coli_cercle.Center.Y, ingame.task_buffer[h2].coli_cercle.Center.Z);
                                    float muni_distance = Vector3.Distance(node.pos, muni_pos);

                                    if (muni_distance > 0.0f)
                                    {

                                        turnvect = TurnToFace(node.pos, muni_pos, node.angle.Y, c);
                                        if (turnvect < 0) { turnval.X = 1; }
                                        if (turnvect > 0) { turnval.X = -1; }

                                        if (muni_distance >= 100) { moveval.Y = 1; break; }
                                        if (muni_distance <  100) { moveval.Y = 0.25f; break; }

                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                            }
                                                    
                        }

                        // Range keeping runs when no sidestep is active or no ammo items exist.
                        // Because it assigns moveval.Y later, its value replaces the ammo-seeking
                        // one whenever it assigns. The preferred distance grows as HP falls, and
                        // at HP 10 or below nothing is assigned here.
                        if ((n == 0 || cnt == 0) )
                        {
                            // Positive moveval.Y drives the tank along its facing, so 1 closes in
                            // on a faced target and -1 backs away from it.
                            distance = Vector3.Distance(node.pos, targetpos);
                            //===============MOVE AI 1 ===
                            if (j > 60)
                            {
                                if ((distance > 300)) { moveval.Y = 1; }
                                if ((distance < 300)) { moveval.Y = -1; }

                            }
                            else if (j > 30 && j <= 60)
                            {
                                // Example: with HP 45 and a distance of 420, the second band
                                // applies; 420 < 500, so moveval.Y = -1 and the tank backs off. At
                                // exactly 500 neither branch runs and moveval.Y keeps its earlier
                                // value.
                                if ((distance > 500)) { moveval.Y = 1; }
                                if ((distance < 500)) { moveval.Y = -1; }
                            }
                            else if (j > 10 && j <= 30)
                            {
                                if ((distance > 800)) { moveval.Y = 1; }
                                if ((distance < 800)) { moveval.Y = -1; }
                            }
                        }    

                        ac = 0;

                        // Sidestep: while a direction n is set and frames o remain, the left-stick
                        // X input is forced to n and one frame is used up; when o reaches zero,
                        // both reset. The map-box collision code below sets n and o.
                        if (n != 0 && o > 0)
                        {
                            moveval.X = n;
                            o--;
                        }
                        if (o <= 0) { n = 0; o = 0; }

                        //Ray Pick
                        if (!ingame.flg_roundstartview1 && !ingame.flg_roundstartview2 && !ingame.flg_roundstartview3)
                        {
                            // Line-of-fire check, skipped while any of the three round-start views
                            // is active. The ray starts at the tank and points along
                            // -Vector3.Forward, which is (0,0,1), rotated by yaw. That is the same
                            // direction as Right, the tank's facing.
                            raypick_lengs = float.MaxValue;
                            IsPickTank = false;

                            ray.Position = node.pos;
                            ray.Direction = Vector3.Transform(-Vector3.Forward, Matrix.CreateRotationY(node.angle.Y));
                            ray.Direction.Normalize();

                            float? pickdist;

                            // Map boxes: slot 63 of the map node holds the box count, and the
                            // slots from 19 upward hold one box each as six comma-separated
                            // numbers (min X, Y, Z, then max X, Y, Z), scaled by the map node's
                            // scale. The nearest box hit is kept in raypick_lengs, so a tank
                            // farther away than that counts as hidden behind a box.
                            for (int h2 = 0; h2 <= int.Parse(ingame.task_buffer[ingame.tasknum_map].data[63], System.Globalization.CultureInfo.InvariantCulture) - 1; h2++)
                            {
                                
                                float[] data = new float[6];
                                int ii = 0;

                                string[] array_buffer = ingame.task_buffer[ingame.tasknum_map].data[19 + h2].Split(new char[] { ',' });
                                foreach (string lineData in array_buffer)
                                {
                                    data[ii] = float.Parse(lineData, System.Globalization.CultureInfo.InvariantCulture);
                                    ii++;
                                }

                                BoundingBox B_B_total0 = new BoundingBox();
                                B_B_total0.Min.X = data[0] * ingame.task_buffer[ingame.tasknum_map].scale.X;
                                B_B_total0.Min.Y = data[1] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                                B_B_total0.Min.Z = data[2] * ingame.task_buffer[ingame.tasknum_map].scale.Z;
                                B_B_total0.Max.X = data[3] * ingame.task_buffer[ingame.tasknum_map].scale.X;
                                B_B_total0.Max.Y = data[4] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                                B_B_total0.Max.Z = data[5] * ingame.task_buffer[ingame.tasknum_map].scale.Z;
                                pickdist = ray.Intersects(B_B_total0);
                                if (pickdist.HasValue)
                                {
                                    if (pickdist <= raypick_lengs)
                                    {
                                        raypick_lengs = pickdist.Value;
                                    }
                                }
                            }

                            // Tank candidates: in single play only the tank of the player on the
                            // active control device is tested; otherwise every other tank that is
                            // not respawning is tested. A tank replaces the nearest hit only when
                            // it is no farther away, so IsPickTank ends true only if some tank is
                            // at least as close as every box hit.
                            if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                            {
                                switch ((int)Game1.ActiveControlDevice)
                                {
                                    case (int)PlayerIndex.One:
                                        if (node.node_subtype != "Player1"  && !ingame.flg_p1respawn) { 
                                            pickdist = ray.Intersects(ingame.task_buffer[ingame.tasknum_p1].coli_cercle);
                                            if ((pickdist.HasValue) && (pickdist <= raypick_lengs)) { raypick_lengs = pickdist.Value; IsPickTank = true; }
                                        }
                                        break;

                                    case (int)PlayerIndex.Two:
                                        if (node.node_subtype != "Player2"  && !ingame.flg_p2respawn) { 
                                            pickdist = ray.Intersects(ingame.task_buffer[ingame.tasknum_p2].coli_cercle);
                                            if ((pickdist.HasValue) && (pickdist <= raypick_lengs)) { raypick_lengs = pickdist.Value; IsPickTank = true; }
                                        }
                                        break;

                                    case (int)PlayerIndex.Three:
                                        if (node.node_subtype != "Player3"  && !ingame.flg_p3respawn) { 
                                            pickdist = ray.Intersects(ingame.task_buffer[ingame.tasknum_p3].coli_cercle);
                                            if ((pickdist.HasValue) && (pickdist <= raypick_lengs)) { raypick_lengs = pickdist.Value; IsPickTank = true; }
                                        }
                                        break;

                                    case (int)PlayerIndex.Four:
                                        if (node.node_subtype != "Player4"  && !ingame.flg_p4respawn) { 
                                            pickdist = ray.Intersects(ingame.task_buffer[ingame.tasknum_p4].coli_cercle);
                                            if ((pickdist.HasValue) && (pickdist <= raypick_lengs)) { raypick_lengs = pickdist.Value; IsPickTank = true; }
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                if (node.node_subtype != "Player1" && !ingame.flg_p1respawn)
                                {
                                    pickdist = ray.Intersects(ingame.task_buffer[ingame.tasknum_p1].coli_cercle);
                                    if ((pickdist.HasValue) && (pickdist <= raypick_lengs)) { raypick_lengs = pickdist.Value; IsPickTank = true; }
                                }
                                if (node.node_subtype != "Player2" && !ingame.flg_p2respawn)
                                {
                                    pickdist = ray.Intersects(ingame.task_buffer[ingame.tasknum_p2].coli_cercle);
                                    if ((pickdist.HasValue) && (pickdist <= raypick_lengs)) { raypick_lengs = pickdist.Value; IsPickTank = true; }
                                }
                                if (node.node_subtype != "Player3" && !ingame.flg_p3respawn)
                                {
                                    pickdist = ray.Intersects(ingame.task_buffer[ingame.tasknum_p3].coli_cercle);
                                    if ((pickdist.HasValue) && (pickdist <= raypick_lengs)) { raypick_lengs = pickdist.Value; IsPickTank = true; }
                                }
                                if (node.node_subtype != "Player4" && !ingame.flg_p4respawn)
                                {
                                    pickdist = ray.Intersects(ingame.task_buffer[ingame.tasknum_p4].coli_cercle);
                                    if ((pickdist.HasValue) && (pickdist <= raypick_lengs)) { raypick_lengs = pickdist.Value; IsPickTank = true; }
                                }
                            }

                            // Firing choice: a visible tank within 1500 units triggers the main
                            // gun when cooldown a is zero and ammo remains. Otherwise, a tank
                            // within 600 triggers attack 2 when cooldown s is zero and heat is 90
                            // or less. At most one trigger is set per frame, and the pick state is
                            // cleared after it is set.
                            if ((IsPickTank) && (raypick_lengs <= 1500) && (a == 0) && (q > 0))
                            {
                                attackval1 = 1.0f;
                                raypick_lengs = float.MaxValue;
                                IsPickTank = false;
                            }
                            else if ((IsPickTank) && (raypick_lengs <= 600) && (s == 0) && (u <= 90))
                            {
                                attackval2 = 1.0f;
                                raypick_lengs = float.MaxValue;
                                IsPickTank = false;
                            }
                        }


                        ac++;
                        aa++;
                    }
                }

                // oldpos is the position before this frame's movement; the collision code restores
                // it, fully or axis by axis, when a move must be undone.
                node.oldpos = node.pos;

                //TANK ROTATE
                node.angle.Z *= 0.9f;

                //VIEW up MODE
                if (node.node_num == ingame.tasknum_p1) { ingame.camera1.LookAtOffset = new Vector3(0, 38, 0); }
                else if (node.node_num == ingame.tasknum_p2) { ingame.camera2.LookAtOffset = new Vector3(0, 38, 0); }


                //=======================MOVE=======================//
                if (moveval.X < 0)      // FORWARD
                {
                    // Left-stick X moves the tank along Forward, which is the node's Right axis. h
                    // is the velocity: stick input sets it to stick × b unless the carried
                    // velocity f already goes further in that direction. Example with b = 2: stick
                    // -1 gives h = -2, and after release it decays to -1.8, -1.62 and so on. The
                    // body also tilts 0.5° per frame up to about 15° and eases back by 10% each
                    // frame.
                    if ((moveval.X * b) <= f) { h = moveval.X * b; }
                    else { h = f; }

                    if (node.angle.Z >= MathHelper.ToRadians(-15.0f))
                    {
                        node.angle.Z -= MathHelper.ToRadians(0.5f);
                    }
                }
                if (moveval.X > 0)      // BUCK
                {
                    if ((moveval.X * b) >= f) { h = moveval.X * b; }
                    else { h = f; }

                    if (node.angle.Z <= MathHelper.ToRadians(15.0f))
                    {
                        node.angle.Z += MathHelper.ToRadians(0.5f);
                    }
                }
                // The sign is flipped, so a negative h moves the tank along +Forward; f and h are
                // stored equal, so with the stick at rest the velocity simply keeps decaying.
                node.pos += Forward * -h;
                h *= 0.9f;
                f = h;

                // Left-stick Y moves the tank along Right, its facing, using the same set-or-keep
                // rule and 10% decay; positive input drives the tank toward where it faces.
                if (moveval.Y > 0) // RIGHT
                {
                    if ((moveval.Y * b) >= g) { i = moveval.Y * b; }
                    else { i = g; }
                }
                if (moveval.Y < 0)  //LEFT
                {
                    if ((moveval.Y * b) <= g) { i = moveval.Y * b; }
                    else { i = g; }
                }
                node.pos += Right * (i);
                i *= 0.9f;
                g = i;
                //==================================================//


                //================TURN & WORLD SET==============//
                node.angle += new Vector3(0, -turnval.X * c, 0);

                // Yaw has just changed by -turnval.X × c. The node's named directions are built
                // from the rotated vectors: the local +Z vector is the tank's forward and the
                // local +X vector is its right, which is why the names cross here.
                node.Forward = Right;   
                node.Backward = -Right; 
                node.Right = Forward;   
                node.Left = -Forward;   
                node.Up = Vector3.Up;
                node.Down = Vector3.Down;

                // Records the latest position for each player slot; phase 2 stores it again at
                // death.
                switch (node.node_subtype)
                {
                    case "Player1":
                        ingame.p1_laststandpos = node.pos;
                        break;
                    case "Player2":
                        ingame.p2_laststandpos = node.pos;
                        break;
                    case "Player3":
                        ingame.p3_laststandpos = node.pos;
                        break;
                    case "Player4":
                        ingame.p4_laststandpos = node.pos;
                        break;
                }

                //============AUDIO===================
                if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                {
                    // In single play, the tank of the player on the active control device carries
                    // the shared listener, facing Right scaled by the forward stick input.
                    switch (Game1.ActiveControlDevice)
                    {
                        case PlayerIndex.One:
                            if (node.node_subtype == "Player1")
                            {
                                game.listener.Position = node.pos;
                                game.listener.Forward = Right * moveval.Y;
                            }
                            break;
                        case PlayerIndex.Two:
                            if (node.node_subtype == "Player2")
                            {
                                game.listener.Position = node.pos;
                                game.listener.Forward = Right * moveval.Y;
                            }
                            break;
                        case PlayerIndex.Three:
                            if (node.node_subtype == "Player3")
                            {
                                game.listener.Position = node.pos;
                                game.listener.Forward = Right * moveval.Y;
                            }
                            break;
                        case PlayerIndex.Four:
                            if (node.node_subtype == "Player4")
                            {
                                game.listener.Position = node.pos;
                                game.listener.Forward = Right * moveval.Y;
                            }
                            break;
                    }
                }

                if (node.node_subtype == "Player1")
                {
                    // Engine pitch follows total stick deflection: (|X| + |Y|) × 5, clamped to
                    // 0–5. Stick (0.2, 0) gives 1; stick (0.6, 0.8) gives 7, which is clamped to
                    // 5.
                    ingame.SE_P1Move.SetVariable("Pitch", MathHelper.Clamp((Math.Abs(moveval.X) + Math.Abs(moveval.Y)) * 5,0,5));
                }
                if (node.node_subtype == "Player2")
                {
                    ingame.SE_P2Move.SetVariable("Pitch", MathHelper.Clamp((Math.Abs(moveval.X) + Math.Abs(moveval.Y)) * 5,0,5));
                }
                if (node.node_subtype == "Player3")
                {
                    ingame.SE_P3Move.SetVariable("Pitch", MathHelper.Clamp((Math.Abs(moveval.X) + Math.Abs(moveval.Y)) * 5,0,5));
                }
                if (node.node_subtype == "Player4")
                {
                    ingame.SE_P4Move.SetVariable("Pitch", MathHelper.Clamp((Math.Abs(moveval.X) + Math.Abs(moveval.Y)) * 5,0,5));
                }

                //======================================
                {
                    // The main gun fires only outside the round-over and round-start states, and
                    // only with trigger input, ammo left and cooldown a at zero.
                    if ((!SOLLETRO_InGame.flg_roundover) && (!ingame.flg_roundstartview1) && (!ingame.flg_roundstartview2) && (!ingame.flg_roundstartview3) &&(attackval1 > 0) && (q > 0) && (a == 0))
                    {
                        //===============attack 1===============
                        Task_node node_buffer = new Task_node();
                        // A template node for task_blit1.Add_task. It carries the shooter's
                        // node_num and node_subtype, its yaw and tilt, and a start point ad.Z
                        // units along the facing and ad.Y units up; ad.X is not used for attack 1.
                        // ag is passed as the shot's power.
                        node_buffer.node_num = node.node_num;
                        node_buffer.node_subtype = node.node_subtype;
                        node_buffer.pos = node.pos;
                        node_buffer.angle = node.angle;
                        node_buffer.pos += Right * ad.Z;
                        node_buffer.pos.Y += ad.Y;
                        node_buffer.Forward = node.Forward;
                        node_buffer.Backward = node.Backward;
                        node_buffer.Right = node.Right;
                        node_buffer.Left = -node.Left;
                        node_buffer.Up = node.Up;
                        node_buffer.Down = node.Down;
                        // The index passed is task_buffer.Count, which is the position the
                        // returned node takes when it is appended.
                        ingame.task_buffer.Add(ingame.task_blit1.Add_task(ingame.task_buffer.Count, node_buffer, ag));

                        // A 120-frame cooldown. a is decremented at the end of each active frame,
                        // so the next shot can come 120 frames later.
                        a = 120;
                        q--;

                        // In single play the shot sound is positioned, with the emitter at the
                        // tank and the listener at the chase-target position of that player's
                        // camera. Other modes play the cue without 3D placement.
                        if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                        {
                            switch (node.node_subtype)
                            {
                                case "Player1":
                                    game.emitter.Position = node.pos;
                                    game.listener.Position = ingame.camera1.ChaseTargetPosition;
                                    game.XACTSB.PlayCue("gun17", game.listener, game.emitter);
                                    break;
                                case "Player2":
                                    game.emitter.Position = node.pos;
                                    game.listener.Position = ingame.camera2.ChaseTargetPosition;
                                    game.XACTSB.PlayCue("gun17", game.listener, game.emitter);
                                    break;
                                case "Player3":
                                    game.emitter.Position = node.pos;
                                    game.listener.Position = ingame.camera3.ChaseTargetPosition;
                                    game.XACTSB.PlayCue("gun17", game.listener, game.emitter);
                                    break;
                                case "Player4":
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

                        // Rumble on firing: d becomes 15 frames unless it is already 30 or more.
                        if (d < 30) { d = 15; }

                        //muzzle flash
                        Vector3 muzzlepos = node.pos;
                        // The muzzle flash is placed 62.5 units along the facing and 20 up, fixed
                        // values that do not depend on ad.
                        muzzlepos += Right * (62.5f);
                        muzzlepos.Y += (20);

                        ingame.task_buffer.Add(ingame.task_effect_muzzleflash1.Add_task(ingame.task_buffer.Count, muzzlepos));

                    }
                }

                {
                    // Attack 2 needs trigger input, no overheat flag and cooldown s at zero; it
                    // uses no ammo.
                    if ((!SOLLETRO_InGame.flg_roundover) && (!ingame.flg_roundstartview1) && (!ingame.flg_roundstartview2) && (!ingame.flg_roundstartview3) && (attackval2 > 0) && !v && s == 0)
                    {
                        //===============attack 2===============
                        Task_node node_buffer = new Task_node();
                        node_buffer.node_num = node.node_num;
                        node_buffer.node_subtype = node.node_subtype;
                        node_buffer.pos = node.pos;
                        node_buffer.angle = node.angle;
                        node_buffer.pos += Right * ae.Z;
                        node_buffer.pos.Y += ae.Y;
                        node_buffer.Forward = node.Forward;
                        node_buffer.Backward = node.Backward;
                        node_buffer.Right = node.Right;
                        node_buffer.Left = -node.Left;
                        node_buffer.Up = node.Up;
                        node_buffer.Down = node.Down;

                        // Alternating barrels: t = 1 shifts the shot +ae.X along node_buffer.Right
                        // and turns it 1° one way, while t = -1 shifts it -ae.X and turns it 1°
                        // the other way. t flips after each shot, starting from 1 as set by
                        // Add_task.
                        if (t == 1)
                        {
                            node_buffer.pos += node_buffer.Right * ae.X;
                            node_buffer.angle.Y -= MathHelper.ToRadians(1);
                        }

                        if (t == -1)
                        {
                            node_buffer.pos -= node_buffer.Right * ae.X;
                            node_buffer.angle.Y += MathHelper.ToRadians(1);
                        }

                        t = -t;

                        ingame.task_buffer.Add(ingame.task_valcanblit.Add_task(ingame.task_buffer.Count, node_buffer, ah));

                        // s = 4, decremented once in this same frame, lets attack 2 fire every
                        // fourth frame while the trigger is held: fire, then 3, 2, 1 and 0 at the
                        // next frame's start, then fire.
                        s = 4;

                        Random rr = new Random();
                        // Next(2) returns 0 or 1 and chooses between two gun cues; the default
                        // branch repeats the first cue.
                        int rand_se = rr.Next(2);
                        string se;
                        switch (rand_se)
                        {
                            case 0:
                                se = "gun00";
                                break;
                            case 1:
                                se = "gun00_b";
                                break;
                            default:
                                se = "gun00";
                                break;
                        }

                        if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                        {
                            switch (node.node_subtype)
                            {
                                case "Player1":
                                    game.emitter.Position = node.pos;
                                    game.listener.Position = ingame.camera1.ChaseTargetPosition;
                                    game.XACTSB.PlayCue(se, game.listener, game.emitter);
                                    break;
                                case "Player2":
                                    game.emitter.Position = node.pos;
                                    game.listener.Position = ingame.camera2.ChaseTargetPosition;
                                    game.XACTSB.PlayCue(se, game.listener, game.emitter);
                                    break;
                                case "Player3":
                                    game.emitter.Position = node.pos;
                                    game.listener.Position = ingame.camera3.ChaseTargetPosition;
                                    game.XACTSB.PlayCue(se, game.listener, game.emitter);
                                    break;
                                case "Player4":
                                    game.emitter.Position = node.pos;
                                    game.listener.Position = ingame.camera4.ChaseTargetPosition;
                                    game.XACTSB.PlayCue(se, game.listener, game.emitter);
                                    break;
                            }
                        }
                        else
                        {
                            game.XACTSB.GetCue(se).Play();
                        }
                        // Heat: each shot adds af while heat is below 100. Reaching 100 clamps
                        // heat there and sets the overheat flag, which blocks attack 2 and the
                        // cooling below. Example with af = 10: ten shots from zero reach 100.
                        if (d < 5) { d = 5; }
                        if (u < 100.0f) { u += af; }
                        if (u >= 100.0f) { v = true; u = 100.0f; }
                    }
                }



                // Collision, crash sound and rumble run only while the round is live.
                if (!SOLLETRO_InGame.flg_roundover)
                {

                    // The collision volume moves to the new position first, so the contact tests
                    // use where the tank has just moved to.
                    node.coli_cercle.Center = node.pos;

                    // flgCasHit records whether any contact happened this frame; it drives the
                    // crash sound and is saved into slot 16.
                    bool flgCasHit = false;

                    //GOD MODE CHECK
                    if (!w)
                    {
                        // Tank-to-tank contact is checked only outside god mode. In single play
                        // each player tests one other in a ring: 1 against 2, 2 against 3, 3
                        // against 4 and 4 against 1. In other modes each tests all three others.
                        // Respawning tanks are skipped on both sides.
                        if (node.node_subtype == "Player1" && !ingame.flg_p1respawn)
                        {
                            if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                            {
                                if ((!ingame.flg_p2respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p2].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                            }
                            else
                            {
                                if ((!ingame.flg_p2respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p2].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                                if ((!ingame.flg_p3respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p3].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                                if ((!ingame.flg_p4respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p4].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                            }
                        }


                        if (node.node_subtype == "Player2" && !ingame.flg_p2respawn)
                        {
                            if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                            {
                                if ((!ingame.flg_p3respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p3].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                            }
                            else
                            {
                                if ((!ingame.flg_p1respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p1].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                                if ((!ingame.flg_p3respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p3].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                                if ((!ingame.flg_p4respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p4].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                            }
                        }


                        if (node.node_subtype == "Player3" && !ingame.flg_p3respawn)
                        {
                            if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                            {
                                if ((!ingame.flg_p4respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p4].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                            }
                            else
                            {
                                if ((!ingame.flg_p1respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p1].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                                if ((!ingame.flg_p2respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p2].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                                if ((!ingame.flg_p4respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p4].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                            }
                        }


                        if (node.node_subtype == "Player4" && !ingame.flg_p4respawn)
                        {
                            if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                            {
                                if ((!ingame.flg_p1respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p1].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                            }
                            else
                            {
                                if ((!ingame.flg_p1respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p1].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                                if ((!ingame.flg_p2respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p2].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                                if ((!ingame.flg_p3respawn) && (node.coli_cercle.Intersects(ingame.task_buffer[ingame.tasknum_p3].coli_cercle)))
                                {
                                    flgCasHit = true;
                                }
                            }
                        }

                        // On contact, all four velocity values are zeroed and the whole move is
                        // undone by restoring oldpos, with at least 5 frames of rumble.
                        if (flgCasHit)
                        {
                            f = 0;
                            g = 0;
                            h = 0;
                            i = 0;

                            node.pos = node.oldpos;
                            
                            if (d < 5) { d = 5; }
                        }
                    }

                    // Arena bounds: map slot 39 holds one box as six comma-separated numbers. It
                    // is scaled like the obstacle boxes and shrunk by twice the collision radius
                    // on X and Z, so with the default radius of 40 each X and Z side moves 80
                    // units inward.
                    float[] data = new float[6];
                    int ii = 0;

                    string[] array_buffer = ingame.task_buffer[ingame.tasknum_map].data[39].Split(new char[] { ',' });
                    foreach (string lineData in array_buffer)
                    {
                        data[ii] = float.Parse(lineData, System.Globalization.CultureInfo.InvariantCulture);
                        ii++;
                    }

                    BoundingBox B_title = new BoundingBox();
                    B_title.Min.X = data[0] * ingame.task_buffer[ingame.tasknum_map].scale.X + (node.coli_cercle.Radius * 2);
                    B_title.Min.Y = data[1] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                    B_title.Min.Z = data[2] * ingame.task_buffer[ingame.tasknum_map].scale.Z + (node.coli_cercle.Radius * 2);
                    B_title.Max.X = data[3] * ingame.task_buffer[ingame.tasknum_map].scale.X - (node.coli_cercle.Radius * 2);
                    B_title.Max.Y = data[4] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                    B_title.Max.Z = data[5] * ingame.task_buffer[ingame.tasknum_map].scale.Z - (node.coli_cercle.Radius * 2);


                    // A tank that no longer touches the inset box has left the arena. Each axis is
                    // then tested alone: the volume is placed at the new X with the old Y and Z,
                    // and if that alone is outside, X returns to oldpos.X; Z is handled the same
                    // way. A diagonal move along a wall therefore keeps its in-bounds part.
                    if (!node.coli_cercle.Intersects(B_title))
                    {
                        node.coli_cercle.Center = new Vector3(node.oldpos.X + (node.pos.X - node.oldpos.X), node.oldpos.Y, node.oldpos.Z);
                        if (!node.coli_cercle.Intersects(B_title)) { node.pos.X -= (node.pos.X - node.oldpos.X); }

                        node.coli_cercle.Center = new Vector3(node.oldpos.X, node.oldpos.Y, node.oldpos.Z + (node.pos.Z - node.oldpos.Z));
                        if (!node.coli_cercle.Intersects(B_title)) { node.pos.Z -= (node.pos.Z - node.oldpos.Z); }
                        // Velocities are cleared, and rumble and the crash flag are raised even
                        // when only one axis was undone.
                        f = 0;
                        g = 0;
                        h = 0;
                        i = 0;
                        if (d < 5) { d = 5; }
                        flgCasHit = true;
                    }

                    

                    // Map obstacles use the same box list as the line-of-fire test, but here
                    // touching a box is the failure. Each axis whose move alone reaches into the
                    // box is reverted, velocities are cleared and rumble is raised.
                    for (int h2 = 0; h2 <= int.Parse(ingame.task_buffer[ingame.tasknum_map].data[63], System.Globalization.CultureInfo.InvariantCulture) - 1; h2++)
                    {
                        float[] data2 = new float[6];
                        int ii2 = 0;

                        string[] array_buffer2 = ingame.task_buffer[ingame.tasknum_map].data[19 + h2].Split(new char[] { ',' });
                        foreach (string lineData in array_buffer2)
                        {
                            data2[ii2] = float.Parse(lineData, System.Globalization.CultureInfo.InvariantCulture);
                            ii2++;
                        }

                        BoundingBox B_P1_total0 = new BoundingBox();
                        B_P1_total0.Min.X = data2[0] * ingame.task_buffer[ingame.tasknum_map].scale.X;
                        B_P1_total0.Min.Y = data2[1] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                        B_P1_total0.Min.Z = data2[2] * ingame.task_buffer[ingame.tasknum_map].scale.Z;
                        B_P1_total0.Max.X = data2[3] * ingame.task_buffer[ingame.tasknum_map].scale.X;
                        B_P1_total0.Max.Y = data2[4] * ingame.task_buffer[ingame.tasknum_map].scale.Y;
                        B_P1_total0.Max.Z = data2[5] * ingame.task_buffer[ingame.tasknum_map].scale.Z;
                        if (node.coli_cercle.Intersects(B_P1_total0))
                        {
                            node.coli_cercle.Center = new Vector3(node.oldpos.X + (node.pos.X - node.oldpos.X), node.oldpos.Y, node.oldpos.Z);
                            if (node.coli_cercle.Intersects(B_P1_total0)) { node.pos.X -= (node.pos.X - node.oldpos.X); }

                            node.coli_cercle.Center = new Vector3(node.oldpos.X, node.oldpos.Y, node.oldpos.Z + (node.pos.Z - node.oldpos.Z));
                            if (node.coli_cercle.Intersects(B_P1_total0)) { node.pos.Z -= (node.pos.Z - node.oldpos.Z); }

                            f = 0;
                            g = 0;
                            h = 0;
                            i = 0;
                            if (d < 5) { d = 5; }

                            // A tank that hits a box while not already sidestepping starts a
                            // 120-frame sidestep in a random direction. Next(100) returns 0 to 99,
                            // so 0 to 50 (51 of 100 values) gives 1 and the rest give -1. Only CPU
                            // tanks apply n to their input.
                            if (n == 0)
                            {
                                o = 120;
                                Random ra = new Random();
                                if (ra.Next(100) <= 50)
                                {
                                    n = 1;
                                }
                                else
                                {
                                    n = -1;
                                }
                            }

                            flgCasHit = true;
                        }
                    }

                    // The crash sound plays whenever the contact state differs from the previous
                    // frame, both on gaining and on losing contact. In single play it is placed at
                    // the tank using the listener's current position.
                    if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
                    {
                        if (p != flgCasHit)
                        {
                            game.emitter.Position = node.pos;
                            Cue cue = game.XACTSB.GetCue("crash23");
                            cue.Apply3D(game.listener, game.emitter);
                            cue.Play();
                        }
                    }
                    else
                    {
                        if (p != flgCasHit)
                        {
                            game.XACTSB.GetCue("crash23").Play();
                        }
                    }
                    p = flgCasHit;

                    //Hit Vibration
                    switch (k)
                    {
                        // Rumble for human pads: each frame with d above zero runs the pad's
                        // motors at full and counts d down, and at zero the motors stop. CPU tanks
                        // touch no pad here, and their d keeps whatever value it was given.
                        case 1:
                            if (d > 0)
                            {
                                GamePad.SetVibration(PlayerIndex.One, 1, 1);
                                d--;
                            }
                            else
                            {
                                GamePad.SetVibration(PlayerIndex.One, 0, 0);
                                d = 0;
                            }
                            break;
                        case 2:
                            if (d > 0)
                            {
                                GamePad.SetVibration(PlayerIndex.Two, 1, 1);
                                d--;
                            }
                            else
                            {
                                GamePad.SetVibration(PlayerIndex.Two, 0, 0);
                                d = 0;
                            }
                            break;
                        case 3:
                            if (d > 0)
                            {
                                GamePad.SetVibration(PlayerIndex.Three, 1, 1);
                                d--;
                            }
                            else
                            {
                                GamePad.SetVibration(PlayerIndex.Three, 0, 0);
                                d = 0;
                            }
                            break;
                        case 4:
                            if (d > 0)
                            {
                                GamePad.SetVibration(PlayerIndex.Four, 1, 1);
                                d--;
                            }
                            else
                            {
                                GamePad.SetVibration(PlayerIndex.Four, 0, 0);
                                d = 0;
                            }
                            break;
                    }
                    
                }

                // Hover bob: while e is true the tank rises 0.2 per frame until it reaches height
                // 10; then e turns false and the tank sinks 0.1 per frame until it is at or below
                // 1. Both blocks can run in one frame, so the frame that turns e false also
                // applies the first 0.1 drop. From height 1 a cycle takes about 45 frames up and
                // 90 down.
                if (e)
                {
                    node.pos.Y += 0.2f;

                    if (node.pos.Y >= 10)
                    {
                        e = false;
                    }
                }

                if (!e)
                {
                    node.pos.Y -= 0.1f;

                    if (node.pos.Y <= 1)
                    {
                        e = true;
                    }
                }


                // Both attack cooldowns tick down once per active frame and stop at zero.
                if (a > 0) { a--; }
                if (s > 0) { s--; }

                // Cooling: with no attack-2 input and no overheat, heat drops 0.5 per frame to a
                // floor of zero. From 90, cooling fully takes 180 frames.
                if (attackval2 == 0 && !v)
                {
                    if (u > 0.0f) { u -= 0.5f; }
                    if (u < 0.0f) { u = 0.0f; }
                }

                //Cal GOD MODE
                if (w) //GOD MODE
                {
                    // God-mode countdown: starting at 300, the counter drops below zero on the
                    // 301st active frame, which ends god mode and makes the tank opaque.
                    x--;
                    if (x < 0)
                    {
                        w = false;
                        node.alpha = 1.0f;
                    }
                }

                // Damage smoke at HP 50 or below. The interval shrinks by band: 40 up to 50 gives
                // 180 frames, 30 up to 40 gives 120, 20 up to 30 gives 60, 10 up to 20 gives 30
                // and 0 up to 10 gives 15. At exactly 50, or below zero, no band matches and l
                // keeps its stored value. Example: at HP 35 a puff appears every 120 frames.
                if (j <= 50)
                {
                    if (j >= 40 & j < 50) { l = 180; }
                    if (j >= 30 & j < 40) { l = 120; }
                    if (j >= 20 & j < 30) { l = 60; }
                    if (j >= 10 & j < 20) { l = 30; }
                    if (j >= 0 & j < 10) { l = 15; }

                    // m counts frames since the last puff. When it reaches l, a smoke node is
                    // added and m restarts.
                    m++;
                    if (m >= l)
                    {
                        Vector3 EffectPos = new Vector3();
                        // Next(50) - 25 gives an offset from -25 to 24 on each axis, and the yaw
                        // is a random whole degree from 0 to 359.
                        EffectPos.X = rnd.Next(50) - 25;
                        EffectPos.Y = rnd.Next(50) - 25;
                        EffectPos.Z = rnd.Next(50) - 25;

                        float angle = 0;
                        angle = MathHelper.ToRadians(rnd.Next(360));

                        ingame.task_buffer.Add(ingame.task_effect_smoke1.Add_task(ingame.task_buffer.Count, node.pos + EffectPos, angle, 0.5f, 1.0f, Vector3.Up, 1.5f ));

                        m = 0;
                    }
                }

                // World matrix: scale first, then the tilt around Z, then the yaw around Y, then
                // translation to the current position, which includes the hover height.
                node.matWorld[0] = Matrix.CreateScale(node.scale) *
                    (Matrix.CreateRotationZ(node.angle.Z) * Matrix.CreateRotationY(node.angle.Y) * Matrix.CreateTranslation(node.pos));


            }


            // Phase 2 (death): one explosion effect node is added at the tank, its pad rumble and
            // engine cue are stopped, and the player's respawn flag and last position are set. The
            // node then moves straight to phase 3, whose block runs in the same call.
            if (node.phase == 2)
            {
                ingame.task_buffer.Add(ingame.task_effect_TankDath1.Add_task(ingame.task_buffer.Count, node.pos));

                switch (k)
                {
                    case 1:
                        GamePad.SetVibration(PlayerIndex.One, 0, 0);
                        break;
                    case 2:
                        GamePad.SetVibration(PlayerIndex.Two, 0, 0);
                        break;
                    case 3:
                        GamePad.SetVibration(PlayerIndex.Three, 0, 0);
                        break;
                    case 4:
                        GamePad.SetVibration(PlayerIndex.Four, 0, 0);
                        break;
                }

                if (node.node_subtype == "Player1") { ingame.SE_P1Move.Stop(AudioStopOptions.AsAuthored); }
                if (node.node_subtype == "Player2") { ingame.SE_P2Move.Stop(AudioStopOptions.AsAuthored); }
                if (node.node_subtype == "Player3") { ingame.SE_P3Move.Stop(AudioStopOptions.AsAuthored); }
                if (node.node_subtype == "Player4") { ingame.SE_P4Move.Stop(AudioStopOptions.AsAuthored); }

                if (node.node_subtype == "Player1") { ingame.flg_p1respawn = true; ingame.p1_laststandpos = node.pos; }
                if (node.node_subtype == "Player2") { ingame.flg_p2respawn = true; ingame.p2_laststandpos = node.pos; }
                if (node.node_subtype == "Player3") { ingame.flg_p3respawn = true; ingame.p3_laststandpos = node.pos; }
                if (node.node_subtype == "Player4") { ingame.flg_p4respawn = true; ingame.p4_laststandpos = node.pos; }

                node.phase = 3;
            }

            // Removal countdown: r starts at 0 and is tested before it is incremented, so
            // node_live becomes 0 on the 122nd phase-3 frame, when r is 121.
            if (node.phase == 3)
            {
                if (r > 120)
                {
                    node.node_live = 0;
                }

                r++;
            }

            // Write-back: every local is stored again as text so that the next call can parse it.
            // Numbers use the invariant culture, to match the parse block, and bools use their
            // default "True"/"False", which bool.Parse accepts. Slot 15 is not written, so it
            // keeps the value set by Add_task.
            node.data[0] = a.ToString(System.Globalization.CultureInfo.InvariantCulture);           //atk interval
            node.data[1] = b.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[2] = c.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[3] = d.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[4] = e.ToString();
            node.data[5] = f.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[6] = g.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[7] = h.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[8] = i.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[HP] = j.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[10] = k.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[11] = l.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[12] = m.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[13] = n.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[14] = o.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[16] = p.ToString();
            node.data[AMMO_CNT] = q.ToString(System.Globalization.CultureInfo.InvariantCulture);           //attack 1 muni
            node.data[CNT_TANKDELLTIME] = r.ToString(System.Globalization.CultureInfo.InvariantCulture);           //rm tick
            node.data[CNT_VALCAN_INTERVAL] = s.ToString(System.Globalization.CultureInfo.InvariantCulture);           //ex interval
            node.data[20] = t.ToString(System.Globalization.CultureInfo.InvariantCulture);           //valcan pos
            node.data[CNT_VALCAN_HEAT_LEVEL] = u.ToString(System.Globalization.CultureInfo.InvariantCulture);           //valcan heat lv
            node.data[FLG_ISOVERHEAT] = v.ToString();                                                            //valcan iscoverheat
            node.data[FLG_GODMODE] = w.ToString();                                                            //GODMODE flg
            node.data[CNT_GODMODETIME] = x.ToString(System.Globalization.CultureInfo.InvariantCulture);           //GODMODE tick
            node.data[25] = y.ToString(System.Globalization.CultureInfo.InvariantCulture);              //AI targetnum
            node.data[26] = z.ToString(System.Globalization.CultureInfo.InvariantCulture);              //AI Move Rand time
            node.data[27] = aa.ToString(System.Globalization.CultureInfo.InvariantCulture);             //AI Move change Cnt
            node.data[28] = ab.ToString(System.Globalization.CultureInfo.InvariantCulture);             //AI Attack 2 interval time
            node.data[29] = ac.ToString(System.Globalization.CultureInfo.InvariantCulture);             //AI Attack 2 interval Cnt
            node.data[30] = ad.ToString();                                                            //Attack1 ray & pos
            node.data[31] = ae.ToString();                                                            //Attack2 ray & pos
            node.data[32] = af.ToString(System.Globalization.CultureInfo.InvariantCulture);         //Attack2 HeatVal
            node.data[33] = ag.ToString(System.Globalization.CultureInfo.InvariantCulture);         //Attack1 Power
            node.data[34] = ah.ToString(System.Globalization.CultureInfo.InvariantCulture);         //Attack2 Power
        }

        /// <summary>
        /// Returns the signed yaw change, in radians, that turns currentAngle toward faceThis,
        /// limited to ±turnSpeed; it changes no angle itself. Worked example: position (100,0,0)
        /// facing the origin gives x = 100 and z = 0, Atan2(0, 100) = 0 and a desired yaw of -π/2.
        /// From yaw 0 the wrapped difference is -π/2, and with a turnSpeed of 180, as Add_task
        /// passes, the clamp has no effect.
        /// </summary>
        static float TurnToFace(Vector3 position, Vector3 faceThis, float currentAngle, float turnSpeed)
        {
            // consider this triangle:
            //
            //      . C  <-- target
            //     /|
            //    / |
            //  A(.-.B) <-- position
            //
            // this is the right triangle originating at position, with the
            // hypotenuse extending to the target.  we can find the angle
            // required to face the tank toward the enemy by taking
            // ArcTan(BC/AB).
            //
            // BC is the distance between Cz and Bz
            // AB is the distance between Cx and Bx
            float x = position.X - faceThis.X;
            // x and z measure from the target to this position. Atan2(-z, x) minus π/2 is the yaw
            // at which the rotated local +Z axis, Right in CTank_move, points at the target.
            // Check: a target at +Z (x = 0, z = -100) gives Atan2(100, 0) = π/2, so the desired
            // yaw is 0.
            float z = position.Z - faceThis.Z;

            // in a right triangle, angle theta = ArcTan(opposite/adjacent)
            float desiredAngle = -MathHelper.PiOver2 + ((float)Math.Atan2(-z, x));

            // figure out the amount we need to change our angle to head
            // toward the desired angle.  WrapAngle makes sure we get the
            // smallest amount, handling cases like crossing 2 PI (0).
            float difference = WrapAngle(desiredAngle - currentAngle);

            // clamp the difference to +/- turnSpeed
            difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);
            // Example: a needed change of -2.0 with turnSpeed 0.05 returns -0.05, while a needed
            // change of 0.01 returns 0.01 unchanged.
            return difference;
        }

        /// <summary>
        /// Brings an angle into [-π, π] by whole turns of 2π, so TurnToFace takes the shorter
        /// direction. Example: 4.0 becomes about -2.28, and exactly ±π is left as it is.
        /// </summary>
        static float WrapAngle(float radians)
        {
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }

        /// <summary>
        /// Picks which player number a CPU tank chases. In single play the pick is the player on
        /// Game1.ActiveControlDevice; in other modes it is random. A pick that fails the checks
        /// below is replaced by calling this method again.
        /// </summary>
        private int ChoiceTargetPlayer(int Me)
        {
            int r = 0;
            if (ingame.gamemode == SOLLETRO_InGame.SINGLE_PLAY)
            { 
                switch (Game1.ActiveControlDevice)
                {
                    case PlayerIndex.One:
                        r = SOLLETRO_InGame.PLAYER1;
                        break;
                    case PlayerIndex.Two:
                        r = SOLLETRO_InGame.PLAYER2;
                        break;
                    case PlayerIndex.Three:
                        r = SOLLETRO_InGame.PLAYER3;
                        break;
                    case PlayerIndex.Four:
                        r = SOLLETRO_InGame.PLAYER4;
                        break;
                }
            }
            else
            {
                // Next(1, 5) excludes its upper bound, so this gives 1, 2, 3 or 4 from the shared
                // generator.
                r = rnd.Next(1, 5);
            }
            // A pick equal to the caller's own number, or outside 1 to 4, is drawn again.
            if (r == Me) { r = ChoiceTargetPlayer(Me); }
            if (r <= 0) { r = ChoiceTargetPlayer(Me); }
            if (r >= (5)) { r = ChoiceTargetPlayer(Me); }

            if ((Me == SOLLETRO_InGame.PLAYER1) && ingame.flg_p1respawn) { r = ChoiceTargetPlayer(Me); }
            if ((Me == SOLLETRO_InGame.PLAYER2) && ingame.flg_p2respawn) { r = ChoiceTargetPlayer(Me); }
            if ((Me == SOLLETRO_InGame.PLAYER3) && ingame.flg_p3respawn) { r = ChoiceTargetPlayer(Me); }
            if ((Me == SOLLETRO_InGame.PLAYER4) && ingame.flg_p4respawn) { r = ChoiceTargetPlayer(Me); }

            return r;
        }
    }
}
