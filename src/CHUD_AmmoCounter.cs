/*
 * Builds and updates a HUD sprite node that shows one player's ammo as one of six preloaded
 * textures. Add_task creates the node, stores the player number in data[OWNER_PLAYER] and sets its
 * work delegate to CHUD_AmmoCounter_move, which runs on each update. That method reads the owning
 * tank's AMMO_CNT from ingame.task_buffer and uses it as the texture index. The tank and the HUD
 * share state only through that buffer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using XNA_tasklist_test;

namespace XNA_TANK
{
    public class CHUD_AmmoCounter
    {
        /// <summary>
        /// These are indices into Task_node.data. Both slots hold invariant-culture strings that
        /// are parsed back on every update.
        /// </summary>
        public static int OWNER_PLAYER = 0;
        public static int ALPHA = 1;

        SOLLETRO_InGame ingame;

        /// <summary>
        /// The array index is the ammo count, so a tank's AMMO_CNT must stay between 0 and 5 or the
        /// lookup throws.
        /// </summary>
        Texture2D[] texture;

        public CHUD_AmmoCounter(SOLLETRO_InGame ingame)
        {
            this.ingame = ingame;
            this.texture = new Texture2D[6];
            this.texture[0] = ingame.Game.Content.Load<Texture2D>("Content//sprite//HUD_AmmoCounter//HUD_AmmoCounter0");
            this.texture[1] = ingame.Game.Content.Load<Texture2D>("Content//sprite//HUD_AmmoCounter//HUD_AmmoCounter1");
            this.texture[2] = ingame.Game.Content.Load<Texture2D>("Content//sprite//HUD_AmmoCounter//HUD_AmmoCounter2");
            this.texture[3] = ingame.Game.Content.Load<Texture2D>("Content//sprite//HUD_AmmoCounter//HUD_AmmoCounter3");
            this.texture[4] = ingame.Game.Content.Load<Texture2D>("Content//sprite//HUD_AmmoCounter//HUD_AmmoCounter4");
            this.texture[5] = ingame.Game.Content.Load<Texture2D>("Content//sprite//HUD_AmmoCounter//HUD_AmmoCounter5");
        }

        public Task_node Add_task(int task_num, Vector3 pos, int player, int gamemode)
        {
            Task_node node = new Task_node();

            node.node_num = task_num;
            node.node_live = 1;
            node.node_type = SOLLETRO_InGame.SPRITE;
            node.node_subtype = "HUD";
            node.node_visible = true;
            node.pos = pos;
            node.angle = new Vector3(0.0f, 0.0f, 0.0f);
            // Split-screen modes shrink the sprite: two players halve only the height, and three
            // or four halve both axes. Any other mode leaves node.scale unset here.
            if (gamemode == SOLLETRO_InGame.SINGLE_PLAY || gamemode == SOLLETRO_InGame.MULTI_PLAY_1)
            {
                node.scale = new Vector3(1.0f, 1.0f, 1.0f);
            }
            else if (gamemode == SOLLETRO_InGame.MULTI_PLAY_2)
            {
                node.scale = new Vector3(1.0f, 0.5f, 1.0f);
            }
            else if ((gamemode == SOLLETRO_InGame.MULTI_PLAY_3) | (gamemode == SOLLETRO_InGame.MULTI_PLAY_4))
            {
                node.scale = new Vector3(0.5f, 0.5f, 1.0f);
            }

            node.model = null;
            // The node starts on the index 5 image. The source rectangle takes that texture's size
            // and is not resized when the sprite changes later.
            node.sprite = texture[5];
            node.rect = new Rectangle(0, 0, node.sprite.Width, node.sprite.Height);
            node.phase = 1;
            node.data[OWNER_PLAYER] = player.ToString(System.Globalization.CultureInfo.InvariantCulture);             //どのプレイヤーに所属しているのかを格納
            node.data[ALPHA] = "1.0".ToString(System.Globalization.CultureInfo.InvariantCulture);                    //フェードアウト演出に使用するα値


            node.work = CHUD_AmmoCounter_move;

            return node;
        }
        public void CHUD_AmmoCounter_move(Task_node node)
        {
            int player = int.Parse(node.data[OWNER_PLAYER], System.Globalization.CultureInfo.InvariantCulture);
            float alpha = float.Parse(node.data[ALPHA], System.Globalization.CultureInfo.InvariantCulture);
            
            if (node.phase == 1)
            {
                // Players 1 to 4 map to tasknum_p1 through tasknum_p4. While that player's respawn
                // flag is set, the tank entry is not read and the last image stays on screen. Any
                // other player number leaves the sprite unchanged.
                switch (player)
                {
                    case 1:
                        if (ingame.flg_p1respawn == false) node.sprite = texture[int.Parse(ingame.task_buffer[ingame.tasknum_p1].data[CTank.AMMO_CNT], System.Globalization.CultureInfo.InvariantCulture)];
                        break;
                    case 2:
                        if (ingame.flg_p2respawn == false) node.sprite = texture[int.Parse(ingame.task_buffer[ingame.tasknum_p2].data[CTank.AMMO_CNT], System.Globalization.CultureInfo.InvariantCulture)];
                        break;
                    case 3:
                        if (ingame.flg_p3respawn == false) node.sprite = texture[int.Parse(ingame.task_buffer[ingame.tasknum_p3].data[CTank.AMMO_CNT], System.Globalization.CultureInfo.InvariantCulture)];
                        break;
                    case 4:
                        if (ingame.flg_p4respawn == false) node.sprite = texture[int.Parse(ingame.task_buffer[ingame.tasknum_p4].data[CTank.AMMO_CNT], System.Globalization.CultureInfo.InvariantCulture)];
                        break;
                }
            }
            // The phases are checked by sequential ifs, so a node set to 2 from outside passes
            // through 3 and gets node_live 0 in this same call.
            if(node.phase == 2){
                node.phase = 3;
            }
            if(node.phase == 3){
                node.node_live = 0;
            }

            // Both slots are written back, with alpha unchanged.
            node.data[OWNER_PLAYER] = player.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.data[ALPHA] = alpha.ToString(System.Globalization.CultureInfo.InvariantCulture);

        }
    }
}
