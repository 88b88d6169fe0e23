/*
 * Lets handlers subscribe to, and unsubscribe from, a game-ended notification that has no
 * arguments.
 */
namespace SceneManagment
{
    public interface IGameStateSubject
    {
        public delegate void GameEndedEvent();

        void RegisterToGameEndedEvent(GameEndedEvent handler);
        void UnRegisterToGameEndedEvent(GameEndedEvent handler);
    }
}
