/*
 * A three-digit countdown display. LoadContent sets the remaining time in units that the code
 * divides by 60 to get seconds. Each Update call removes one unit and raises the time-up game
 * state once at zero. The remaining whole seconds are split into digits for three number sprites
 * drawn over a background.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{
    public class GameStageTime
    {
        private static readonly short TIME_STR_WIDTH = 25;
        private static readonly Vector2 TIME_BASE_POS = new Vector2(165, 65);
        /// <summary>
        /// Index 0 is the ones digit, one width right of the base; 1 is the tens at the base; 2 is
        /// the hundreds, one width left. This matches the digit order SetStageTimeToSecond writes.
        /// </summary>
        private static readonly Vector2[] TIME_STR_POS =
        {
            new Vector2(TIME_BASE_POS.X + TIME_STR_WIDTH,  TIME_BASE_POS.Y),
            new Vector2(TIME_BASE_POS.X,  TIME_BASE_POS.Y),
            new Vector2(TIME_BASE_POS.X - TIME_STR_WIDTH,  TIME_BASE_POS.Y)
        };

        TimeObjectTask[] m_stageTimeTbl;
        ObjectTask m_backGround;
        int m_time;
        
        public int StageTime { get { return m_time; } }

        public GameStageTime()
        {
            m_backGround = new ObjectTask();
            m_stageTimeTbl = new TimeObjectTask[TIME_STR_POS.Length];

            for (short i = 0; i < TIME_STR_POS.Length; i++)
            {
                m_stageTimeTbl[i] = new TimeObjectTask();
            }
        }

        public void LoadContent(ContentManager content)
        {
            m_backGround.Texture = content.Load<Texture2D>("img/system/select_name_dummy");
            m_backGround.Origin = new Vector2(m_backGround.Rect.Width / 2f, m_backGround.Rect.Height / 2f);
            m_backGround.Pos = TIME_BASE_POS;
            m_backGround.Depth = 1f;

            for (short i = 0; i < m_stageTimeTbl.Length; i++)
            {
                m_stageTimeTbl[i].LoadContent(content);
                m_stageTimeTbl[i].Origin = new Vector2(m_stageTimeTbl[i].Rect.Width / 2f, m_stageTimeTbl[i].Rect.Height / 2f);
                m_stageTimeTbl[i].Pos = TIME_STR_POS[i];
            }           

            // 60 * 299 = 17940 units, which SetStageTimeToSecond shows as 300.
            m_time = (60 * 299);    //5分
            SetStageTimeToSecond(m_time);
        }
      
        public void Update()
        {
            // The post-decrement test is true only on the call that takes m_time from 1 to 0, so
            // time-up is set once. Later calls keep counting below zero, which the display shows
            // as 0.
            if (m_time-- > 0 && m_time <= 0)
            {
                GameData.Instance.GameState = eGameState.GameState_TimeUp;
            }
            SetStageTimeToSecond(m_time);
        }

        public void Draw(GraphicsDevice graphicsDevice)
        {
            SpriteBatch spriteBatch = new SpriteBatch(graphicsDevice);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            m_backGround.Draw(spriteBatch);
            foreach (ObjectTask task in m_stageTimeTbl)
            {
                task.Draw(spriteBatch);
            }
            spriteBatch.End();
            spriteBatch.Dispose();
        }

        private void SetStageTimeToSecond(int time)
        {
            int nSec = 0;

            //残り時間を秒に変換して繰上げ
            if(time > 0)
            {
                // Adding one shows a partial second as a whole one: 17940 gives 300, 59 gives 1
                // and exactly 60 gives 2. Zero or less shows 0.
                nSec = (time / 60) + 1;
            }

            for (short i = 0; i < m_stageTimeTbl.Length; i++)
            {
                //1桁目→2桁目→3桁目の順に数値を設定
                int nNum = nSec % 10;
                // Only three digits are kept, so 1234 would show as 234.
                nSec = nSec / 10;
                m_stageTimeTbl[i].SetDispNumber(nNum);
            }
        }
    }
}
