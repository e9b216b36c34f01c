/*
 * Merges keyed progress values into one weighted average, exposed as the read-only reactive
 * Factor. Each key gets a weight when it is added (weight 1 when it comes from a key list or from
 * each value of an enum TKey) and starts at 0. Set stores one key's value and republishes the
 * weighted sum.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UniRx;

namespace MVP
{
    public class CompositeProgress<TKey> : DisposableBase
    {
        ReactiveProperty<float> _factor;
        Dictionary<TKey, float> _progresseFactor = new Dictionary<TKey, float>();
        Dictionary<TKey, int> _progressesWeight = new Dictionary<TKey, int>();

        public CompositeProgress()
        {
            this.Factor = new ReadOnlyReactiveProperty<float>(_factor = new ReactiveProperty<float>(0.0f));
            if (typeof(TKey).IsEnum) {
                foreach (var id in Enum.GetValues(typeof(TKey)).Cast<TKey>()) {
                    this.Add(id, 1);
                }
            }
        }
        public CompositeProgress(params TKey[] keys)
        {
            this.Factor = new ReadOnlyReactiveProperty<float>(_factor = new ReactiveProperty<float>(0.0f));
            foreach (var id in keys) {
                this.Add(id, 1);
            }
        }
        public ReadOnlyReactiveProperty<float> Factor { get; private set; }
        public int TotalWeight { get; private set; }

        /// <summary>
        /// Adding the same key twice throws from Dictionary.Add. TotalWeight is recomputed here,
        /// but Factor is not updated until the next Set.
        /// </summary>
        public void Add(TKey id, int weight = 1)
        {
            _progressesWeight.Add(id, weight);
            _progresseFactor.Add(id, 0);
            TotalWeight = _progressesWeight.AsSafeEnumerable().Sum(x => x.Value);
        }

        public void Set(TKey id, float factor)
        {
            if (!_progresseFactor.ContainsKey(id))
                throw new ArgumentException("id");

            _progresseFactor[id] = factor;
            _calculateFactor();
        }

        void _calculateFactor()
        {
            // For example, with A at weight 1 and B at weight 3, Set(A, 1) gives 0.25, then Set(B,
            // 0.5) gives 0.25 + 0.375 = 0.625. Values are not clamped.
            _factor.Value = _progressesWeight.AsSafeEnumerable().Sum(weight => ((float)weight.Value / (float)TotalWeight) * this._progresseFactor[weight.Key]);
        }
    }
}
