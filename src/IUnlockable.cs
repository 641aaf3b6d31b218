/// <summary>
/// Contract for anything that can be unlocked through a single Unlock call.
/// </summary>
public interface IUnlockable
{
    void Unlock();
}
