namespace FunMessage
{
    /// <summary>
    /// A battle synchronisation message: its values, and RecvComplete, which runs once they have
    /// been received.
    /// </summary>
    public abstract class SynchronizationDTO
    {
        public int nTime;
        public int nRewardCount;

        protected virtual void RecvComplete()
        {
        }
    }
}
