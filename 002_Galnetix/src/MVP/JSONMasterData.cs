using System;

namespace MVP
{
    /// <summary>
    /// To find the annotated class contains this attribute. Initialize when the Bootstrapper is called.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class JSONMasterData : System.Attribute
    {
        public bool CacheOnBootstrap { get; private set; }
        public Type FactoryType { get; private set; }
        public string[] FileNames { get; private set; }

        /// <param name="factory">This type value should be an IJSONMasterDataFactory and must not be an abstract class.</param>
        /// <param name="filenames">File names under resource path, /Resources/*/JSON/.</param>
        /// <param name="asCacheOnBootstrap">If set it true, the extracted model will be cached to use in-game.
        /// And this model instance cannot be disposed.</param>
        public JSONMasterData(Type factory, bool asCacheOnBootstrap, params string[] filenames)
        {
            // The factory type is stored without any check, so whatever reads this attribute must
            // check it. With no file names, FileNames is an empty array, not null.
            FactoryType = factory;
            FileNames = filenames;
            CacheOnBootstrap = asCacheOnBootstrap;
        }
    }
}
