/*
 * Builds and runs HUD sprite nodes that show, for each of four players, whether that player's
 * gamepad is disconnected, connected, or the active control device. The constructor loads three
 * textures per player slot. Add_task creates a sprite node set to the connected texture and
 * registers CControllerIcon_move as its work callback. That callback picks the texture again from
 * live gamepad state whenever it runs in phase 1. The player number is stored as text in the
 * node's data at OWNER_PLAYER and is parsed on every call. All nodes made from one instance share
 * its padstates array.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNA_tasklist_test;

namespace XNA_TANK
{
    public class CControllerIcon
    {
        /// <summary>
        /// Index into Task_node.data where the owning player number, 1 to 4, is kept as
        /// invariant-culture text; it is static, so every node built by any instance uses the same
        /// slot.
        /// </summary>
        public static int OWNER_PLAYER;

        /// <summary>
        /// Only its Game's content manager is used here, to load the icon textures.
        /// </summary>
        private SOLLETRO_InGame ingame;
        Texture2D[] normalController = new Texture2D[4];
        Texture2D[] activeController = new Texture2D[4];
        Texture2D[] disconnectController = new Texture2D[4];
        /// <summary>
        /// Last computed state per player, indexed by player minus one, holding one of the three
        /// Controller_ constants below.
        /// </summary>
        private int[] padstates = new int[4];
        private const int Controller_disconnect = 0;
        private const int Controller_normal = 1;
        private const int Controller_active = 2;

        /// <summary>
        /// Slot i of each array belongs to player i + 1; all twelve textures are loaded here, so
        /// the callback only swaps references and never loads.
        /// </summary>
        public CControllerIcon(SOLLETRO_InGame ingame)
        {
            this.ingame = ingame;

            activeController[0] = ingame.Game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller1_48");
            activeController[1] = ingame.Game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller2_48");
            activeController[2] = ingame.Game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller3_48");
            activeController[3] = ingame.Game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//active_controller4_48");
            normalController[0] = ingame.Game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller1_48");
            normalController[1] = ingame.Game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller2_48");
            normalController[2] = ingame.Game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller3_48");
            normalController[3] = ingame.Game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//nomal_controller4_48");
            disconnectController[0] = ingame.Game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller1_48");
            disconnectController[1] = ingame.Game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller2_48");
            disconnectController[2] = ingame.Game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller3_48");
            disconnectController[3] = ingame.Game.Content.Load<Texture2D>("Content//sprite//ControllerIcon//disconnect_controller4_48");
        }

        /// <summary>
        /// player must be 1 to 4, because it selects normalController[player - 1]; any other value
        /// throws before a node is returned.
        /// </summary>
        public Task_node Add_task(
            int task_num,
            Vector3 pos,
            int player,
            int gamemode
            
        )
        {
            Task_node node = new Task_node();
            node.node_num = task_num;
            node.node_live = 1;
            node.node_type = SOLLETRO_InGame.SPRITE;
            node.node_subtype = "HUD";
            node.node_visible = true;
            node.pos = pos;
            node.angle = Vector3.Zero;
            node.scale = new Vector3(1f, 1f, 10);
            node.alpha = 1.0f;
            node.model = null;
            node.sprite = normalController[player - 1];
            // The source rectangle is sized from the connected icon and is not changed later when
            // the callback swaps in another texture.
            node.rect = new Rectangle(0, 0, node.sprite.Width, node.sprite.Height);
            node.phase = 1;
            // Stored as text because data holds strings; CControllerIcon_move parses it back on
            // each call.
            node.data[OWNER_PLAYER] = player.ToString(System.Globalization.CultureInfo.InvariantCulture);
            node.work = CControllerIcon_move;


            return node;
        }

        public void CControllerIcon_move(Task_node node)
        {
            // Throws if the slot does not hold an integer string; Add_task always writes one.
            int owner = int.Parse(node.data[OWNER_PLAYER], System.Globalization.CultureInfo.InvariantCulture);

            if (node.phase == 1)
            {
                if (!GamePad.GetState((PlayerIndex)(owner - 1)).IsConnected)
                {
                    padstates[owner - 1] = Controller_disconnect;
                }
                else
                {
                    padstates[owner - 1] = Controller_normal;
                }
                // The active device overrides the connection result, e.g. with ActiveControlDevice
                // = PlayerIndex.Two the node for owner 2 compares 1 == 1 and shows
                // activeController[1], even if that pad reports disconnected.
                if ((int)Game1.ActiveControlDevice == (owner - 1))
                {
                    padstates[owner - 1] = Controller_active;
                }
                switch (padstates[owner - 1])
                {
                    case Controller_disconnect: node.sprite = disconnectController[owner - 1]; break;
                    case Controller_normal: node.sprite = normalController[owner - 1]; break;
                    case Controller_active: node.sprite = activeController[owner - 1]; break;
                }
            }

            // Phase 2 becomes 3 and falls into the check below in the same call, so setting phase
            // to 2 makes the node stop being live on its next run; phase 1 never advances here.
            if(node.phase == 2)
            {
                node.phase++;
            }
            if (node.phase == 3)
            {
                node.node_live = 0;   //タスクリストから外す
            }
            // Writes back the same owner text that was parsed at the top.
            node.data[OWNER_PLAYER] = owner.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
   }
}
