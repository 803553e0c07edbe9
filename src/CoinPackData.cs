/// <summary>
/// Plain data for one coin pack: a tag, a dollar price, paid coins and free bonus coins, each
/// behind a get/set property, plus a derived total.
/// </summary>
public class CoinPackData
{
    private string tag;
    private double price;
    private int coinAmount;
    private int freeCoinAmount;

    /// <summary>
    /// Assigns through the properties, which only store the values.
    /// </summary>
    public CoinPackData(string coinPackTag, double dollars, int coins, int freeCoins)
    {
        this.coinPackTag = coinPackTag;
        this.dollars = dollars;
        this.coins = coins;
        this.freeCoins = freeCoins;
    }

    public string coinPackTag
    {
        get
        {
            return tag;
        }
        set
        {
            tag = value;
        }
    }

    public double dollars
    {
        get
        {
            return price;
        }
        set
        {
            price = value;
        }
    }

    public int coins
    {
        get
        {
            return coinAmount;
        }
        set
        {
            coinAmount = value;
        }
    }

    public int freeCoins
    {
        get
        {
            return freeCoinAmount;
        }
        set
        {
            freeCoinAmount = value;
        }
    }

    public int totalCoins
    {
        get
        {
            // Paid coins plus free coins; for example, 100 coins and 20 free coins give 120.
            return freeCoins + coins;
        }
    }

    public override string ToString()
    {
        // Joins the tag, the price with two decimals and the paid coins with colons. For example,
        // tag "p1", 4.5 and 100 give "p1:4.50:100:". Free coins are left out, and the price format
        // follows the current culture.
        return coinPackTag + ":" + dollars.ToString("0.00") + ":" + coins + ":";
    }
}
