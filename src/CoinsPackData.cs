public class CoinsPackData : ItemData
{
}
