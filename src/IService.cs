/// <summary>
/// A service that Facade constructs and then initialises once.
/// </summary>
public interface IService
{
    void Initialize();
}
