/// <summary>
/// What the scene's collectable items are; GameItemObjectBase implements it.
/// </summary>
public interface IGameItem
{
}
