/// <summary>
/// Marks a singleton that goes with its scene instead of surviving scene loads.
/// </summary>
public interface IDestroyable
{
}
