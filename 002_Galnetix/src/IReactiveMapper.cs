/// <summary>
/// Marks a reactive model that is filled from a plain record.
/// </summary>
public interface IReactiveMapper
{
}

/// <summary>
/// A reactive model that copies a plain record of type T into its own reactive properties, so
/// that ReactiveMapperTools can update lists and dictionaries of them in place.
/// </summary>
public interface IReactiveMapper<T>
{
    void Map(T src);
}
