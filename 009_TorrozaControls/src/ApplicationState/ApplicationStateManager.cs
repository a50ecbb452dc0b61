/*
 * Keeps a single process-wide current application state and notifies listeners of it. Current
 * creates the one instance on first access, and the private constructor blocks any other. SetState
 * assigns through the private setter, which raises StateChanged on every call, even when the value
 * is unchanged.
 */
namespace Torroza.Controls.ApplicationState
{
    public class ApplicationStateManager
    {
        public delegate void StateChangedEventHandler(ApplicationStates state);

        private static ApplicationStateManager _current;
        private ApplicationStates _state;

        public event StateChangedEventHandler StateChanged;

        protected virtual void OnStateChanged(ApplicationStates state)
        {
            StateChanged?.Invoke(state);
        }

        public static ApplicationStateManager Current
        {
            get { return _current ?? (_current = new ApplicationStateManager()); }
        }


        public ApplicationStates State
        {
            get
            {
                return _state;
            }
            private set
            {
                _state = value;
                OnStateChanged(_state);
            }
        }

        private ApplicationStateManager()
        {

        }

        public void SetState(ApplicationStates state)
        {
            State = state;
        }

    }
}
