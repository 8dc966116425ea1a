/*
 * Reuses the option menu background and swaps only the title texture path.
 */
namespace Belsatia
{
    /// <summary>
    /// あそびかたメニューの背景（オプションメニューの背景と同じ作りでタイトル文字だけ違う）
    /// </summary>
    public class SceneTutorialMenuBack : SceneOptionMenuBack
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneTutorialMenuBack()
        {
            m_sTitleName = "img/str/str_menu_tutorial";
        }
    }
}
