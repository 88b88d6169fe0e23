/*
 * Lets handlers subscribe to, and unsubscribe from, a fish-captured notification that has no
 * arguments.
 */
namespace Player
{
    public interface ICaptureSubject
    {
        public delegate void FishCapturedEvent();

        void RegisterToFishCaughtEvent(FishCapturedEvent handler);
        void UnRegisterToFishCaughtEvent(FishCapturedEvent handler);
    }
}
