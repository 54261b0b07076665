/*
 * Creates the task node for the first stage model and keeps that stage's layout values as strings
 * in the node's data array. Add_task reuses the model that the constructor loads once and fills
 * fixed data slots, including four respawn X,Z pairs and a respawn count. Each CStage1_move call
 * parses the first two respawn points, rebuilds the world matrix in phase 1 and writes the two
 * points back to data.
 */
using System;
using System.Threading.Tasks;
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
    public class CStage1
    {
        //----------------------------------------------
        //Const
        //----------------------------------------------
        public const int ITEM_COUNT = 9;
        /// <summary>
        /// Data slot indices for the item order strings; the ITEM_COUNT slot holds how many of them
        /// are filled.
        /// </summary>
        public const int ITEM_ORDER1 = 10;
        public const int ITEM_ORDER2 = 11;
        public const int ITEM_ORDER3 = 12;
        public const int ITEM_ORDER4 = 13;
        public const int ITEM_ORDER5 = 14;

        /// <summary>
        /// Data slot that holds the respawn point count.
        /// </summary>
        public const int RESPORN_CNT = 62;

        //-----------------------------------------------
        //Variable
        //-----------------------------------------------
        private SOLLETRO_InGame ingame;
        private Model model; 

        //*************************************************
        //Function
        //*************************************************

        //------------------------------
        //Constructor
        //------------------------------
        public CStage1(SOLLETRO_InGame ingame)
        {
            this.ingame = ingame;

            //model load
            model = ingame.Game.Content.Load<Model>("Content//model//XNA_TANK_Stage1");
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
            new_node.node_subtype = "Stage1";
            new_node.node_visible = true;
            new_node.pos = Vector3.Zero;
            new_node.angle = Vector3.Zero;
            new_node.scale = new Vector3(1.0f, 1.0f, 1.0f);
            new_node.model = model;
            new_node.phase = 1;
            
            // Slots 0 to 7 hold four respawn X,Z pairs: (0, 850), (0, -850), (850, 0) and (-850,
            // 0).
            new_node.data[0] = "0.0".ToString(CultureInfo.InvariantCulture);
            new_node.data[1] = "850.0".ToString(CultureInfo.InvariantCulture);
            new_node.data[2] = "0.0".ToString(CultureInfo.InvariantCulture);
            new_node.data[3] = "-850.0".ToString(CultureInfo.InvariantCulture);
            new_node.data[4] = "850.0".ToString(CultureInfo.InvariantCulture);
            new_node.data[5] = "0.0".ToString(CultureInfo.InvariantCulture);
            new_node.data[6] = "-850.0".ToString(CultureInfo.InvariantCulture);
            new_node.data[7] = "0.0".ToString(CultureInfo.InvariantCulture);
            new_node.data[ITEM_COUNT] = "4".ToString(CultureInfo.InvariantCulture);
            // Each item order string holds four comma-separated numbers.
            new_node.data[ITEM_ORDER1] = "0.0,-857.14,25.0,-857.14".ToString(CultureInfo.InvariantCulture);
            new_node.data[ITEM_ORDER2] = "0.0,857.14,25.0,-857.14".ToString(CultureInfo.InvariantCulture);
            new_node.data[ITEM_ORDER3] = "0.0,-857.14,25.0,857.14".ToString(CultureInfo.InvariantCulture);
            new_node.data[ITEM_ORDER4] = "0.0,857.14,25.0,857.14".ToString(CultureInfo.InvariantCulture);
            // Slots 19, 20 and 39 each hold six comma-separated numbers; no code in this class
            // reads them.
            new_node.data[19] = "-714.29,0.0,-714.29,-428.58,150.0,714.28".ToString(CultureInfo.InvariantCulture);
            new_node.data[20] = "428.57,0.0,-714.29,714.28,150.0,714.28".ToString(CultureInfo.InvariantCulture);
            new_node.data[39] = "-1000.0,0.0,-1000.0,1000.0,1000.0,1000.0".ToString(CultureInfo.InvariantCulture);
            // The respawn count of 4 matches the four pairs stored in slots 0 to 7.
            new_node.data[RESPORN_CNT] = "4".ToString(CultureInfo.InvariantCulture);
            new_node.data[63] = "2".ToString(CultureInfo.InvariantCulture);
            
            //call back
            new_node.work = CStage1_move;

            return new_node;
        }
        //--------------------------
        //callback method
        //--------------------------
        public void CStage1_move(Task_node node)
        {
            // The count must be at least 2, or the writes to respornpos[1] throw. A non-numeric
            // entry makes int.Parse throw.
            int resporncnt = int.Parse(node.data[RESPORN_CNT], CultureInfo.InvariantCulture);
            Vector3[] respornpos = new Vector3[resporncnt];

            // Only the first two pairs are parsed, and the Y of every point stays 0.
            respornpos[0].X = Single.Parse(node.data[0], CultureInfo.InvariantCulture);
            respornpos[0].Z = Single.Parse(node.data[1], CultureInfo.InvariantCulture);

            respornpos[1].X = Single.Parse(node.data[2], CultureInfo.InvariantCulture);
            respornpos[1].Z = Single.Parse(node.data[3], CultureInfo.InvariantCulture);

            if (node.phase == 1)
            {
                // There is no scale term, so the stage is drawn at its model's own size, turned by
                // angle.Y and moved to pos.
                node.matWorld[0] = Matrix.CreateRotationY(node.angle.Y) * Matrix.CreateTranslation(node.pos);
            }

            if (node.phase == 2)
            {
                node.phase = 3;
            }

            // The phase 2 and 3 checks run in order, so reaching phase 2 ends the node within one
            // call.
            if (node.phase == 3)
            {
                node.node_live = 0;
            }

            // Writes the parsed values back unchanged in value but in the float's own text form.
            // After the first call, "850.0" becomes "850" and "0.0" becomes "0".
            node.data[0] = respornpos[0].X.ToString(CultureInfo.InvariantCulture);
            node.data[1] = respornpos[0].Z.ToString(CultureInfo.InvariantCulture);

            node.data[2] = respornpos[1].X.ToString(CultureInfo.InvariantCulture);
            node.data[3] = respornpos[1].Z.ToString(CultureInfo.InvariantCulture);
        }

    }
}
