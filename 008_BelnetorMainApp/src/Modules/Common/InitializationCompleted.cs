/*
 * Runs a callback when the reset manager raises InitializationCompleted. Register creates an
 * instance, keeps it in a static list and subscribes its handler to the event. The handler invokes
 * the action and then removes the instance from the list.
 */
using System;
using System.Collections.Generic;
using ZallaRen;

namespace Belnetor.MainApp.Modules.Common
{
    public sealed class InitializationCompleted
    {
        //
        // In order so that the garbage collector doesn't close this down again.
        //
        private static readonly List<InitializationCompleted> KeepAlive = new List<InitializationCompleted>();
        private readonly Action m_action;

        private InitializationCompleted(Action action)
        {
            m_action = action;
            KeepAlive.Add(this);
        }

        private void Handle(object sender, 
                            EventArgs e)
        {
            m_action.Invoke();
            // Removal comes after the action, so the instance stays in the list if the action
            // throws.
            KeepAlive.Remove(this);
        }

        public static void Register(IResetManager resetManager,
                                    Action action)
        {
            var initializationCompleted = new InitializationCompleted(action);
            resetManager.InitializationCompleted += initializationCompleted.Handle;
        }
    }
}
