namespace Belsatia
{
    /// <summary>
    /// ボタン説明用の文字列
    /// </summary>
    public static class ButtonHelpMessage
    {
        /// <summary>ボタン説明メッセージ</summary>
        public static string[] buttonHelp =
        {
            "決定","キャンセル","はい","いいえ","次へ","戻る",
            "移動","スタート","選択","設定","初期設定"
        };
    }
}
