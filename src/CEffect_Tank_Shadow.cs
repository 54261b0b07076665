/*
 * Builds and animates a shadow model that follows one player's tank. Add_task fills a Task_node
 * with the shadow model picked by TankKind, stores the player number as text in data[0] and sets
 * CEffect_TankShadow_move as the work callback. Each callback copies that player's tank position
 * and heading from ingame.task_buffer, holds the shadow at a fixed height and rebuilds its world
 * matrix. This continues until that player's respawn flag ends the node.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNA_tasklist_test;
using System.Globalization;

namespace XNA_TANK
{
    //**************************************************************
    //Effect class for TANK Shadow
    //**************************************************************
    public class CEffect_Tank_Shadow
    {
        //-----------------------------------
        //Variable
        //-----------------------------------
        private SOLLETRO_InGame ingame;
        //***********************************
        //Function
        //***********************************
        public CEffect_Tank_Shadow(SOLLETRO_InGame ingame)
        {
            this.ingame = ingame;
        }

        public Task_node Add_task(int task_num, int TankKind, Vector3 pos, int player)
        {
            Task_node new_node = new Task_node();
            //base data
            new_node.node_num = task_num;
            new_node.node_live = 1; //generate is 1
            new_node.node_type = SOLLETRO_InGame.MODEL; //0:3D 1:2D 2:system etc
            new_node.node_subtype = "tank_shadow";
            new_node.node_visible = true;
            new_node.pos = pos;
            new_node.angle = Vector3.Zero;
            // Uniform scale of 10, which the world matrix applies before rotation.
            new_node.scale.X = 10; new_node.scale.Y = 10; new_node.scale.Z = 10;
            new_node.alpha = 0.75f;
            new_node.sprite = null;
            new_node.phase = 1;
            //New Data
            //model load
            switch (TankKind)
            {
                // TankKind values 0 to 4 each pick one shadow model; for any other value this
                // switch loads no model.
                case 0:
                    new_node.model = ingame.Game.Content.Load<Model>("Content//model//TANK01_Shadow");
                    break;
                case 1:
                    new_node.model = ingame.Game.Content.Load<Model>("Content//model//TANK02_Shadow");
                    break;
                case 2:
                    new_node.model = ingame.Game.Content.Load<Model>("Content//model//TANK03_Shadow");
                    break;
                case 3:
                    new_node.model = ingame.Game.Content.Load<Model>("Content//model//TANK01BL_Shadow");
                    break;
                case 4:
                    new_node.model = ingame.Game.Content.Load<Model>("Content//model//TANK04_Shadow");
                    break;
            }
            // Written with the invariant culture so that the int.Parse in the callback reads it
            // back the same way.
            new_node.data[0] = player.ToString(CultureInfo.InvariantCulture);
            //call back
            new_node.work = CEffect_TankShadow_move;

            return new_node;
        }

        public void CEffect_TankShadow_move(Task_node node)
        {
            // int.Parse throws if data[0] is not an integer; Add_task writes it as an invariant
            // integer.
            int player = int.Parse(node.data[0], CultureInfo.InvariantCulture);

            if (node.phase == 1)
            {
                switch (player)
                {
                    // Player numbers 1 to 4 choose which tank to follow. Any other number leaves
                    // position and angle unchanged, but the matrix is still rebuilt.
                    case 1:
                        node.pos = ingame.task_buffer[ingame.tasknum_p1].pos;
                        // Y is overridden with 0.05, so the shadow keeps one height whatever the
                        // tank's own Y is.
                        node.pos.Y = (float)0.05;
                        node.angle = ingame.task_buffer[ingame.tasknum_p1].angle;
                        // Setting phase 2 here still lets this call finish the matrix. The phase 2
                        // and 3 checks below then run in the same call.
                        if (ingame.flg_p1respawn) node.phase = 2;
                        break;
                    case 2:
                        node.pos = ingame.task_buffer[ingame.tasknum_p2].pos;
                        node.pos.Y = (float)0.05;
                        node.angle = ingame.task_buffer[ingame.tasknum_p2].angle;
                        if (ingame.flg_p2respawn) node.phase = 2;
                        break;
                    case 3:
                        node.pos = ingame.task_buffer[ingame.tasknum_p3].pos;
                        node.pos.Y = (float)0.05;
                        node.angle = ingame.task_buffer[ingame.tasknum_p3].angle;
                        if (ingame.flg_p3respawn) node.phase = 2;
                        break;
                    case 4:
                        node.pos = ingame.task_buffer[ingame.tasknum_p4].pos;
                        node.pos.Y = (float)0.05;
                        node.angle = ingame.task_buffer[ingame.tasknum_p4].angle;
                        if (ingame.flg_p4respawn) node.phase = 2;
                        break;
                }
                // Applies scale, then Y rotation, then translation; only the Y angle of the
                // heading turns the shadow.
                node.matWorld[0] = Matrix.CreateScale(node.scale) * (Matrix.CreateRotationY(node.angle.Y) * Matrix.CreateTranslation(node.pos));
            }

            // The checks run in order, so phase 2 becomes 3 and the node is marked dead with
            // node_live 0 within a single call.
            if (node.phase == 2)
            {
                node.phase = 3;
            }

            if (node.phase == 3)
            {
                node.node_live = 0;
            }
        }
    }
}
