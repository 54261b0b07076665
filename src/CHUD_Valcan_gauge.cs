/*
 * Draws one player's vulcan heat bar as a sprite task and runs that tank's overheat cool-down. In
 * phase 1 the visible width follows the tank's CNT_VALCAN_HEAT_LEVEL, read as a percentage from
 * the tank node at tasknum_p1 to tasknum_p4 in ingame.task_buffer, and the bar is hidden while
 * that player respawns. When the tank's FLG_ISOVERHEAT is true, the node moves to phase 2 and
 * swaps between two overheat textures with a beep at a fixed interval. After a set number of swaps
 * it sets the tank's flag back to false and its heat to 50, then returns to phase 1.
 */
namespace XNA_TANK
{
    using System.Globalization;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;
    using XNA_tasklist_test;

    /// <summary>
    /// ON_AND_OFF_LIGHT_INTERVAL (60) is the number of calls each overheat texture stays up, and
    /// ON_OFF_COUNT_MAX (10) is the number of swaps that ends an overheat. The other statics are
    /// indexes into node.data, for example OWNER_PLAYER 0 and BAR_SIZE_X 10.
    /// </summary>
    public class CHUD_Valcan_gauge
    {
        /// <summary>
        /// ゲームクラスへの参照
        /// </summary>
        private Game1 game;

        /// <summary>
        /// ゲームインゲームクラスへの参照
        /// </summary>
        private SOLLETRO_InGame ingame;

        /// <summary>
        /// 画像
        /// </summary>
        private Texture2D texture;

        /// <summary>
        /// バルカンオーバーヒートゲージ画像　色：銅
        /// </summary>
        private Texture2D tex_overheat1;

        /// <summary>
        /// バルカンオーバーヒートゲージ画像　色：金
        /// </summary>
        private Texture2D tex_overheat2;

        /// <summary>
        /// バルカンオーバーヒートゲージ点滅速度保存変数
        /// </summary>
        public static int ON_AND_OFF_LIGHT_INTERVAL = 60;

        /// <summary>
        /// バルカンオーバーヒートゲージ点滅回数最大値
        /// </summary>
        public static int ON_OFF_COUNT_MAX = 10;

        /// <summary>
        /// HUDオーナープレイヤー番号データオーダー定数
        /// </summary>
        public static int OWNER_PLAYER = 0;

        /// <summary>
        /// HUDバルカンオーバーヒートゲージアルファ値データオーダー定数
        /// </summary>
        public static int ALPHA = 1;

        /// <summary>
        /// HUDバルカンオーバーヒートゲージ点滅速度保存変数データオーダー定数
        /// </summary>
        public static int CNT_ON_AND_OFF_LIGHT = 2;

        /// <summary>
        /// HUDバルカンオーバーヒートゲージ点灯・消灯フラグデータオーダー定数
        /// </summary>
        public static int FLG_LIGHT_ON = 3;

        /// <summary>
        /// HUDバルカンオーバーヒートゲージ点灯・消灯回数保存変数データオーダー定数
        /// </summary>
        public static int CNT_ON_OFF = 4;

        /// <summary>
        /// HUDバルカンオーバーヒートゲージ画像サイズ幅データオーダー定数
        /// </summary>
        public static int BAR_SIZE_X = 10;

        /// <summary>
        /// All three textures are loaded once and shared by every gauge node. texture is the normal
        /// bar, and its width is the full-scale width used in phase 1.
        /// </summary>
        public CHUD_Valcan_gauge(Game1 game, SOLLETRO_InGame ingame)
        {
            this.game = game;
            this.ingame = ingame;
            
            texture = ingame.Game.Content.Load<Texture2D>(
                "Content//sprite//HUD_ValcanCounter//HUD_ValcanCounter_Heat");
            tex_overheat1 = ingame.Game.Content.Load<Texture2D>(
                "Content//sprite//HUD_ValcanCounter//HUD_ValcanCounter_OverHeat1");
            tex_overheat2 = ingame.Game.Content.Load<Texture2D>(
                "Content//sprite//HUD_ValcanCounter//HUD_ValcanCounter_OverHeat2");
        }

        /// <summary>
        /// player chooses which tank's data the gauge reads; only 1 to 4 match a case, so any other
        /// value leaves phase 1 doing nothing. gamemode sets scale: full size for single play and
        /// one-player multi, half height for two players, half width and height for three or four
        /// players.
        /// </summary>
        public Task_node Add_task(int task_num, Vector3 pos, int player, int gamemode)
        {
            Task_node node = new Task_node();

            node.node_num = task_num;
            node.node_live = 1;
            node.node_type = SOLLETRO_InGame.SPRITE;
            node.node_subtype = "HUD";
            node.node_visible = true;
            node.pos = pos;
            node.angle = Vector3.Zero;
            if(gamemode == SOLLETRO_InGame.SINGLE_PLAY || gamemode == SOLLETRO_InGame.MULTI_PLAY_1) node.scale = new Vector3(1f, 1f, 1f);
            if(gamemode == SOLLETRO_InGame.MULTI_PLAY_2) node.scale = new Vector3(1f, 0.5f, 1f);
            if(gamemode == SOLLETRO_InGame.MULTI_PLAY_3 | gamemode == SOLLETRO_InGame.MULTI_PLAY_4) node.scale = new Vector3(0.5f, 0.5f, 1);

            node.model = null;
            node.sprite = texture;
            // rect starts as the full texture; phase 1 sets its width again on every call.
            node.rect = new Rectangle(0, 0, node.sprite.Width, node.sprite.Height);

            node.phase = 1;
            
            //HUDオーナープレイヤー番号
            node.data[OWNER_PLAYER] = player.ToString(CultureInfo.InvariantCulture);
            //HUDバルカンオーバーヒートゲージアルファ値
            node.data[ALPHA] = "1.0".ToString(CultureInfo.InvariantCulture);
            //HUDバルカンオーバーヒートゲージ点滅速度保存変数
            node.data[CNT_ON_AND_OFF_LIGHT] = 0.ToString(CultureInfo.InvariantCulture);
            //HUDバルカンオーバーヒートゲージ点灯・消灯フラグ
            node.data[FLG_LIGHT_ON] = (-1).ToString(CultureInfo.InvariantCulture);
            //HUDバルカンオーバーヒートゲージ点灯・消灯回数保存カウンタ
            node.data[CNT_ON_OFF] = 0.ToString(CultureInfo.InvariantCulture);
            //HUDバルカンオーバーヒートゲージ画像サイズ幅
            node.data[BAR_SIZE_X] = node.scale.X.ToString(CultureInfo.InvariantCulture);

            // The light flag starts at -1, so the first calls of an overheat show tex_overheat2.
            // The alpha and BAR_SIZE_X entries are carried through every call unchanged.
            node.work = this.CHUD_Valcan_gauge_move;

            return node;
        }

        /// <summary>
        /// One update step. The phase++ in phase 1 lets phase 2 run in the same call that detects
        /// the overheat. Nothing in this method sets phase 3; if it is set from elsewhere, the node
        /// is marked dead.
        /// </summary>
        public void CHUD_Valcan_gauge_move(Task_node node)
        {
            int gamer = int.Parse(node.data[OWNER_PLAYER], CultureInfo.InvariantCulture);
            float alpha = float.Parse(node.data[ALPHA], CultureInfo.InvariantCulture); 
            int cnt_light = int.Parse(node.data[CNT_ON_AND_OFF_LIGHT], CultureInfo.InvariantCulture);
            int flg_light = int.Parse(node.data[FLG_LIGHT_ON], CultureInfo.InvariantCulture);
            int cnt_on_off = int.Parse(node.data[CNT_ON_OFF], CultureInfo.InvariantCulture);
            float bar_size_x = float.Parse(node.data[BAR_SIZE_X], CultureInfo.InvariantCulture);

            //リスポーン等の画像トリガー
            if (node.phase == 1)
            {
                switch(gamer)
                {
                    case 1:
                        if (!ingame.flg_p1respawn)
                        {
                            // Width is the texture width times heat level over 100, truncated to
                            // int. With a 128-pixel texture and heat "75.5", 128 × 0.755 = 96.64,
                            // which becomes 96.
                            node.rect.Width = (int)(this.texture.Width * 
                                (float.Parse(ingame.task_buffer[ingame.tasknum_p1].data[CTank.CNT_VALCAN_HEAT_LEVEL], CultureInfo.InvariantCulture) / 100f));
                            node.rect.Height = this.texture.Height;
                            node.node_visible = true;
                            if (bool.Parse(ingame.task_buffer[ingame.tasknum_p1].data[CTank.FLG_ISOVERHEAT])) node.phase++;
                        }
                        else
                        {
                            // While the player respawns, rect is reset to full size and the node
                            // is hidden; the first call after respawn ends draws the current heat
                            // width again.
                            node.rect.Width = this.texture.Width;
                            node.rect.Height = this.texture.Height;
                            node.node_visible = false;
                        }

                    break;

                    case 2:
                        if (!ingame.flg_p2respawn)
                        {
                            node.rect.Width = (int)(this.texture.Width * 
                                (float.Parse(ingame.task_buffer[ingame.tasknum_p2].data[CTank.CNT_VALCAN_HEAT_LEVEL], CultureInfo.InvariantCulture) / 100f));
                            node.rect.Height = this.texture.Height;
                            node.node_visible = true;
                            if (bool.Parse(ingame.task_buffer[ingame.tasknum_p2].data[CTank.FLG_ISOVERHEAT])) node.phase++;
                        }
                        else
                        {
                            node.rect.Width = this.texture.Width;
                            node.rect.Height = this.texture.Height;
                            node.node_visible = false;
                        }

                    break;

                    case 3:
                        if (!ingame.flg_p3respawn)
                        {
                            node.rect.Width = (int)(this.texture.Width * 
                                (float.Parse(ingame.task_buffer[ingame.tasknum_p3].data[CTank.CNT_VALCAN_HEAT_LEVEL], CultureInfo.InvariantCulture) / 100f));
                            node.rect.Height = this.texture.Height;
                            node.node_visible = true;
                            if (bool.Parse(ingame.task_buffer[ingame.tasknum_p3].data[CTank.FLG_ISOVERHEAT])) node.phase++;
                        }
                        else
                        {
                            node.rect.Width = this.texture.Width;
                            node.rect.Height = this.texture.Height;
                            node.node_visible = false;
                        }

                    break;

                    case 4:
                        if (!ingame.flg_p4respawn)
                        {
                            node.rect.Width = (int)(this.texture.Width * 
                                (float.Parse(ingame.task_buffer[ingame.tasknum_p4].data[CTank.CNT_VALCAN_HEAT_LEVEL], CultureInfo.InvariantCulture) / 100f));
                            node.rect.Height = this.texture.Height;
                            node.node_visible = true;
                            if (bool.Parse(ingame.task_buffer[ingame.tasknum_p4].data[CTank.FLG_ISOVERHEAT])) node.phase++;
                        }
                        else
                        {
                            node.rect.Width = this.texture.Width;
                            node.rect.Height = this.texture.Height;
                            node.node_visible = false;
                        }

                    break;
                }
            }
           
            //通常
            if (node.phase == 2)
            {
                // The texture is picked from the flag before this call's swap, so a swap only
                // shows on the next call.
                if (flg_light == 1) node.sprite = tex_overheat1;
                if (flg_light == -1) node.sprite = tex_overheat2;
                // Starting from a fresh node, cnt_light goes up by 1 per call, so swaps fall on
                // calls 61, 121 and so on, with the tenth at call 601 of phase 2. Each swap plays
                // a "beep00" cue.
                if (cnt_light >= ON_AND_OFF_LIGHT_INTERVAL)
                {
                    cnt_light = 0;
                    flg_light = -flg_light;
                    cnt_on_off++;

                    this.game.XACTSB.GetCue("beep00").Play();
                }
                cnt_light++;
                
                // After ON_OFF_COUNT_MAX swaps the overheat ends. The flag and swap count reset,
                // and the owning tank's FLG_ISOVERHEAT becomes "false" and its heat "50.0", so
                // phase 1 then draws a half-width bar instead of entering phase 2 again. cnt_light
                // is not reset here and stays at 1, so the first swap of the next overheat comes
                // one call sooner.
                if (cnt_on_off == ON_OFF_COUNT_MAX)
                {
                    flg_light = -1;
                    cnt_on_off = 0;

                    switch (gamer)
                    {
                        case 1:
                            ingame.task_buffer[ingame.tasknum_p1].data[CTank.FLG_ISOVERHEAT] = "false";
                            ingame.task_buffer[ingame.tasknum_p1].data[CTank.CNT_VALCAN_HEAT_LEVEL] = "50.0".ToString(CultureInfo.InvariantCulture);
                        break;

                        case 2:
                            ingame.task_buffer[ingame.tasknum_p2].data[CTank.FLG_ISOVERHEAT] = "false";
                            ingame.task_buffer[ingame.tasknum_p2].data[CTank.CNT_VALCAN_HEAT_LEVEL] = "50.0".ToString(CultureInfo.InvariantCulture);
                        break;

                        case 3:
                            ingame.task_buffer[ingame.tasknum_p3].data[CTank.FLG_ISOVERHEAT] = "false";
                            ingame.task_buffer[ingame.tasknum_p3].data[CTank.CNT_VALCAN_HEAT_LEVEL] = "50.0".ToString(CultureInfo.InvariantCulture);
                        break;

                        case 4:
                            ingame.task_buffer[ingame.tasknum_p4].data[CTank.FLG_ISOVERHEAT] = "false";
                            ingame.task_buffer[ingame.tasknum_p4].data[CTank.CNT_VALCAN_HEAT_LEVEL] = "50.0".ToString(CultureInfo.InvariantCulture);
                        break;
                    }

                    // Puts back the normal bar texture, because phase 1 only changes rect and
                    // never sprite.
                    node.sprite = texture;
                    node.phase = 1; // ここからリセット遷移
                }
            }
            
            if (node.phase == 3)
            {
                node.node_live = 0;
            }

            //各保存
            node.data[OWNER_PLAYER] = gamer.ToString(CultureInfo.InvariantCulture);
            // Each parsed value is stored back so the counters survive until the next call; the
            // flag is kept as "1" or "-1".
            node.data[ALPHA] = alpha.ToString(CultureInfo.InvariantCulture);
            node.data[CNT_ON_AND_OFF_LIGHT] = cnt_light.ToString(CultureInfo.InvariantCulture);
            node.data[FLG_LIGHT_ON] = flg_light.ToString(CultureInfo.InvariantCulture);
            node.data[CNT_ON_OFF] = cnt_on_off.ToString(CultureInfo.InvariantCulture);
            node.data[BAR_SIZE_X] = bar_size_x.ToString(CultureInfo.InvariantCulture);

        }

    }
}
