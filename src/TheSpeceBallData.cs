using UnityEngine;

public class TheSpeceBallData {

    /// <summary>
    /// The buttons that the coins fly from: the free card's, gem pack 2's, and the other packs'.
    /// </summary>
    public static GameObject Gode1, Gode2, Gode3;

    public const string BuyGoods = "BuyGoods";
}
