namespace Framework
{
    public class SaveDocument
    {
    }
}
