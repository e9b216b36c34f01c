/// <summary>
/// Builds a master table from the JSON texts of its files. ModelManager creates the factory named
/// by a JSONMasterData attribute and stores what Load returns in the attributed property.
/// </summary>
public interface IJSONFactory
{
    object Load(params string[] srcs);
}
