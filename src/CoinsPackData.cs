/// <summary>
/// A coin pack as the store shows it; its store entry is a SoftCurrencyStoreItem.
/// </summary>
public class CoinsPackData : ItemData
{
}
