/*
 * Creates a task node that draws the fifth stage's skybox model. The constructor loads the model
 * once, and every node that Add_task builds shares it. The callback only places the model at the
 * node's position each frame.
 */
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNA_tasklist_test;

namespace XNA_TANK
{
    public class CStage5_skybox
    {
        //----------------------------------------------
        //Variable
        //----------------------------------------------
        private SOLLETRO_InGame ingame;
        private Model model; 
        
        //*************************************************
        //Function
        //*************************************************

        //------------------------------
        //Constructor
        //------------------------------
        public CStage5_skybox(SOLLETRO_InGame ingame)
        {
            this.ingame = ingame;

            //model load
            model = ingame.Game.Content.Load<Model>("Content//model//XNA_TANK_Stage5_skybox");
        }
        //------------------------------
        //Add Task
        //------------------------------
        public Task_node Add_task(int task_num)
        {
            Task_node new_node = new Task_node();

            new_node.node_num = task_num;
            new_node.node_live = 1; //generate is 1
            new_node.node_type = SOLLETRO_InGame.MODEL; //0:3D 1:2D 2:system etc
            new_node.node_subtype = "Stage5_skybox";
            new_node.node_visible = true;
            new_node.pos = Vector3.Zero;
            new_node.angle = Vector3.Zero;
            new_node.scale = new Vector3(1.0f, 1.0f, 1.0f);
            new_node.model = model;
            // The phase is set here, but the callback never checks it.
            new_node.phase = 1;

            //call back
            new_node.work = CStage5_skybox_move;

            return new_node;
        }
        //--------------------------
        //callback method
        //--------------------------
        public void CStage5_skybox_move(Task_node node)
        {
                // Translation only: angle and scale are set in Add_task but not used here. This
                // callback never clears node_live.
                node.matWorld[0] = Matrix.CreateTranslation(node.pos);
        }

    }
}
