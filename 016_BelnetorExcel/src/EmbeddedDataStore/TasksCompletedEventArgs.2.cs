/*
 * Carries one flag telling event handlers whether the completed tasks were canceled.
 */
using System;

namespace Belnetor.Excel.EmbeddedDataStore {
	public class TasksCompletedEventArgs : EventArgs {
		public TasksCompletedEventArgs(bool canceled) {
			Canceled = canceled;
		}

		public bool Canceled { get; private set; }
	}
}
