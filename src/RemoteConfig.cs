using System;

public class RemoteConfig
{
    public event Action Changed;

    public T Get<T>(string key) where T : class
    {
        throw new NotImplementedException();
    }
}
