/// <summary>
/// Material render queues. frontRow draws after the transparent queue (3000), in front of it.
/// </summary>
public static class RenderQueue
{
    public const int frontRow = 3100;
}
