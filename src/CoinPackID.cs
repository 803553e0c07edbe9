/// <summary>
/// A Unity component that stores a pack id string, set only through setCoinPackID.
/// </summary>
public class CoinPackID : UnityEngine.MonoBehaviour
{
    private string packId;

    public string coinPackID
    {
        get { return packId; }
        private set { packId = value; }
    }

    public void setCoinPackID(string coinPackID)
    {
        this.coinPackID = coinPackID;
    }
}
