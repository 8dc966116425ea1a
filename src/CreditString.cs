namespace Belsatia
{
    /// <summary>
    /// スタッフロール用の文字列
    /// </summary>
    public static class CreditString
    {
        /// <summary>担当者</summary>
        public static string[] staffChargeList =
        {
            "Main Planner","Planner","Programmer","3D Designer","2D Designer","Sound",
            "Special Thanks"
        };

        /// <summary>スタッフ名</summary>
        public static string[] staffNameList =
        {
            "青木一郎","石川二郎","上野花子","江藤三郎","小川春香", 
            "加藤四郎","木村夏美","工藤秋子","佐藤五郎","清水冬美",
            "鈴木六郎"
        };

        /// <summary>スタッフリストのタイトル</summary>
        public static string staffListTitle =
                @"「Belsatia」製作スタッフ";

        /// <summary>スタッフリスト終了時のタイトル</summary>
        public static string staffListEndTitle =
                   @"全てのステージクリアおめでとうございます！";
    }
}
