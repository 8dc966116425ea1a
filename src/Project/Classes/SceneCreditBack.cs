/*
 * Plays the staff credits as a timed sequence over three background images. Update ticks one
 * timer. Each time the timer expires, a switch on m_nTimerIdx changes the role captions, staff
 * names, title text or background. The index then moves to the next entry of BACK_TIMER_TBL, which
 * re-arms the timer. A second switch on the new index fades a black overlay in or out, so
 * backgrounds change while the screen is dark. SetStaffNameList takes names from CreditString in
 * order through a shared cursor, and the last acting step returns to the title scene.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Belsatia
{
    public class SceneCreditBack : SceneBase
    {
        // スタッフ数のカウント
        static private short[] CREDIT_MEMBER_COUNT 
            = new short[] { 1, 1, 1,1, 5, 1, 1};
        // 各タイマー値
        private static readonly short[] BACK_TIMER_TBL ={ 320, 360,360, 50,50, 360,360,50, 50,360, 240};


        private ObjectTask m_backGround;                // 背景
        /// <summary>
        /// A black overlay whose Alpha Update raises and lowers to hide background changes.
        /// </summary>
        private ObjectTask m_fadeObject;                //フェード用バロック

        private Texture2D[] m_texTbl;                   // 背景用テクスチャのテーブル
        /// <summary>
        /// Starts at 0 and is advanced only by steps 3 and 7, ending at 2, the last of the three
        /// loaded textures.
        /// </summary>
        private short m_nTextureIdx;                    // 背景用テクスチャのテーブルの指示用インデックス
        /// <summary>
        /// Step counter into BACK_TIMER_TBL; it selects both the action taken when the timer
        /// expires and the fade direction on every update.
        /// </summary>
        private short m_nTimerIdx;                      // 背景用タイマーのテーブルの指示用インデックス
        /// <summary>
        /// Cursor into CreditString.staffNameList; each added name advances it, so names appear
        /// strictly in list order.
        /// </summary>
        private short m_nNameIdx;                       // 名前テーブルの指示用インデックス
        private Time m_timer;

        private StringTask m_titleStringTask;           // スタッフ一覧タイトル
        private StringTask m_staffChargeRight;          // 役割
        private StringTask m_staffChargeLeft;           // 役割
								
        private List<StringTask> m_staffNameList;       // スタッフ名    


        private SpriteFont m_spriteFont;                // スプライトフォント

        //-----------------------------------------------------------------------------
        // Name : SceneCreditBack() 初コンストラクタ
        // Desc : コンストラクタ
        //-----------------------------------------------------------------------------
        public SceneCreditBack()
            : base()
        {
            m_backGround = new ObjectTask();
            m_fadeObject = new ObjectTask();

            m_texTbl = new Texture2D[3];
            m_nTextureIdx = 0;
            m_nTimerIdx = 0;
            m_nNameIdx = 0;
            m_timer = new Time();

            m_titleStringTask = new StringTask();
            m_staffChargeLeft = new StringTask();
            m_staffChargeRight = new StringTask();

            m_staffNameList = new List<StringTask>();
        }

        //-----------------------------------------------------------------------------
        // Name : LoadContent()
        // Desc : 必要なサーフェスをロードする
        //-----------------------------------------------------------------------------
        public override void LoadContent()
        {
            // コンテンツを読み込むためにローカルの読み込み勧奨コンテンツマネージャを使用する
            // ※ScreenManagerのストックマネージャはリソースの保持に使用するため不使用
            m_contentManager = new ContentManager(GameManagerRef.Game.Services, "Content");

            // クレジット文字列のフォントロード
            m_spriteFont = m_contentManager.Load<SpriteFont>("font/systemFont_Large");

            // クレジット背景テクスチャロード
            for (short idx = 0; idx < m_texTbl.Length; idx++)
            {
                // Loads credit_bg_1 to credit_bg_3, numbering from 1 while the array index starts
                // at 0.
                string fileName = "img/bg/credit_bg_" + (idx + 1);
                m_texTbl[idx] = m_contentManager.Load<Texture2D>(fileName);
            }

            m_backGround.Texture = m_texTbl[m_nTextureIdx];
            m_backGround.Pos = new Vector2(Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT);
            m_backGround.Origin = new Vector2(m_backGround.Rect.Width / 2.0f, m_backGround.Rect.Height / 2.0f);
            // With the BackToFront sorting used in Draw, depth 1.0 puts the background furthest
            // back, and the overlay's depth 0.0 puts it furthest forward.
            m_backGround.Depth = 1.0f;


            m_fadeObject.Texture = m_contentManager.Load<Texture2D>("img/system/fade_black");
            m_fadeObject.Pos = Vector2.Zero;
            m_fadeObject.Scale = new Vector2(5.0f, 6.0f);
            m_fadeObject.Depth = 0.0f;
            // The overlay starts fully transparent; only the fade switch in Update changes it.
            m_fadeObject.Alpha = 0;


            // 役割初期設定（左側）
            m_staffChargeLeft.SpriteFont = m_spriteFont ;
            m_staffChargeLeft.SetText("");
            // Left captions sit at (470, 390) and right captions at (860, 150); SetStaffNameList
            // starts the names 45 pixels below each.
            m_staffChargeLeft.Pos = new Vector2(470.0f, 390.0f);

            // 役割初期設定（右側）
            m_staffChargeRight.SpriteFont = m_spriteFont;
            m_staffChargeRight.SetText("");
            m_staffChargeRight.Pos = new Vector2(860.0f, 150.0f);

            // スタッフ一覧ロゴタイトル設定
            m_titleStringTask.SpriteFont = m_spriteFont;
            m_titleStringTask.SetText(CreditString.staffListTitle);
            m_titleStringTask.Pos = new Vector2(Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT );


            // タイマー設定
            m_timer.SetTimer(BACK_TIMER_TBL[m_nTimerIdx]);

            // タイトルBGM再生
            GameManagerRef.SoundManager.PlayBGM(Common.BGM_TITLE);

        }

        //-----------------------------------------------------------------------------
        // Name : UnloadContent()
        // Desc : サーフェスのリリースをもろもろ行います。
        //-----------------------------------------------------------------------------
        public override void UnloadContent()
        {
            m_contentManager.Unload();
        }

        //-----------------------------------------------------------------------------
        // Name : Update()
        // Desc : 更新処理
        //-----------------------------------------------------------------------------
        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            // 方のスクリーン制御を呼び出す
            base.Update(gameTime, otherScreenHasFocus);

            m_timer.Update();

            if (m_timer.CheckTimer() == true)
            {
                // Each case runs when the wait stored at its index in BACK_TIMER_TBL ends. Case 0
                // shows two roles with one name each and case 1 shows one role with one name.
                // Cases 2 and 6 clear all text, and cases 3 and 7 change the background under the
                // overlay. Cases 4 and 5 show the next roles and names, case 8 shows the closing
                // title and case 9 returns to the title scene.
                switch (m_nTimerIdx)
                {
                    case 0:
                        m_staffChargeRight.SetText(CreditString.staffChargeList[ 0 ] );
                        m_staffChargeLeft.SetText(CreditString.staffChargeList[1] );
                        m_titleStringTask.SetText("");

                        m_staffNameList.Clear();
                        SetStaffNameList(1,true );
                        // Call order matters here: both calls draw from the same cursor, so the
                        // right side receives name 0 and the left side name 1.
                        SetStaffNameList(1, false);

                        break;
                    case 1:
                        m_staffChargeRight.SetText(CreditString.staffChargeList[2]);
                        m_staffChargeLeft.SetText("");
                        m_titleStringTask.SetText("");

                        m_staffNameList.Clear();
                        SetStaffNameList(1, true);

                        break;
                    
                    case 2:
                    case 6:
                        m_staffNameList.Clear();
                        m_staffChargeRight.SetText("");
                        m_staffChargeLeft.SetText("");
                        m_titleStringTask.SetText("");
                        break;
                    case 3:
                    case 7:
                        m_nTextureIdx++;
                        // This runs only after the 50-tick fade-in during step 3 or 7, so the
                        // texture changes while the overlay is at its darkest.
                        m_backGround.Texture = m_texTbl[m_nTextureIdx];
                        break;
                    case 4:
                        m_staffChargeRight.SetText(CreditString.staffChargeList[4]);
                        m_staffChargeLeft.SetText(CreditString.staffChargeList[3]);

                        m_staffNameList.Clear();
                        SetStaffNameList(1, false);
                        // The single left name comes first and takes name 3; the five right names
                        // that follow take names 4 to 8.
                        SetStaffNameList(5, true);
                        break;
                    case 5:
                        m_staffChargeRight.SetText(CreditString.staffChargeList[5]);
                        m_staffChargeLeft.SetText(CreditString.staffChargeList[6]);

                        m_staffNameList.Clear();
                        SetStaffNameList(1, true);
                        SetStaffNameList(1, false);
                        break;
                    case 8:
                        m_staffNameList.Clear();
                        m_titleStringTask.SetText(CreditString.staffListEndTitle);
                        m_staffChargeRight.SetText("");
                        m_staffChargeLeft.SetText("");
                        break;
                    case 9:
                        // Index 10 has no case, so its 240-tick wait only re-arms the timer one
                        // more time.
                        Common.NextSceneTitle(GameManagerRef, 1.0f, 1.5f);
                        break;

                }
                // Once the index passes the last table entry, no new timer is armed.
                m_nTimerIdx++;
                if (m_nTimerIdx < BACK_TIMER_TBL.Length)
                {
                    m_timer.SetTimer(BACK_TIMER_TBL[m_nTimerIdx]);
                }
            }

            // Runs on every Update with the index already advanced. During the waits of steps 3
            // and 7 the overlay gains 5 alpha per update, and during those of steps 4 and 8 it
            // loses 5. If one tick passes per update, a 50-tick wait moves it by 250.
            switch (m_nTimerIdx)
            {
                case 3:
                case 7:
                    m_fadeObject.Alpha += 5;
                    break;
                case 8:
                case 4:
                    m_fadeObject.Alpha -= 5;
                    break;
            }


        }

        //-----------------------------------------------------------------------------
        // Name : Draw()
        // Desc : 描画
        //-----------------------------------------------------------------------------
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = new SpriteBatch(this.GameManagerRef.GraphicsDevice);
            // BackToFront orders sprites by layer depth, so the order of the draw calls below does
            // not by itself decide which sprite covers which.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            // 背景描画
            m_backGround.Draw(spriteBatch);
            // タイトルロゴ描画
            m_titleStringTask.Draw(spriteBatch);
            // 役割(左右)
            m_staffChargeLeft.Draw(spriteBatch);
            m_staffChargeRight.Draw(spriteBatch);

            m_fadeObject.Draw(spriteBatch);
            // スタッフ名一覧
            foreach (StringTask item in m_staffNameList)
            {
                item.Draw(spriteBatch);
            }
    
            spriteBatch.End();
            spriteBatch.Dispose();
        }


        //-----------------------------------------------------------------------------
        // Name : SetStaffNameList()
        // Desc : 名前指示用インデックスから名前テーブルのスタッフ名情報を取得する
        //-----------------------------------------------------------------------------
        private void SetStaffNameList(short addCount ,bool isPosRight)
        {
            // 開始座標
            Vector2 pos = new Vector2(860.0f, 195.0f);
            // 左側
            if( isPosRight == false)
            {
                // Left-side names start below the left caption; the default start point is below
                // the right caption.
                pos = new Vector2(470.0f, 435.0f) ;
            }


            // 取得終了ポイント
            short idxEnd = (short)(m_nNameIdx + addCount);
            // Adds addCount names starting at the cursor and leaves the cursor just past them,
            // while x counts rows so each name sits one text height lower. For example, with the
            // cursor at 4 and addCount 5, names 4 to 8 go to rows 0 to 4 and the cursor ends at 9.
            for (short x = 0, idx = m_nNameIdx; idx < idxEnd; idx++, m_nNameIdx++, x++)
            {
                StringTask stringTask = new StringTask();
                stringTask.SpriteFont = m_spriteFont;
                stringTask.SetText(CreditString.staffNameList[m_nNameIdx]);
                // Rect is read after SetText, so the row height comes from the text just assigned.
                stringTask.Pos = new Vector2(pos.X, pos.Y + stringTask.Rect.Height * x);
                m_staffNameList.Add(stringTask);
            }
        }

    }
}
