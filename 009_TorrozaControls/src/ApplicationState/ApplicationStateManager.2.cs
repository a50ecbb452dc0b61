/*
 * Holds one application-wide state value and notifies subscribers each time it is set. The
 * constructor is private, so the single instance is created on the first access to Current.
 * SetState is the only public way to change the state. Every call raises StateChanged with the new
 * value, even when it equals the old one.
 */
namespace Torroza.Controls.ApplicationState
{
    public class ApplicationStateManager
    {
        public delegate void StateChangedEventHandler(ApplicationStates state);
        public event StateChangedEventHandler StateChanged;

        private static ApplicationStateManager _current;

        private ApplicationStates _state;

        protected virtual void OnStateChanged(ApplicationStates state)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot lead to a null invocation.
            StateChangedEventHandler handler = StateChanged;
            if (handler != null)
            {
                handler(state);
            }
        }

        public static ApplicationStateManager Current
        {
            get { return _current ?? (_current = new ApplicationStateManager()); }
        }


        public ApplicationStates State
        {
            get { return _state; }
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
