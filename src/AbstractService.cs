/// <summary>
/// Base service whose Initialize does nothing unless a subclass overrides it.
/// </summary>
public abstract class AbstractService : IService
{
	protected AbstractService()
	{
	}

	public virtual void Initialize()
	{
	}
}
