using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using UniLinq;
using UniRx;

namespace MVP
{
    /// <summary>
    /// Presenter manager.
    /// Too many instantiating or destroying makes bad frame rate or GC spikes. For this reason, The caching is solution
    /// PresenterManager is single instance object and It holds prefabs and self instances. When someone 
    /// request presenter instance, The singleton searchs an instance nothing holds or create if it nothing mathes it.
    /// </summary>
    public class PresenterManager : MonoSingleton<PresenterManager>
	{
        private HashSet<HashedComponentPool.HashTypeKey> _associatedTypes = new HashSet<HashedComponentPool.HashTypeKey>();

        /// <summary>
        /// instantiateWithEnable has no effect here.
        /// </summary>
        public TPresenter Pop<TPresenter>(string prefabName = null, bool instantiateWithEnable = true) where TPresenter : MonoPresenter
        {
            return (TPresenter)Pop(typeof(TPresenter), prefabName);
        }

        public MonoPresenter Pop(Type type, string prefabName = null)
		{
            prefabName = _resolvePrefabName(type, prefabName);
            var poolingHash = _getPoolingHash (prefabName);

            // Pool key is the type plus the prefab name hash, so one type can have pools for
            // several prefabs.
            var comp = Singleton<HashedComponentPool>.Instance.Pop(type, poolingHash);

            if (comp == null)
            {
                // An empty pool creates a fresh instance, which is not added to the pool until
                // pushed back.
                return Generate(type, prefabName, 1).First();
            }
            else
            {
                return comp as MonoPresenter;
            }
		}

        /// <summary>
        /// Count of items that is in the pool
        /// </summary>
        public int PoolCount(Type type, string prefabName = null)
        {
            prefabName = _resolvePrefabName(type, prefabName);
            var hash = _getPoolingHash(prefabName);
            return Singleton<HashedComponentPool>.Instance.PoolCount(type, hash);
        }

		/// <summary>
		/// Reserve the specified items' instance that is pooled.
		/// </summary>
		/// <param name="amount">if this value is bigger than the total count of pooled items, the amount is chaned to total count.</param>
		public IObservable<TPresenter> Reserve<TPresenter>(string prefabName = null, int amount = 1, IProgress<float> progressNotifier = null) where TPresenter : MonoPresenter
		{
			return Reserve (typeof(TPresenter), prefabName, amount, progressNotifier).Select (presenter => (TPresenter) presenter);
		}

		/// <summary>
		/// Reserve the specified items' instance that is pooled.
		/// </summary>
		/// <param name="amount">if this value is bigger than the total count of pooled items, the amount is chaned to total count.</param>
		public IObservable<MonoPresenter> Reserve(Type type, string prefabName = null, int amount = 1, IProgress<float> progressNotifier = null)
		{
			// Reserve never creates more than the pool already holds; with an empty pool amount
			// becomes zero.
			var total = PoolCount(type, prefabName);
			amount = Mathf.Clamp(amount, 0, total);

			float progress = 0;
			// With amount zero the factor is infinity, but no progress is reported because nothing
			// is generated.
			var normalFactor = 1.0f / ((float)amount);

			// Lazy: nothing is instantiated until subscribed.
			return Generate(type, prefabName, amount).ToObservable().Do (presenter => {
				Push(presenter);
				if (progressNotifier != null) {
					progressNotifier.Report (progress += normalFactor);
				}
			});
		}

		public void Push<TPresenter>(TPresenter presenter) where TPresenter : MonoPresenter
		{
			Singleton<HashedComponentPool>.Instance.Push (presenter.PoolingHash, presenter);
		}

		public void Push(MonoPresenter presenter)
		{
			Singleton<HashedComponentPool>.Instance.Push (presenter.GetType(), presenter.PoolingHash, presenter);
		}

        public string _resolvePrefabName(Type type, string prefabName)
        {
            return !string.IsNullOrEmpty(prefabName) ? prefabName : type.Name;
        }

		public IEnumerable<MonoPresenter> Generate(Type type, string prefabName = null, int amount = 1, IProgress<float> progressNotifier = null)
		{
			prefabName = _resolvePrefabName(type, prefabName);

            var poolingHash = _getPoolingHash (prefabName);


            // associate
            var hashedType = new HashedComponentPool.HashTypeKey(poolingHash, type);
            // Remembered so truncation knows which pools exist.
            if (!_associatedTypes.Contains(hashedType))
            {
                _associatedTypes.Add(hashedType);
            }

            // The check and load run only when enumeration begins, not at the call.
            var go = Resources.Load (prefabName) as GameObject;
			if (go == null) {
				throw new System.InvalidProgramException (string.Format ("prefabName : {0} is not exists!", prefabName));
			}

			GameObject instance = null;
			for (int i = 0; i < amount; i++) {
				instance = UnityEngine.Object.Instantiate (go) as GameObject;
                var presenter = instance.GetComponent(type) as MonoPresenter;

                if (presenter == null) {
                    throw new System.InvalidProgramException ("Unable to find any MonoPresenter from [" + go.name + "]");
                }

				// Tag lets Push return the instance to the pool it came from.
				presenter.PoolingHash = _getPoolingHash (prefabName);

				yield return presenter;
			}
		}

		private IEnumerable<RequirePresenter> _getRequiredPresenters(Type type)
		{
			// Walks RequirePresenter attributes recursively; a cycle between types never
			// terminates.
			var requiredPresenters = (type.GetCustomAttributes(typeof(RequirePresenter), true) as IEnumerable<object>).Select (attr => attr as RequirePresenter);

			foreach(var requiredPresenter in requiredPresenters){
				yield return requiredPresenter;
				foreach(var subPresenter in GetRequiredPresenters(requiredPresenter.Type)){
                    yield return subPresenter;
				}
			}
		}


        /// <summary>
        /// Gets the required presenters.
        /// </summary>
        /// <returns>The required presenters.</returns>
        /// <param name="type">Type.</param>
        public IEnumerable<RequirePresenter> GetRequiredPresenters(Type type)
		{
			var requiredPresenters = _getRequiredPresenters (type);
			var distinctTypes = requiredPresenters.Select(p=>p.Type).Distinct();
			foreach (var distinctType in distinctTypes) {
				// For each type and prefab pair, the largest requested amount wins; requests of 2
				// and 5 give 5.
				var requestsOfType = requiredPresenters.Where (p => p.Type == distinctType).Select (p => new {PrefabName = p.PrefabName, Amount = p.Amount});
				var prefabNames = requestsOfType.Select (p => p.PrefabName).Distinct ();
				foreach (var prefabName in prefabNames) {
					var amount = requestsOfType.Where (p => p.PrefabName == prefabName).Max (p=>p.Amount);
					yield return new RequirePresenter (distinctType, prefabName, amount);
				}
			}
		}

		public IEnumerable<string> GetRequiredPresenterPrefabs(Type type)
		{
            return GetRequiredPresenters(type).Select(p => _resolvePrefabName(p.Type, p.PrefabName));
		}

        public int TruncatePool()
        {
            var ret = 0;
            foreach (var type in _associatedTypes)
            {
                var poolSize = Singleton<HashedComponentPool>.Instance.Truncate(type.type, type.hash);
                ret += poolSize;
            }

            return ret;
        }

        /// <summary>
        /// Sums truncated counts only for pools of exactly this type, across all its prefabs.
        /// </summary>
        public int TruncateSpecifiedType(Type type)
        {
            var ret = 0;
            foreach (var type_ in _associatedTypes)
            {
                var poolSize = 0;
                if (type_.type == type)
                {
                    poolSize = Singleton<HashedComponentPool>.Instance.Truncate(type_.type, type_.hash);
                }
                ret += poolSize;
            }

            return ret;
        }

		public int _getPoolingHash(string prefabName)
		{
			// String hash codes can collide, so two prefab names may share a pool.
			return prefabName.GetHashCode ();
		}
	}
}
