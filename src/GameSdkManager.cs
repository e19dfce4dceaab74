/// <summary>
/// Takes the store's answers: "BuyGoods gold2" for gem pack 2, "BuyGoods bvm_removeads" for the ad removal.
/// </summary>
public class GameSdkManager {

    public void SDKCallBack(string msg) {
        string[] words = msg.Split(' ');
        if (words[0] != TheSpeceBallData.BuyGoods) {
            return;
        }
        if (words[1] == "bvm_removeads") {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("NotAds", 1);
        }
        else if (words[1].StartsWith("gold")) {
            int index = int.Parse(words[1].Substring(4));
            int goldNum = GameStaticDataManager.GetShopDataBaseIndex(index).MoneyNum;
            GameDataManager.PlayerGoldNum += goldNum;
            UIManager.Instance.GetPage<UIGameSkin>().Gold(index == 2 ? TheSpeceBallData.Gode2 : TheSpeceBallData.Gode3, goldNum);
        }
    }
}
