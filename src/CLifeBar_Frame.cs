/*
 * Creates the frame sprite of a player's life bar as a HUD task node. The constructor loads the
 * frame texture once, and every node that Add_task builds shares it. Each node gets a scale chosen
 * by game mode, plus the owner player and an alpha value stored as text in data. The callback does
 * nothing until the node's phase is set to 2, and then it ends the node.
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
    //**********************************************************
    //HUD:LIFEBAR Frame Class
    //**********************************************************
    public class CLifeBar_Frame
    {
        //-----------------------------------
        //Variable
        //-----------------------------------
        private SOLLETRO_InGame ingame;
        private Texture2D texture;
        /// <summary>
        /// Indices into a node's data array for the owner player and the alpha text.
        /// </summary>
        public static int OWNER_PLAYER = 0;
        public static int ALPHA = 1;

        //***********************************
        //Function
        //***********************************
        public CLifeBar_Frame(SOLLETRO_InGame ingame)
        {
            this.ingame = ingame;
            texture = ingame.Game.Content.Load<Texture2D>("Content//sprite//LifeBar_Frame");
        }
        public Task_node Add_task(int task_num, Vector3 pos, int player, int gamemode)
        {
            Task_node new_node = new Task_node();
            //base data
            new_node.node_num = task_num;
            new_node.node_live = 1; //generate is 1
            new_node.node_type = SOLLETRO_InGame.SPRITE; //0:3D 1:2D 2:system etc
            new_node.node_subtype = "HUD";
            new_node.node_visible = true;
            new_node.pos = pos;
            new_node.angle = Vector3.Zero;
            // Single play and MULTI_PLAY_1 keep full size, MULTI_PLAY_2 halves the height, and
            // MULTI_PLAY_3 and MULTI_PLAY_4 halve both width and height. Other modes set no scale
            // here.
            if (gamemode == SOLLETRO_InGame.SINGLE_PLAY || gamemode == SOLLETRO_InGame.MULTI_PLAY_1) { new_node.scale.X = 1; new_node.scale.Y = 1; new_node.scale.Z = 1; }
            else if (gamemode == SOLLETRO_InGame.MULTI_PLAY_2 ) { new_node.scale.X = 1; new_node.scale.Y = 0.5f; new_node.scale.Z = 1; }
            else if (gamemode == SOLLETRO_InGame.MULTI_PLAY_3 | gamemode == SOLLETRO_InGame.MULTI_PLAY_4) { new_node.scale.X = 0.5f; new_node.scale.Y = 0.5f; new_node.scale.Z = 1; }
            new_node.model = null;
            new_node.sprite = texture;
            // The source rectangle covers the whole texture.
            new_node.rect = new Rectangle(0, 0, new_node.sprite.Width, new_node.sprite.Height);
            new_node.phase = 1;
            //New Data
            new_node.data[OWNER_PLAYER] = player.ToString(CultureInfo.InvariantCulture);
            // The frame starts fully opaque, with an alpha of 1.0.
            new_node.data[ALPHA] = "1.0".ToString(CultureInfo.InvariantCulture);
            //call back
            new_node.work = CLifeBar_Frame_move;
            return new_node;
        }
        public void CLifeBar_Frame_move(Task_node node)
        {
            // Phase 1 has no per-frame work, so the frame stays where Add_task put it.
            if (node.phase == 1)
            {
            }

            // Phase 2 falls through to phase 3 in the same call, and phase 3 clears node_live.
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
