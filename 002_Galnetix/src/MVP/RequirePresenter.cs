using System;

namespace MVP
{
    /// <summary>
    /// Use this to load additional or own Presenter with a SceneBase class property.
    /// This attribute class makes your warning message on diagnosing your scene.
    /// However, loading Presenter timing is configured an indivisual SceneBase class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequirePresenter : System.Attribute
    {
        public Type Type { get; private set; }
        public string PrefabName { get; private set; }
        public int Amount { get; private set; }
        public bool AsIsolatedPresenter { get; private set; }

        /// <param name="type">Type.</param>
        /// <param name="prefabName">Prefab name.</param>
        /// <param name="amount">Amount.</param>
        public RequirePresenter(Type type, string prefabName = null, int amount = 1, bool asIsolatedPresenter = false)
        {
            Type = type;
            PrefabName = prefabName;
            Amount = amount;
            AsIsolatedPresenter = asIsolatedPresenter;
        }
    }
}
