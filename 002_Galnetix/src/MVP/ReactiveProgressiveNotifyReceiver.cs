/*
 * Exposes progress reports as a read-only reactive value: each Report call pushes its value to
 * Factor subscribers, starting from 0.
 */
using System;
using UniRx;

namespace MVP
{
    public class ReactiveProgressiveNotifyReceiver : IProgress<float>
    {
        public ReactiveProgressiveNotifyReceiver()
        {
            this.Factor = new ReadOnlyReactiveProperty<float>(this._factor=new ReactiveProperty<float>());
        }
        public ReadOnlyReactiveProperty<float> Factor { get; private set; }
        private ReactiveProperty<float> _factor;

        public void Report(float factor)
        {
            _factor.Value = factor;
        }
    }
}
