/// <summary>
/// Holds a store product ID and its price as text.
/// </summary>
public class IAPProduct
{
    public string productID;
    public string price;
}
