namespace ZallaRen.Communication.Download
{
	/// <summary>
	/// A queue of items that can be inspected and taken from the front
	/// </summary>
	public interface IQueue<out T> where T : class
	{
		/// <summary>
		/// Returns the item at the front of the queue without removing it
		/// </summary>
		T Peek();

		/// <summary>
		/// Removes the item at the front of the queue
		/// </summary>
		void Pop();

		/// <summary>
		/// Removes and returns the item at the front of the queue
		/// </summary>
		T Dequeue();
	}
}
