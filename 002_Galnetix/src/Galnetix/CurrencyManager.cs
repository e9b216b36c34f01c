/*
 * Tracks the clover count, its cap, the last refill timestamp and the refill interval as reactive
 * properties, and refills clovers as server time passes. UpdateCloverState loads server values,
 * mirrors the first three into ModelManager's user status record, and turns on Update. Update then
 * calls NormalizeCloverState once a full interval has passed since the last refill, and switches
 * itself off when clovers reach the cap.
 */
using UnityEngine;
using MVP;
using UniRx;

namespace Galnetix {

    public class CurrencyManager : MonoSingleton<CurrencyManager>
    {
        public bool enableUpdate;

        public ReactiveProperty<int> maxClovers = new ReactiveProperty<int>(0);
        public ReactiveProperty<int> clovers = new ReactiveProperty<int>(0);
        public ReactiveProperty<long> lastCloverTimeTs = new ReactiveProperty<long>(0);
        public ReactiveProperty<uint> cloverFillingInterval = new ReactiveProperty<uint>(300); // 300 sec

        public void UpdateCloverState(int i_clovers, int i_max_clovers, long i_last_clover_time_ts, uint i_clover_filling_interval)
        {
            MVP.Singleton<MVP.ModelManager>.Instance.UserStatusRecord.max_clover.Value = this.maxClovers.Value = i_max_clovers;
            MVP.Singleton<MVP.ModelManager>.Instance.UserStatusRecord.clover.Value = this.clovers.Value = i_clovers;
            MVP.Singleton<MVP.ModelManager>.Instance.UserStatusRecord.last_clover_time.Value = this.lastCloverTimeTs.Value = i_last_clover_time_ts;
            this.cloverFillingInterval.Value = i_clover_filling_interval;

            this.enableUpdate = true;
        }

        public void NormalizeCloverState()
        {
            if (cloverFillingInterval.Value == 0)
            {
                Debug.LogError("Interval must be configered at least 1 sec");
                return;
            }

            var nowTS = MVP.ServerTime.UtcNow.ToTimestamp();
            var diff = nowTS - lastCloverTimeTs.Value;
            // Counts whole elapsed intervals, truncated: with a 300 s interval and 750 s since the
            // last refill, the quota is 2.
            var availableQuota = (int)(diff / this.cloverFillingInterval.Value);
            // Refill runs only when below the max, and adds the quota clamped to
            // maxClovers.
            if (availableQuota > 0 && clovers.Value < maxClovers.Value)
            {
                MVP.Singleton<MVP.ModelManager>.Instance.UserStatusRecord.clover.Value = this.clovers.Value += Mathf.Min(availableQuota, maxClovers.Value - clovers.Value);
                // The timestamp moves forward by whole intervals only, not to now, so the leftover
                // 150 s in the example still counts toward the next clover; it moves by the full
                // quota even when the clover gain was clamped.
                MVP.Singleton<MVP.ModelManager>.Instance.UserStatusRecord.last_clover_time.Value = this.lastCloverTimeTs.Value += availableQuota * this.cloverFillingInterval.Value;
            }
        }

        public long GetCloverFilledUpTime()
        {
            return this.lastCloverTimeTs.Value + this.cloverFillingInterval.Value;
        }

        void Update()
        {
            if (enableUpdate == false)
            {
                return;
            }

            // A zero timestamp means no state has been loaded yet; a zero interval is also
            // rejected inside NormalizeCloverState.
            if (lastCloverTimeTs.Value == 0 || cloverFillingInterval.Value == 0)
            {
                return;
            }

            if (clovers.Value < maxClovers.Value)
            {
                if (GetCloverFilledUpTime() <= MVP.ServerTime.UtcNow.ToTimestamp())
                {
					NormalizeCloverState();
                }
            }
            else
            {
                enableUpdate = false;
            }
        }
	}
}
