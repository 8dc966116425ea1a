/*
 * Defines the progress record that is stored as XML. ScoreData holds a score and a golden-leaf
 * count for one stage. SaveData holds one ScoreData per stage, the BGM and SE volumes, and a ulong
 * of stage-clear flags that starts with only the stage 1 flag set. The XmlElement and XmlType
 * attributes fix the element names in the file, so changing them stops files written with the old
 * names from loading. Check* methods compare a new value with the stored best and Set* methods
 * overwrite it, so callers check first and then set to keep a high score.
 */
namespace Belsatia
{
    /// <summary>
    /// プレイデータ
    /// </summary>
    public class ScoreData
    {
        // プレイヤーの得点
        private int m_nScore;

        // 取得した黄金の葉
        private int m_nGetLeaf;

        /// <summary>
        /// プレイヤーの得点
        /// </summary>
        [System.Xml.Serialization.XmlElement("得点")]
        public int Score
        {
            get { return m_nScore; }
            set { m_nScore = value; }
        }

        /// <summary>
        /// 取得した黄金の葉
        /// </summary>
        [System.Xml.Serialization.XmlElement("取得した黄金の葉")]
        public int GetLeaf
        {
            get { return m_nGetLeaf; }
            set { m_nGetLeaf = value; }
        }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances when
        /// reading.
        /// </summary>
        public ScoreData()
        {
            m_nScore = 0;
            m_nGetLeaf = 0;
        }
    }


    /// <summary>
    /// セーブデータ
    /// </summary>
    [System.Xml.Serialization.XmlType("セーブデータ")]
    public class SaveData
    {
        // ステージのデータ
        private ScoreData[] m_socreData;

        // ステージをクリアしたかどうか
        //   ビットで格納
        //     0x00000001 ... ステージ1クリア
        //     0x00000010 ... ステージ2クリア
        //     0x00000100 ... ステージ3クリア
        //     0x00001000 ... ステージ4クリア
        //     0x00010000 ... ステージ5クリア
        //     0x00100000 ... ステージ6クリア
        //     0x01000000 ... ステージ7クリア
        //     0x10000000 ... ステージ8クリア
        //     0x100000000 ... ステージ9クリア

        // BGMのボリューム
        private float m_fBGM_Volume;
        private float m_fSE_Volume;

        // ステージデータ
        private ulong m_uStageData;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SaveData()
        {
            // ステージデータ作成
            m_socreData = new ScoreData[Common.MAX_STAGE_NUM];
            // Every slot gets an object so the Check/Set methods, which index this array directly
            // by stage id, never meet a null entry.
            for( int i=0; i<m_socreData.Length; ++i)
            {
                m_socreData[i] = new ScoreData();
                m_socreData[i].GetLeaf = 0;
                m_socreData[i].Score = 0;
            }

            // 音量初期化
            m_fBGM_Volume = m_fSE_Volume = 2.0f;

            // 1ステージのみクリア可能
            m_uStageData = 0x00000001;
        }

        #region getter/setter

        /// <summary>
        /// BGM音量
        /// </summary>
        [System.Xml.Serialization.XmlElement("BGMボリューム")]
        public float BGM_Volume
        {
            get { return m_fBGM_Volume; }
            set { m_fBGM_Volume = value; }
        }

        /// <summary>
        /// SE音量
        /// </summary>
        [System.Xml.Serialization.XmlElement("SEボリューム")]
        public float SE_Volume
        {
            get { return m_fSE_Volume; }
            set { m_fSE_Volume = value; }
        }

        /// <summary>
        /// ステージデータ
        /// </summary>
        [System.Xml.Serialization.XmlElement("ステージデータ")]
        public ScoreData[] ScoreData
        {
            // On deserialization the setter receives the array read from the file, so its length
            // follows the saved data rather than Common.MAX_STAGE_NUM.
            get { return m_socreData; }
            set { m_socreData = value; }
        }

        /// <summary>
        /// ステージ開放データ
        /// </summary>
        [System.Xml.Serialization.XmlElement("ステージ解禁データ")]
        public ulong StageData
        {
            // Bit flags of cleared stages, one hex digit per stage; see CheckStageClear for the
            // mapping.
            get { return m_uStageData; }
            set { m_uStageData = value; }
        }
        #endregion

        #region public method

        /// <summary>
        /// ステージの得点を判定
        /// </summary>
        public bool CheckStageScore(eStageId stageId, int score)
        {
            // Strictly greater, so a tie with the stored best gives false: with 2500 stored, a
            // score of 2500 gives false and 2501 gives true.
            return score > m_socreData[(int)stageId].Score;
        }


        /// <summary>
        /// ステージの得点を書き込む
        /// </summary>
        public void SetStageScore(eStageId stageId, int score)
        {
            // Overwrites without comparing; call CheckStageScore first to keep only a higher
            // score.
            m_socreData[(int)stageId].Score = score;
        }

        /// <summary>
        /// ステージの取得した黄金の葉を判定
        /// </summary>
        public bool CheckStageLeaf(eStageId stageId, int leaf)
        {
            // Strictly greater, so the same leaf count as before gives false.
            return leaf > m_socreData[(int)stageId].GetLeaf;
        }

        /// <summary>
        /// ステージの取得した黄金の葉を書き込む
        /// </summary>
        public void SetStageLeaf(eStageId stageId, int leaf)
        {
            // Overwrites without comparing; pair with CheckStageLeaf to keep the best count.
            m_socreData[(int)stageId].GetLeaf = leaf;
        }
		
		
		/// <summary>
        /// ステージがクリアしたかどうか
        /// </summary>
        public bool CheckStageClear(eStageId stageId)
        {
            // Stays 0 for any id not listed, so the test below returns false for it.
            ulong bit = 0x0000000000000000;

            switch (stageId)
            {
            case eStageId.StageId_Stage01:
                // Each stage owns one hex digit: stage 1 is bit 0, stage 2 (0x10) is bit 4, and
                // stage 9 (0x100000000) is bit 32, which still fits because the field is a ulong.
                bit = 0x00000001;
                break;

            case eStageId.StageId_Stage02:
                bit = 0x00000010;
                break;

            case eStageId.StageId_Stage03:
                bit = 0x00000100;
                break;

            case eStageId.StageId_Stage04:
                bit = 0x00001000;
                break;
				
			case eStageId.StageId_Stage05:
                bit = 0x00010000;
                break;
				
			case eStageId.StageId_Stage06:
                bit = 0x00100000;
                break;
				
			case eStageId.StageId_Stage07:
                bit = 0x01000000;
                break;
				
			case eStageId.StageId_Stage08:
                bit = 0x10000000;
                break;
				
			case eStageId.StageId_Stage09:
                bit = 0x100000000;
                break;

            case eStageId.StageId_MAX:
                // StageId_MAX maps to the next digit, bit 36; AddStageClear has no case for it, so
                // this flag can only come from a StageData value assigned through the property or
                // read from a file.
                bit = 0x1000000000;
                break;
            }
			
			// A nonzero AND means the stage's flag is set: with flags 0x11, Stage02 (0x10) gives
			// 0x10 and so true, while Stage03 (0x100) gives 0 and so false.
			return ((m_uStageData & bit) != 0);
		}
		
		
		/// <summary>
        /// ステージをクリアに追加
        /// </summary>
        public void AddStageClear(eStageId stageId)
        {
            // Stays 0 for any id not listed, including StageId_MAX, so the OR below leaves the
            // flags unchanged.
            ulong bit = 0x0000000000000000;

            switch (stageId)
            {
            case eStageId.StageId_Stage01:
                bit = 0x00000001;
                break;

            case eStageId.StageId_Stage02:
                bit = 0x00000010;
                break;

            case eStageId.StageId_Stage03:
                bit = 0x00000100;
                break;

            case eStageId.StageId_Stage04:
                bit = 0x00001000;
                break;
				
			case eStageId.StageId_Stage05:
                bit = 0x00010000;
                break;
				
			case eStageId.StageId_Stage06:
                bit = 0x00100000;
                break;
				
			case eStageId.StageId_Stage07:
                bit = 0x01000000;
                break;
				
			case eStageId.StageId_Stage08:
                bit = 0x10000000;
                break;
				
			case eStageId.StageId_Stage09:
                bit = 0x100000000;
                break;
            }
			
			// OR keeps earlier clears, and clearing a stage again changes nothing: 0x01 plus
			// Stage03 becomes 0x101.
			m_uStageData |= bit;
        }
        #endregion
    }
}
