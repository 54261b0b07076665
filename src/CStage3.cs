/*
 * Sets up the level model for stage 3 as a task node and keeps its world matrix current. The
 * constructor loads the stage model. Add_task places it at the origin with unit scale and fills
 * node.data with string-encoded level values at fixed slots, some of them named by the constants.
 * CStage3_move is the node's per-call work: in phase 1 it builds the world matrix from angle.Y and
 * pos, and it re-encodes the first four data slots.
 */
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNA_TANK{
    public class CStage3{
        /// <summary>
        /// These constants are indices into node.data, not values; Add_task fills the slots they
        /// name.
        /// </summary>
        public const int ITEM_COUNT=9;
        public const int ITEM_ORDER1=10;
        public const int ITEM_ORDER2=11;
        public const int ITEM_ORDER3=12;
        public const int ITEM_ORDER4=13;
        public const int ITEM_ORDER5=14;
        public const int RESPORN_CNT=62;
        SOLLETRO_InGame ingame=null;
        Model model=null;
        public CStage3(SOLLETRO_InGame ingame)
        {
            this.ingame=ingame;
            model=ingame.Game.Content.Load<Model>("Content//model//XNA_TANK_Stage3");
        }
        public XNA_tasklist_test.Task_node Add_task(int task_num)
        {
            XNA_tasklist_test.Task_node node = new XNA_tasklist_test.Task_node();
            node.node_num = task_num;
            node.node_live = 1;
            node.node_type = SOLLETRO_InGame.MODEL;
            node.node_subtype = "Stage3";
            node.node_visible = true;
            node.pos = Vector3.Zero;
            node.angle = Vector3.Zero;
            node.scale = new Vector3(1, 1, 1);
            node.model =model;
            node.phase = 1;
            // data[0] to data[7] hold four X,Z pairs, and CStage3_move reads back only the first
            // two.
            node.data[0] = "0.0";
            node.data[1] = "850.0";
            node.data[2] = "0.0";
            node.data[3] = "-850.0";
            node.data[4] = "570.0";
            node.data[5] = "0.0";
            node.data[6] = "-570.0";
            node.data[7] = "0.0";
            node.data[ITEM_COUNT] = "4";
            node.data[ITEM_ORDER1] = "0.0,-857.14,25.0,-857.14";
            node.data[ITEM_ORDER2] = "0.0,857.14,25.0,-857.14";
            node.data[ITEM_ORDER3] = "0.0,-857.14,25.0,857.14";
            node.data[ITEM_ORDER4] = "0.0,857.14,25.0,857.14";
            // Slots 19 to 23 and slot 39 each hold six comma-separated numbers; CStage3_move does
            // not read them.
            node.data[19] = "-714.29,0.0,-714.29,714.29,150.0,-428.57";
            node.data[20] = "-1000.0,0.0,-142.86,-714.29,150.0,142.86";
            node.data[21] = "-428.57,0.0,-142.86,428.57,150.0,142.86";
            node.data[22] = "714.29,0.0,-142.86,1000.0,150.0,142.86";
            node.data[23] = "-714.29,0.0,428.56,714.28,150.0,714.28";
            node.data[39] = "-1000.0,0.0,-1000.0,1000.0,1000.0,1000.0";
            node.data[RESPORN_CNT] = "4";
            node.data[63] = "5";
            node.work = new XNA_tasklist_test.dele_work(CStage3_move);
            return node;
        }

        public void CStage3_move(XNA_tasklist_test.Task_node node)
        {
            // The count in data[RESPORN_CNT] sizes item_pos, and items 0 and 1 are indexed without
            // a check, so the count must be at least 2 (Add_task sets 4).
            int respon_count=int.Parse(node.data[RESPORN_CNT], CultureInfo.InvariantCulture);
            Vector3[] item_pos=new Vector3[respon_count];
            item_pos[0].X = float.Parse(node.data[0], CultureInfo.InvariantCulture);
            item_pos[0].Z = float.Parse(node.data[1], CultureInfo.InvariantCulture);
            item_pos[1].X = float.Parse(node.data[2], CultureInfo.InvariantCulture);
            item_pos[1].Z = float.Parse(node.data[3], CultureInfo.InvariantCulture);
            if (node.phase == 1)
            {
                // A single matrix goes in slot 0 because the model is not billboarded, so it is
                // the same for every camera.
                node.matWorld[0] = Matrix.CreateRotationY(node.angle.Y) * Matrix.CreateTranslation(node.pos);
            }
            // Nothing in CStage3 sets phase 2; once something does, the node falls through to
            // phase 3 and is marked dead in one call.
            if (node.phase == 2)
            {
                node.phase = 3;
            }
            if (node.phase == 3)
            {
                node.node_live = 0;
            }
            // The values come back unchanged but are re-formatted: "850.0" becomes "850" and "0.0"
            // becomes "0".
            node.data[0] = item_pos[0].X.ToString(CultureInfo.InvariantCulture);
            node.data[1] = item_pos[0].Z.ToString(CultureInfo.InvariantCulture);
            node.data[2] = item_pos[1].X.ToString(CultureInfo.InvariantCulture);
            node.data[3] = item_pos[1].Z.ToString(CultureInfo.InvariantCulture);
        }
    }
}
