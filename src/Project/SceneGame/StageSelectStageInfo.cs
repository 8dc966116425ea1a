/*
 * Shows the details panel for the stage under the cursor on the stage-select screen: the preview
 * image and frame, the stage name, nine difficulty stars, the score digits and the gold leaf
 * count. LoadContent loads per-stage textures, activates the current stage, positions every
 * element and reads the difficulty table from a CSV file. SetStageSelectInfoActive fills the panel
 * from save data, and SetStageSelectInfoWait blanks it. Draw reads the mode and the clear flag to
 * decide which stars to fill. The activate call indexes the texture tables, so it needs
 * LoadContent's textures first.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.IO;

namespace Belsatia
{
    /// <summary>
    /// ステージ選択シーンの表示するステージ情報のクラス
    /// </summary>
    public class StageSelectStageInfo
    {
        #region フィールド

        ObjectTask m_stageImage;            // ステージの全体画像
        ObjectTask m_stageName;             // ステージの名前
        ObjectTask m_stageDifficult;        // ステージの難易度情報
        ObjectTask m_stageStar;             // ステージの難易度　星
        ObjectTask m_stageImageFrame;       // ステージ画像の枠

        /// <summary>
        /// Indexed by stage id. The tables hold MAX_STAGE_NUM entries each.
        /// </summary>
        Texture2D[] m_stageImageTextureTbl; // ステージ画像テクスチャテーブル
        Texture2D[] m_stageNameTextureTbl;  // ステージ名テクスチャテーブル

        Texture2D m_stageImageDummy;        // ステージイメージの区別がつくように未クリアの時
        Texture2D m_stageNameDummy;         // ステージ名の区別がつくように未選択の時

        /// <summary>
        /// Left edge of the first star. Each later star is STAR_WIDTH further right.
        /// </summary>
        Vector2 m_starBasePos;

        private enum eStageSelectMode
        {
            StageSelectMode_Active = 0,		//選択中
            StageSelectMode_Wait,			//非選択状態

            StageSelectMode_MAX
        }

        /// <summary>
        /// Active fills stars from the difficulty list. Wait leaves every star in its first cell.
        /// </summary>
        eStageSelectMode m_eMode;           // 選択状態

        /// <summary>
        /// Set only by SetStageSelectInfoActive. Draw checks it before indexing the difficulty
        /// list.
        /// </summary>
        bool m_isSelectStageClear;          // 選択しているステージがクリアされているか

        ScoreObjectTask[] m_stageScoreTbl;  // ステージスコアのテーブル
        ScoreObjectTask m_stageGoldLeaf;    // ステージゴールド葉っぱ数   

        /// <summary>
        /// Flat list of every value from the CSV, in file order.
        /// </summary>
        List<short> m_difficultList;        // ステージ難易度

        static readonly int STAR_WIDTH = 30;
        #endregion

        #region プロパティ

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StageSelectStageInfo()
        {
            m_stageImage = new ObjectTask();
            m_stageName = new ObjectTask();
            m_stageDifficult = new ObjectTask();
            m_stageStar = new ObjectTask();
            m_stageImageFrame = new ObjectTask();

            m_isSelectStageClear = false;

            m_stageScoreTbl = new ScoreObjectTask[Common.MAX_SCORE_COUNT];
            for (short i = 0; i < m_stageScoreTbl.Length; ++i )
            {
                m_stageScoreTbl[i] = new ScoreObjectTask();
            }

            m_stageGoldLeaf = new ScoreObjectTask();

            m_difficultList = new List<short>();
        }
        #endregion

        #region メソッド


        /// <summary>
        /// コンテンツのロード
        /// </summary>
        /// <param name="content"></param>
        public void LoadContent(ContentManager content)
        {
            // スコア画像
            for (short i = 0; i < m_stageScoreTbl.Length; ++i)
            {
                m_stageScoreTbl[i].LoadContent(content);
                // The bottom-right origin places each digit by its right edge.
                m_stageScoreTbl[i].Origin = new Vector2(m_stageScoreTbl[i].Rect.Width,
                    m_stageScoreTbl[i].Rect.Height);
                // Digit 0 is the ones place at x = 1100. Each higher place moves one digit width
                // left: with 20-pixel digits, index 2 sits at 1060.
                m_stageScoreTbl[i].Pos = new Vector2(1100 - m_stageScoreTbl[i].Rect.Width * i, 320);
            }

            // ゴールドリーフ画像
            m_stageGoldLeaf.LoadContent(content);
            m_stageGoldLeaf.Origin = new Vector2(m_stageGoldLeaf.Rect.Width,
                m_stageGoldLeaf.Rect.Height);
            m_stageGoldLeaf.Pos = new Vector2(1100, 370);


            // 選択ステージ画像
            m_stageImageTextureTbl = new Texture2D[Common.MAX_STAGE_NUM];
            m_stageNameTextureTbl = new Texture2D[Common.MAX_STAGE_NUM];
            for (short i = 0; i < m_stageImageTextureTbl.Length; ++i)
            {
                // Asset names are numbered from 1, so index 0 loads "select_image_1".
                m_stageImageTextureTbl[i] = content.Load<Texture2D>("img/system/select_image_" + (i + 1));

                m_stageNameTextureTbl[i] = content.Load<Texture2D>("img/system/select_name_" + (i + 1));
            }

            // ダミー画像
            m_stageImageDummy = content.Load<Texture2D>("img/system/select_image_dummy");
            m_stageNameDummy = content.Load<Texture2D>("img/system/select_name_dummy");

            // 最後に選択したステージID
            SetStageSelectInfoActive(GameData.Instance.CurrentStage);

            // 選択ステージ画像
            m_stageImage.Pos = new Vector2(320, 300);
            // This origin comes after the activate call above, so it measures the texture that
            // call assigned.
            m_stageImage.Origin = new Vector2(m_stageImage.Rect.Width / 2.0f, m_stageImage.Rect.Height / 2.0f);
            m_stageImage.Depth = 1.0f;

            // ステージ名
            m_stageName.Pos = new Vector2(950, 150);
            m_stageName.Origin = new Vector2(m_stageName.Rect.Width / 2.0f, m_stageName.Rect.Height / 2.0f);
            m_stageName.Depth = 0.5f;

            // ステージ難易度情報
            m_stageDifficult.Texture = content.Load<Texture2D>("img/system/select_infomation");
            m_stageDifficult.Pos = new Vector2(950, 300);
            m_stageDifficult.Origin = new Vector2(m_stageDifficult.Rect.Width / 2.0f, m_stageDifficult.Rect.Height / 2.0f);
            m_stageDifficult.Depth = 0.75f;

            // ステージ難易度
            m_starBasePos = new Vector2(900, 248);
            m_stageStar.Texture = content.Load<Texture2D>("img/system/select_diff_star");
            m_stageStar.Pos = m_starBasePos;
            // Clips the star sheet to its first 30-pixel cell. Draw switches to the next cell for
            // filled stars.
            m_stageStar.Rect = new Rectangle(0, 0, STAR_WIDTH, m_stageStar.Rect.Height);
            m_stageStar.Origin = new Vector2(
                m_stageStar.Rect.Width / 2.0f,
                m_stageStar.Rect.Height / 2.0f);
            m_stageStar.Depth = 0.0f;

            // ステージイメージ画像枠
            m_stageImageFrame.Texture = content.Load<Texture2D>("img/system/select_image_frame");
            m_stageImageFrame.Pos = m_stageImage.Pos;
            m_stageImageFrame.Origin = new Vector2(m_stageImageFrame.Rect.Width / 2.0f, m_stageImageFrame.Rect.Height / 2.0f);
            m_stageImageFrame.Depth = 0.0f;

            // 難易度CSV読み込み
            string path = "StageData/difficult.csv";
            // Without the file, the method returns here with every texture already set up and the
            // difficulty list left empty.
            if (!File.Exists(path))
            {
                return;
            }
            StreamReader sr = new StreamReader(path);
            string readline = "";

                try
                {
                    while ((readline = sr.ReadLine()) != null)
                    {
            
                        // Every field of every line is appended to one list, so line breaks don't
                        // matter. For example, "1,3" then "5" gives [1,3,5], and stage index 2
                        // reads 5.
                        string[] difficulData = readline.Split(',');
            
                        foreach(string data in difficulData)
                        {
                            // A non-numeric field makes Convert.ToInt16 throw. The finally below
                            // still closes the reader.
                            m_difficultList.Add(Convert.ToInt16(data));
                        }
                    }
                }
                finally
                {
                    sr.Close();
                }
        }
            /// <summary>
            /// 更新
            /// </summary>
        public void Update()
        {
            // スコア更新
            foreach (ScoreObjectTask scrObj in m_stageScoreTbl)
            {
                scrObj.Update();
            }

            m_stageGoldLeaf.Update();
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // ステージイメージ描画
            m_stageImage.Draw(spriteBatch);

            // ステージ名描画
            m_stageName.Draw(spriteBatch);

            // ステージ難易度情報表示
            m_stageDifficult.Draw(spriteBatch);

            // ステージイメージ画像枠
            m_stageImageFrame.Draw(spriteBatch);

            // ステージ難易度描画
            for (short i = 0; i < 9; ++i)
            {
                // ベースの四角
                Vector2 newPos = new Vector2(m_starBasePos.X + STAR_WIDTH * i,
                        m_starBasePos.Y);

                Rectangle rect = m_stageStar.Rect;

                // Stars stay in the first cell unless the panel is active and the stage is
                // cleared.
                if (m_eMode == eStageSelectMode.StageSelectMode_Active)
                {
                    if (m_isSelectStageClear)
                    {
                        // Looks up the difficulty by the game's current stage, not by the id last
                        // passed to SetStageSelectInfoActive.
                        short difficult = m_difficultList[(int)GameData.Instance.CurrentStage];

                        // Difficulty 4 fills stars 1 to 4 and leaves stars 5 to 9 in the first
                        // cell.
                        if ((i + 1) <= difficult)
                        {
                            rect = new Rectangle(STAR_WIDTH, 0, STAR_WIDTH, rect.Height);
                        }
                    }
                }

                spriteBatch.Draw(m_stageStar.Texture, newPos,
                    rect, Color.White,
                    m_stageStar.Radian, m_stageStar.Origin, m_stageStar.Scale,
                    SpriteEffects.None, m_stageStar.Depth);
            }



            // スコア描画
            foreach (ScoreObjectTask scrObj in m_stageScoreTbl)
            {
                scrObj.Draw(spriteBatch);
            }

            m_stageGoldLeaf.Draw(spriteBatch);
        }

        /// <summary>
        /// ステージ選択状態と設定
        /// </summary>
        /// <param name="stageId">ステージID</param>
        public void SetStageSelectInfoActive(eStageId stageId)
        {
            // This one clear check decides the image, the score, the gold leaf count and, through
            // the flag, the stars.
            bool isClear = GameData.Instance.SaveData.CheckStageClear(stageId);

            // ステージ画像設定
            if (isClear)
            {
                // クリア済み
                m_stageImage.Texture = m_stageImageTextureTbl[(short)stageId];
                m_isSelectStageClear = true;
                

            }
            else
            {
                // クリアしていないデータ
                m_stageImage.Texture = m_stageImageDummy;
                m_isSelectStageClear = false;
            }

            // ステージ名設定
            m_stageName.Texture = m_stageNameTextureTbl[(short)stageId];

            m_eMode = eStageSelectMode.StageSelectMode_Active;

            // スコア表示
            int value = GameData.Instance.SaveData.ScoreData[(short)stageId].Score;
            // -1 is the value passed for every digit when the stage isn't cleared.
            if (!isClear) value = -1;

            // Splits the score into digits, ones first. 305 gives 5, 0 and 3; then the value
            // reaches 0 and becomes -1 for the remaining slots. A score of 0 still sets one 0
            // digit.
            for (short i = 0; i < m_stageScoreTbl.Length; ++i)
            {
                if (value < 0)
                {
                    m_stageScoreTbl[i].SetDispNumber(value);
                    continue;
                }

                m_stageScoreTbl[i].SetDispNumber(value % 10);
                value /= 10;

                if(value == 0)
                {
                    value = -1;
                }
            }

            // ゴールドリーフ画像
            if (isClear)
            {
                // The gold leaf count also comes from this stage's save record.
                m_stageGoldLeaf.SetDispNumber(GameData.Instance.SaveData.ScoreData[(short)stageId].GetLeaf);
            }
            else
            {
                m_stageGoldLeaf.SetDispNumber(-1);
            }
        }

        /// <summary>
        /// ステージ非選択状態
        /// </summary>
        public void SetStageSelectInfoWait()
        {
            // The waiting state shows the dummy image and name whether the stage is cleared or
            // not.
            m_stageImage.Texture = m_stageImageDummy;
            m_stageName.Texture = m_stageNameDummy;

            m_eMode = eStageSelectMode.StageSelectMode_Wait;

            foreach (ScoreObjectTask scrObj in m_stageScoreTbl)
            {
                scrObj.SetDispNumber(-1);
            }

            // The score slots and the gold leaf count all get -1, the same value used for an
            // uncleared stage.
            m_stageGoldLeaf.SetDispNumber(-1);

        }
        #endregion


    }
}
