using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace Renlerix.Enterprise.Infrastructure.Threading
{
	/// <summary>
	/// Represents a thread factory that helps to create threads and bypass the Localizability Attribute warning
	/// </summary>
	public static class ThreadFactory
	{
		#region Private Member Variables

		private static readonly CultureInfo CurrentCulture = CultureInfo.CurrentUICulture;

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a new System.Threading.Thread object and bypasses the Globalization Warning
		/// </summary>
		/// <param name="work">The thread start delegate that represents the method to be executed when the thread is run</param>
		/// <param name="name">The name of the thread</param>
		/// <returns>A new instance of the System.Threading.Thread class</returns>
		public static Thread Create(ThreadStart work, [Localizable(false)] string name)
		{
			return Create(work, name, true);
		}

		/// <summary>
		/// Creates a new System.Threading.Thread object and bypasses the Globalization Warning
		/// </summary>
		/// <param name="work">The thread start delegate that represents the method to be executed when the thread is run</param>
		/// <param name="name">The name of the thread</param>
		/// <param name="isBackground">Whether or not this is a background thread</param>
		/// <returns>A new instance of the System.Threading.Thread class</returns>
		public static Thread Create(ThreadStart work, [Localizable(false)] string name, bool isBackground)
		{
			return new Thread(work) { IsBackground = isBackground, Name = name, CurrentUICulture = CurrentCulture };
		}

		/// <summary>
		/// Creates a new System.Threading.Thread object and bypasses the Globalization Warning
		/// </summary>
		/// <param name="work">The parameterized thread start delegate that represents the method to be executed when the thread is run</param>
		/// <param name="name">The name of the thread</param>
		/// <returns>A new instance of the System.Threading.Thread class</returns>
		public static Thread Create(ParameterizedThreadStart work, [Localizable(false)] string name)
		{
            return Create(work, name, true);
		}

		/// <summary>
		/// Creates a new System.Threading.Thread object and bypasses the Globalization Warning
		/// </summary>
		/// <param name="work">The parameterized thread start delegate that represents the method to be executed when the thread is run</param>
		/// <param name="name">The name of the thread</param>
		/// <param name="isBackground">Whether or not this is a background thread</param>
		/// <returns>A new instance of the System.Threading.Thread class</returns>
		public static Thread Create(ParameterizedThreadStart work, [Localizable(false)] string name, bool isBackground)
        {
            return new Thread(work) { IsBackground = isBackground, Name = name, CurrentUICulture = CurrentCulture };
        }

		/// <summary>
		/// Creates a new System.ComponentModel.BackgroundWorker object and bypasses the Globalization Warning
		/// </summary>
		/// <param name="work">The BackgroundWorker work event handler that represents the method to be executed when the thread is run</param>
		/// <returns>A new instance of the System.ComponentModel.BackgroundWorker class</returns>
		public static BackgroundWorker GetWorker(DoWorkEventHandler work)
		{
			var worker = new BackgroundWorker();

			worker.DoWork += (s, a) =>
			{
				Thread.CurrentThread.CurrentUICulture = CurrentCulture;
				work(s, a);
			};

			return worker;
		}

		/// <summary>
		/// Creates a new System.Threading.ThreadPool work item and bypasses the Globalization Warning
		/// </summary>
		/// <param name="callback">Queues a method for execution by a thread pool thread.</param>
		/// <returns>True if the method is successfully queued</returns>
		public static bool QueueUserWorkItem(WaitCallback callback)
		{
			return QueueUserWorkItem(callback, null);
		}

		/// <summary>
		/// Creates a new System.Threading.ThreadPool work item and bypasses the Globalization Warning
		/// </summary>
		/// <param name="callback">Queues a method for execution by a thread pool thread.</param>
		/// <param name="state">A System.Object containing data to be used by the callback method.</param>
		/// <returns>True if the method is successfully queued</returns>
		public static bool QueueUserWorkItem(WaitCallback callback, object state)
		{
			return ThreadPool.QueueUserWorkItem(x =>
			{
				Thread.CurrentThread.CurrentUICulture = CurrentCulture;
				callback(state);
			}, state);
		}

		#endregion
	}
}
